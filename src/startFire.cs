using UnityEngine;

public class startFire : MonoBehaviour
{

    public float lastUpdate;
    public Transform fireRef;

    public startFire()
    {
        lastUpdate =  -10;
    }

	void Start ()
	{

	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		// Enemies are checked every 3 seconds rather than every frame.
		if (Time.time <= lastUpdate + 3)
		{
		}
		else
		{
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy"))
            {
                float dist = Vector3.Distance(transform.position, enemy.transform.position);
                // The first enemy within 8 units starts a fire and disables the script; the loop
                // stops there, so several enemies close at once add castle damage only once.
                if (dist < 8)
                {
                    if (fireRef)
                        Instantiate(fireRef, transform.position, Quaternion.identity);
                    PlayerPrefs.SetInt("castleDamage", PlayerPrefs.GetInt("castleDamage") + 1);
                    this.enabled = false;
                    break;
                }
            }

            lastUpdate = Time.time;
		}
	}
}
