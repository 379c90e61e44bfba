/*
 * Drives one alien: it appears at x 4 with random height and scale, flies straight toward where
 * the player stood at spawn, and dies when hit by a slow bullet. Its speed is read each frame from
 * ObjectDuplicate on AlienSpawn, which also takes the 1000-point reward and whose game flag
 * removes aliens when play stops. A dead alien falls under gravity and, with blood on, spawns
 * blood every frame.
 */
using UnityEngine;

public class AlienBehaviour : MonoBehaviour {

    private float dirx;
    private float diry;
    private float length;
    private bool dead;
    private bool isblood;

    public GameObject alitarg;
    public GameObject blood;
    public float speed;

    // Use this for initialization
    void Start () 
	{
        alitarg = GameObject.FindGameObjectWithTag("Player");
        isblood = GameObject.Find("SettingsUI").GetComponent<SettingsOps>().isblood;

        float newscale = Random.Range(1f, 2f);
        GetComponent<Transform>().localScale = new Vector3(newscale, newscale);

        GetComponent<Transform>().position = new Vector3(4f,Random.Range(0f,4f));

        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            dirx = alitarg.transform.position.x - this.transform.position.x;
            diry = alitarg.transform.position.y - this.transform.position.y;
            // dirx/length and diry/length form a unit vector fixed at Start; a player at offset
            // (-3, -4) gives length 5 and direction (-0.6, -0.8).
            length = Mathf.Sqrt(dirx * dirx + diry * diry);

            GetComponent<Rigidbody2D>().gravityScale = 0f;
        }

    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "bullet")
        {
            // Only bullets moving at 5 or less in x count; ShotBehaviour divides a bullet's
            // velocity by 1000 when it hits a mob.
            if (Mathf.Abs(collision.gameObject.GetComponent<Rigidbody2D>().velocity.x) <= 5f)
            {
                dead = true;
                GetComponent<Rigidbody2D>().gravityScale = 1f;
                GetComponent<CapsuleCollider2D>().isTrigger = true;
                GameObject.Find("AlienSpawn").GetComponent<ObjectDuplicate>().score += 1000;
            }
        }
    }

    // Update is called once per frame
    void Update () 
	{
        if (GameObject.Find("AlienSpawn").GetComponent<ObjectDuplicate>().game == false)
        {
            Destroy(this.gameObject);
        }
        else if (dead == false)
        {
            Vector3 alienstep = new Vector3(dirx / length * speed * Time.deltaTime, diry / length * speed * Time.deltaTime);
            speed = GameObject.Find("AlienSpawn").GetComponent<ObjectDuplicate>().alienspeed;

            GetComponent<Transform>().position = GetComponent<Transform>().position + alienstep;
        }
        else
        {
            if (isblood == true)
            {
                Instantiate(blood, this.transform.position, this.transform.rotation, GameObject.Find("Main Camera").transform);
            }
        }
    }
}
