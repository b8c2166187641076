/*
 * Raises the gate 0.15 units per second once any enemy-tagged object is within 4.6 of gateInside,
 * checked every three seconds. The script disables itself when a check finds an enemy near and the
 * gate more than 4 units above its start.
 */
using UnityEngine;

[System.Serializable]
public class gateOpen : MonoBehaviour {

	public float startTime = -10;
	public float lastUpdate = -10;
	public Transform gate;
	public Transform gateInside;
	public Vector3 posOrig;
	public bool opening = false;

	
	public void Start () {
		startTime = Time.time;
		posOrig = gate.position;
	}
	
	// Update is called once per frame
	public void LateUpdate () {
		// lastUpdate starting at -10 makes the first frame run a check at once.
		if(Time.time > lastUpdate + 3) {
			for (int e = 0; e < GameObject.FindGameObjectsWithTag("enemy").Length; e++) {
				var dist = Vector3.Distance(gateInside.position, GameObject.FindGameObjectsWithTag("enemy")[e].transform.position);
				if(dist < 4.6f) {
					opening = true;
					if(gate.position.y > posOrig.y + 4) {
						enabled = false;
						return;
					}
				}
			}
			lastUpdate = Time.time;
		}
		
		if(opening) {
			Vector3 gatePos = gate.transform.position;
			gatePos.y = gatePos.y + .15f * Time.deltaTime;
			gate.transform.position = gatePos;
		}
	}
}
