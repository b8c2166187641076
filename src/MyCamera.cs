/*
 * Runs an orbiting camera and draws the game's on-screen interface. Start sets up audio and unit
 * prices, finds the path points, resets the PlayerPrefs counters and scales GUI textures on wide
 * screens. OnGUI reads those counters back ("waves", "wavesDist"+n, "castleDamage", kill counts)
 * to draw wave progress, messages and a buy bar, and buying places an item where a ray from the
 * pointer hits. LateUpdate turns touch or mouse input into pan, rotate and zoom, then places the
 * camera at (zoom·cos angle, height, zoom·sin angle) from targetPosition and looks at it. Both
 * methods read and set mode (1 view picker, 10 menu prompt, other values normal) and keep
 * coinsLeft in step with PlayerPrefs "coinsLeft".
 */
using UnityEngine;

[System.Serializable]
public class MyCamera : MonoBehaviour {

	
	/// <summary>
	/// Price per buy-bar slot, indexed like wallItems. Start replaces it with 20 entries and sets
	/// only 0 to 6, so later slots cost 0.
	/// </summary>
	public int[] coinCost;
	public int coinsLeft = 100;

	public Texture2D black;
	public Texture2D red;
	public string prefix;
	public Transform[] path;
	public int onIdx;
	public int onIdxb = 1;
	public float onIdxT;
	public Transform camCenter;
	public bool down;
	public bool hdown;
	public float distanceAway;
	public float distanceUp;
	public float smooth = 10.0f;
	/// <summary>
	/// Point the camera orbits and looks at. Panning changes only its x and z.
	/// </summary>
	public Vector3 targetPosition;
	public Transform follow;
	public GUIStyle style;
	public GUIStyle styleGrey;
	public Vector2 touchDeltaPosition;
	
	public float touchDeltaRot;
	public float touchDeltaZoom;
	
	public Vector2 mousePosLast;
	
	/// <summary>
	/// 0 is the normal HUD, 1 the camera-view picker, 10 the return-to-menu prompt.
	/// </summary>
	public int mode;
	
	public Texture2D[] wallItems;
	public Transform[] wallItemsInst;
	public float sc = 1.0f;
	public Camera cam;
	
	public float height = 40; 
	public static float gzoom = 20;
	/// <summary>
	/// Orbit angle in radians. LateUpdate eases it toward angleStart + (angle0 - anglet), where
	/// angle0 is the finger angle when a two-finger touch began and anglet is the current one.
	/// </summary>
	public float angle;
	public float angleStart;
	public float angle0;
	public float anglet;
	public Vector2 touch0;
	public Vector2 touch1;
	/// <summary>
	/// Horizontal orbit radius, clamped to 4..38 each LateUpdate and copied into the static gzoom.
	/// </summary>
	public float zoom = 20.0f;
	
	public GUIStyle styleSmall;
	public GUIStyle styleVerySmall;
	public int score;
	public int fire;
	public int arrows;
	
	/// <summary>
	/// 0 is the free camera. 1 or 2 follows enemyTargets[enemyCam-1].
	/// </summary>
	public int enemyCam;
	public Transform[] enemyTargets;
	public GUITexture[] otherIcons;
	
	public Texture2D[] waveIcon;
	
	public GUIStyle styleMedCenRegular;
	public GUIStyle styleMedCenRegular2x;
	public GUIStyle styleMedCen;
	public GUIStyle styleMedCenGreen;
	
	/// <summary>
	/// Clamped to 0.6..5 only after being copied into touchDeltaZoom, so the clamp does not limit
	/// zooming.
	/// </summary>
	public float magnify = 1.0f;
	/// <summary>
	/// 0 until the first frame with two touches, which records the base distance instead of
	/// zooming.
	/// </summary>
	public int fingerSpreadStarted;
	public float fingerSpreadStartDist;
	
	public int lastWaveSaved = 1;
	/// <summary>
	/// Starting at -100 keeps the "New Wave" banner (shown while Time.time &lt; this + 5) hidden at
	/// launch.
	/// </summary>
	public float lastWaveSavedTime = -100;
	public float startTime;
	
