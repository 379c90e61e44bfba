/*
 * Moves the player sideways by device tilt, freezes it while touching a mob and for two seconds
 * after, flips the sprite when tilting left, and fires a bullet on Fire1. Update builds the
 * direction from the tilt each frame and decides whether ActMove may run. ActMove applies the step
 * only once timeleft has counted down to zero. The sound setting comes from SettingsOps on
 * SettingsUI at each shot.
 */
using UnityEngine;

public class ActionMove : MonoBehaviour {

    private Animator action;
    private Vector3 ActionManMove;

    public float Xmin;
    public float Xmax;

    public GameObject bullet;
    public GameObject blood;

    /// <summary>
    /// Seconds until movement is allowed: set to 2 on mob contact and lowered by the frame time
    /// every frame, so it keeps falling below zero while free.
    /// </summary>
    public float timeleft;

    public float speed;

    // Use this for initialization
    void Start () 
	{
        action = GetComponent<Animator>();
        timeleft = 0f;
    }
	
	// Update is called once per frame
	void Update () 
	{
        //Moverment animation thing
        action.SetInteger("IsWalking?", 0);

        GetComponent<SpriteRenderer>().flipX = false;
        // Each comparison becomes 0 or 1 and they are subtracted: tilt 0.3 gives 1 - 0 = 1, tilt
        // -0.3 gives 0 - 1 = -1, and tilt within ±0.1 gives 0.
        ActionManMove = new Vector3(System.Convert.ToInt32(Input.acceleration.x > 0.1) - System.Convert.ToInt32(Input.acceleration.x < -0.1), 0f, 0f);

        if (GameObject.FindGameObjectWithTag("Mob") != null)
        {
            // While touching any mob the player is frozen: timeleft is reset to 2 each frame, so
            // movement resumes only 2 seconds after contact ends.
            if (!System.Array.Exists(GameObject.FindGameObjectsWithTag("Mob"), mob => GetComponent<BoxCollider2D>().IsTouching(mob.GetComponent<CapsuleCollider2D>())))
            {
                //Code controls
                if (Mathf.Abs(Input.acceleration.x) > 0.1f)
                {
                    ActMove();
                }
            }
            else
            {
                timeleft = 2f;
            }
        }
        else
        {
            if (Mathf.Abs(Input.acceleration.x) > 0.1f)
            {
                ActMove();
            }
        }
        
        if (Input.acceleration.x < -0.1)
        {
            GetComponent<SpriteRenderer>().flipX = true;
        }

        if (Input.GetButtonDown("Fire1"))
        {
            if (GameObject.Find("SettingsUI").GetComponent<SettingsOps>().issfx == true)
            {
                GetComponent<AudioSource>().Play();
            }
            // The bullet appears ahead of the player, offset in x by the sprite width divided by
            // 1.6.
            Instantiate(bullet, transform.position + new Vector3(GetComponent<SpriteRenderer>().bounds.size.x / (1.6f), 0f, 0f), transform.rotation);
            
           
        }
            timeleft -= Time.deltaTime;
    }

    void ActMove()
    {
        if (timeleft <= 0)
        {
            action.SetInteger("IsWalking?", 1);
            transform.localEulerAngles = new Vector3(0, 0, 0);
            transform.position += ActionManMove * speed * Time.deltaTime;
            // The step is applied first, then x is clamped to Xmin..Xmax.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, Xmin, Xmax),transform.position.y,transform.position.z);
        }
            

    }
}
