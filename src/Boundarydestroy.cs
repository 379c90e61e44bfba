/*
 * Destroys objects leaving this trigger; the one named 1stlayerboundary destroys only those tagged
 * Particle.
 */
using UnityEngine;

public class Boundarydestroy : MonoBehaviour {

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Particle" || gameObject.name != "1stlayerboundary")
        {
            Destroy(collision.gameObject); 
        }
    }
}
