/*
 * Judges a race while GameManager.isGaming is true. Each LateUpdate re-ranks the cars and,
 * depending on the game type, runs the knock-out countdown or the time limit. RaceFinished counts
 * laps as cars cross the line and decides the result when the player finishes. Success and failure
 * both pass through GameResult, which stops the player car, hides the opponents and fills the
 * settlement data; RaceSuccessedEvent and RaceFailedEvent then lead to the result UI. InitGameData
 * resets the static counters both from GameManager.StartGame and from Start.
 */
using UnityEngine;

public class RaceManager : MonoBehaviour
{
    public static RaceManager instance;
    public enum FailedType { HPTruck, HP, KnockOut, Crash, TimeLimit, Rank, Null }
    public static FailedType failedType = RaceManager.FailedType.Null;  // 设为 HP 时，表示油量耗尽
    private CarCompare carComparer;
    public static int coin;
    /// <summary>
    /// Held in seconds: it is compared with timeLimit and with target times divided by 1000.
    /// </summary>
    public static float totalTime;
    /// <summary>
    /// Counts knock-out rounds in which the player was ranked first when the last car was removed.
    /// </summary>
    public static int no1Num;
    public static bool target;
    public static bool target1;
    public static bool target2;
    public static bool target3;
    public static bool isGameOver;
    public SettlementData sd;
    private string tempTime;

    void Start()
    {
        instance = this;
        carComparer = new CarCompare();
        InitGameData();
    }

    void LateUpdate()
    {
        if (GameManager.isGaming)
        {
            CalcRankByDistance();
            if (GameManager.gameType == GameManager.GameType.KnockOut)
            {
                CalcKnockOutByTime();
            }
            else if (GameManager.gameType == GameManager.GameType.TimeLimit || GameManager.gameType == GameManager.GameType.Crash)
            {
                CalcTimeLimit();
            }
        }
    }

    public static void InitGameData()
    {
        coin = 0;
        totalTime = 0;
        no1Num = 0;
        target = false;
        target1 = false;
        target2 = false;
        target3 = false;
        isGameOver = false;
        failedType = RaceManager.FailedType.Null;
    }

    #region Race Manager

    /// <summary>
    /// 根据每辆车与终点的距离来决定车辆在赛事中的排名
    /// </summary>
    void CalcRankByDistance()
    {
        // Sorts the whole list with CarCompare. A car that has finished keeps its finishing-order
        // rank; any other car is ranked by its sorted position, so a car at index 2 gets rank 3.
        GameManager.cars.Sort(0, GameManager.cars.Count, carComparer);
        for (int i = 0; i < GameManager.cars.Count; i++)
        {
            if (GameManager.carRanks.Contains(GameManager.cars[i]))
            {
                GameManager.cars[i].rank = (GameManager.carRanks.IndexOf(GameManager.cars[i]) + 1);
            }
            else
            {
                GameManager.cars[i].rank = (i + 1);
            }
        }
        MainGameUICtrl.instance.ShowGameRank(GameManager.currentCar.rank, GameManager.cars.Count);
        MainGameUICtrl.instance.ShowItem1HighLight();
    }

