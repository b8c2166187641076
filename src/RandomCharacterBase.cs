using UnityEngine;

/// <summary>
/// Marks a character. matchPosRot3 keeps one whose firstGuy is set: it is not destroyed after its
/// death, nor after 100 s.
/// </summary>
[System.Serializable]
public class RandomCharacterBase : MonoBehaviour {

	public bool firstGuy;
}
