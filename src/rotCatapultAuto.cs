/*
 * Runs a computer-controlled catapult that, after a start delay, faces the nearest object tagged
 * enemySeige and throws a rock shortly after its Animator enters the shot state. Targets are
 * refreshed every 5 seconds; with none found it idles. Each launch instantiates a separate rock
 * prefab and adds to the rocks count kept in PlayerPrefs.
 */
using UnityEngine;

public class rotCatapultAuto : MonoBehaviour
{

    public Animator avatar;
    public CharacterController controller;
    public Transform[] enemies;
    public float startTime;
    public float lastUpdate;
    public int closest;
    public bool lastShot;
    public float lastShotTime;
    public float delay;
    public MonoBehaviour rockRen;
    public MonoBehaviour rockPrefab;

    public rotCatapultAuto()
    {
        startTime = -10;
        lastUpdate = -10;
        closest = -1;
        lastShotTime = -10;
        // Seconds between entering the shot animation state and releasing the rock.
        delay=0.15f;
    }

    void Start()
    {
        startTime = Time.time + UnityEngine.Random.Range(0, 3);
        avatar = (Animator)GetComponent(typeof(Animator));
        controller = (CharacterController)GetComponent(typeof(CharacterController));
        rockRen.renderer.enabled = false;
        // The rocks counter is zeroed when a catapult starts; every launch below adds one.
        PlayerPrefs.SetInt("rocks", 0);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        int idx;
        if (Time.time >= startTime + 3)
        {

        }
        else
        {
            avatar.SetFloat("Speed", 0, 0.1f, Time.deltaTime);
            return;
        }

        avatar.SetFloat("Speed", 1, 0.1f, Time.deltaTime);

        if (Time.time > lastUpdate + 5)
        {
            idx = 0;
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemySeige"))
            {
                idx++;
            }
            enemies = new Transform[idx];
            idx = 0;
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemySeige"))
            {
                enemies[idx] = enemy.transform;
                idx++;
            }
            float closestDist;
            closestDist = 10000000000.0f;
            // Starts at -1 so an empty list leaves no target and the catapult idles.
            closest = -1;
            for (idx = 0; idx < enemies.Length; idx++)
            {
                float dist = (transform.position - enemies[idx].position).magnitude;
                if (dist < closestDist)
                {
                    closestDist = dist;
                    closest = idx;
                }
            }
            lastUpdate = Time.time;
        }
        // With no siege engine found, or the target destroyed since, the catapult goes idle until
        // the next refresh.
        if (closest < 0 || !enemies[closest])
        {
            avatar.SetFloat("Speed", 0, 0.1f, Time.deltaTime);
            return;
        }

        Vector3 lookTo;
        lookTo = enemies[closest].position;
        lookTo.y = transform.position.y;

        // Yaw-only turn, since lookTo shares the catapult's height; unlike the archer it snaps
        // without smoothing.
        transform.LookAt(lookTo, Vector3.up);

        if (avatar.GetCurrentAnimatorStateInfo(0).IsName("Catapult_loading"))
        {
            rockRen.renderer.enabled = true;
        }
        bool isShot = avatar.GetCurrentAnimatorStateInfo(0).IsName("Catapult_shot");
        // Records the frame the shot state is entered; lastShotTime then gates the release.
        if (isShot && !lastShot)
		{
            lastShotTime = Time.time;
		}
		// The else pairs with the inner if, so it runs only while in Catapult_shot and more than
		// delay seconds after entry. Entering at 10.00 s releases on the first frame after 10.15
		// s. Setting lastShotTime to 1e10 then blocks a second release for the rest of that state,
		// and the next rising edge re-arms it.
		if (isShot)
		if (Time.time <= lastShotTime + delay)
		{            
		}
        else
        {
            lastShotTime = 10000000000.0f;
            // The rock comes from a separate prefab placed at the held rock's position but
            // oriented with the catapult body, and it lives for 12 seconds.
            GameObject rock = (GameObject)Instantiate(rockPrefab.gameObject, rockRen.gameObject.transform.position, transform.rotation);
            MonoBehaviour script = (MonoBehaviour)rock.GetComponent(typeof(MonoBehaviour));
            script.enabled = true;

            PlayerPrefs.SetInt("rocks", PlayerPrefs.GetInt("rocks") + 1);

            Destroy(rock, 12);
            rockRen.renderer.enabled = false;
        }
            lastShot = isShot;

    }
}
