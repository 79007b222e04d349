/*
 * Sets the speed-line emission every frame to twice the player car's tempSpeed, so a stopped car
 * emits none.
 */
using UnityEngine;

public class SpeedLine : MonoBehaviour {

	private ParticleSystem speedline;

	private void Start () 
	{
		speedline = GetComponent<ParticleSystem>();
	}
	
	private void Update () 
	{
		UpdateSpeedLineSpeed();	
	}

	private void UpdateSpeedLineSpeed()
	{
		speedline.emissionRate = GameManager.currentCar.tempSpeed * 2;
	}
}
