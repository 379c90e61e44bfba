/*
 * Sends a bullet toward the object tagged CursorTag with one force at Start, turned to face it.
 * Hitting a mob nearly stops it and hides its trail; hitting the Platform destroys it.
 */
using UnityEngine;

public class ShotBehaviour : MonoBehaviour {

    private float disX;
    private float disY;

    private float dis;

    public float force;
    private GameObject targetobject;

    // Use this for initialization
    void Start () 
	{
        var tform = GameObject.FindGameObjectWithTag("Player").transform;

        targetobject = GameObject.FindGameObjectWithTag("CursorTag");

        disX = targetobject.transform.position.x - this.transform.position.x;
        disY = targetobject.transform.position.y - this.transform.position.y;

        dis = Mathf.Sqrt(disX * disX + disY * disY);

        // Atan2 in degrees about the z axis points the bullet's x axis at the target.
        float angle = (Mathf.Atan2(disY, disX) * (180 / Mathf.PI));

        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

            // Force is the unit direction times force; an offset of (3, 4) gives (0.6, 0.8) *
            // force.
            GetComponent<Rigidbody2D>().AddForce(new Vector2(disX / dis, disY / dis) * force);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.gameObject.tag == "Mob")
        {
            GetComponent<Rigidbody2D>().velocity /= 1000;
            GetComponent<Rigidbody2D>().mass = 1f;
            GetComponent<TrailRenderer>().enabled = false;
        }
        else if (collision.transform.gameObject.name == "Platform")
        {
            Destroy(this.gameObject);
        }
    }
}
