using UnityEngine;

/// <summary>
/// Empty component: no start or per-frame behaviour.
/// </summary>
public class FckAds : MonoBehaviour {

	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
