using UnityEngine;

/// <summary>
/// Empty component: no behaviour in start, update or UIstart.
/// </summary>
public class MenuBehave : MonoBehaviour {

    // Use this for initialization
    void Start () 
	{

    }
	
	// Update is called once per frame
	void Update () 
	{

	}

    void UIstart()
    {

    }
}
