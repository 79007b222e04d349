/*
 * PlaySpeedSound starts a looping clip from Resources/Audios on a new object, parented to the
 * audio root only in level 4, and returns that object. UpdateSpeedSound sets the pitch of
 * speedAudio from 0.5 at rest to about 1.3 at maxSpeed.
 */
using UnityEngine;

public class SpeedSoundManager : MonoBehaviour {
	
	public static AudioSource speedAudio = null;
	public static GameObject PlaySpeedSound (string audioName) 
	{		
		AudioClip clip = Resources.Load<AudioClip>(string.Format("Audios/{0}",audioName));
		GameObject go = new GameObject();
		if(Application.loadedLevel == 4)
		{
			go.transform.parent = GameManager.instance["audioroot"].target.transform;
		}
		go.name = go.GetInstanceID().ToString();
	    AudioSource source = go.AddComponent<AudioSource>();
		source.volume = 1.0f;		
		source.loop = true;
		source.clip = clip;
		source.playOnAwake = false;
		source.pitch = 0.5f;
		source.Play();
		return go;
	}
	
	public static void UpdateSpeedSound(int speed)
	{
		speedAudio.pitch = 0.5f + 0.79999995f * (speed / GameManager.currentCar.maxSpeed);
	}
}
