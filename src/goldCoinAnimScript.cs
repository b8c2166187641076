/*
 * Spins, lifts and shrinks a coin each frame.
 */
using UnityEngine;

[System.Serializable]
public class goldCoinAnimScript : MonoBehaviour {

	public Vector3 rot;
	public Vector3 rotb = Vector3.zero;
	// Use this for initialization
	public void Start () {
		// Each axis gets a random rate in 0..1; scaled by 50 below, that is up to 50 degrees per
		// second.
		rot.x = Random.Range(0f,1f);
		rot.y = Random.Range(0f,1f);
		rot.z = Random.Range(0f,1f);
	}
	
	// Update is called once per frame
	public void Update () {
		rotb += 50 * rot * Time.deltaTime;
		Quaternion rotation = transform.rotation;
		rotation.eulerAngles = rotb;
		transform.rotation = rotation;
		Vector3 position = transform.position;
		position.y = position.y + .1f*Time.deltaTime;
		transform.position = position;
		Vector3 scale = transform.localScale;
		// Each axis shrinks 0.1 per second, so a unit-scale coin reaches zero after 10 s.
		scale.x = scale.x - .1f*Time.deltaTime;
		scale.y = scale.y - .1f*Time.deltaTime;
		scale.z = scale.z - .1f*Time.deltaTime;
		transform.localScale = scale;
	}
}
