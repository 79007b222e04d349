/*
 * Opens the sign-up panel from its prefab, splits the "|"-separated pk_id into the static
 * signUpDay, and then adds one SignUpChild row per reward entry under the "rewardgrid" widget.
 */
using UnityEngine;

public class SignUpManager : GameCtrlBase
{
	private SignUp signUp;

	public static string[] signUpDay;

	public static GameObject OpenSignUpPanel(GameObject _parent, SignUp _signUp)
	{
		GameObject obj = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/SignUpPanel"));
		obj.name = "SignUpPanel";
		SignUpManager ctrl = obj.GetComponent<SignUpManager>();
		ctrl.signUp = _signUp;
		ctrl.Init();
		return obj;
	}

	protected override void Init()
	{
		// This must run before ShowSignUpList, because every SignUpChild reads signUpDay[0] and
		// signUpDay[1] in its own Init. A pk_id with no "|" produces a one-element array.
		signUpDay = signUp.pk_id.Split('|');
		ShowSignUpList();
		base.Init();
	}

	private void ShowSignUpList()
	{
		foreach (SignUpData data in signUp.dataList)
		{
			Gift gift = new Gift();
			// Every field is stored as text; SignUpChild later parses id, equipmentId, gold and
			// masonry as integers.
			gift.id = data.gift["id"].ToString();
			gift.name = data.gift["name"].ToString();
			gift.equipmentId = data.gift["equipmentId"].ToString();
			gift.num = data.gift["num"].ToString();
			gift.gold = data.gift["gold"].ToString();
			gift.masonry = data.gift["masonry"].ToString();
			gift.type = data.gift["type"].ToString();
			SignUpChild.OpenSignUpChild(this["rewardgrid"].target.gameObject, gift);
		}
	}

	public override void Close()
	{
		GameAudioManager.PlayAudio("ui_button");
		base.Close();
	}
}
