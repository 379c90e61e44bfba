/*
 * Shows the score on the object named Score during play, and on the object named Text once the
 * player is gone, where an ad countdown may replace it. adprob is drawn once after each loss and
 * set back to 0 by TextUIBehave.OnClickAgain.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class ScorTText : MonoBehaviour {

    public int adprob;
    public float adtimer;
    private float countdowntoad;

	// Use this for initialization
	void Start () 
	{
        adprob = 0;
        countdowntoad = 0f;
    }
	
	// Update is called once per frame
	void Update () 
	{
        if (gameObject.name == "Score") 
		{
			if (GameObject.Find("AlienSpawn").GetComponent<ObjectDuplicate>().game == false || GameObject.FindGameObjectWithTag("Player") == null)
			{
                GetComponent<Text>().text = string.Empty;
            }
			else
			{
                GetComponent<Text>().text = GameObject.Find("AlienSpawn").GetComponent<ObjectDuplicate>().score.ToString();
			}
		}
		else if (GameObject.FindGameObjectWithTag("Player") == null && gameObject.name == "Text")
		{

            if (adprob == 0)
			{
                // Integer Range(1, 9) gives 1 to 8, so the ad value 3 comes up one time in eight.
                adprob = Random.Range(1, 9);
            }
			if (adprob == 3)
			{
                GetComponent<Text>().fontSize = 30;
                GetComponent<Text>().text = "Ad incoming...";
                if (countdowntoad == 0f)
				{
                    countdowntoad = adtimer;
                }
				if (countdowntoad > 0)
				{
                    countdowntoad -= Time.deltaTime;
                }
				else
				{
                    Advertisement.Show();
                    countdowntoad = 0f;
                    // Setting 1 rather than 0 blocks a new draw until the next reset, so the score
                    // shows again.
                    adprob = 1;
                }
			}
			else
			{
                GetComponent<Text>().fontSize = 40;
                GetComponent<Text>().text = GameObject.Find("AlienSpawn").GetComponent<ObjectDuplicate>().score.ToString();
            }
        }
    }
}
