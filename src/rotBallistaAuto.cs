/*
 * Runs a computer-controlled ballista that, after a start delay, aims its spine chain at a chosen
 * enemy and launches a bolt each time its Animator enters the shot state. Every 5 seconds it
 * rebuilds the list of enemy-tagged objects and picks the nearest one at least 50 units away. The
 * loaded bolt is shown while loading and is cloned as the projectile when fired.
 */
using UnityEngine;

public class rotBallistaAuto : MonoBehaviour
{

    public Animator avatar;
    public CharacterController controller;
    public Transform[] enemies;
    public float startTime;
    public float lastUpdate;
    public int closest;
    public bool lastShot;
    public MonoBehaviour arrowRen;
    public Transform spineLookAt;
    public Transform spineLookAtChild;
    public Transform spineMatch;

    public rotBallistaAuto()
    {
        startTime = -10;
        lastUpdate = -10;
        closest = -1;
    }

    void Start()
    {
        startTime = Time.time + UnityEngine.Random.Range(0, 3);
        // The Animator is read from the grandparent transform, so this component must sit two
        // levels below the animated object.
        avatar = (Animator)transform.parent.parent.GetComponent(typeof(Animator));
        controller = (CharacterController)GetComponent(typeof(CharacterController));
        arrowRen.renderer.enabled = false;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        int idx;
        float closestDist;
        if (Time.time >= startTime + 3)
        {

        }
        else
        {
            avatar.SetFloat("Speed", 0, 0.1f, Time.deltaTime);
            return;
        }

        // Speed is driven to 1 every frame after the start delay, and to 0 before it.
        avatar.SetFloat("Speed", 1, 0.1f, Time.deltaTime);

        if (Time.time > lastUpdate + 5)
        {
            // Unlike the archer's list, this one takes every enemy-tagged object, active script or
            // not.
            idx = 0;
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy"))
            {
                idx++;
            }
            enemies = new Transform[idx];
            idx = 0;
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy"))
            {
                enemies[idx] = enemy.transform;
                idx++;
            }
            closestDist = 10000000000.0f;
            closest = 0;
            for (idx = 0; idx < enemies.Length; idx++)
            {
                float dist = (transform.position - enemies[idx].position).magnitude;
                // Enemies nearer than 50 units are skipped, so the nearest one beyond that range
                // is preferred. closest starts at 0, so index 0 stays chosen when every enemy is
                // inside 50 units; with an empty list the guard below stops aiming.
                if (dist < 50)
                {
                    continue;
                }
                if (dist < closestDist)
                {
                    closestDist = dist;
                    closest = idx;
                }
            }
            lastUpdate = Time.time;
        }


        // With no enemy found, or the target destroyed since the refresh, it neither aims nor
        // shoots.
        if (closest >= enemies.Length || !enemies[closest]) return;
        // Only the spine chain turns toward the target; the ballista's own transform is left as
        // placed.
        spineLookAt.LookAt(enemies[closest], Vector3.up);
        spineMatch.rotation = spineLookAtChild.rotation;

        bool isLoading = avatar.GetCurrentAnimatorStateInfo(0).IsName("Ballista_loading");
        // The bolt is visible in both the loading and loaded states and is hidden again when
        // launched.
        if (isLoading || avatar.GetCurrentAnimatorStateInfo(0).IsName("Ballista_Loaded"))
        {
            arrowRen.renderer.enabled = true;
        }
        bool isShot = avatar.GetCurrentAnimatorStateInfo(0).IsName("Ballista_shot");
        // Fires once per entry into Ballista_shot. The clone inherits the held bolt's world pose,
        // is set going by enabling its first MonoBehaviour, and is removed after 10 seconds.
        if (isShot && !lastShot)
        {
            GameObject bolt = (GameObject)Instantiate(arrowRen.gameObject,arrowRen.gameObject.transform.position,arrowRen.gameObject.transform.rotation);
            MonoBehaviour script = (MonoBehaviour)bolt.GetComponent(typeof(MonoBehaviour));
            script.enabled = true;
            Destroy(bolt,10);
            arrowRen.renderer.enabled = false;

        }
        lastShot = isShot;

    }
}
