/*
 * Chooses the sky once at start from GlobalInfo.bg_selected: 0 shows the day sky and the back
 * buildings, and any other value shows night only.
 */
using UnityEngine;

public class SkyController : MonoBehaviour {
	
	public GameObject day;
	public GameObject night;
	public GameObject backBuildings;
	GameObject backBuilding;
	
	void Start () {
		SetSky();
	}
	
	void Update () {
		
	}
	
	void SetSky(){
		if(GlobalInfo.bg_selected == 0)
		{
			day.SetActive(true);
			backBuildings.SetActive(true);
			SetBackBuilding();
			night.SetActive(false);
		}
		else
		{
			day.SetActive(false);
			backBuildings.SetActive(false);
			night.SetActive(true);
		}
	}
	
	void SetBackBuilding(){
		// GameObject.Find returns only active objects, so this must run after the SetActive calls
		// that could enable BackBuilding.
		backBuilding = GameObject.Find("BackBuilding");
		backBuilding.transform.localPosition = new Vector2(-400, -25);
	}
}
