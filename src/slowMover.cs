/*
 * Walks a character through a chain of named waypoints, then stops, and can then act as a
 * catapult. Start resolves each waypoint by name and starts the walk animation. Update steers
 * horizontally toward the current waypoint through the CharacterController and advances on
 * arrival. After the last waypoint, a mover with a rock prefab launches rocks on the Animator's
 * shot state, and one flagged seige sets SeigeDone when it arrives.
 */
using UnityEngine;

public class slowMover : MonoBehaviour
{

    public Animator avatar;
    public CharacterController controller;
    public Transform[] targets;
    public string prefix;
    public Transform[] path;
    public float speed;
    public int onIdx;
    public bool doneMoving;
    public MonoBehaviour rockRen;
    public MonoBehaviour rockPrefab;
    public bool lastShot;
    public float lastShotTime;
    public float delay;
    public bool seige;

    public slowMover()
    {
        speed = 0.02f;
        lastShotTime = -10f;
        delay = 0.15f;
    }

    void Start()
    {
        // SeigeDone is cleared at start and set to 1 when the path ends, only on movers flagged
        // seige.
        if (seige) PlayerPrefs.SetInt("SeigeDone", 0);
        avatar = (Animator)GetComponent(typeof(Animator));
        controller = (CharacterController)GetComponent(typeof(CharacterController));
        avatar.SetFloat("Speed", 1, 0.1f, Time.deltaTime);
        // Fills path by name: with prefix wp and an array length of 3 it looks up wp0, wp1 and
        // wp2. The inspector's array length sets how many waypoints are used, and each name must
        // exist in the scene.
        for (int idx = 0; idx < path.Length; idx++)
        {
            path[idx] = GameObject.Find(prefix + idx).transform;
        }
        if (rockPrefab) rockRen.renderer.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // After arrival, a mover with a rockPrefab fires like a catapult. The rock shows in the
        // loading state, and the else below belongs to the inner if, releasing one rock per shot
        // state once delay seconds have passed.
        if (doneMoving && rockPrefab)
        {
            if (avatar.GetCurrentAnimatorStateInfo(0).IsName("Catapult_loading"))
            {
                rockRen.renderer.enabled = true;
            }
            bool isShot = avatar.GetCurrentAnimatorStateInfo(0).IsName("Catapult_shot");
            if (isShot && !lastShot)
			{
				lastShotTime = Time.time;
			}
			if (isShot)
			if (Time.time <= lastShotTime + delay)
			{            
			}
			else
            {
                lastShotTime = 10000000000.0f;
                GameObject rock = (GameObject)Instantiate(rockPrefab.gameObject, rockRen.gameObject.transform.position, transform.rotation);
                MonoBehaviour script = (MonoBehaviour)rock.GetComponent(typeof(MonoBehaviour));
                script.enabled = true;

                Destroy(rock, 12);
                rockRen.renderer.enabled = false;
            }
                lastShot = isShot;
        }
        if (doneMoving) return;
        // Steering ignores height, since delta.y is zeroed, so a waypoint counts as reached within
        // 2 units horizontally. The next waypoint is taken in the same frame, so the mover does
        // not stall.
        Vector3 delta = path[onIdx].position - transform.position;
        delta.y = 0;
        if (delta.magnitude < 2)
        {
            onIdx = onIdx + 1;
            if (onIdx >= path.Length)
            {
                doneMoving = true;
                // A near-zero damping time makes Speed drop to 0 almost at once as the path ends.
                avatar.SetFloat("Speed", 0, 0.001f, Time.deltaTime);
                if (seige) PlayerPrefs.SetInt("SeigeDone", 1);
                return;
            }
            delta = path[onIdx].position - transform.position;
            delta.y = 0;
        }

        Vector3 dir;
        dir = delta.normalized;
        transform.LookAt(transform.position + dir);

        dir *= speed;
        if (Input.GetButton("Jump"))
        {
        }
        // Constant 1.1 units per second downward pull keeps the controller grounded; forward
        // motion is speed units per second along dir.
        dir.y -= 1.1f;
        controller.Move(dir * Time.deltaTime);
    }
}