    /// <summary>
    /// 淘汰赛时计算淘汰时间
    /// </summary>
    void CalcKnockOutByTime()
    {
        // Once knockOutTimes reaches 0 there are no rounds left, so the countdown stops.
        if (GameManager.knockOutTimes == 0 && GameManager.isGaming) return;
        // 0 means the round timer has not started, so the first call records the current time.
        if(GameManager.knockOutStartTime == 0)
        {
            GameManager.knockOutStartTime = Time.time;
        }
        if(Time.time - GameManager.knockOutStartTime >= GameManager.knockOutTime)
        {
            GameManager.knockOutTimes--;
            // Shows the next round number, for example 5 - 4 + 1 = 2 after the first elimination.
            MainGameUICtrl.instance.ShowKnockOutRound(GameManager.maxKnockOutTimes - GameManager.knockOutTimes + 1, GameManager.maxKnockOutTimes);
            // A player ranked last is knocked out instead of the car at the end of the list.
            if (GameManager.currentCar.rank == GameManager.cars.Count)
            {
                // 玩家失败
                GameManager.currentCar.isKnockOut = true;
                failedType = RaceManager.FailedType.KnockOut;
                RaceFailed();
            }
            else
            {
                StartCoroutine(MainGameUICtrl.instance.ShowKnockOutTarget(GameManager.cars.Count));
                // The list was sorted earlier in this frame, so its last entry is the last-ranked
                // car, which is removed and destroyed.
                CarBase car = GameManager.cars[GameManager.cars.Count - 1];
                GameManager.cars.RemoveAt(GameManager.cars.Count - 1);
                Destroy(car.gameObject);
                GameManager.knockOutStartTime = Time.time;
                // Sets the length of the next round: 15 s while 3 to 5 rounds remain, 10 s with 2,
                // 5 s with 1 and 0 otherwise.
                GameManager.knockOutTime = GameManager.knockOutTimes >= 3 && GameManager.knockOutTimes <= 5 ? 15 : (GameManager.knockOutTimes == 2 ? 10 : (GameManager.knockOutTimes == 1 ? 5 : 0));
                MainGameUICtrl.instance.knockoutTimeColor = Color.white;
                MainGameUICtrl.instance["knockouttime"].target.GetComponent<UILabel>().color = Color.white;
                Destroy(MainGameUICtrl.instance["knockouttime"].target.GetComponent<TweenScale>());
                if (GameManager.currentCar.rank == 1)
                {
                    no1Num++;
                }
            }
        }
        // Shows the remaining time; for example, a 15 s round with 4 s elapsed shows 11.
        MainGameUICtrl.instance.KnockOutTimeLimit((GameManager.knockOutTime - (Time.time - GameManager.knockOutStartTime)));
    }

    /// <summary>
    /// 更新限时赛时间
    /// </summary>
    void CalcTimeLimit()
    {
        // The timer starts on the first racing frame.
        if (GameManager.timeLimitStartTime == 0)
        {
            GameManager.timeLimitStartTime = Time.time;
        }
        // Fails only when elapsed time strictly exceeds the limit; the failure type depends on the
        // mode.
        if (Time.time - GameManager.timeLimitStartTime > GameManager.timeLimit)
        {
            if (GameManager.gameType == GameManager.GameType.TimeLimit)
            {
                failedType = RaceManager.FailedType.TimeLimit;
            }
            else if (GameManager.gameType == GameManager.GameType.Crash)
            {
                failedType = RaceManager.FailedType.Crash;
            }

            // Shows the full limit as the final time in milliseconds; for example, 180 becomes
            // 180000.
            MainGameUICtrl.instance["curtime"].Set(Tools.ParseTimeToString((int)GameManager.stMapInfo.timelimit * 1000));
            RaceFailed();
        }
        else
        {
            if (GameManager.gameType == GameManager.GameType.TimeLimit)
            {
                // TimeLimit mode displays elapsed time, while Crash mode displays remaining time.
                MainGameUICtrl.instance.TimeLimit(Time.time - GameManager.timeLimitStartTime);
            }
            else
            {
                MainGameUICtrl.instance.CrashTimeLimit(GameManager.timeLimit - (Time.time - GameManager.timeLimitStartTime));
            }
        }
    }

