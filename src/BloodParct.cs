/*
 * Runs one blood particle: tinted by its parent, given a small random push, turned along its
 * motion while off the Platform, and destroyed after 180 frames or when play stops.
 */
using UnityEngine;

public class BloodParct : MonoBehaviour {

    private Vector2 randpushforce;
    private Quaternion bloodrotation = new Quaternion();
    private int framesleft;

	// Use this for initialization
	void Start () 
	{
        Color col = new Color(0,255f,0,255f);

        if (gameObject.transform.parent.gameObject.name == "Light")
        {
            col = new Color(255f, 255f, 255f, 255f);
        }

        GetComponent<SpriteRenderer>().color = col;

        // Integer Range(-1, 2) yields -1, 0 or 1, so the push is one of nine directions with 0.03
        // per axis.
        var XforRandomForceVel = Random.Range(-1, 2);
        var YforRandomForceVel = Random.Range(-1, 2);

        randpushforce = new Vector2(XforRandomForceVel, YforRandomForceVel);
        GetComponent<Rigidbody2D>().AddForce(randpushforce/100 * 3);

        framesleft = 60 * 3;
    }
	
	// Update is called once per frame
	void Update () 
	{
        Vector2 velocity = GetComponent<Rigidbody2D>().velocity;
        if (GetComponent<Collider2D>().IsTouching(GameObject.Find("Platform").GetComponent<Collider2D>()) == false)
        {
            // The angle is atan2(-vx, vy) in degrees plus 180; while touching the Platform the
            // last angle is kept.
            bloodrotation.eulerAngles = new Vector3(0f, 0f, ((Mathf.Atan2(-velocity.x, velocity.y) * (180 / Mathf.PI)) + 180));
        }
        transform.rotation = bloodrotation;
        framesleft -= 1;
        if (GameObject.Find("AlienSpawn").GetComponent<ObjectDuplicate>().game == false || framesleft == 0)
        {
            Destroy(this.gameObject);
        }
    }
}
