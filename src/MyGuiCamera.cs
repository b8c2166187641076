/*
 * A title-menu controller in which OnGUI draws buttons and LateUpdate moves the camera, both keyed
 * on the shared integer mode. Mode starts at -1, where the camera orbits follow0. A touch, a mouse
 * press or 10 seconds switches to mode 0, the main menu, whose buttons sit over world objects
 * projected through cam. Mode 1 picks a level and loads its scene. Modes 2, 4 and 5 draw a dimmed
 * panel with either settings or the saved high score, and their back button stores volume and
 * difficulty in PlayerPrefs. In mode 0 and above the camera eases toward follow[mode].
 */
using UnityEngine;

[System.Serializable]
public class MyGuiCamera : MonoBehaviour {

	public bool down = false;
	public bool hdown = false;

	public	float distanceAway;
	public	float distanceUp;			
	public  float smooth = 10f;

	public	Vector3 targetPosition;
	
	public Transform follow0;
	public Transform[] follow;
	
	public GUIStyle style;
	public GUIStyle styleGrey;
	
	public Vector2 touchDeltaPosition;
	public float touchDeltaRot;
	public float touchDeltaZoom;
	
	public Vector2 mousePosLast;
	
	public int mode;
	public int level = 0;
	public int sc = 1;
	
	public Camera cam;
	
	public float height=40;
	public float angle;
	public float zoom=20;
	public GUIStyle styleSmall;
	public GUIStyle styleVerySmall;
	public GUIStyle styleMedCen;
	public GUIStyle styleMedCenGreen;
	
	public float magnify = 1;
	public int fingerSpreadStarted = 0;
	public float fingerSpreadStartDist = 0;
	
	public Transform guiStartBtn;
	public Transform guiStartBtn0;
	public Transform guiStartBtn1;
	public Transform guiStartBtn2;
	public Transform guiStartBtn3;
	public Transform guiPickBtn;
	public Transform guiPickLeftBtn;
	public Transform guiPickRightBtn;
	public Transform guiPickBackBtn;
	
	public Material pickMaterial;
	public Texture2D[] pickTextures;
	
	public TextMesh pickTexts0;
	public TextMesh pickTexts1;
	public string[] pickString0;
	public string[] pickString1;
	

	public float startTime;
	
	public Transform[] startColliders;
	public Transform[] startColliders2;
	
	public Transform startClothPrefabRef;
	public Transform startClothPrefab;
	
	public float mode0Time;
	public float mode1Time;
	
	public float alpha=0;
	
	public Texture2D black;
	
	private float hVolumeSliderValue= 1.0f;
	private int selectionGridInt	= 0;
	
	public AudioClip BackgroundMusic;
    private AudioSource backgroundMusic;

	
	public void Start() {
		
		// The source is added at runtime and loops BackgroundMusic; its volume is set at the end
		// of Start from saved or default settings.
		backgroundMusic = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		
		backgroundMusic.loop = true;
        backgroundMusic.clip = BackgroundMusic;
        backgroundMusic.Play();
		// -1 selects the wait-for-input branch in OnGUI and the title orbit in LateUpdate.
		mode = -1;
		targetPosition = new Vector3(-2,0,-50);
		height = 40;
		
		startTime = Time.time;
		
		// Each start collider is moved once, 0.4 back on z and 1.6 up on y, so (0,0,5) becomes
		// (0,1.6,4.6); OnGUI disables these colliders 1.8 s after mode 0 begins.
		for(int i=0; i < startColliders.Length; i++) {
			Vector3 colliderPos = startColliders[i].transform.position;
			colliderPos.z = colliderPos.z - 0.4f;
			colliderPos.y = colliderPos.y + 1.6f;
			startColliders[i].transform.position = colliderPos;
		}
		
		// A missing checkpoint key is treated as a first run: defaults are written and the fields
		// keep their initial values (volume 1, difficulty 0). Otherwise saved volume and
		// difficulty are read back.
		if(!PlayerPrefs.HasKey("checkpoint")) {
			PlayerPrefs.SetInt("checkpoint", 0);
			PlayerPrefs.SetFloat("volume", 1.0f);
			PlayerPrefs.SetInt("difficulty", 0);
			PlayerPrefs.SetInt("highscore", 0);
		} else {
			hVolumeSliderValue = PlayerPrefs.GetFloat("volume");
			selectionGridInt = PlayerPrefs.GetInt("difficulty");
		}
		backgroundMusic.volume = hVolumeSliderValue;
	}
	
