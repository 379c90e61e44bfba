using UnityEngine;

public class ObjectDuplicate : MonoBehaviour {

    public GameObject Alien;
    public GameObject Alien2;
    public Transform AlienDetails;
    public AnimationCurve alscurve;
    public AnimationCurve spawncurve;

    private float waittime; //Wait time between spawn
    public float alienspeed; //Alie speed
    private float spawnrate; //Spawn rate
    private float gametime; //Current time the game has run
    private float starttime; //Time of when the game has started

    public bool game; //Is the game currently active
    public int score; //Score

	// Use this for initialization
	void Start () 
	{
        // The game starts inactive until a button sets game to true.
        game = false;
        //The spawnrate
        spawnrate = 1f;
    }
	
	// Update is called once per frame
	void Update () 
	{
        //Controls the Instantiate method for spawning alien
        if (game == true && GameObject.FindGameObjectWithTag("Player") != null)
        {
            // Integer Range(1, 3) gives 1 or 2, so past 250000 points Alien and Alien2 both spawn.
            var Randalien = Random.Range(1, 3);
            // Spawns when spawnrate seconds have passed since the last spawn.
            if (Time.time > (waittime + spawnrate))
            {
                if (score > 250000 && Randalien == 1)
                {
                    Instantiate(Alien, AlienDetails.position, AlienDetails.rotation);
                }else if (score > 150000)
                {
                    Instantiate(Alien2, AlienDetails.position, AlienDetails.rotation);
                }
                else
                {
                    Instantiate(Alien, AlienDetails.position, AlienDetails.rotation);
                }
                
                waittime = Time.time;
            }
            
            // 100 points per second at any frame rate: adds the rounded points of the time played
            // now, less those of the time played at the last frame (gametime is not yet updated).
            score += Mathf.RoundToInt(100 * (Time.time - starttime)) - Mathf.RoundToInt(100 * gametime);
            gametime = Time.time - starttime;
            // The curve's x axis is minutes of play, e.g. 90 seconds evaluates at 1.5.
            spawnrate = spawncurve.Evaluate(gametime / 60f);
        }else
        {
            starttime = 0f;
            gametime = 0f;
        }

        // Outside a game gametime is 0, so the speed shown is the curve's start value times 10.
        alienspeed = alscurve.Evaluate(gametime / 60) * 10; //The distance the alien should move per second
    }

    public void StartGame()
    {
        score = 0;
        // StartGame must run before game is set true so elapsed time is measured from this moment.
        starttime = Time.time;
        gametime = 0f;
    }
}
