/*
 * Holds four on/off settings that other scripts read, all on at Start and flipped by button
 * handlers. Music is applied each frame as a Platform audio volume of 1 or 0. OnClickExit hides
 * the settings canvas that TextUIBehave.OnCLickSettings shows.
 */
using UnityEngine;

public class SettingsOps : MonoBehaviour {

    public bool isblood;
    public bool iswind;
    public bool ismusic;
    public bool issfx;

    // Use this for initialization
    void Start () 
	{
        isblood = true;
        iswind = true;
        ismusic = true;
        issfx = true;
    }

    #region "Buttons"
    public void ChangeBlood()
	{
        isblood = ChangeSettBool(isblood);
    }

    public void ChangeWind()
    {
        iswind = ChangeSettBool(iswind);
    }

    public void ChangeMusic()
    {
        ismusic = ChangeSettBool(ismusic);
    }

    public void ChangeSFX()
    {
        issfx = ChangeSettBool(issfx);
    }

    /// <summary>
    /// Returns the negation of setting; the bool is passed by value, so callers must store the
    /// result.
    /// </summary>
    static bool ChangeSettBool(bool setting)
    {
        if (setting == true)
        {
            setting = false;
        }
        else
        {
            setting = true;
        }

        return setting;
    }

    public void OnClickExit()
    {
        gameObject.GetComponent<Canvas>().enabled = false;
    }
    #endregion

    // Update is called once per frame
    void Update () 
	{
        if (ismusic == true)
        {
            GameObject.Find("Platform").GetComponent<AudioSource>().volume = 1f;
        }
        else
        {
            GameObject.Find("Platform").GetComponent<AudioSource>().volume = 0f;
        }
    }
}