	public void OnGUI() {
		// Each of the three triggers also sets mode0Time, which the 1.8-second collider switch-off
		// is measured from.
		if(mode<0) {
			if(Input.touchCount>0) {
				mode = 0;
				mode0Time = Time.time;
			}
			if(Input.GetMouseButtonDown(0)){
				mode = 0;
				mode0Time = Time.time;
			}
			
			if(Time.time > startTime + 10) {
				mode = 0;
				mode0Time = Time.time;
			}
		}
		
		// Menu button rectangles grow by 1.8 on screens wider than 1300 pixels; the settings
		// slider and toolbar widths are not scaled.
		float offset = 1;
		if(Screen.width > 1300) offset = 1.8f;

		if(mode==0) {
			Vector3 pos;
			
			if(Time.time > mode0Time + 1.8f) {
				for(int i=0; i < startColliders.Length; i++) {
					startColliders[i].collider.enabled = false;
				}
			}

			// WorldToScreenPoint measures y from the bottom while GUI rects measure from the top,
			// hence Screen.height minus the projected y; this 320x300 button is centered on the
			// projected point.
			pos = cam.WorldToScreenPoint(guiStartBtn.position);
			if(GUI.Button(new Rect(pos.x-160,Screen.height - (pos.y+150),320,300),"",styleMedCenGreen)) {
				mode = 1;
				mode1Time = Time.time;
			}
							
			pos = cam.WorldToScreenPoint(guiStartBtn0.position);
			// These menu buttons start 160*offset to the right of their anchor and are vertically
			// centered on it, since half the 140*offset height is 70*offset.
			if(GUI.Button(new Rect(pos.x+160*offset,Screen.height - (pos.y+70*offset),220*offset,140*offset),"",styleMedCenGreen)) {
				mode = 2;
			}
			
			pos = cam.WorldToScreenPoint(guiStartBtn1.position);
			if(GUI.Button(new Rect(pos.x+160*offset,Screen.height - (pos.y+70*offset),220*offset,140*offset),"",styleMedCenGreen)) {
				mode = 0;
				// Opens a store page chosen by platform; mode stays 0.
				if(Application.platform==RuntimePlatform.IPhonePlayer) Application.OpenURL("https://store.example/app/castle-game");
				else if(Application.platform==RuntimePlatform.Android) Application.OpenURL("https://store.example/developer/studio");
				else Application.OpenURL("https://shop.example/castle-game");
			}
			
			pos = cam.WorldToScreenPoint(guiStartBtn2.position);
			
			pos = cam.WorldToScreenPoint(guiStartBtn3.position);
			// Mode 5 shows the saved high score.
			if(GUI.Button(new Rect(pos.x+160*offset,Screen.height - (pos.y+70*offset),220*offset,140*offset),"",styleMedCenGreen)) mode = 5;
			
		} else if(mode==1) {
			
			Vector3 pos = cam.WorldToScreenPoint(guiPickBtn.position);
			if(GUI.Button(new Rect(pos.x-150*offset,Screen.height - (pos.y+100*offset),300*offset,200*offset),"",styleMedCenGreen)) {
				// Levels 0, 1 and 2 each map to one scene; any other value loads nothing.
				if(level==0) Application.LoadLevel("Nav2");
				if(level==1) Application.LoadLevel("Nav2Pentagon");
				if(level==2) Application.LoadLevel("Nav2Mtn");
			}
			
			pos = cam.WorldToScreenPoint(guiPickLeftBtn.position);
			if(GUI.Button(new Rect(pos.x-60*offset,Screen.height - (pos.y+50*offset),120*offset,100*offset),"",styleMedCenGreen)) {
				// Left wraps 0 to 2 and right wraps 2 to 0 through modulo 3, so level stays in
				// 0..2 and pickTextures, pickString0 and pickString1 need at least three entries.
				level--;
				if(level<0) level = 2;
				pickMaterial.mainTexture = pickTextures[level];
				pickTexts0.text = pickString0[level];
				pickTexts1.text = pickString1[level];
			}
			
			pos = cam.WorldToScreenPoint(guiPickRightBtn.position);
			if(GUI.Button(new Rect(pos.x-60*offset,Screen.height - (pos.y+50*offset),120*offset,100*offset),"",styleMedCenGreen)) {
				level = (level+1)%3;
				pickMaterial.mainTexture = pickTextures[level];
				pickTexts0.text = pickString0[level];
				pickTexts1.text = pickString1[level];
			}

			pos = cam.WorldToScreenPoint(guiPickBackBtn.position);
			if(GUI.Button(new Rect(pos.x-60*offset,Screen.height - (pos.y + 50*offset),120*offset,100*offset),"",styleMedCenGreen)) mode = 0;
		} else if(mode==2 || mode == 4 || mode == 5) {
			
			// Draws black at 40% alpha over the middle 80% of the screen, then restores GUI.color
			// so later controls are drawn unaltered.
			Color color = GUI.color;
			Color color2 = color;
			color2.a=.4f;
			
			GUI.color = color2;
			GUI.DrawTexture(new Rect(.1f*Screen.width,.1f*Screen.height,.8f*Screen.width,.8f*Screen.height),black);
			GUI.color = color;
			
			if(mode == 2) {
				// The slider and toolbar only change fields; nothing is saved or applied to the
				// music until the back button.
				hVolumeSliderValue = GUI.HorizontalSlider(new Rect(Screen.width/2-200, Screen.height/2-120*offset, 400, 70), hVolumeSliderValue, 0.0f, 1.0f);
				GUI.Label(new Rect(Screen.width/2-100, Screen.height/2-190*offset, 200, 70),"VOLUME",styleMedCenGreen);
				
				string[] selStrings	= new string[]{"Few","Medium","Many"};
				string[] selBkgrnds	= new string[]{" "," "," "};
				
				// The toolbar is drawn twice in the same rect, first with blank labels in the
				// default style, then labelled in styleMedCenGreen; the second call's result is
				// what remains in selectionGridInt.
				selectionGridInt = GUI.Toolbar(new Rect(Screen.width/2-270, Screen.height/2-0*offset, 540, 70), selectionGridInt, selBkgrnds);
				selectionGridInt = GUI.Toolbar(new Rect(Screen.width/2-270, Screen.height/2-0*offset, 540, 70), selectionGridInt, selStrings, styleMedCenGreen);
				
				GUI.Label(new Rect(Screen.width/2-100, Screen.height/2-70*offset, 200, 70),"Status Hints",styleMedCenGreen);
			}
			
			if(mode==4) {
				 GUI.Label(new Rect(Screen.width/2-100,Screen.height/2-100*offset,200,70),"HIGH SCORE:",styleMedCenGreen);
				 GUI.Label(new Rect(Screen.width/2-100,Screen.height/2-50*offset,200,70),""+PlayerPrefs.GetInt("highscore"),styleMedCenGreen);
			}
			if(mode == 5) {
				 GUI.Label(new Rect(Screen.width/2-100,Screen.height/2-100*offset,200,70),"HIGH SCORE:",styleMedCenGreen);
				 GUI.Label(new Rect(Screen.width/2-100,Screen.height/2-50*offset,200,70),""+PlayerPrefs.GetInt("highscore"),styleMedCenGreen);
			}
			
			// Back writes volume and difficulty, applies the volume to the playing music, flushes
			// PlayerPrefs to storage and returns to mode 0; the BACK label below is drawn over
			// this unlabelled button.
			if(GUI.Button(new Rect(Screen.width/4-100,Screen.height/4-100,200,70),"")) {
				PlayerPrefs.SetFloat("volume",hVolumeSliderValue);
				backgroundMusic.volume = hVolumeSliderValue;
				PlayerPrefs.SetInt("difficulty",selectionGridInt);
				PlayerPrefs.Save();
				mode = 0;
			}
			GUI.Label(new Rect(Screen.width/4-100,Screen.height/4-100,200,70),"BACK",styleSmall);
		}
	}
	
