/*
 * Shows one day's sign-up reward as a row built from the MainMenuUI/SignUpChild prefab, and grants
 * that reward when GainReward's request completes. OpenSignUpChild assigns the gift before calling
 * Init, because InitUI reads it straight away. How the row looks depends on the static
 * SignUpManager.signUpDay array, so SignUpManager must fill it before any row is created.
 * OnGainReward adds the reward to local data, refreshes the main-menu UI, redraws this row as
 * claimed and sets signUpDay[1] to "1".
 */
using UnityEngine;

public class SignUpChild : GameCtrlBase
{
	private Gift gift;

	public static GameObject OpenSignUpChild(GameObject _parent, Gift _gift)
	{
		GameObject obj = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/SignUpChild"));
		obj.name = "SignUpChild";
		SignUpChild ctrl = obj.GetComponent<SignUpChild>();
		ctrl.gift = _gift;
		ctrl.Init();
		return obj;
	}

	protected override void Init()
	{
		InitUI();
		base.Init();
	}

	private void InitUI()
	{
		this["day"].Set(string.Format("第{0}天", gift.id));
		// The reward type is picked by the first field that is not "0": a nonzero equipmentId
		// means a car, otherwise a nonzero gold means gold, otherwise the masonry amount is shown
		// as diamonds without checking it.
		if (!gift.equipmentId.Equals("0"))
		{
			this["icon"].Set("car_soul" + gift.equipmentId);
			this["name"].Set(LocalDataService.GetStCarInfoById(int.Parse(gift.equipmentId)).name);
		}
		else if (!gift.gold.Equals("0"))
		{
			this["icon"].Set("jinbi");
			this["name"].Set(gift.gold + "金币");
		}
		else
		{
			this["icon"].Set("zuanshi");
			this["name"].Set(gift.masonry + "钻石");
		}
		// Resizes the sprite to its source size, since the car, gold and diamond images can have
		// different dimensions.
		this["icon"].target.GetComponent<UISprite>().MakePixelPerfect();
		// When signUpDay[1] is "1", no row stays clickable: rows with id up to signUpDay[0] are
		// blue with 已领取, and the rest are grey with 待领取.
		if (SignUpManager.signUpDay[1].Equals("1"))
		{
			this["confirmBg"].Set((int.Parse(gift.id) <= int.Parse(SignUpManager.signUpDay[0])) ? new Color(0.11764706f, 0.70980394f, 1f) : new Color(0.5019608f, 0.5019608f, 0.5019608f));
			this["confirmTitle"].Set((int.Parse(gift.id) <= int.Parse(SignUpManager.signUpDay[0])) ? "已领取" : "待领取");
			this["confirmBg"].target.GetComponent<BoxCollider>().enabled = false;
		}
		else if (int.Parse(gift.id) == int.Parse(SignUpManager.signUpDay[0]) + 1)
		{
			this["confirmBg"].Set(new Color(1f, 0.87058824f, 0.14901961f));
			this["confirmTitle"].Set("领取");
		}
		else if (int.Parse(gift.id) < int.Parse(SignUpManager.signUpDay[0]) + 1)
		{
			this["confirmBg"].Set(new Color(0.11764706f, 0.70980394f, 1f));
			this["confirmTitle"].Set("已领取");
			this["confirmBg"].target.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			this["confirmBg"].Set(new Color(0.5019608f, 0.5019608f, 0.5019608f));
			this["confirmTitle"].Set("待领取");
			this["confirmBg"].target.GetComponent<BoxCollider>().enabled = false;
		}
	}

	public void GainReward()
	{
		// Nothing is granted here; the reward is applied only in OnGainReward, which is passed as
		// the coroutine's callback.
		StartCoroutine(WebService.GainSignUpReward(OnGainReward));
	}

	public void OnGainReward()
	{
		if (!gift.equipmentId.Equals("0"))
		{
			// A car is added only if no owned record has this static id. The new record's id is
			// the current record count plus one, and its stats are copied from the static car with
			// color 0.
			if (LocalDataService.GetDyCarInfoByStId(int.Parse(gift.equipmentId)) == null)
			{
				StCarInfo stCarInfo = LocalDataService.GetStCarInfoById(int.Parse(gift.equipmentId));
				DyCarInfo data = new DyCarInfo
				{
					id = LocalDataService.GetAllDyCarInfo().Length + 1,
					st_id = stCarInfo.id,
					speed = stCarInfo.speed,
					turto = stCarInfo.turto,
					smart = stCarInfo.smart,
					power = stCarInfo.power,
					mana = stCarInfo.mana,
					hp = stCarInfo.hp,
					color = 0
				};
				LocalDataService.InsertDyCarInfo(data);
				// LockDisappearAnim is called only when the main menu is showing the car that was
				// just granted.
				if (MainMenuUICtrl.instance.carId == stCarInfo.id)
				{
					MainMenuUICtrl.instance.LockDisappearAnim();
				}
				MainMenuUICtrl.instance.UpdateCarInfo();
				MessageBoxCtrl.ShowUp(string.Format("你获得了{0}！", stCarInfo.name), null);
				AchievementManager.UpdateAchievementState(22, 1);
				AchievementManager.UpdateAchievementState(23, 1);
				if (!AchievementBox.isShow)
				{
					AchievementManager.OpenAchievementBox();
				}
			}
			else
			{
				// A car the player already owns is turned into a fixed 50 diamonds, which are
				// saved immediately.
				UIManager.instance.playerInfo.diamond += 50;
				LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
				MessageBoxCtrl.ShowUp("你已经拥有该车辆，所得车辆自动转化为50钻石！", MainMenuUICtrl.instance.UpdateUIFortuneInfo);
			}
		}
		else if (!gift.gold.Equals("0"))
		{
			UIManager.instance.playerInfo.money += int.Parse(gift.gold);
			LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
			MessageBoxCtrl.ShowUp(string.Format("你获得了{0}金币！", gift.gold), MainMenuUICtrl.instance.UpdateUIFortuneInfo);
		}
		else
		{
			UIManager.instance.playerInfo.diamond += int.Parse(gift.masonry);
			LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
			MessageBoxCtrl.ShowUp(string.Format("你获得了{0}钻石！", gift.masonry), MainMenuUICtrl.instance.UpdateUIFortuneInfo);
		}
		// Only this row is redrawn as claimed; the other rows keep the state InitUI gave them,
		// while signUpDay[1] now records the claim for any rows built afterwards.
		this["confirmBg"].Set(new Color(0.11764706f, 0.70980394f, 1f));
		this["confirmTitle"].Set("已领取");
		this["confirmBg"].target.GetComponent<BoxCollider>().enabled = false;
		SignUpManager.signUpDay[1] = "1";
	}
}
