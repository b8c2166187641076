/*
 * Turns the character by horizontal drag and walks it forward while one touch or the left mouse
 * button is held. Each LateUpdate projects the character to screen space and latches a press that
 * starts near that point. It adds the drag to the yaw and moves forward through the
 * CharacterController with a constant downward pull. A smoothed speed estimate drives the
 * Animator's Speed parameter.
 */
using UnityEngine;

public class rotArcher : MonoBehaviour
{

    public Vector3 absEuler;
    public Vector3 absEulerOrig;
    public float rad;
    public Vector2 mousePosLast;
    public Camera cam;
    public bool down;
    public bool hdown;
    public Animator avatar;
    public CharacterController controller;
    public float speed;
    public Vector3 lastPos;
    public float vel;

    public rotArcher()
    {
        // Grab radius in screen pixels: a press only takes hold if it begins within 80 pixels of
        // the character's projected position.
        rad = 80;
        speed = 0.02f;
    }

    void Start()
    {
        absEuler = transform.eulerAngles;
        absEulerOrig = absEuler;
        lastPos = transform.position;
        avatar = (Animator)GetComponent(typeof(Animator));
        controller = (CharacterController)GetComponent(typeof(CharacterController));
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
            // Once latched, down keeps the drag rotating even after the pointer leaves the radius;
            // it clears only on a frame with no touch and no mouse button.
            if (dist < rad || down)
            {
                down = true;
                absEuler.y += deltMouse.x;
                transform.eulerAngles = absEuler;
            }
        }

        // Exponential average of measured speed: starting from 0 with a measured 1 unit per
        // second, vel becomes 0.1, then 0.19 on the next frame.
        vel = 0.9f * vel + 0.1f * ((lastPos - transform.position).magnitude / Time.deltaTime);
        avatar.SetFloat("Speed", vel, 0.1f, Time.deltaTime);
        Vector3 delt;
        if (hdown)
        {
            delt = transform.forward;
            transform.LookAt(transform.position + delt);
            delt *= speed;
            if (Input.GetButton("Jump"))
            {
            }
            // Constant downward pull of 1.1 units per second keeps the controller pressed to the
            // ground; with speed 0.02 the forward step is only 0.02 units per second.
            delt.y -= 1.1f;
            controller.Move(delt * Time.deltaTime);
        }
        lastPos = 0.5f * lastPos + 0.5f * transform.position;
        if (avatar.GetCurrentAnimatorStateInfo(0).IsName("ARCH_aim"))
        {
        }
        else
        if (avatar.GetCurrentAnimatorStateInfo(0).IsName("ARCH_shoting"))
        {
        }

    }
}
