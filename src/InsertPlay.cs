using UnityEngine;

public class InsertPlay : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Hook for a UI event that shows an interstitial ad.
	/// </summary>
	public void Inserts()
	{
		ADmanagerManager.instance.PlayShowInterstitial();
	}
	// Update is called once per frame
	void Update () {
		
	}
}
