/*
 * Talks to the game's web API from coroutines: fast registration by device id, fetching and
 * confirming daily sign-in rewards, and redeeming an exchange code. Each request puts a
 * NetworkRequestMask prefab under UIManager.instance.ui and waits for the WWW reply. It stops
 * early with a message box on a transport error, an empty body or a JSON code other than "200".
 * FastRegister stores the returned user id in the player record and the other three requests send
 * that id, so registration has to come first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class WebService : MonoBehaviour 
{
    //Device's Mac Address
    public static string macAddress = string.Empty;

    //fast register's Url
    public static string fastRegisterUrl = "http://gameapi.example/game/api/user/fastRegister.do?macAddress=";

    //sign up's Url
    public static string signUpUrl = "http://gameapi.example/game/api/user/signInList.do?userId={0}&gameId=1";

    //sign up confirm's Url
    public static string signUpConfirmUrl = "http://gameapi.example/game/api/user/signIn.do?userId={0}&gameId=1";

    //exchange's Url
    public static string exchangeUrl = "http://gameapi.example/game/api/user/exchange.do?userId={0}&exchangeCode={1}";

    //获取设备号
    public static void GetDeviceMacAddress()
    {
        // Fills macAddress, which FastRegister appends unescaped to its request address; until
        // this runs, the value sent is empty.
        macAddress = SystemInfo.deviceUniqueIdentifier;
    }

    //快速注册
    public static IEnumerator FastRegister()
    {
        // Every return path below destroys this mask, whether the request succeeds or fails.
        GameObject networkMask = NGUITools.AddChild(UIManager.instance.ui, Resources.Load<GameObject>("MainMenuUI/NetworkRequestMask"));

        WWW www = new WWW(fastRegisterUrl + macAddress);
        
        yield return www;

        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            MessageBoxCtrl.ShowUp(www.error, null);
            Destroy(networkMask);
            yield break;
        }

        if (string.IsNullOrEmpty(www.text))
        {
            MessageBoxCtrl.ShowUp("网络异常，请稍后再试！", null);
            Destroy(networkMask);
            yield break;
        }

        Debug.Log(www.text);

        var dic = Json.Deserialize(www.text) as Dictionary<string, object>;

        // MiniJSON may give code as a number or a string, and ToString lets both compare as "200".
        if (!dic["code"].ToString().Equals("200"))
        {
            MessageBoxCtrl.ShowUp(dic["message"].ToString(), null);
            Destroy(networkMask);
            yield break;
        }

        var list = dic["dataList"] as List<object>;

        // An answer with no user in its dataList registers nothing.
        if (list == null || list.Count == 0)
        {
            MessageBoxCtrl.ShowUp("网络异常，请稍后再试！", null);
            Destroy(networkMask);
            yield break;
        }

        // Only the first entry is used; its id becomes the user id saved with the player record.
        var data = list[0] as Dictionary<string, object>;

        UIManager.instance.playerInfo.userid = data["id"].ToString();

        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);

        Destroy(networkMask);
    }

    //获取签到列表
    public static IEnumerator GetSignUpList()
    {
        GameObject networkMask = NGUITools.AddChild(UIManager.instance.ui, Resources.Load<GameObject>("MainMenuUI/NetworkRequestMask"));

        // Inserts the user id without escaping, unlike ExchangeCDKey.
        WWW www = new WWW(string.Format(signUpUrl, UIManager.instance.playerInfo.userid));
        
        yield return www;

        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            MessageBoxCtrl.ShowUp(www.error, null);
            Destroy(networkMask);
            yield break;
        }

        if (string.IsNullOrEmpty(www.text))
        {
            MessageBoxCtrl.ShowUp("网络异常，请稍后再试！", null);
            Destroy(networkMask);
            yield break;
        }

        Debug.Log(www.text);

        var dic = Json.Deserialize(www.text) as Dictionary<string, object>;

        // Every key read here, and each listed field of every entry, must be present, or the
        // dictionary indexer throws KeyNotFoundException.
        if (dic["code"].ToString().Equals("200"))
        {
            var signUp = new SignUp();
            signUp.type = dic["type"].ToString();
            signUp.code = dic["code"].ToString();
            signUp.dataList = new List<SignUpData>();
            var dataList = dic["dataList"] as  List<object>;
            signUp.pk_id = dic["pk_id"].ToString();
            foreach (var obj in dataList)
            {
                var data = obj as Dictionary<string, object>;
                var signUpData = new SignUpData();
                signUpData.id = data["id"].ToString();
                signUpData.giftId = data["giftId"].ToString();
                signUpData.signInDay = data["signInDay"].ToString();
                signUpData.createDate = data["createDate"].ToString();
                signUpData.status = data["status"].ToString();
                signUpData.mark = data["mark"].ToString();
                // gift stays as the raw parsed dictionary for the sign-up panel to read.
                signUpData.gift = data["gift"] as Dictionary<string,object>;
                signUp.dataList.Add(signUpData);

            }
            SignUpManager.OpenSignUpPanel(UIManager.instance.ui, signUp);
        }
        else
        {
            MessageBoxCtrl.ShowUp(dic["message"].ToString(), null);
        }

        Destroy(networkMask);
    }

    //领取签到奖励
    public static IEnumerator GainSignUpReward(Action onFinished)
    {
        GameObject networkMask = NGUITools.AddChild(UIManager.instance.ui, Resources.Load<GameObject>("MainMenuUI/NetworkRequestMask"));
        
        WWW www = new WWW(string.Format(signUpConfirmUrl, UIManager.instance.playerInfo.userid));
        
        yield return www;

        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            MessageBoxCtrl.ShowUp(www.error, null);
            Destroy(networkMask);
            yield break;
        }

        if (string.IsNullOrEmpty(www.text))
        {
            MessageBoxCtrl.ShowUp("网络异常，请稍后再试！", null);
            Destroy(networkMask);
            yield break;
        }

        Debug.Log(www.text);

        var dic = Json.Deserialize(www.text) as Dictionary<string, object>;

        // onFinished runs only for code "200"; any other code shows the server's message instead.
        if (dic["code"].ToString().Equals("200"))
        {
            if (onFinished != null)
            {
                onFinished();
            }
        }
        else
        {
            MessageBoxCtrl.ShowUp(dic["message"].ToString(), null);
        }

        Destroy(networkMask);
    }

    //兑换CDKey
    public static IEnumerator ExchangeCDKey(string cdkey, Action<string> onFinished)
    {
        GameObject networkMask = NGUITools.AddChild(UIManager.instance.ui, Resources.Load<GameObject>("MainMenuUI/NetworkRequestMask"));
        
        // Both values are URL-escaped before they go into the address.
        WWW www = new WWW(string.Format(exchangeUrl, WWW.EscapeURL(UIManager.instance.playerInfo.userid), WWW.EscapeURL(cdkey)));
        
        yield return www;

        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            MessageBoxCtrl.ShowUp(www.error, null);
            Destroy(networkMask);
            yield break;
        }

        if (string.IsNullOrEmpty(www.text))
        {
            MessageBoxCtrl.ShowUp("网络异常，请稍后再试！", null);
            Destroy(networkMask);
            yield break;
        }

        Debug.Log(www.text);

        var dic = Json.Deserialize(www.text) as Dictionary<string, object>;

        if (dic["code"].ToString().Equals("200"))
        {
            if (onFinished != null)
            {
                // The caller receives the whole raw reply text and parses what it needs.
                onFinished(www.text);
            }
        }
        else
        {
            MessageBoxCtrl.ShowUp(dic["message"].ToString(), null);
        }

        Destroy(networkMask);
    }
}
