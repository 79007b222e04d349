/*
 * Destroys its GameObject as soon as the attached ParticleSystem is no longer playing.
 */
using UnityEngine;

public class ParticleCtrl : MonoBehaviour {

	private ParticleSystem ps;

	private void Start () 
	{
		ps = GetComponent<ParticleSystem >();
	}
	
	private void Update () 
	{
		if (!ps.isPlaying)
		{				
			Destroy (gameObject);
		}		
	}

}
