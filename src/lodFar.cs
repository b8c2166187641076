/*
 * Sets the attached camera's per-layer cull distances: 550 for every layer, shorter for layers 8
 * to 12.
 */
using UnityEngine;

[System.Serializable]
public class lodFar : MonoBehaviour {

	public float[] distances = new float[32];
	
	public void Start () {
		
		for(var i=0; i < 32; i++) distances[i] = 550;
		
		distances[8]  = 220;
		distances[9]  = 140;
		distances[10]  = 240;
		distances[11]  = 240;
		distances[12]  = 240;
		
		camera.layerCullDistances = distances;
	}
}
