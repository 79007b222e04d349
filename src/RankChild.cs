/*
 * Builds one row of the ranking list, showing either a fight-point entry or a mileage entry.
 * OpenRankChild creates the row and stores both arguments before calling Init. Init uses the
 * fight-point entry whenever it is non-null and otherwise reads the mileage entry. Rows with id 1
 * to 3 get yellow rank and value labels.
 */
using UnityEngine;
public class RankChild: GameCtrlBase {
    private StFightPointRank fightPointRank;
    private StMileageRank mileageRank;
    /// <summary>
    /// RankManager passes one entry and null for the other.
    /// </summary>
    public static GameObject OpenRankChild(GameObject _parent, StFightPointRank _fightPointRank = null, StMileageRank _mileageRank = null) {
        GameObject rankChildObj = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/RankChild"));
        rankChildObj.name = "RankChild";
        RankChild rankChild = rankChildObj.GetComponent<RankChild>();
        rankChild.fightPointRank = _fightPointRank;
        rankChild.mileageRank = _mileageRank;
        rankChild.Init();
        return rankChildObj;
    }
    protected override void Init() {
        if(fightPointRank != null) {
            this["rank"].Set("NO." + fightPointRank.id);
            this["name"].Set(fightPointRank.name);
            this["car"].target.gameObject.SetActive(true);
            // The car label joins the car name and its quality with a plus sign, so a car with
            // quality 2 shows as name+2.
            this["car"].Set(fightPointRank.car + "+" + fightPointRank.quality);
            this["title"].Set("战斗力:");
            this["num"].Set(fightPointRank.fightpoint);
            if(fightPointRank.id <= 3) {
                this["rank"].target.GetComponent<UILabel>().color = Color.yellow;
                this["num"].target.GetComponent<UILabel>().color = Color.yellow;
            }
        }
        else {
            // The car node is not activated here, since mileage entries carry no car.
            this["rank"].Set("NO." + mileageRank.id);
            this["name"].Set(mileageRank.name);
            this["title"].Set("里程数:");
            // Stored mileage is in thousands, because UpdateMileageRank divides by 1000 when
            // saving. A stored 12 therefore shows as 12000.
            this["num"].Set(mileageRank.mileage * 1000);
            if(mileageRank.id <= 3) {
                this["rank"].target.GetComponent<UILabel>().color = Color.yellow;
                this["num"].target.GetComponent<UILabel>().color = Color.yellow;
            }
        }
        base.Init();
    }
}
