/*
 * Wraps a static Java reader class, reached through Unity's AndroidJavaClass, and passes its
 * events on to one C# listener. start must run first: it creates the class handle, registers the
 * platform name and then calls the Java start with the given Android context, and stop, read and
 * write reuse that handle. Events arrive as strings at the private handlers, which parse reader
 * and tag states to ints and forward them, along with received data, to the listener stored by
 * setEventListener.
 */
using UnityEngine;

namespace MivaVio
{
	public class SdkManager : MonoBehaviour {
		
		public static int TAG_DETACHED = 0;
		public static int TAG_ATTACHED = 1;
		public static int READER_ATTACHED = 2;
		public static int READER_DETACHED = 3;

		private static AndroidJavaClass cls;

        private static string SDK_JAVA_CLASS = "com.elberex.gamehdsdk.manager.ReaderManager";

        private int mReaderState = -1;
		private int mTagState = -1;
		/// <summary>
		/// This field is static, so one listener serves every SdkManager instance, and setting
		/// another replaces it.
		/// </summary>
		private static EventListener mListener;

		void Start () {
            Debug.Log("SdkManager start");
            // Renames the GameObject this component sits on to SdkManager.
            name = "SdkManager";
		}
		
		public static bool start (AndroidJavaObject context){
            Debug.Log("SdkManager start2");
            cls = new AndroidJavaClass(SDK_JAVA_CLASS);
			// registerPlatform uses cls, so it must come after the assignment above.
			registerPlatform();
			return SdkManager.cls.CallStatic<bool>("start", new object[]{context});
		}
		
		public static void stop (){
			SdkManager.cls.CallStatic("stop");
		}
		
		public static bool read (int startPage, int endPage){
            Debug.Log("SdkManager read");
            return SdkManager.cls.CallStatic<bool> ("read", new object[]{startPage, endPage});    
			

		}
		
		public static bool write (byte[] data, int startPage, int endPage){
			return SdkManager.cls.CallStatic<bool>("write", new object[]{data, startPage, endPage});
		}
		
		public static void setEventListener (EventListener listener){
			mListener = listener;
		}

        private void onReaderStateChange(string state)
        {
            Debug.Log("onReaderStateChange:" + state);
            // Convert.ToInt32 throws FormatException for non-numeric text and returns 0 for null.
            mReaderState = System.Convert.ToInt32(state);
            changeReaderState(mReaderState);
        }

        private void onTagStateChange(string state) { 
            Debug.Log("onTagStateChange:" + state);
            mTagState = System.Convert.ToInt32(state);
            changeTagState(mTagState);
        }

        private void onRecvData(string data)
        {
            Debug.Log("onRecvData:" + data);
            recvData(data);
        }

        private void recvData(string data) {
            // With no listener set, events are only logged and then dropped.
            if (mListener != null)
            {
                mListener.onRecvData(data);
            }
        }

        private void changeTagState(int state)
        {
            if (mListener != null)
            {
                Debug.Log("changeTagState:" + state.ToString());
                mListener.onTagStateChange(state);
            }
        }

        private void changeReaderState(int state)
        {
            if (mListener != null)
            {
                Debug.Log("changeReaderState:" + state.ToString());
                mListener.onReaderStateChange(state);
            }
        }

        private static AndroidJavaObject getAndroidContext()
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            return jo;
        }

        private static void registerPlatform() {
			Debug.Log("registerPlatform Unity");
			SdkManager.cls.CallStatic("registerPlatform", new object[]{"Unity"});
		}
    }
}
