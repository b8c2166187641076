/*
 * Drives a character. While it lives, LateUpdate copies target rotations onto the rig's
 * transforms, and FixedUpdate kills it when an arrow or an active warrior comes within 1.5 units.
 * Death plays the skeleton's die animation, detaches the skeleton, updates coin and kill counts in
 * PlayerPrefs and spawns a coin effect. LateUpdate then destroys the object after 10 s unless
 * RandomCharacterBase marks it firstGuy.
 */
using UnityEngine;

[System.Serializable]
public class matchPosRot3 : MonoBehaviour {
	public  Transform[] transforms;
	public  Transform[] targets;
	public  Transform[] arrowsFired;
	public  Transform skeleton;
	public int damage;
	public MonoBehaviour randChar;
	public bool died;
	public bool lateInit;
	public Transform goldCoinAnim;

	public void Start () {
		// Holds up to 50 threats per physics step, arrows first, then warriors; entries past the
		// current count are stale and ignored.
		arrowsFired = new Transform[50];
		died = false;
		damage = 0;
		lateInit = false;
	}
	
	public void LateUpdate () {
		if(!lateInit) {
			lateInit = true;
			// Characters other than firstGuy are removed after 100 s even if they never die.
			var character = GetComponent(typeof(RandomCharacterBase)) as RandomCharacterBase;
			if(!character.firstGuy) Destroy(gameObject,100);
		}
		
		if(died) {
			var character = GetComponent(typeof(RandomCharacterBase)) as RandomCharacterBase;
			if(!character.firstGuy) {
				Destroy(gameObject,10);
				enabled = false;
			}
		} else {
			for(var i=0; i < targets.Length; i++)
				transforms[i].rotation = targets[i].rotation;
		}
	}
	
	public void FixedUpdate() {
		var j = 0;
		for (var e = 0; e < GameObject.FindGameObjectsWithTag("arrowFired").Length; e++) {
			arrowsFired[j] = GameObject.FindGameObjectsWithTag("arrowFired")[e].transform;
			j++;
			if(j>=50) { break; }
		}
		// Only warriors whose rotWarriorAuto is present and enabled count; j < 50 also skips this
		// loop when arrows already filled the buffer.
		for (var f = 0; j < 50 && f < GameObject.FindGameObjectsWithTag("warrior").Length; f++) {
			var warrior = GameObject.FindGameObjectsWithTag("warrior")[f].GetComponent(typeof(rotWarriorAuto)) as rotWarriorAuto;
			if(warrior && warrior.enabled) {
				arrowsFired[j] = GameObject.FindGameObjectsWithTag("warrior")[f].transform;
				j++;
				if(j>=50) { break; }
			}
		}
	
      // With no skeleton the threats are gathered but never tested, so the character cannot die.
      if(skeleton) {
		for (var i = 0; i < j; i++) {
			var direction = transform.position - arrowsFired[i].position;
			var dist = direction.magnitude;
			// Dies once, within 1.5 units of any threat. coinsLeft rises on that death and is capped
			// at 100; enemiesKilled and the coin spawn count it once, however many threats stay in
			// range.
			if( dist < 1.5f && !died) {
				
				skeleton.animation.enabled = true;
				skeleton.animation.CrossFade("die", 0.2f);
				skeleton.parent = null;
				skeleton.transform.rotation = Quaternion.identity;
				Vector3 skeletonPos = skeleton.transform.position;
				skeletonPos.y -= 0.15f;
				skeleton.transform.position = skeletonPos;
				var character = GetComponent(typeof(RandomCharacterBase)) as RandomCharacterBase;
				if(!character.firstGuy) Destroy(skeleton.gameObject,10);
				randChar.enabled = false;
				if(!died && PlayerPrefs.GetInt("coinsLeft")<100) PlayerPrefs.SetInt("coinsLeft",PlayerPrefs.GetInt("coinsLeft")+1);
				died = true;
				PlayerPrefs.SetInt("enemiesKilled",PlayerPrefs.GetInt("enemiesKilled")+1);
				var coin = Instantiate(goldCoinAnim, transform.position + new Vector3(0,0.4f,0), Quaternion.identity) as Transform;
				Destroy(coin.gameObject,3);
			}
		}
	  }
	}
}