	public GUITexture guiTextureScore;
	public GUITexture guiTextureDrag;
	
	public GUIStyle styleSmall2x;
	
	public GUITexture guiCastleIcon;
	public GUITexture guiCameraIcon;
	
	public bool showProgess;
	
	
	public AudioClip BackgroundMusic;
	private AudioSource backgroundMusic;
	public AudioClip CoinMusic;
	private AudioSource coinMusic;
	
	public void Start () {
		
		// Two sources are added at runtime: a looping music track and a one-shot coin sound that
		// LateUpdate plays when stored coins rise.
		backgroundMusic = gameObject.AddComponent(typeof (AudioSource)) as AudioSource;
		backgroundMusic.loop = true;
		backgroundMusic.clip = BackgroundMusic;
		backgroundMusic.Play();
		
		coinMusic = gameObject.AddComponent(typeof (AudioSource)) as AudioSource;
		coinMusic.loop = false;
		coinMusic.clip = CoinMusic;
		coinMusic.volume = 0.1f;
		
		
		startTime = Time.time;
		coinCost = new int[20];
		coinCost[0] = 10;  // warrior
		coinCost[1] = 20;  // archer
		coinCost[2] = 10;  // catapult
		coinCost[3] = 5;   // medic  
		coinCost[4] = 5;   // fire wall
		coinCost[5] = 1;   // lume wizard
		coinCost[6] = 1;   // crossbow
		
		// Each path point is found by the name prefix followed by its index, e.g. "P0", "P1". A
		// missing object makes Find return null and the assignment throws.
		for (var i = 0; i < path.Length;i++)
		{
			path[i]= GameObject.Find (prefix + i).transform;
		}
		
		targetPosition = new Vector3(-2.0f, 0.0f, -50);
		
		// Angle -π/2 gives an offset of (0, height, -zoom), so the camera starts on the -z side of
		// the target.
		angle = -3.14f/2;
		angleStart = -3.14f/2.0f;
         anglet =  angle0 = 0;
		height = 40;
		
		// Resets the counters that OnGUI reads back each frame.
		PlayerPrefs.SetInt("enemiesKilled",0);
		PlayerPrefs.SetInt("soldiersKilled",0);
		PlayerPrefs.SetInt("castleDamage",0);
		PlayerPrefs.SetInt("arrows",0);
		
		coinsLeft = 40;
		// Storing the same value keeps LateUpdate's stored-versus-local coin check from playing
		// the coin sound at start.
		PlayerPrefs.SetInt("coinsLeft",coinsLeft);
		
		// make the gui a bit bigger if on a high resolution display
		if (Screen.width >= 1300)
		{
			// sc is 1.2 for widths 1300–1799 and 1.5 from 1800 up. OnGUI multiplies most rects by
			// it, so at 1920 wide a 50-pixel button becomes 75.
			sc = 1.2f;
			if (Screen.width >= 1800) sc = 1.5f;
			
			Rect r = guiTextureScore.pixelInset;
			r.width *= sc;
			r.height *= sc;
			r.y = -9;
			r.x = 1;
			guiTextureScore.pixelInset = r;
				
				
			r = guiTextureDrag.pixelInset;
			r.width *= sc;
			r.height *= sc;
			r.y = -9;
			r.x *= sc;
			guiTextureDrag.pixelInset = r;
			
			
			if (Screen.width >= 1800)
			{
				styleSmall = styleSmall2x;
				styleMedCenRegular = styleMedCenRegular2x;
			}
			
			r = guiCastleIcon.pixelInset;
			r.width *= sc;
			r.height *= sc;
			r.x *= sc;
			r.y *= sc;
			guiCastleIcon.pixelInset = r;
			
			
			r = guiCameraIcon.pixelInset;
			r.width *= sc;
			r.height *= sc;
			r.x *= sc;
			r.y *= sc;
			guiCameraIcon.pixelInset = r;
			
			
		}
		else{
			Rect r = guiTextureDrag.pixelInset;
			// Narrow screens shift the drag texture 100 pixels right, matching the rx += 100
			// offset of the buy bar in OnGUI.
			r.x += 100;
			guiTextureDrag.pixelInset = r;
		
		}
	
	}
	
	
	
	
	public void OnGUI () {
		
		
		// select a camera view
		if (mode == 1)
		{
			if (GUI.Button(new Rect(Screen.width/2 - 200,Screen.height/2 - 150,200,80),"Front", styleMedCen)) 
			{
				// Each view sets angleStart equal to angle, so LateUpdate's easing holds the new
				// angle instead of swinging back. enemyCam 0 ends any follow.
				targetPosition = new Vector3(-2.0f, 0.0f, -50);
				angle = -3.14f/2;
				angleStart = angle;
				height = 20;
				enemyCam = 0;
			}
			
			if (GUI.Button(new Rect(Screen.width/2 + 50,Screen.height/2 - 150,200,80),"Back", styleMedCen)) 
			{
				targetPosition = new Vector3(0.0f, 0.0f, 60.0f);
				angle =  Mathf.PI/2.0f;
				angleStart = angle;
				height = 20;
				enemyCam = 0;
			}
			
			if (GUI.Button(new Rect(Screen.width/2 - 200,Screen.height/2 - 75,200,80),"Left", styleMedCen)) 
			{
				targetPosition = new Vector3(-60.0f, 0.0f, 0.0f);
				angle = Mathf.PI;
				angleStart = angle;
				height = 20;
				enemyCam = 0;
			}
			
			if (GUI.Button(new Rect(Screen.width/2 + 50,Screen.height/2 - 75,200,80),"Right", styleMedCen)) 
			{
				targetPosition = new Vector3(80.0f, 0.0f, 0.0f);
				angle =  0.0f;
				angleStart = angle;
				height = 20;
				enemyCam = 0;
			}
			
			if (GUI.Button(new Rect(Screen.width/2 - 250,Screen.height/2,500,80),"Enemy Progress 1", styleMedCen)) 
			{
				// Both progress views start following an enemy target: LateUpdate moves
				// targetPosition onto enemyTargets[enemyCam-1] each frame.
				targetPosition = new Vector3(20.0f, 0.0f,0);
				angle = Mathf.PI;
				angleStart = angle;
				height = 20;
				enemyCam = 1;
			}
			
			if (GUI.Button(new Rect(Screen.width/2 - 250,Screen.height/2 + 75,500,80),"Enemy Progress 2", styleMedCen)) 
			{
				targetPosition = new Vector3(20.0f, 0.0f,0);
				angle = Mathf.PI;
				angleStart = angle;
				height = 20;
				enemyCam = 2;
			}
			
			if (GUI.Button(new Rect(Screen.width/2 - 100,Screen.height/2 + 150,200,80),"Top", styleMedCen)) 
			{
				targetPosition = new Vector3(0.0f, 0.0f,0);
				angle = -Mathf.PI/2.0f;
				angleStart = angle;
				height = 90;
				enemyCam = 0;
			}
			
			
			
			if (GUI.Button( new Rect(Screen.width/2 - 50,Screen.height/2 + 250,100,90),"OK", styleMedCenGreen)) mode = 0;
		}
		// normal
		else{
		
			// The toggle for the wave list appears only 22 seconds after Start.
			if (showProgess == false)
			if  (Time.time > startTime + 22)
			if (GUI.Button( new Rect(14*sc,50*sc,50*sc,50*sc),">", styleMedCen)) showProgess = true;
			
		
			if (showProgess == true)
			{
				if (GUI.Button( new Rect(14*sc,50*sc,50*sc,50*sc),"<", styleMedCen)) showProgess = false;
			
				// fromWave is the highest wave whose distance is under 8, and the list starts
				// there. With distances 3, 5 and 40, waves 2 and 3 are listed.
				int fromWave = 1;
				for (int n = 1; n <= PlayerPrefs.GetInt("waves"); n++)
				{
					float d = PlayerPrefs.GetFloat("wavesDist"+n);
					if (d < 8) fromWave = n;
				}

				int row = 1;
				for (int n = fromWave; n <= PlayerPrefs.GetInt("waves"); n++)
				{
					float d = PlayerPrefs.GetFloat("wavesDist"+n);
					
					// Waves farther than 110 are skipped. The rest map to 1 - d/120, so d = 60
					// gives 0.5 and an icon at 250·sc, and d = 0 puts it at 350·sc next to the
					// closing bracket. waveIcon needs an entry for every wave.
					if (d > 110) continue;
					d = d/120;
 					if (d > 1) d = 1;
					d = 1 - d;
					
					
					
					GUI.Label ( new Rect(80*sc,65*sc + (50*sc)*(row-1),50*sc,50*sc),"Wave " + n + " [",styleSmall);
					
					GUI.Label ( new Rect(370*sc,65*sc + (50*sc)*(row-1),50*sc,50*sc),"]",styleSmall);
					
					GUI.Label ( new Rect(150*sc + d*200*sc,30*sc + (50*sc)*(row-1),45*sc,90*sc),waveIcon[n - 1]);	
				
					row++;
				}
			
				
			}
			
			// castle damage
			int castleDamage = 0;
			if  (Time.time > startTime + 25)
			{
				// Damage is capped at 21, the game-over level, and the red bar fills
				// 128·sc·damage/21, e.g. 7 damage fills a third.
				castleDamage = PlayerPrefs.GetInt("castleDamage");  
				if (castleDamage > 21 ) castleDamage = 21;
				GUI.Label ( new Rect(30,5*sc,100*sc,100),"Castle damage: ",styleSmall);
            	GUI.DrawTexture(new Rect(190*sc,9*sc,128*sc ,16*sc), black);
            	GUI.DrawTexture(new Rect(190*sc,9*sc,128*sc*castleDamage/21.0f ,16*sc), red);
			}
			
			// currentWave is the highest wave closer than 100. It stays 1 for the first 25
			// seconds.
			int currentWave = 1;
			if  (Time.time > startTime + 25)
			for (int n = 1; n <= PlayerPrefs.GetInt("waves"); n++)
			{
				float d = PlayerPrefs.GetFloat("wavesDist"+n);
				if (d < 100) currentWave = n;
			}
			
			GUI.Label ( new Rect(42,Screen.height-145*sc + 5*sc,100,100),"Gold Coins: " + coinsLeft,styleSmall);
			GUI.Label ( new Rect(42,Screen.height-145*sc + 35*sc,100,100),"Enemies killed: " + PlayerPrefs.GetInt("enemiesKilled"),styleSmall);
			GUI.Label ( new Rect(42,Screen.height-145*sc + 65*sc,100,100),"Soldiers killed: " + PlayerPrefs.GetInt("soldiersKilled"),styleSmall);
			GUI.Label ( new Rect(42,Screen.height-145*sc + 95*sc,100,100),"Waves: " + currentWave,styleSmall);
			
			// save highscore if we got past some number of waves
			if (currentWave > lastWaveSaved)
			{
				// lastWaveSaved is overwritten every frame, so the banner time is stamped only on
				// the frame the wave count rises. The highscore stores a wave count.
				lastWaveSavedTime = Time.time;
				if (currentWave > PlayerPrefs.GetInt("highscore")) 
				{
					PlayerPrefs.SetInt("highscore",currentWave);
					PlayerPrefs.Save();
				}
			}
			
			lastWaveSaved = currentWave;
			
			// new wave message
			if  (Time.time < lastWaveSavedTime + 5)
			{
				Color oldC = GUI.color;
				Color C = oldC;
				C.a = 0.2f;
				GUI.color = C;
				
				GUI.DrawTexture(new Rect(0.15f*Screen.width,0.4f*Screen.height - 100,0.7f*Screen.width,0.2f*Screen.height),black);
				GUI.color = oldC;
				GUI.Label ( new Rect(Screen.width/2 - 210, Screen.height/2 - 120,440,80),"New Wave Approaching",styleMedCenRegular);
				
			}
			
			// intro message
			if  (Time.time > startTime + 5 && Time.time < startTime + 20)
			{
				Color oldC = GUI.color;
				Color C = oldC;
				C.a = 0.2f;
				GUI.color = C;
				
				GUI.DrawTexture(new Rect(0.1f*Screen.width,0.25f*Screen.height,0.8f*Screen.width,0.5f*Screen.height),black);
				GUI.color = oldC;
				
				string intro = "Defend your village against invading skeleton   armies!                                         Place your warriors, archers, catapults,        crossbows, and trebuchet on the castle ramparts to fend off the attackers. ";    
			
				
				int lineStart = 0;	
				int len = 0;
				// Typewriter effect at 20 characters per second, capped at one less than the
				// string length. Two seconds in, 40 characters show on one line.
				len = (int)(20*(Time.time - (startTime + 5)));
				if (len >= intro.Length-1) len = intro.Length-1;	
				// The typed text is cut into 48-character lines, e.g. 100 typed characters give
				// lines of 48, 48 and 4. The loop ends once the line end reaches len.
				for (int n = 0; n< 1000; n++)
				{
					int lineEnd = len; 
					if (lineEnd > lineStart + 48) lineEnd = lineStart + 48;
						
					string line =  intro.Substring(lineStart,lineEnd-lineStart);
					
					float lineSpacing = 1;
					if (Screen.width >1600) lineSpacing = 1.7f;
					GUI.Label ( new Rect(Screen.width*0.18f,0.3f*Screen.height + 60*n*lineSpacing,  Screen.width*0.76f, 0.32f*Screen.height),line,styleMedCenRegular);
					lineStart = lineEnd;
					if (lineStart >= len) break;
				}
			}
			
			// game over
			
			if (PlayerPrefs.GetInt("castleDamage") >= 21)
			{
				Color oldC = GUI.color;
				Color C = oldC;
				C.a = 0.4f;
				GUI.color = C;
				
				GUI.DrawTexture(new Rect(0.1f*Screen.width,0.1f*Screen.height,0.8f*Screen.width,0.8f*Screen.height),black);
				GUI.color = oldC;
				
				GUI.Label ( new Rect(Screen.width/2 - 300, Screen.height/2 - 300,600,80),"CASTLE DESTROYED",styleMedCen);
				
				GUI.Label ( new Rect(Screen.width/2 - 300, Screen.height/2 - 200,600,80),"Survived " + currentWave + " Waves" ,styleMedCen);
				
				// Mode is forced to 10 on every frame while damage is at 21 or more. Past 25
				// seconds castleDamage is then 21, so the NO button below is hidden and only YES
				// leaves the prompt.
				mode = 10;
			}
			
			
			
			// return to menu?
			if (mode == 10)
			{
				GUI.Label ( new Rect(Screen.width/2 - 300, Screen.height/2 - 100,600,80),"Return To Main Menu?",styleMedCen);
				if (GUI.Button( new Rect(Screen.width/2 - 50,Screen.height/2 - 10,100,90),"YES", styleMedCenGreen)) Application.LoadLevel("GuiMain");
				if (castleDamage < 21) if (GUI.Button( new Rect(Screen.width/2 - 50,Screen.height/2 + 80,100,90),"NO", styleMedCenGreen)) mode = 0;
			}
			
			// normal
			else
			{
				// The bar starts 330·sc left of center, and each slot is half its texture width
				// times sc. At 1920 wide, sc 1.5 gives rx = 960 - 495 = 465.
				int rx = (int)(Screen.width/2 - sc*110*3);
				if (Screen.width < 1300) rx += 100;
				for (int n = 0; n< wallItems.Length; n++)
				{
					// buy a wall item
					int w = (int)(wallItems[n].width/2*sc);
					// The invisible button exists only when the slot is affordable. The icon label
					// drawn afterwards shows it normal or grey.
					if (coinsLeft >= coinCost[n])
					if (GUI.Button( new Rect(rx,Screen.height -128*sc ,w,128*sc)," ",style)) 
					{
						
						float distance = Mathf.Infinity;
						// The ray hits only layer 8, starts 50 pixels above the first touch (or
						// the mouse), and places the item only where the surface normal's y
						// exceeds 0.9, that is, within about 26 degrees of level.
						int mask =  1<<8;
						RaycastHit hit = new RaycastHit();
						
						var mp = Input.mousePosition;
						if (Input.touchCount >= 1) 
						mp = Input.GetTouch(0).position;
						Ray ray = cam.ScreenPointToRay(new Vector3(mp.x,mp.y+50, 0));
						if (Physics.Raycast(ray.origin,ray.direction, out hit, distance, mask))
		 				{
							if (hit.normal.y > 0.9f )  
							{
			  					var inst = (Transform)Instantiate(wallItemsInst[n], hit.point, Quaternion.identity);
								
								var rot = inst.rotation;
								var euler = rot.eulerAngles;
								// The item's yaw is the camera's yaw plus 180, so its forward axis
								// points back toward the camera.
								euler.y = this.transform.rotation.eulerAngles.y+180;
								rot.eulerAngles = euler;
								inst.rotation = rot;
								
								// subtract cost
								coinsLeft -= coinCost[n];
								// Writing the lowered total keeps PlayerPrefs equal to coinsLeft,
								// so LateUpdate does not treat it as a gain.
								PlayerPrefs.SetInt("coinsLeft",coinsLeft);
							}
						
						}
					}
				
					if (coinsLeft >= coinCost[n]) 
					GUI.Label( new Rect(rx,Screen.height -128*sc-3,w,128*sc),wallItems[n],style);
					else
					GUI.Label( new Rect(rx,Screen.height -128*sc-3,w,128*sc),wallItems[n],styleGrey);
				
					GUI.Label ( new Rect(rx + w/2 - 16*sc,Screen.height-8 - 32*sc,32*sc,32*sc),"" + coinCost[n],styleSmall);
					if (coinsLeft < coinCost[n])
					GUI.Label ( new Rect(rx + w/2 - 19*sc,Screen.height-6 - 32*sc,32*sc,32*sc),"xxx" + (coinCost[n]<= 9 ? "" : "x"),styleGrey);
				
					rx += w;
				}
			}
		}
	}
	
