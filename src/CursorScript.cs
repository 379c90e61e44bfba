/*
 * Moves this object to the mouse's world position each frame, with x held between just right of
 * the player and xmaxk, or within ±100 when there is no player.
 */
using UnityEngine;

public class CursorScript : MonoBehaviour
{

    private Vector3 mousePosition;

    private float xmin;
    private float xmax;

    public float xmaxk;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(GameObject.FindGameObjectWithTag("Player") != null)
        {
            xmin = GameObject.FindGameObjectWithTag("Player").transform.position.x;
            xmax = xmaxk;
        }
        else
        {
            xmin = -100f;
            xmax = 100f;
        }

        mousePosition = Input.mousePosition;
        mousePosition = Camera.main.ScreenToWorldPoint(mousePosition);

        //Moving from this objects position to the mouse pos
        transform.position = Vector2.Lerp(transform.position, mousePosition, 1f);


        // The lerp with factor 1 takes the mouse point outright; after the x clamp, z is forced to
        // -1.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, xmin + 0.25f, xmax), transform.position.y, -1f);
    }
}
