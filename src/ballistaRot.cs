/*
 * Each LateUpdate copies every target's world rotation onto the transform at the same index.
 */
using UnityEngine;

[System.Serializable]
public class ballistaRot : MonoBehaviour {

	public  Transform[] transforms;
	public  Transform[] targets;

	public void LateUpdate () {
		for(var i=0; i < targets.Length; i++)
			transforms[i].rotation = targets[i].rotation;
	
	}
}