    /// <summary>
    /// 当有车辆结束比赛时
    /// </summary>
    public void RaceFinished(CarBase car)
    {
        if (!GameManager.isGaming) return;

        isGameOver = true;
        // On map id 1, the player crossing the line ends the race at once with state 0, without
        // counting laps.
        if (GameManager.stMapInfo.id == 1 && car.tag.Equals("Car"))
        {
            MainGameUICtrl.instance.DisableGameAudios();
            GameResult(0);
            return;
        }
        // A crossing completes the race once lap reaches GameManager.laps; an opponent finishing
        // is only recorded in carRanks.
        car.lap++;
        if (car.lap >= GameManager.laps)
        {
            GameManager.carRanks.Add(car);
            if (car.tag.Equals("Car"))
            {
                MainGameUICtrl.instance.DisableGameAudios();
                GameAudioManager.PlayBGM("game_end_of_game");
                CalcTarget();
                if (GameManager.gameType == GameManager.GameType.Racing || GameManager.gameType == GameManager.GameType.Chase)
                {
                    if(target)
                    {
                        RaceSuccessed();
                    }
                    else
                    {
                        failedType = RaceManager.FailedType.Rank;
                        RaceFailed();
                    }
                }
                // In these two modes, a missed target produces no result here; Crash is not
                // decided in this method.
                if (GameManager.gameType == GameManager.GameType.TimeLimit || GameManager.gameType == GameManager.GameType.KnockOut)
                {
                    if(target)
                    {
                        RaceSuccessed();
                    }
                }
            }
        }
        else
        {
            // Shows the lap now being driven as lap + 1.
            MainGameUICtrl.instance.ShowGameRace(car.lap + 1, GameManager.laps);
        }
    }
    #endregion

    #region Game Target

    public void CalcTarget()
    {
        switch (GameManager.gameType)
        {
            case GameManager.GameType.Chase:
                // Chase needs first place, Racing needs a top-three finish, and Crash needs 30
                // items within the limit.
                target = GameManager.currentCar.rank == 1;
                break;
            case GameManager.GameType.Racing:
                target = GameManager.currentCar.rank <= 3;
                break;
            case GameManager.GameType.Crash:
                target = GameManager.playerCrashItemNum >= 30 && totalTime <= GameManager.timeLimit;
                break;
            case GameManager.GameType.KnockOut:
                target = !GameManager.currentCar.isKnockOut;
                break;
            case GameManager.GameType.TimeLimit:
                target = totalTime <= GameManager.timeLimit;
                break;
        }
    }

    public void CalcTarget1()
    {
        if (GameManager.gameType == GameManager.GameType.KnockOut)
        {
            target1 = target;
        }
        else
        {
            // Target times are parsed to milliseconds and divided into seconds; for example, 90000
            // becomes 90.
            target1 = totalTime <= Tools.ParseStringToTime(GameManager.stMapInfo.target1) / 1000f;
        }
    }

    public void CalcTarget2()
    {
        if (GameManager.gameType == GameManager.GameType.KnockOut)
        {
            // In knock-out mode, target2 needs at least two rounds spent in first place, and
            // target3 needs three.
            target2 = no1Num >= 2;
        }
        else
        {
            target2 = totalTime <= Tools.ParseStringToTime(GameManager.stMapInfo.target2) / 1000f;
        }
    }

    public void CalcTarget3()
    {
        if (GameManager.gameType == GameManager.GameType.KnockOut)
        {
            target3 = no1Num >= 3;
        }
        else
        {
            target3 = totalTime <= Tools.ParseStringToTime(GameManager.stMapInfo.target3) / 1000f;
        }
    }
    #endregion

    #region Game Result

    /// <summary>
    /// 当游戏胜利
    /// </summary>
    public void RaceSuccessed()
    {
        // Only the first result acts, because isGaming is cleared below and later calls return
        // here.
        if (!GameManager.isGaming) return;

        MainGameUICtrl.instance.DisableGameAudios();
        GameManager.isGaming = false;
        MainGameUICtrl.instance["endingmask"].Set(true);
        // All four targets are recalculated so the settlement reflects the final state.
        CalcTarget();
        CalcTarget1();
        CalcTarget2();
        CalcTarget3();
        GameResult(1);
    }

