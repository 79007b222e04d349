/*
 * Shows one randomly chosen failure line, typed out one character at a time. After a pause it
 * slides the panel away and closes. The close callback is stored before Init starts the typing
 * coroutine.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = System.Object;

public class FailedConvUIController : GameCtrlBase {
	Conversation conversation;

	public static GameObject OpenConversation(GameObject parent,Action _onClose)
	{
		GameObject obj = NGUITools.AddChild (parent, Resources.Load<GameObject>("MainGameUI/FailedConversationPanel"));
		obj.name = "FailedConversationPanel";
		FailedConvUIController convUI = obj.GetComponent<FailedConvUIController> ();
		convUI.onClose = _onClose;
		convUI.Init ();
		return obj;
	}

	protected override void Init()
	{
		// Random.Range with int arguments excludes the upper bound, so the id is one of 992
		// through 999.
		conversation = LocalDataService.GetConversationByID(Random.Range(992, 1000));
		StartCoroutine(ShowFailedConversation());
		base.Init();
	}

	public IEnumerator ShowFailedConversation()
	{
		char[] cont = conversation.content.ToCharArray();
		string tempContent = null;
		
		for(int j=0; j < cont.Length; j++)
		{
			tempContent += cont[j];
			this["content"].Set(tempContent);
			// 0.035 s per character gives the same typing speed as the main conversation panel.
			yield return new WaitForSeconds(0.035f);
		}
		
		// The full text stays on screen for 1.5 s before the panel slides out, and the 0.3 s wait
		// below covers that reverse tween.
		yield return new WaitForSeconds(1.5f);

		this["failedpanel"].target.GetComponent<TweenPosition>().PlayReverse();
		yield return new WaitForSeconds(0.3f);
		
		Close();
	}
}
