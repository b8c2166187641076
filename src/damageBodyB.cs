/*
 * Shows a first damaged stage when castleDamage exceeds thresh and a second when it exceeds
 * thresh2.
 */
using UnityEngine;

[System.Serializable]
public class damageBodyB : MonoBehaviour {
	
	public Transform orig;
	public Transform top1;
	public Transform top2;
	
	public int thresh=2;
	public int thresh2=22;

	public void Start () {

	}
	
	public void Update () {
		if (PlayerPrefs.GetInt("castleDamage")>thresh) {
			orig.renderer.enabled = false;
			top1.renderer.enabled = true;
		}
		if (PlayerPrefs.GetInt("castleDamage")>thresh2) {
			top1.renderer.enabled = false;
			top2.renderer.enabled = true;
			// Disabling stops Update, so the second stage stays shown.
			enabled = false;
		}
		
	}
}
