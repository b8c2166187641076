/*
 * Runs a computer-controlled archer that waits out a start delay, then turns toward the nearest
 * active enemy and shoots whenever its Animator enters the aim state. The enemy list and target
 * are refreshed every 5 seconds, while distances are checked every frame. Any enemy within 2 units
 * kills the archer, which then sinks into the ground until it is destroyed. Shots clone the held
 * arrow object, and kills and arrows are tallied in PlayerPrefs.
 */
using UnityEngine;

public class rotArcherAuto : MonoBehaviour
{

    public Animator avatar;
    public CharacterController controller;
    public Transform[] enemies;
    public float startTime;
    public float lastUpdate;
    public int closest;
    public bool lastAim;
    public MonoBehaviour arrowRen;
    public Transform spineLookAt;
    public Transform spineLookAtChild;
    public Transform spineMatch;

    public int damage;
    public float diedTime;
    public AudioClip ShootMusic;
    AudioSource shootMusic;
    public AudioClip DieMusic;
    AudioSource dieMusic;

    public rotArcherAuto()
    {
        startTime = -10;
        lastUpdate = -10;
        closest = -1;
    }

    void Start()
    {
        // Integer Random.Range excludes its upper bound, so the stagger is 0, 1 or 2 whole
        // seconds; with the further 3 second wait in LateUpdate, archers begin acting 3 to 5
        // seconds after Start.
        startTime = Time.time + UnityEngine.Random.Range(0, 3);
        avatar = (Animator)GetComponent(typeof(Animator));
        controller = (CharacterController)GetComponent(typeof(CharacterController));
        // The held arrow stays hidden until the Animator reaches the ready state that draws it
        // from the back.
        arrowRen.renderer.enabled = false;

        // Each clip gets its own AudioSource, so the shoot and death sounds can play over each
        // other.
        shootMusic = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        shootMusic.loop = false;
        shootMusic.clip = ShootMusic;
        shootMusic.volume = 0.8f;

        dieMusic = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        dieMusic.loop = false;
        dieMusic.clip = DieMusic;
        dieMusic.volume = 0.3f;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        float dist = 0;
        float closestDist;
        
        // Damage above 9 marks the archer dead; it becomes 10 when an enemy comes within 2 units.
        // For 2 seconds it then sinks at 0.42 units per second, about 0.84 units in all, and
        // afterwards does nothing until the pending Destroy removes it.
        if (damage > 9)
        {
            if (Time.time >= diedTime + 2)
            {

            }
            else
            {
                Vector3 np;
                np = transform.position;
                np.y -= 0.42f *  Time.deltaTime;
                transform.position = np;
            }
            return;
        }
        else
        {
            // After the start time both calls run each frame, damping Speed toward 0 and then
            // toward -1. Before it, only the first runs and the method returns without aiming.
            avatar.SetFloat("Speed", 0, 0.1f, Time.deltaTime);
            if (Time.time >= startTime + 3)
            {
                avatar.SetFloat("Speed", -1, 0.1f, Time.deltaTime);
            }
            else
            {
                return;
            }
        }

        // Sentinel above any real distance: with no enemies the death check never passes and
        // closest stays -1.
        closestDist = 10000000000.0f;
        // Rebuilt at most every 5 seconds. Two tag searches first count, then fill, keeping only
        // objects whose first MonoBehaviour is enabled. Both searches must yield the same
        // qualifying set for the count to fit the fill.
        if (Time.time > lastUpdate + 5)
        {
            int idx;
            idx = 0;
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy"))
            {
                MonoBehaviour script = (MonoBehaviour)enemy.GetComponent(typeof(MonoBehaviour));
                if (script && script.enabled) idx++;
            }
            enemies = new Transform[idx];
            idx = 0;
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy"))
            {
                MonoBehaviour script = (MonoBehaviour)enemy.GetComponent(typeof(MonoBehaviour));
                if (script && script.enabled)
                {
                    enemies[idx] = enemy.transform;
                    idx++;
                }
            }
            closest = -1;
            for (idx = 0; idx < enemies.Length; idx++)
            {
                if (enemies[idx])
                {
                    dist = (transform.position - enemies[idx].position).magnitude;
                }
                if (dist < closestDist)
                {
                    closestDist = dist;
                    closest = idx;
                }
            }
            lastUpdate = Time.time;
        }

        // closestDist is recomputed every frame, though closest only changes on the 5 second
        // refresh, so the death check tracks enemies that move in between; a slot whose enemy was
        // destroyed since the refresh is passed over.
        for (int idx = 0; idx < enemies.Length; idx++)
        {
            if (enemies[idx])
            {
                dist = (transform.position - enemies[idx].position).magnitude;
            }
            if (!enemies[idx] || dist >= closestDist) continue;
            closestDist = dist;
        }

        // Because damage becomes 10, the next frame takes the dead branch, so the soldiersKilled
        // count and death sound happen once per archer. The rest of this frame still runs and can
        // aim once more.
        if (closestDist < 2)
        {
            avatar.SetFloat("Damage", 10);
            Destroy(gameObject, 11);
            damage = 10;
            diedTime = Time.time;
            PlayerPrefs.SetInt("soldiersKilled", PlayerPrefs.GetInt("soldiersKilled") + 1);
            if (dieMusic) dieMusic.Play();
        }

        if (closest < 0) return;
        if (!enemies[closest]) return;

        Quaternion q;
        q = transform.rotation;
        Vector3 lookTo;
        lookTo = enemies[closest].position;
        lookTo.y = transform.position.y;

        // Turning is yaw only, since lookTo shares the archer's height. A Slerp factor of 0.95
        // covers 95 percent of the gap each frame: a 40 degree gap leaves 2 degrees.
        transform.LookAt(lookTo, Vector3.up);
        transform.rotation = Quaternion.Slerp(q, transform.rotation, 0.95f);
        // spineLookAt points at the target and spineMatch copies the world rotation of its child,
        // so the child's offset decides how the spine bone leans toward the enemy.
        spineLookAt.LookAt(enemies[closest], Vector3.up);
        spineMatch.rotation = spineLookAtChild.rotation;

        if (avatar.GetCurrentAnimatorStateInfo(0).IsName("ARCH_ready_arrow_fromBack"))
        {
            arrowRen.renderer.enabled = true;
        }
        bool isAiming = avatar.GetCurrentAnimatorStateInfo(0).IsName("ARCH_aim");
        // Rising edge: only the first frame in ARCH_aim fires, since lastAim stays true for the
        // rest of that state.
        if (isAiming && !lastAim)
        {
            // The held arrow is the template. The clone takes its current world pose, and enabling
            // its first MonoBehaviour sets it going. It is destroyed after 10 seconds, and the
            // held arrow is hidden until the next ready state.
            GameObject arrow = (GameObject)Instantiate(arrowRen.gameObject,arrowRen.gameObject.transform.position,arrowRen.gameObject.transform.rotation);
            MonoBehaviour script = (MonoBehaviour)arrow.GetComponent(typeof(MonoBehaviour));
            script.enabled = true;

            PlayerPrefs.SetInt("arrows", PlayerPrefs.GetInt("arrows") + 1);
            Destroy(arrow,10);
            arrowRen.renderer.enabled = false;
            shootMusic.Play();
        }
        lastAim = isAiming;
    }
}
