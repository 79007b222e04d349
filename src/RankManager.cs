/*
 * Runs the ranking panel and keeps the locally stored fight-point and mileage boards in step with
 * the player's progress. Opening the panel updates the top bar, then runs ShowMyRank, which calls
 * UpdateMileageRank before reading the player's own rank, and finally fills the list with
 * fight-point rows. ShowRankList switches between the two boards by rebuilding the grid from
 * RankChild rows, and isFightPoint tells UpdateMyRank which board to read. The static update
 * methods move the player's stored row up a board. A target in the top 49 shifts every row between
 * it and the player down by one id, while a lower target swaps data with the player's row.
 */
using System;
using UnityEngine;
public class RankManager: GameCtrlBase {
    private bool isFightPoint;
    public static GameObject OpenRankPanel(GameObject _parent, Action _onClose) {
        GameObject rankPanelObj = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/RankPanel"));
        rankPanelObj.name = "RankPanel";
        RankManager rankPanel = rankPanelObj.GetComponent<RankManager>();
        rankPanel.onClose = _onClose;
        rankPanel.Init();
        return rankPanelObj;
    }
    protected override void Init() {
        // isFightPoint is set before ShowMyRank, so UpdateMyRank reads the fight-point board,
        // matching the list filled next.
        isFightPoint = true;
        UpdateTopUI();
        ShowMyRank();
        ShowRankList("fightpoint");
        base.Init();
    }
    private void ShowMyRank() {
        // Mileage ranks are updated before the player's rank is read. That call can also open the
        // rank-up panel when the player moved.
        UpdateMileageRank();
        UpdateMyRank();
        this["myname"].Set(UIManager.instance.playerInfo.teamname);
        this["mymileage"].Set(LocalDataService.GetDyRoleById(UIManager.instance.playerInfo.selectroleid).mileage);
        this["myfightpoint"].Set(UIManager.instance.playerInfo.fightpoint);
    }
    private void UpdateMyRank() {
        if(isFightPoint) {
            StFightPointRank stFightPointRank = LocalDataService.GetMyStFightPointRank(UIManager.instance.playerInfo.teamname);
            this["myrank"].Set("NO." + stFightPointRank.rank);
        }
        else {
            StMileageRank stMileageRank = LocalDataService.GetMyStMileageRank(UIManager.instance.playerInfo.teamname);
            this["myrank"].Set("NO." + stMileageRank.rank);
        }
    }
    public void ShowRankList(string rankName) {
        if(this["rankgrid"].target.transform.childCount != 0) {
            // All old rows are removed before the new board's rows are added, walking backward
            // from the last child.
            for(int i = this["rankgrid"].target.transform.childCount - 1; i >= 0; i--) {
                Destroy(this["rankgrid"].target.transform.GetChild(i).gameObject);
            }
        }
        // Any name other than fightpoint shows the mileage board.
        if(rankName.Equals("fightpoint")) {
            isFightPoint = true;
            // The selected tab gets a white button with a black label, and the other tab gets the
            // reverse.
            this["btn_fightpoint"].Set(Color.white);
            this["fightpointlabel"].Set(Color.black);
            this["btn_mileage"].Set(Color.black);
            this["mileagelabel"].Set(Color.white);
            StFightPointRank[] stFightPointRanks = LocalDataService.GetAllStFightPointRanks();
            for(int i = 0; i < stFightPointRanks.Length; i ++) {
                RankChild.OpenRankChild(this["rankgrid"].target.gameObject, stFightPointRanks[i], null);
            }
        }
        else {
            isFightPoint = false;
            this["btn_fightpoint"].Set(Color.black);
            this["fightpointlabel"].Set(Color.white);
            this["btn_mileage"].Set(Color.white);
            this["mileagelabel"].Set(Color.black);
            StMileageRank[] stMileageRanks = LocalDataService.GetAllStMileageRanks();
            for(int i = 0; i < stMileageRanks.Length; i ++) {
                RankChild.OpenRankChild(this["rankgrid"].target.gameObject, null, stMileageRanks[i]);
            }
        }
        // Once isFightPoint has changed, the player's own rank is read again from the newly
        // selected board.
        UpdateMyRank();
        // The grid is enabled again, and its position and offset are reset to zero after the rows
        // change.
        this["rankgrid"].target.GetComponent<UIGrid>().enabled = true;
        this["rankgridPos"].Set(Vector3.zero);
        this["rankgridOffset"].Set(Vector2.zero);
    }
    public void UpdateTopUI() {
        // An sp of 999 shows as MAX and hides totalsp. Any other value prints as a number, and
        // totalsp is not turned back on here.
        if(UIManager.instance.playerInfo.sp == 999) {
            this["sp"].Set("MAX");
            this["totalsp"].Set(false);
        }
        else {
            this["sp"].Set(UIManager.instance.playerInfo.sp.ToString());
        }
        this["coin"].Set(UIManager.instance.playerInfo.money.ToString());
        this["diamond"].Set(UIManager.instance.playerInfo.diamond.ToString());
    }
    // 更新战斗力排行榜
    public static void UpdateFightPointRank() {
        // 查出自己在战斗力排行榜的数据
        StFightPointRank stMyFightPointRank = LocalDataService.GetMyStFightPointRank(UIManager.instance.playerInfo.teamname);
        // Every owned car's fight point is computed from speed, hp and mana. Only a strictly
        // larger value replaces the best, so ties keep the first car found, and maxDyCar stays
        // null when no value beats 0.
        int maxFP = 0;
        int curFP = 0;
        DyCarInfo maxDyCar = null;
        DyCarInfo[] dyCars = LocalDataService.GetAllDyCarInfo();
        foreach(DyCarInfo dyCar in dyCars) {
            curFP = Tools.CalcFightPoint(dyCar.speed, dyCar.hp, dyCar.mana);
            if(curFP > maxFP) {
                maxFP = curFP;
                maxDyCar = dyCar;
            }
        }
        // Only a new best fight point is saved, and the board is moved only after that.
        if(maxFP > UIManager.instance.playerInfo.fightpoint) {
            UIManager.instance.playerInfo.fightpoint = maxFP;
            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            // 自己为第1时不移动排行榜
            if(stMyFightPointRank.rank == 1) {
            	return;
            }

            // 设置车队适合的战斗力排行榜
            StFightPointRank stFightPointRank = LocalDataService.GetStFightPointRankByFightPoint(UIManager.instance.playerInfo.fightpoint);
            if(!stFightPointRank.name.Equals(stMyFightPointRank.name)) {
                // For targets in the top 49, the rows from maxRank down to the target id each move
                // one id lower. With the player at id 50 and a target of 10, rows 49..10 are
                // copied into 50..11, and the player then takes id 10.
                if(stFightPointRank.rank <= 49) {
                    int maxRank = stMyFightPointRank.id - 1; // 枚举的极大值
                    // No row has id 999999, so this update changes nothing: the player's old row
                    // stays and the shift loop writes the row above it into it.
                    stMyFightPointRank.id = 999999; // 消除当前的识别号
                    LocalDataService.UpdateStFightPointRank(stMyFightPointRank); // 避免本身的数据被覆盖
                    // Walking from the bottom id upward copies each row into the one below before
                    // that row is itself overwritten. Only name, car, quality and fightpoint move,
                    // so each row keeps its id and rank.
                    for(int i = maxRank; i >= stFightPointRank.id; i --) {
                        StFightPointRank tagRank = LocalDataService.GetStFightPointRankById(i);
                        StFightPointRank tmpRank = LocalDataService.GetStFightPointRankById(i + 1);
                        tmpRank.name = tagRank.name;
                        tmpRank.car = tagRank.car;
                        tmpRank.quality = tagRank.quality;
                        tmpRank.fightpoint = tagRank.fightpoint;
                        LocalDataService.UpdateStFightPointRank(tmpRank);
                    }
                    // The player's record takes the target's id and rank. Its car name comes from
                    // the best car's static record, and its quality from that car's star.
                    stMyFightPointRank.id = stFightPointRank.id;
                    stMyFightPointRank.car = LocalDataService.GetStCarInfoById(maxDyCar.st_id).name;
                    stMyFightPointRank.quality = maxDyCar.star;
                    stMyFightPointRank.fightpoint = UIManager.instance.playerInfo.fightpoint;
                    stMyFightPointRank.rank = stFightPointRank.rank;
                    LocalDataService.UpdateStFightPointRank(stMyFightPointRank);
                }
                else {
                    // 目标车队换到自己原来的位置
                    StFightPointRank tmpRank = LocalDataService.GetStFightPointRankById(stMyFightPointRank.id);
                    tmpRank.name = stFightPointRank.name;
                    tmpRank.car = stFightPointRank.car;
                    tmpRank.quality = stFightPointRank.quality;
                    tmpRank.fightpoint = stFightPointRank.fightpoint;
                    LocalDataService.UpdateStFightPointRank(tmpRank);
                    stFightPointRank.name = UIManager.instance.playerInfo.teamname;
                    stFightPointRank.car = LocalDataService.GetStCarInfoById(maxDyCar.st_id).name;
                    stFightPointRank.quality = maxDyCar.star;
                    stFightPointRank.fightpoint = UIManager.instance.playerInfo.fightpoint;
                    LocalDataService.UpdateStFightPointRank(stFightPointRank);
                }
            }
        }
    }
    // 更新里程排行榜
    public static bool UpdateMileageRank() {
        // 查出自己在里程排行榜的数据
        StMileageRank stMyMileageRank = LocalDataService.GetMyStMileageRank(UIManager.instance.playerInfo.teamname);
        // 自己为第1排除在此方法
        if(stMyMileageRank.rank == 1) {
        	return false;
        }
        // The stored mileage is the role's mileage divided by 1000, the counterpart of the ×1000
        // in RankChild's display.
        stMyMileageRank.mileage = LocalDataService.GetDyRoleById(UIManager.instance.playerInfo.selectroleid).mileage / 1000;
        // 查询使用此里程数应该在的位置
        StMileageRank stMileageRank = LocalDataService.GetStMileageRankByMileage(stMyMileageRank.mileage);
        // A move needs a different row whose rank is not worse than the player's: a player at rank
        // 60 and a target at rank 40 qualifies.
        if(!stMileageRank.name.Equals(stMyMileageRank.name) && stMileageRank.rank <= stMyMileageRank.rank) {
            // The rank-up panel is opened here, before the rows below are rewritten.
            RankUpManager.OpenRankUpPanel(GameManager.instance["uiroot"].target.gameObject, stMyMileageRank, stMileageRank, MainGameResultUICtrl.OpenMainGameResultUI);
            // This is the same top-49 shift as on the fight-point board, except that only name and
            // mileage are copied.
            if(stMileageRank.rank <= 49) {
                int maxRank = stMyMileageRank.id - 1; // 枚举的极大值
                stMyMileageRank.id = 999999; // 消除当前的识别号
                LocalDataService.UpdateStMileageRank(stMyMileageRank); // 避免本身的数据被覆盖
                for(int i = maxRank; i >= stMileageRank.id; i --) {
                    StMileageRank tagRank = LocalDataService.GetStMileageRankById(i);
                    StMileageRank tmpRank = LocalDataService.GetStMileageRankById(i + 1);
                    tmpRank.name = tagRank.name;
                    tmpRank.mileage = tagRank.mileage;
                    LocalDataService.UpdateStMileageRank(tmpRank);
                }
                stMyMileageRank.id = stMileageRank.id;
                stMyMileageRank.rank = stMileageRank.rank;
                LocalDataService.UpdateStMileageRank(stMyMileageRank);
                return true;
            }
            else {
                // 目标车手换到自己原来的位置
                StMileageRank tmpRank = LocalDataService.GetStMileageRankById(stMyMileageRank.id);
                tmpRank.name = stMileageRank.name;
                tmpRank.mileage = stMileageRank.mileage;
                LocalDataService.UpdateStMileageRank(tmpRank);
                // Unlike the fight-point swap, the player's record takes the target's id and rank
                // and is saved there, so the target row ends up holding the player's data.
                stMyMileageRank.id = stMileageRank.id;
                stMyMileageRank.rank = stMileageRank.rank;
                LocalDataService.UpdateStMileageRank(stMyMileageRank);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Gift 1 is offered only while sp is not 999. At 999 a message box is shown instead.
    /// </summary>
    public void OpenGift1Box() {
        if(UIManager.instance.playerInfo.sp != 999) {
            PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 1, UpdateTopUI, null);
        }
        else {
            MessageBoxCtrl.ShowUp("您的体力已经达到MAX！", null);
        }
    }
    /// <summary>
    /// Gifts 2 and 3 open without any check, and each passes UpdateTopUI so the top bar refreshes
    /// after a purchase.
    /// </summary>
    public void OpenGift2Box() {
        PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 2, UpdateTopUI, null);
    }
    public void OpenGift3Box() {
        PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 3, UpdateTopUI, null);
    }
}
