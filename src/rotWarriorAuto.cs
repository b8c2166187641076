/*
 * Runs a computer-controlled melee warrior that, after a start delay, rebuilds the list of active
 * enemies five times a second and tracks the nearest distance. Within 3 units it turns to that
 * enemy and plays a strike clip; otherwise it plays a combat stance. Refreshes that find an enemy
 * very close add to a counter, and when it passes 10 the warrior plays its dying clip, is counted
 * in PlayerPrefs, then disables itself and is destroyed.
 */
using UnityEngine;

public class rotWarriorAuto : MonoBehaviour
{

    public CharacterController controller;
    public Transform[] enemies;
    public float startTime;
    public float lastUpdate;
    public int closest;
    public float closed;
    public int damage;
    public int enemiesIkilled;
    public AudioClip DieMusic;
    AudioSource dieMusic;

    public rotWarriorAuto()
    {
        startTime = -10f;
        lastUpdate = -10f;
        closest = -1;
        // closed holds the nearest enemy distance from the last refresh; the large start value
        // means no enemy counts as near before the first refresh.
        closed = 10000000000.0f;
    }

    void Start()
    {
        startTime = Time.time + UnityEngine.Random.Range(0, 3);

        controller = (CharacterController)GetComponent(typeof(CharacterController));

        dieMusic = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        dieMusic.loop = false;
        dieMusic.clip = DieMusic;
        dieMusic.volume = 0.2f;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        int idx;
        float dist;

        if (Time.time >= startTime + 3)
        {

        }
        else
        {
            return;
        }

        // Death set below takes effect on the next frame: wallItem and this script are disabled
        // and the object is removed 10 seconds later, so the count and sound happen once.
        if (damage > 10)
        {
            wallItem item = (wallItem)GetComponent(typeof(wallItem));
            item.enabled = false;
            this.enabled = false;
            Destroy(gameObject, 10);
            return;
        }

        // Refreshes every 0.2 seconds, keeping only enemies whose first MonoBehaviour is enabled.
        if (Time.time > lastUpdate + 0.2f)
        {
            idx = 0;
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy"))
            {
                MonoBehaviour script = (MonoBehaviour)enemy.GetComponent(typeof(MonoBehaviour));
                if (script.enabled) idx++;
            }
            enemies = new Transform[idx];
            idx = 0;
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy"))
            {
                MonoBehaviour script = (MonoBehaviour)enemy.GetComponent(typeof(MonoBehaviour));
                if (script.enabled)
                {
                    enemies[idx] = enemy.transform;
                    idx++;
                }
            }
            closed = 10000000000.0f;
            closest = 0;
            for (idx = 0; idx < enemies.Length; idx++)
            {
                dist = (transform.position - enemies[idx].position).magnitude;
                if (dist < closed)
                {
                    closed = dist;
                    closest = idx;
                }
            }
            lastUpdate = Time.time;

            // Counts refreshes with an enemy within 2.5 units, not distinct enemies. One enemy
            // staying close adds 1 every 0.2 seconds, so after 11 refreshes, about 2.2 seconds,
            // the count passes 10.
            if (closed < 2.5f) enemiesIkilled++;
        }

        if (enemiesIkilled > 10)
        {
            damage = 11;
            this.animation.CrossFade("NPS_Warr_dying_belt");
            PlayerPrefs.SetInt("soldiersKilled", PlayerPrefs.GetInt("soldiersKilled") + 1);
            dieMusic.Play();
        }
        else if (closed < 3 && enemies[closest])
        {
            // Reached when the nearest enemy at the last refresh was under 3 units and still
            // exists. With an empty list closed keeps its sentinel, so the test fails before
            // enemies[closest] would index the empty array.
            Quaternion q;
            q = transform.rotation;
            Vector3 lookTo;
            lookTo = enemies[closest].position;
            lookTo.y = transform.position.y;

            // Yaw-only turn that covers 95 percent of the remaining angle each frame.
            transform.LookAt(lookTo, Vector3.up);
            transform.rotation = Quaternion.Slerp(q, transform.rotation, 0.95f);

            // Clips play through the legacy Animation component; CrossFade is called every frame,
            // which keeps the chosen clip fading in.
            this.animation.CrossFade("NPS_Warr_right_blow");
        }
        else
        {
            this.animation.CrossFade("NPS_Warr_combat_mod");
        }
    }
}