	public void  LateUpdate () {
		
		
		if (mode == 1)
		{
			// The picker hides the other icons and tints the camera icon. A press outside the
			// central 600×700 area returns to mode 0. Mode 10 uses the same bounds for touch but
			// 400×400 for the mouse.
			foreach (GUITexture g in otherIcons) g.enabled = false;
			guiCameraIcon.color = new Color(1,0.1f,0.1f,0.5f);
			guiCameraIcon.enabled = true;	
			
			if (Input.touchCount > 0)
			if (Mathf.Abs(Input.GetTouch(0).position.x - Screen.width/2) > 300 || Mathf.Abs(Input.GetTouch(0).position.y - Screen.height/2) > 350) mode = 0;
			if (Input.GetMouseButton(0))
			if (Mathf.Abs(Input.mousePosition.x - Screen.width/2) > 300 || Mathf.Abs(Input.mousePosition.y - Screen.height/2) > 350) mode = 0; 
		}
		
		else if (mode == 10)
		{
			foreach (GUITexture g in otherIcons) g.enabled = false;
			guiCastleIcon.color = new Color(1,0.1f,0.1f,0.5f);
			guiCastleIcon.enabled = true;	
			
			if (Input.touchCount > 0)
			if (Mathf.Abs(Input.GetTouch(0).position.x - Screen.width/2) > 300 || Mathf.Abs(Input.GetTouch(0).position.y - Screen.height/2) > 350) mode = 0;
			if (Input.GetMouseButton(0))
			if (Mathf.Abs(Input.mousePosition.x - Screen.width/2) > 200 || Mathf.Abs(Input.mousePosition.y - Screen.height/2) > 200) mode = 0; 
		}
		
		else
		{
			foreach (GUITexture g in otherIcons) g.enabled = true;
			guiCastleIcon.color = new Color(0.5f,0.5f,0.5f,0.5f);
			guiCameraIcon.color = new Color(0.5f,0.5f,0.5f,0.5f);
		}
		
		
		// A higher stored value is adopted with the coin sound. A lower stored value is ignored,
		// since purchases lower both values together.
		int storedCoins = PlayerPrefs.GetInt("coinsLeft");
		if (storedCoins > coinsLeft) 
		{
			coinMusic.Play();
			coinsLeft = storedCoins;
		}
	
		// While wallItem.selectedItem is true, everything below is skipped for the frame,
		// including camera placement.
		if (wallItem.selectedItem) return;
		

        hdown = false;
					
		// phone
        if (Input.touchCount > 0)
        {
			// Any touch ends enemy following.
			enemyCam = 0;
			touchDeltaPosition = Vector2.zero;
			var touch = Input.GetTouch(0);
			
			// 1 finger touch
			if (Input.touchCount == 1)
			{
				if (touch.phase == TouchPhase.Moved)	touchDeltaPosition = 0.2f*Input.GetTouch(0).deltaPosition;
				
				// A touch within 100·sc of the right edge opens the view picker near height -
				// 106·sc or the menu prompt near height - 32·sc, each with a 32·sc tolerance.
				if (touch.position.x > Screen.width - 100*sc) 
				if (Mathf.Abs(touch.position.y -(Screen.height - 106*sc)) < 32*sc ) mode = 1;
				
				if (touch.position.x > Screen.width - 100*sc) 
				if (Mathf.Abs(touch.position.y -(Screen.height - 32*sc)) < 32*sc ) mode = 10;
			}
			
			// 2 finger touch
			int touchCount = Input.touchCount;
		
			switch (touchCount)
			{
				// spread to zoom in/out
				case 2:
				
					// determine current spread distance
					var touch0a = Input.GetTouch(0);
					var touch1a = Input.GetTouch(1);
					var dx = touch0a.position.x - touch1a.position.x;
					var dy = touch0a.position.y - touch1a.position.y;
					
					
					var fingerSpreadCurrDist = Mathf.Sqrt( dx*dx + dy*dy );
					if (fingerSpreadStarted == 0)
					{
						fingerSpreadStarted = 1;
						fingerSpreadStartDist = fingerSpreadCurrDist;
					}
					else
					{
						// Zoom follows the change in finger distance since the previous frame.
						// Spreading from 200 to 230 pixels gives 3, which lowers zoom by 0.3 and
						// height by 1.5.
						var d = fingerSpreadCurrDist - fingerSpreadStartDist;
						
						magnify = 0.1f*d;
						fingerSpreadStartDist = fingerSpreadCurrDist;
						
						touchDeltaZoom = magnify;
						
						if (magnify > 5) magnify = 5;
						if (magnify < 0.6f) magnify = 0.6f;
					}
						
				break;
				
				default:
				
					fingerSpreadStarted = 0;
					touchDeltaZoom = 0;
 	 	 	 	 	 	
				break;
			}
			
			// get angles
			if (Input.touchCount == 2)
			if (Input.GetTouch(1).phase == TouchPhase.Began) 
			{
				// When the second finger lands, the current angle becomes the base and angle0 the
				// finger angle, so the target angle starts equal to angle.
				var tp = Input.GetTouch(1).position - Input.GetTouch(0).position;
				angleStart = angle;
				angle0 = Mathf.Atan2(tp.y,tp.x);
            	anglet =  angle0;	
				
			}
			
			// rotate
		    if (Input.touchCount == 2 && (touch.phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)) 
			{
				// The angle updates only while one finger is nearly still, moving less than 7
				// pixels this frame. Turning the fingers +0.2 radians lowers the target angle by
				// 0.2.
				if (Input.GetTouch(0).deltaPosition.magnitude < 7 &&
					Input.GetTouch(1).deltaPosition.magnitude > 0)
	            {
	                var t = Input.GetTouch(1).position - Input.GetTouch(0).position;
	                anglet = Mathf.Atan2(t.y,t.x);
				}
				else if (Input.GetTouch(1).deltaPosition.magnitude < 7 &&
					Input.GetTouch(0).deltaPosition.magnitude > 0)
	            {
	                var t = Input.GetTouch(1).position - Input.GetTouch(0).position;
	                anglet = Mathf.Atan2(t.y,t.x);
				}
	
			}
			else
			{
				touchDeltaRot = 0;
				touchDeltaZoom = 0;
			}
			
			
			hdown = true;
	    }
		
		// computer
		else
		{
			if (Input.GetMouseButton(0))
	        {
				enemyCam = 0;
	            // Mouse pan is 0.2 times the pixel movement since last frame. mousePosLast is
	            // refreshed every frame, even with no button held, so a new press does not jump.
	            touchDeltaPosition = 0.2f*(Input.mousePosition - (Vector3)mousePosLast);
				hdown = true;
				
				if (Input.mousePosition.x > Screen.width - 100*sc) 
				if (Mathf.Abs(Input.mousePosition.y -(Screen.height - 106*sc)) < 32*sc ) 
				{
					Debug.Log("hita");
					mode = 1;
				}
				
				if (Input.mousePosition.x > Screen.width - 100*sc) 
				if (Mathf.Abs(Input.mousePosition.y -(Screen.height - 32*sc)) < 32*sc ) 
				{
					Debug.Log("hitb");
					mode = 10;
				}
	        }
			
			
				
			if (Input.GetMouseButton(1)) 
			{
				// Right drag turns the view one degree per pixel of horizontal movement.
				angleStart += Mathf.Deg2Rad*(Input.mousePosition.x - mousePosLast.x);
				hdown = true;
			}
	 	 	 else
			{
				touchDeltaRot = 0;
				touchDeltaZoom = 0;
				
			}
			
			if (Input.GetMouseButton(2)) 
			{
				// Middle drag zooms by 0.2 per pixel of horizontal movement.
				touchDeltaZoom = 0.2f*(Input.mousePosition.x - mousePosLast.x);
				hdown = true;
			}
			
			
				
            mousePosLast = Input.mousePosition;
		}
		
        if (hdown == false) touchDeltaPosition = Vector2.zero;
        
		
		// lower pan speed if high res display
		if (Screen.width> 1280)  touchDeltaPosition *= 0.5f;
		
		// left right
		var offset = Vector3.zero;
        offset.x = -touchDeltaPosition.x;
        offset.z = -touchDeltaPosition.y;
        
        // Rotating by the camera's rotation makes a drag move the target relative to the view. The
        // offset is negated so the scene moves with the finger, and its y part is dropped.
        offset = this.transform.rotation*offset;
  		targetPosition.x += offset.x;
        targetPosition.z += offset.z;
		
		// rotate
		angle = Mathf.Lerp(angle,angleStart + (angle0-anglet),5.0f*Time.deltaTime);

    	// height
		height -=  0.5f*touchDeltaZoom;
		
		// zoom
		zoom -= 0.1f*touchDeltaZoom;
		if (zoom < 4.0f) zoom = 4.0f;
		if (zoom > 38.0f) zoom = 38.0f;
		// zoom and height are clamped here, after the zoom delta has been applied.
		gzoom = zoom;
		
		if (height < 2) height = 2;
		if (height > 120) height = 120;
		
       // While picking a view or following an enemy the camera eases into place. Otherwise it
       // snaps to the orbit point. Following then overrides the first ease with a point distanceUp
       // above and distanceAway along forward from the enemy target.
       if (mode == 1 || enemyCam > 0) 
		{
			this.transform.position = Vector3.Lerp(this.transform.position,
			targetPosition + new Vector3(zoom*Mathf.Cos(angle),height,zoom*Mathf.Sin(angle)),Time.deltaTime * smooth);
			
			if (enemyCam > 0)
			{
				targetPosition = enemyTargets[enemyCam-1].position;
				this.transform.position = Vector3.Lerp(this.transform.position, enemyTargets[enemyCam-1].position + Vector3.up * distanceUp + this.transform.forward * distanceAway, Time.deltaTime * smooth);
			}
		}
		else this.transform.position = targetPosition + new Vector3(zoom*Mathf.Cos(angle),height,zoom*Mathf.Sin(angle));
		
		// Looking at the target last sets the rotation that the next frame uses to orient panning
		// and placed items.
		this.transform.LookAt(targetPosition);
	}
}
