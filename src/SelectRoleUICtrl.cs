/*
 * Runs the character-creation screen: the player picks one of three roles, names the team, and the
 * starting player data is written. roleId is a zero-based slot that also indexes names, while the
 * stored role ids are one higher, so slot 1 reads role 2. Init starts on slot 1. SelectRoleMan
 * swaps the highlighted portrait and reloads the skill panel through UpdateRoleInfo.
 * ConfirmRoleMan saves the choice, unlocks the role, inserts the player's starting rows into both
 * boards and loads the UIGame scene.
 */
using System;
using UnityEngine;
public class SelectRoleUICtrl: GameCtrlBase {
    public static int roleId = 0;
    private int lroleId;
    private StRoleInfo roleInfo;
    private DyRoleInfo hasRoleInfo;
    private RoleSkillInfo roleSkillInfo1;
    private RoleSkillInfo roleSkillInfo2;
    private int[] skills;
    private string[] names = { "兰斯洛德", "艾利", "卡托伊" };
    private string[] bname = { "极速", "狂野", "超级", "闪电", "神秘", "永恒", "闪耀", "星光", "无敌", "机智" };
    private string[] lname = { "天才", "STAR", "战神", "雷蛇", "塞纳", "女巫", "土豪", "BOSS", "少年", "大块头" };
    public static GameObject OpenSelectRoleUICtrl(GameObject parent) {
        GameObject panel = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainRoleUI/SelectRoleUIpanel"));
        panel.name = "SelectRoleUIPanel";

        SelectRoleUICtrl ctrl = panel.GetComponent<SelectRoleUICtrl>();
        ctrl.Init();
        return panel;
    }
    protected override void Init() {
        // Slot 1 and role record 2 are set together, matching the +1 offset used in SelectRoleMan.
        roleId = 1;
        lroleId = 1;
        roleInfo = LocalDataService.GetStRoleById(2);
        // Player info is reloaded from storage, so the fields set on confirm start from the stored
        // record.
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        this["rolename"].Set(names[1]);
        UpdateRoleInfo();
        base.Init();
    }
    /// <summary>
    /// name holds the slot number as text: "2" selects role record 3 and names[2]. Choosing the
    /// slot that is already selected does nothing.
    /// </summary>
    public void SelectRoleMan(string name) {//选人
        GameAudioManager.PlayAudio("ui_select_map");
        // lroleId keeps the old slot so its portrait can shrink to 0.8 while the new one grows to
        // full size.
        lroleId = roleId;
        if(lroleId != int.Parse(name)) {
            roleInfo = LocalDataService.GetStRoleById(int.Parse(name) + 1);
            roleId = int.Parse(name);
            this["rolename"].Set(names[int.Parse(name)]);
            this["type0"].Set(string.Format("type{0}", roleId));
            //选择角色时播放相应角色语音
            if(roleId + 1 == 2) {
                GameAudioManager.PlayAudio("uirole2");
            }
            else if(roleId + 1 == 3) {
                GameAudioManager.PlayAudio("uirole3");
            }
            else {
                GameAudioManager.PlayAudio("uirole1");
            }
            UIManager.PanelTweenScale(this[string.Format("role{0}", lroleId)].target.gameObject, 0.1f, new Vector3(1, 1, 1), new Vector3(0.8f, 0.8f, 1), null);
            UIManager.PanelTweenScale(this[string.Format("role{0}", roleId)].target.gameObject, 0.1f, new Vector3(0.8f, 0.8f, 1), new Vector3(1, 1, 1), null);
            lroleId = roleId;
            UpdateRoleInfo();
        }
    }
    private void UpdateRoleInfo() {
        // Both skill ids come from the role record, and each one fills its own title, text and an
        // icon named skill plus the id.
        skills = new int[] { roleInfo.skill1, roleInfo.skill2 };
        roleSkillInfo1 = LocalDataService.GetRoleSkillInfoById(skills[0]);
        this["content1"].Set(roleSkillInfo1.intro.ToString());
        this["skilltitle1"].Set(roleSkillInfo1.name);
        this["skill1"].Set(string.Format("skill{0}", roleInfo.skill1));
        roleSkillInfo2 = LocalDataService.GetRoleSkillInfoById(skills[1]);
        this["content2"].Set(roleSkillInfo2.intro.ToString());
        this["skilltitle2"].Set(roleSkillInfo2.name);
        this["skill2"].Set(string.Format("skill{0}", roleInfo.skill2));
        this["intro"].Set(roleInfo.intro);
        // ap, at and ash are divided by 100 before display, so 75 becomes 0.75.
        this["apexp"].Set(roleInfo.ap / 100f);
        this["atexp"].Set(roleInfo.at / 100f);
        this["ashexp"].Set(roleInfo.ash / 100f);
    }
    public void RandomTeamName() {
        // Integer Random.Range excludes its upper bound, so both indexes cover all ten entries,
        // giving 100 possible name combinations.
        int firstIndex = UnityEngine.Random.Range(0, 10);
        int secondIndex = UnityEngine.Random.Range(0, 10);
        this["teamname"].Set(string.Format("{0}{1}", bname[firstIndex], lname[secondIndex]));
    }
    public void ConfirmRoleMan() {
        GameAudioManager.PlayAudio("ui_button");
        // While the label still shows its placeholder text, confirming is refused and a prompt is
        // shown instead.
        if(this["teamname"].target.GetComponent<UILabel>().text != "输入车队名称") {
            UIManager.instance.playerInfo.teamname = this["teamname"].target.GetComponent<UILabel>().text;
            // Stored role ids are the slot plus 1.
            UIManager.instance.playerInfo.roleid = roleId + 1;//选择人物id
            UIManager.instance.playerInfo.selectroleid = roleId + 1;
            UIManager.instance.playerInfo.fightpoint = 6540;
            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            hasRoleInfo = LocalDataService.GetDyRoleById(roleId + 1);
            hasRoleInfo.unlock = 1;
            hasRoleInfo.gain = 1;
            hasRoleInfo.level = 1;
            LocalDataService.UpdateDyRole(hasRoleInfo);
            hasRoleInfo = LocalDataService.GetDyRoleById(roleId + 1);
            // 初始化战斗力排行榜数据
            StFightPointRank fightPointRank = new StFightPointRank();
            fightPointRank.name = UIManager.instance.playerInfo.teamname;
            fightPointRank.car = "科迈罗";
            fightPointRank.quality = 0;
            fightPointRank.fightpoint = 6540;
            fightPointRank.rank = 47262;
            // 初始化里程排行榜数据
            StMileageRank mileageRank = new StMileageRank();
            mileageRank.name = UIManager.instance.playerInfo.teamname;
            mileageRank.mileage = 0;
            mileageRank.rank = 132254;
            LocalDataService.InsertStFightPointRank(fightPointRank);
            LocalDataService.InsertStMileageRank(mileageRank);
			
			// The scene name is set before EnterLoadingScene is called.
			Loading.LoadingSceneName = "UIGame";
            Loading.EnterLoadingScene();
        }
        else {
            MessageBoxCtrl.ShowUp("请先输入车队名称", null);
        }
    }
}