	public void LateUpdate() {
		// The cloth prefab is instantiated on the first LateUpdate and again whenever that
		// instance has been destroyed.
		if(!startClothPrefab) startClothPrefab = Instantiate(startClothPrefabRef) as Transform;
		
		// Pregame Camera Title Orbit
		if( mode<0) {
			
			// The target circles follow0 at radius 77 and height 33; angle grows 0.03 radians per
			// frame, so the orbit speed follows the frame rate.
			float x1 = Mathf.Cos(angle);
			float y1 = Mathf.Sin(angle);
			Vector3 dir = new Vector3(x1,0,y1);
		
			targetPosition = follow0.position + Vector3.up*33;
			targetPosition += 77*dir;
	
			// Lerp between current and target positions, and look at the target
			transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * (smooth));
			// Lerp by Time.deltaTime*smooth: at smooth 10 and 60 fps the camera closes about a
			// sixth of the remaining gap each frame.
			transform.LookAt(follow0);
			
			angle += .03f;
		}
		
		// Normal in-game camera
		if(mode>=0) {
			float distanceAwayF = distanceAway;
			// The level picker brings the camera 20% closer. mode indexes follow directly, so
			// follow needs an entry for every mode reached, up to index 5.
			if( mode==1) distanceAwayF = .8f*distanceAway;
			targetPosition = follow[mode].position
			 				+ Vector3.up*distanceUp
							+ follow[mode].forward * distanceAwayF;
	
			// Lerp between current and target positions, and look at the target
			transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * (smooth));
			transform.LookAt(follow[mode]);
		}
	}
}
