/*
 * Shows a short rank-up sequence after a race. The opener passes in the player's and the enemy's
 * mileage rows and a function that opens the next panel. Init fills both rows and starts a
 * coroutine that, over two seconds, updates the ranks, opens the next panel with the race's
 * settlement data and closes this one.
 */
using System;
using UnityEngine;
using System.Collections;

public class RankUpManager : GameCtrlBase
{
    StMileageRank myMileRank;
    StMileageRank enemyMileRank;
    Func<GameObject, SettlementData, GameObject> openNext;

    public static GameObject OpenRankUpPanel(GameObject _parent, StMileageRank _myMileRank, StMileageRank _enemyMileRank, Func<GameObject, SettlementData, GameObject> _onDismiss)
    {
        GameObject ui = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainGameUI/RankUpPanel"));
        ui.name = "RankUpPanel";
        RankUpManager ctrl = ui.GetComponent<RankUpManager>();
        ctrl.myMileRank = _myMileRank;
        ctrl.enemyMileRank = _enemyMileRank;
        ctrl.openNext = _onDismiss;
        ctrl.Init();
        return ui;
    }

    protected override void Init()
    {
        this["enemyrank"].Set("NO." + enemyMileRank.rank);
        this["enemyname"].Set(enemyMileRank.name);
        // Both rows store mileage in thousands, so both are shown multiplied by 1000.
        this["enemymileage"].Set(enemyMileRank.mileage * 1000);

        this["myrank"].Set("NO." + myMileRank.rank);
        this["myhead"].Set("rolehead" + GameManager.playerInfo.selectroleid);
        this["myname"].Set(myMileRank.name);
        this["mymileage"].Set(myMileRank.mileage * 1000);

        // The coroutine is started before base.Init and runs the rank change and the hand-off to
        // the next panel.
        StartCoroutine(OnDismiss());
        base.Init();
    }

    IEnumerator OnDismiss()
    {
        yield return new WaitForSeconds(1);
        // After one second the enemy's shown rank moves down by one, and the player's row is
        // reloaded from local data by team name.
        this["enemyrank"].Set("NO." + (enemyMileRank.rank + 1));

        myMileRank = LocalDataService.GetMyStMileageRank(UIManager.instance.playerInfo.teamname);
        this["myrank"].Set("NO." + myMileRank.rank);

        yield return new WaitForSeconds(1);
        // openNext gets the UI root and the race's settlement data; this panel closes only after
        // the next one has been opened.
        openNext(GameManager.instance["uiroot"].target.gameObject, RaceManager.instance.sd);
        Close();
    }
}
