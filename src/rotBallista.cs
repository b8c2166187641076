/*
 * Aims a player-controlled ballista by dragging one touch or the left mouse button. A press that
 * starts within rad pixels of the ballista's screen position latches. While it is held, horizontal
 * drag turns the ballista about Y and vertical drag tilts it about Z, both clamped around the
 * angles it had at Start.
 */
using UnityEngine;

public class rotBallista : MonoBehaviour
{

    public Vector3 absEuler;
    public Vector3 absEulerOrig;
    public float rad;
    public Vector2 mousePosLast;
    public Camera cam;
    public bool down;
    public bool hdown;

    public rotBallista()
    {
        // Grab radius in screen pixels around the ballista's projected pivot.
        rad = 250;
    }

    void Start()
    {
        absEuler = transform.eulerAngles;
        absEulerOrig = absEuler;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        Vector3 p = cam.WorldToScreenPoint(transform.position);
        Vector2 pos2D;
        pos2D.x = p.x;
        pos2D.y = p.y;
        Vector2 dir2D = Vector2.zero;
        Vector2 deltMouse = Vector2.zero;
        hdown = false;
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
            {
                deltMouse = 0.2f * Input.GetTouch(0).deltaPosition;
            }
            dir2D = touch.position - pos2D;
            hdown = true;
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                dir2D = Input.mousePosition - (Vector3)pos2D;
                deltMouse = 0.3f * (Input.mousePosition - (Vector3)mousePosLast);
                hdown = true;
            }
            mousePosLast = Input.mousePosition;
        }

        float dist = dir2D.magnitude;
        if (!hdown)
        {
            down = false;
        }
        if (hdown || down)
        {
            if (dist < rad || down)
            {
                down = true;
                absEuler.y += deltMouse.x;
                absEuler.z += deltMouse.y;
                // Limits are relative to absEulerOrig, so a ballista placed at yaw 90 turns
                // between -21 and 201 degrees and tilts from 20 below to 50 above its starting Z.
                // Clamping the accumulated absEuler rather than the read-back transform angles
                // avoids 0/360 wraparound.
                if (absEuler.y < absEulerOrig.y - 111) absEuler.y = absEulerOrig.y - 111;
                if (absEuler.y > absEulerOrig.y + 111) absEuler.y = absEulerOrig.y + 111;

                if (absEuler.z < absEulerOrig.z - 20) absEuler.z = absEulerOrig.z - 20;
                if (absEuler.z > absEulerOrig.z + 50) absEuler.z = absEulerOrig.z + 50;
                transform.eulerAngles = absEuler;
            }
        }
    }
}
