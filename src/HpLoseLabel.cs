/*
 * Instantiates the damage label prefab under a parent and stores the damage before Init, so Init
 * writes it to the "damage" binding before base initialization runs.
 */
using UnityEngine;

public class HpLoseLabel : GameCtrlBase
{
	private int damage;

	public static GameObject OpenHpLoseLabel(GameObject parent,int _damage)
	{
		GameObject subwindow = NGUITools.AddChild(parent,Resources.Load<GameObject>("MainGameUI/HpLoseLabel"));
		subwindow.name = "HpLoseLabel";
		HpLoseLabel mCtrl = subwindow.GetComponent<HpLoseLabel>();
		mCtrl.damage = _damage;
		mCtrl.Init();

		return subwindow;
	}

	protected override void Init ()
	{
		this["damage"].Set(damage);
		
		base.Init ();
	}
	

}
