/*
 * Swaps an intact piece for a broken top and bottom once the saved castleDamage exceeds thresh,
 * and lets the top fall.
 */
using UnityEngine;

[System.Serializable]
public class damageBody : MonoBehaviour {
	
	public Transform orig;
	public Transform top;
	public Transform bottom;
	
	public int thresh=2;

	public void Start () {
		// The top is left out of physics until that swap.
		top.rigidbody.active = false;
	}
	
	public void Update () {
		if (PlayerPrefs.GetInt("castleDamage")>thresh) {
			orig.renderer.enabled = false;
			orig.collider.enabled = false;
			top.renderer.enabled = true;
			bottom.renderer.enabled = true;
			top.collider.enabled = true;
			bottom.collider.enabled = true;
			top.rigidbody.active	= true;
		}
		
	}
}
