/*
 * Receives reader events as the EventListener handed to SdkManager and turns them into UI actions.
 * Start registers this component and starts the SDK with the current Android Activity. Reader
 * states update the device label in the main menu. Tag data in spaced hex form picks one of two
 * cars to offer for purchase, or else reports a chip data error. Two static flags gate the
 * handling of reads: isOpen while a message box is up, and onceOpen after a read until a state of
 * 0 arrives.
 */
using UnityEngine;
using System.Collections;
using System;
using MivaVio;

public class SDKConenction : MonoBehaviour, EventListener {

    public static bool isNeedThread = true;
    //安卓的
    private IEnumerator Start()
    {
        SdkManager.setEventListener(this);
        SdkManager.start(getAndroidContext());
        isNeedThread = false;
        while (isNeedThread)
        {
                if (getAndroidContext().Call<bool>("Start"))
                {
                    if (_state == 1) // SDK初始化成功
                    {
                        if (getAndroidContext().Call<bool>("Read","0","0"))
                        {
                        }
                    }
                }
            yield return new WaitForSeconds(0.5f);
        }
    }
    //获取设备的实例

    private static AndroidJavaObject getAndroidContext()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        return jo;
    }
	
    /// <summary>
    /// Each byte becomes two uppercase hex digits plus a space, the same form DataCallBack compares
    /// against, and null yields an empty string.
    /// </summary>
    public static string ToHexString(byte[] bytes) // 0xae00cf => "AE 00 CF "
    {
        string hexString = string.Empty;
        if (bytes != null)
        {
            System.Text.StringBuilder strB = new System.Text.StringBuilder();

            for (int i = 0; i < bytes.Length; i++)
            {
                strB.Append(bytes[i].ToString("X2") + " ");

            }
            hexString = strB.ToString();
        }
        return hexString;
    }

    static byte[] strToToHexByte(string hexString)
    {
        hexString = hexString.Replace(" ", "");
        // An odd digit count gets a trailing 0, so "ABC" becomes the bytes 0xAB and 0xC0.
        if ((hexString.Length % 2) != 0)
            hexString += "0";
        byte[] returnBytes = new byte[hexString.Length / 2];
        for (int i = 0; i < returnBytes.Length; i++)
            returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
        return returnBytes;
    }

    public UILabel text;
    private string response = string.Empty;
    
    // 监听传入返回的状态结果
    public void InputCallBack(String info)
    {
        response = info;
        // Reader and tag states both arrive through this handler, so a 2, 3 or 0 from either
        // source is treated the same way.
        if (response.Equals("2") && MainMenuUICtrl.instance != null)
        {
            
            MainMenuUICtrl.instance["deviceinfo"].Set("已连接");
        }
        if (response.Equals("3") && MainMenuUICtrl.instance != null)
        {
            MainMenuUICtrl.instance["deviceinfo"].Set("");
        }
        if (response.Equals("0"))
        {
            onceOpen = false;
        }        
    }

    private int _state = 0; // 0.未初始化 1.已初始化成功 2.初始化失败
    public void SDKCallBack(string state)
    {
        // Int32.Parse throws on text that is not a whole number.
        _state = Int32.Parse(state);
    }

    public static bool isOpen = false;
    public static bool onceOpen = false;
    public static int index;

    public void DataCallBack(string data)
    {
        if (isOpen) return;
        if (onceOpen) return;
        // A match needs the exact spaced form, trailing space included.
        if (data.Equals("66 66 66 00 "))
        {
            if (!isOpen)
            {
                // A null lookup means the car is not owned, so index records its id before the
                // purchase box opens.
                if (LocalDataService.GetDyCarInfoByStId(15) == null)
                {
                    index = 15;
                    PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 7, null, null);
                }
                else
                {
                    isOpen = true;
                    // isOpen stays true until the box's callback clears it, so any further data is
                    // ignored in the meantime.
                    MessageBoxCtrl.ShowUp("你已拥有该车辆!", delegate ()
                   {
                       isOpen = false;
                   });
                }
            }   
        }
        else if (data.Equals("88 88 88 00 "))
        {
            if (!isOpen)
            {
                if (LocalDataService.GetDyCarInfoByStId(16) == null)
                {
                    index = 16;
                    PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 7, null, null);
                }
                else
                {
                    isOpen = true;
                    MessageBoxCtrl.ShowUp("你已拥有该车辆!", delegate ()
                    {
                        isOpen = false;
                    });
                }                      
            }
        }
        else
        {
            if (!isOpen)
            {
                isOpen = true;
                MessageBoxCtrl.ShowUp("芯片数据错误!", delegate ()
                {
                    isOpen = false;
                });
            }
        }
        // Set for every data string that gets past the two guards, so the same tag is not handled
        // again until a state of 0 resets it.
        onceOpen = true;        
    }

    // The reader SDK's messages, as SdkManager hands them on.
    public void onTagStateChange(int state)
    {
        InputCallBack(state.ToString());
    }

    public void onReaderStateChange(int state)
    {
        InputCallBack(state.ToString());
    }

    public void onRecvData(string data)
    {
        DataCallBack(data);
    }
	
}
