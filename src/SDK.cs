/*
 * On Start, asks the current Android activity through JNI to run CheckSMSCard; SMSCard stores
 * whatever mode string it receives in curMode.
 */
using UnityEngine;

public class SDK : MonoBehaviour {

	public static string curMode = string.Empty;
	
	void Start()
	{
		using(AndroidJavaClass jcls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jobj = jcls.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jobj.Call("CheckSMSCard");
			}
		}		
	}
	
	public void SMSCard( string mode )
	{
		curMode = mode;
	}
}
