/*
 * Keeps a stamina count from 0 to 7 that regains one point every 15 seconds, both while the game
 * runs and, through PlayerPrefs, while it is closed. Awake loads the saved time, count and
 * remaining seconds, writing defaults for any missing key, then adds the points earned since the
 * save and draws the state. Update starts a one-second coroutine whenever the count is below 7.
 * Each tick lowers vitTime and calls ShowText, which draws mm:ss and adds a point once the
 * countdown passes zero. GetVit redraws the seven slots, CostVit spends a point, and quitting or
 * destroying saves all three values.
 */
using UnityEngine;
using System.Collections;
using System;

public class CountdownVit : GameCtrlBase
{
    //体力数量
    int vitNum;
    //内存的时间变化
    DateTime dtVit;
    //分钟数
    int minute;
    //秒数
    int second;
    //体力恢复剩余时间(秒)
    int vitTime = 14;
    //计时状态
    bool vitIsTime = true;

    public void Awake()
    {
        //初始化状态
        vitIsTime = true;
        //读取体力增长的时间
        if (PlayerPrefs.HasKey("dtVit"))
        {
            // The string is the one DateTime.ToString wrote in OnApplicationQuit or OnDestroy,
            // read back with Convert.ToDateTime, so the elapsed time below is measured from the
            // last save.
            dtVit = Convert.ToDateTime(PlayerPrefs.GetString("dtVit"));
        }
        else
        {
            dtVit = DateTime.Now;
            PlayerPrefs.SetString("dtVit", dtVit.ToString());
        }
        //读取体力值
        if (PlayerPrefs.HasKey("vitNum"))
        {
            vitNum = PlayerPrefs.GetInt("vitNum");
        }
        else
        {
            PlayerPrefs.SetInt("vitNum", vitNum);
        }
        //恢复体力剩余时间
        if (PlayerPrefs.HasKey("vitTime"))
        {
            vitTime = PlayerPrefs.GetInt("vitTime");
        }
        else
        {
            PlayerPrefs.SetInt("vitTime", vitTime);
        }
        //体力恢复显示
        for (int i = 0; i < (int)DateTime.Now.Subtract(dtVit).TotalSeconds / 15; i++)
        {
            //体力每15秒增长一点
            vitNum += 1;
            // The loop runs once per whole 15 seconds elapsed; when a step passes 7 the count is
            // clamped to 7 and the loop stops, so further offline time adds nothing.
            if (vitNum > 7)
            {
                //体力上限
                vitNum = 7;
                break;
            }
        }
        // Example: vitNum 3 saved 50 seconds ago gives 50 / 15 = 3 steps, so vitNum becomes 6, and
        // vitTime becomes 14 - 50 % 15 = 9. If the saved vitTime is smaller than the remainder the
        // result is negative, and the next ShowText counts that as a finished period.
        vitTime -= (int)DateTime.Now.Subtract(dtVit).TotalSeconds % 15;

        if (vitNum > 0)
        {
            GetVit(vitNum);
        }

        ShowText();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        // vitIsTime is cleared before the coroutine starts and set again only when it ends, so at
        // most one one-second tick is pending; at 7 points no tick starts and vitTime stays as it
        // is.
        if (vitNum < 7 && vitIsTime)
        {
            //控制计时状态
            vitIsTime = false;
            //倒计时
            StartCoroutine(WaitSeconds());

        }
    }

    //倒计时
    IEnumerator WaitSeconds()
    {
        yield return new WaitForSeconds(1);
        vitIsTime = true;
        // Each tick removes one second and redraws; the point gain itself happens inside ShowText
        // once vitTime drops below zero.
        vitTime--;
        ShowText();
    }
    //开始倒计时
    void ShowText()
    {
        if (vitTime >= 0)
        {
            // Splits the seconds into minutes and seconds, e.g. 75 gives 1 and 15. The branches
            // below pad any single-digit part with a zero (second / 10 > 0 means two digits), so
            // 75 shows 01:15 and 5 shows 00:05.
            minute = vitTime / 60;
            second = vitTime - (minute * 60);
            if (minute >= 10)
            {

                if (second / 10 > 0)
                {
                    this["minute"].Set(minute.ToString());
                    this["second"].Set(second.ToString());
                }
                else
                {
                    this["minute"].Set(minute.ToString());
                    this["second"].Set(string.Format("0{0}", second));
                }
            }
            else if (minute > 0)
            {
                if (second / 10 > 0)
                {
                    this["minute"].Set(string.Format("0{0}", minute));
                    this["second"].Set(second.ToString());
                }
                else
                {
                    this["minute"].Set(string.Format("0{0}", minute));
                    this["second"].Set(string.Format("0{0}", second));
                }
            }
            else
            {
                this["minute"].Set("00");
                if (second / 10 > 0)
                {
                    this["second"].Set(second.ToString());
                }
                else
                {
                    this["second"].Set(string.Format("0{0}", second));
                }
            }
        }
        else
        {
            // When the countdown runs below zero, one point is added and the countdown restarts at
            // 14, so a point comes every 15 seconds, as offline.
            if (vitNum < 7)
            {
                vitNum++;
                if (vitNum == 7)
                {
                    // At full stamina the display is set to 00:14 directly, because Update stops
                    // ticking until a point is spent.
                    this["minute"].Set("00");
                    this["second"].Set("14");
                    vitTime = 14;
                }
                else
                {
                    vitTime = 14;
                }
                GetVit(vitNum);
            }
        }
    }

    /// <summary>
    /// 体力显示
    /// </summary>
    /// <param name="vitnum"></param>
    void GetVit(int vitnum)
    {
        // Slots vit0 to vit6 form the gauge: vitnum 3 marks vit0 to vit2 with vitb and vit3 to
        // vit6 with vitd.
        for (int i = 0; i < vitnum; i++)
        {
            this[string.Format("vit{0}", i)].Set("vitb");
        }
        for (int j = vitnum; j < 7; j++)
        {
            this[string.Format("vit{0}", j)].Set("vitd");
        }
    }
    /// <summary>
    /// 消耗体力
    /// </summary>
    public void CostVit()
    {
        if (vitNum > 0)
        {
            // Spending a point leaves vitTime unchanged; once the count is below 7, Update resumes
            // ticking from that value.
            vitNum--;
            GetVit(vitNum);
        }
    }

    /// <summary>
    /// Saves the current time with both counters so that the next Awake can add the points earned
    /// while closed; OnDestroy repeats the same save.
    /// </summary>
    void OnApplicationQuit()
    {
        //存储体力增长的时间
        PlayerPrefs.SetString("dtVit", DateTime.Now.ToString());
        //存储体力恢复剩余时间
        PlayerPrefs.SetInt("vitTime", vitTime);
        //存储体力值
        PlayerPrefs.SetInt("vitNum", vitNum);
    }

    void OnDestroy()
    {
        //存储体力增长的时间
        PlayerPrefs.SetString("dtVit", DateTime.Now.ToString());
        //存储体力恢复剩余时间
        PlayerPrefs.SetInt("vitTime", vitTime);
        //存储体力值
        PlayerPrefs.SetInt("vitNum", vitNum);
    }
}
