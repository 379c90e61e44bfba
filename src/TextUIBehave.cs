/*
 * Slides a UI or world element up or down at dirnp units per second, clamped to ymin..ymax, and
 * handles the menu buttons. While a game runs most elements use dirnp1, and PlayAgain uses dirnp2
 * until the player is gone; with no game all use dirnp2. OnClick1 resets ObjectDuplicate's score
 * and timer and starts play. OnClickAgain, once the player is gone and no ad is pending or
 * showing, stops play, spawns a new player and clears the ad draw.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class TextUIBehave : MonoBehaviour {

    private int dirnp;
    public int dirnp1;
    public int dirnp2;
    public float ymin;
    public float ymax;
    public GameObject Action;

    private RectTransform recttrans;
    private Transform trans;
    private Transform Actiontrans;

    // Use this for initialization
    void Start () 
	{
        // Objects with a RectTransform move through recttrans, others through trans; Update makes
        // the same check each frame to pick one.
        if (GetComponent<RectTransform>() == null)
        {
            trans = GetComponent<Transform>();
        }
        else
        {
            recttrans = GetComponent<RectTransform>();
        }
        Actiontrans = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update () 
	{
	
		if (GameObject.Find("AlienSpawn").GetComponent<ObjectDuplicate>().game == true)
		{
            if (gameObject.name == "PlayAgain")
            {
                if (GameObject.FindGameObjectWithTag("Player") != null)
                {
                    dirnp = dirnp2;
                }
                else
                {
                    dirnp = dirnp1;
                }
            }
            else
            {
                dirnp = dirnp1;
            }
            
        }
		else
		{
            dirnp = dirnp2;
        }

        if (GetComponent<RectTransform>() == null) 
        {
            trans.position += new Vector3 (0, dirnp * Time.deltaTime, 0);
            GetComponent<Transform>().position = new Vector3 (trans.position.x, Mathf.Clamp (trans.position.y, ymin, ymax), trans.position.z);
        }
        else
        {
                recttrans.position += new Vector3(0, dirnp * Time.deltaTime, 0);
                GetComponent<RectTransform>().position = new Vector3(recttrans.position.x, Mathf.Clamp(recttrans.position.y, ymin, ymax), recttrans.position.z);
            
        }
    }

    #region Buttons
    public void OnClick1()
	{
        GameObject.Find("AlienSpawn").GetComponent<ObjectDuplicate>().StartGame();
        GameObject.Find("AlienSpawn").GetComponent<ObjectDuplicate>().game = true;
    }

    public void OnClickAgain()
    {
        // adprob of 3 means ScorTText is counting down to an ad, so a restart waits until it has
        // shown.
        if (GameObject.FindGameObjectWithTag("Player") == null && GameObject.FindGameObjectWithTag("Couldgetads").GetComponent<ScorTText>().adprob != 3 && Advertisement.isShowing == false)
        {
            GameObject.Find("AlienSpawn").GetComponent<ObjectDuplicate>().game = false;
            // The new player is parented to the transform cached at Start.
            Instantiate(Action, Actiontrans);
            GameObject.FindGameObjectWithTag("Couldgetads").GetComponent<ScorTText>().adprob = 0;
        }
    }

    public void OnCLickSettings()
	{
        GameObject.Find("SettingsUI").GetComponent<Canvas>().enabled = true;
    }

    public void Quit()
    {
        Application.Quit();
    }
    #endregion

}
