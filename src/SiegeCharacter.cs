using UnityEngine;

[System.Serializable]
public class SiegeCharacter : MonoBehaviour {

	public bool open;
	public MonoBehaviour randChar;
	public MonoBehaviour posRot3;
	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
		// Once open is set, randChar and posRot3 are enabled every frame and never turned off
		// here.
		if(open){
			randChar.enabled = true;
			posRot3.enabled	 = true;
		}
	}
}