    /// <summary>
    /// 当游戏失败
    /// </summary>
    public void RaceFailed()
    {
        if (!GameManager.isGaming) return;

        MainGameUICtrl.instance.DisableGameAudios();
        GameManager.isGaming = false;
        // Blanks the timer labels with placeholders.
        MainGameUICtrl.instance["knockouttime"].Set("--:--.---");
        MainGameUICtrl.instance["curtime"].Set("--:--.---");
        MainGameUICtrl.instance["time"].Set("--:--.---");
        GameResult(2);
    }

    /// <summary>
    /// 游戏输赢结算处理
    /// 0-直接结束 1-成功 2-失败
    /// </summary>
    void GameResult(int state)
    {
        // State 0 leaves straight for the "UIGame" scene; states 1 and 2 play the success or
        // failure coroutines instead.
        GameManager.isGaming = false;
        GameManager.currentCar.isDead = true;
        StartCoroutine(GameManager.currentCar.CarStopping());
        StartCoroutine(MainGameUICtrl.instance.GameBGMVolumeCtrl());
        GameManager.instance.DestroyAllCars();
        sd = MainGameUICtrl.SetUpResultData();
        GameManager.SetData(sd);
        // Freezes all rigidbody position axes of the player car.
        GameManager.currentCar.rigidbody.constraints = RigidbodyConstraints.FreezePosition;
        switch (state)
        {
            case 0:
                GameAudioManager.PlayBGM("game_victory");
                GameManager.isGaming = false;
                Loading.LoadingSceneName = "UIGame";
                Loading.EnterLoadingScene();
                break;
            case 1:
                GameAudioManager.PlayBGM("game_victory");
                StartCoroutine(MainGameUICtrl.instance.ShowSuccessedInfo());
                break;
            case 2:
                GameAudioManager.PlayBGM("game_defeat");
                StartCoroutine(MainGameUICtrl.instance.ShowFailedInfo());
                break;
        }
    }

    /// <summary>
    /// 当游戏胜利事件
    /// </summary>
    public void RaceSuccessedEvent()
    {
        // A win clears lastLevel and the recommendation flag; a loss sets lastLevel to the map id
        // and asks for a recommendation.
        MainMenuUICtrl.lastLevel = 0;
        MainMenuUICtrl.needRecommended = false;
        MainGameUICtrl.instance.ShowUIDismissAnim();
        MainGameUICtrl.instance.DisableGameModeUI();
        MainGameUICtrl.instance["successedpanel"].Set(false);

        // Adds the map mileage plus a random 1 to 999, because the int Range excludes 1000; a 5000
        // map gives 5001 to 5999.
        int mileage = sd.stMapInfo.mileage + UnityEngine.Random.Range(1, 1000);
        sd.dyRoleInfo.mileage += mileage;
        // 成就系统
        AchievementManager.UpdateAchievementState(25, mileage);
        AchievementManager.UpdateAchievementState(26, mileage);
        AchievementManager.UpdateAchievementState(27, mileage);
        LocalDataService.UpdateDyRole(sd.dyRoleInfo);
        // The result UI is opened here only when UpdateMileageRank returns false.
        if (!RankManager.UpdateMileageRank())
        {
            OpenGameResultUI();
        }
    }

    /// <summary>
    /// 当游戏失败事件
    /// </summary>
    public void RaceFailedEvent()
    {
        MainMenuUICtrl.lastLevel = GameManager.stMapInfo.id;
        MainMenuUICtrl.needRecommended = true;
        MainGameUICtrl.instance.ShowUIDismissAnim();
        MainGameUICtrl.instance.DisableGameModeUI();
        MainGameUICtrl.instance["failedpanel"].Set(false);
        // The result UI opens from the conversation's callback rather than directly.
        FailedConvUIController.OpenConversation(GameManager.instance["uiroot"].target.gameObject,
            delegate
            {
                OpenGameResultUI();
            }
        );
    }

    public void OpenGameResultUI()
    {
        MainGameResultUICtrl.OpenMainGameResultUI(GameManager.instance["uiroot"].target.gameObject, sd);
    }

    #endregion
}
