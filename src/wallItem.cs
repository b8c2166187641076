/*
 * Lets the user select, rotate and drag an object with mouse or touch, sharing one static
 * selection across all instances. Each frame Update first removes this item's spawned panel if
 * another item is selected, or spawns or pins it if this one is; it then selects on a press within
 * a zoom-scaled screen radius. While held, right button or multi-touch rotates within clamped
 * angles, and one pointer drags the object onto layer 8 hits with upward normals. Start must run
 * first to find the camera and record the original material and angles.
 */
using UnityEngine;

[System.Serializable]
public class wallItem : MonoBehaviour {
	[System.NonSerialized]
	public static wallItem selectedItem;
	public Camera cam;
	public Vector3 absEuler;
	public Vector3 absEulerOrig;
	public float rad = 250.0f;
	public Vector2 mousePosLast;
	public bool selected;
	public bool hdown;
	public Renderer myrenderer;
	public Material materialOrig;
	public Material materialOutlined;
	public Transform panelRef;
	public Transform panel;
	public float magPanel = 1.0f;
	
	public void Start () {
		cam = (Camera)GameObject.Find("Camera").GetComponent(typeof(Camera)); 
		absEuler = transform.eulerAngles;
		absEulerOrig = absEuler;
		materialOrig = myrenderer.sharedMaterial;
	}
	
	public void Update () {
		if (selectedItem){
			if (selectedItem != this){
				myrenderer.sharedMaterial = materialOrig;
				if (panel)
					Destroy(panel.gameObject);
				return;
			}
			
			if (panelRef && !panel){
				panel = (Transform)Instantiate(panelRef, transform.position, Quaternion.identity); 
				panel.transform.rotation = panelRef.rotation;
				panel.localScale = panel.localScale * magPanel;
				panel.parent = transform;
			}else if (panel){
				Vector3 position = panel.transform.position;
				// The spawned panel is pinned to a height of -6 every frame while this item stays
				// selected.
				float fixedY = -6;
				position.y = fixedY;
				panel.transform.position = position;
			}
		}
	
		bool touchBegan = false;
		Vector3 scr = cam.WorldToScreenPoint (transform.position);
		Vector2 pos2D = new Vector3 (0, 0);
		pos2D.x = scr.x;
		pos2D.y = scr.y;
		Vector2 dir2D;
		Vector2 deltaT = Vector2.zero;
		hdown = false;
		if (Input.touchCount > 0) {
			Touch t = Input.GetTouch (0);
			if (t.phase == TouchPhase.Moved)
				deltaT = 0.2f * Input.GetTouch (0).deltaPosition;
			if (t.phase == TouchPhase.Began)
				touchBegan = true;
			dir2D = t.position - pos2D;
			hdown = true;
		} else {
			if (Input.GetMouseButton (0)) {
				dir2D = Input.mousePosition - (Vector3)pos2D;
				deltaT = 0.3f * (Input.mousePosition - (Vector3)mousePosLast);
				hdown = true;
			} else
				dir2D = new Vector3 (0, 0);
			if (Input.GetMouseButtonDown (0))
				touchBegan = true;
			mousePosLast = Input.mousePosition;
		}
		
		// Example: rad 250 and gzoom 50 give 250 / 5 = 50 pixels; gzoom 20 gives 125, capped to
		// 60, then doubled to 120 on screens wider than 1280.
		float radBigger = rad / (MyCamera.gzoom * 0.1f);
		if (radBigger > 60)
			radBigger = 60;
		if (Screen.width > 1280)
			radBigger *= 2;
		float dist = dir2D.magnitude;
		// A new press outside the radius clears the shared selection and removes the panel.
		if (touchBegan && dist > radBigger){
			myrenderer.sharedMaterial = materialOrig;
			selectedItem = null;
			if (panel)
				Destroy(panel.gameObject);
		}
		
		if (!hdown)
			selected = false;
			
		if (touchBegan || selected){
			if (dist < radBigger || selected){
				selected = true;
				myrenderer.sharedMaterial = materialOutlined;
				
				if (Input.touchCount > 1 || Input.GetMouseButton(1)){ // rotate if right btn, not dragging
					absEuler.y += deltaT.x;
					absEuler.z += deltaT.y;
					
					// Yaw stays within 111 degrees either side of its starting value, roll within
					// -20 to +50.
					if (absEuler.y < absEulerOrig.y - 111)
						absEuler.y = absEulerOrig.y - 111;
						
					if (absEuler.y > absEulerOrig.y + 111)
						absEuler.y = absEulerOrig.y + 111;
						
					if (absEuler.z < absEulerOrig.z - 20)
						absEuler.z = absEulerOrig.z - 20;
					if (absEuler.z > absEulerOrig.z + 50)
						absEuler.z = absEulerOrig.z + 50;
					transform.eulerAngles = absEuler;
				}
			}
		}
		
		if (selected){
			selectedItem = this;
			float maxDistance = Mathf.Infinity;
			var layerMask = 1 << 8; //layermask for the wall itself, not to hit other objects
			RaycastHit hit = new RaycastHit();
			if (Input.touchCount == 1 || Input.GetMouseButton (0)){ //drag
				Vector3 pos = Input.mousePosition; 
				if (Input.touchCount == 1)
					pos = Input.GetTouch (0).position;
				Ray ray = cam.ScreenPointToRay (new Vector3 (pos.x, pos.y, 0));
				if (Physics.Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask)){ 
					// Only near-horizontal, upward-facing hits move the object, so it is not
					// placed on steep faces.
					if (hit.normal.y > 0.9f)
						transform.position = hit.point;
				}
			}	
		}
		
		if (!selected)
			selectedItem = null;
	}
}
