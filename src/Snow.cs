/*
 * Ties snow emission to the player car's tempSpeed: 60 per second up to a speed of 100, then five
 * times the speed, so 120 gives 600.
 */
using UnityEngine;

public class Snow : MonoBehaviour {

	private ParticleSystem snow;
	private void Start () 
	{
		snow = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateSnowSpeed();	
	}
	
	private void UpdateSnowSpeed()
	{
		if(GameManager.currentCar.tempSpeed  <= 100)
		{
			snow.emissionRate = 60;
		}
		else
		{
			snow.emissionRate = GameManager.currentCar.tempSpeed * 5;
		}
	}
}
