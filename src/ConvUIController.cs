/*
 * Shows a two-sided dialogue for a level and state. It loads that level's conversation lines,
 * slides in the player or NPC panel the first time each side speaks, and types every line out one
 * character at a time. It then slides both panels out, calls the finish callback and closes.
 * OpenConversation builds the prefab and wires the callbacks before starting playback. Skipping
 * marks all lines as shown, and UpdateConversation, registered as the onClose hook, writes each
 * line's isShown flag back through LocalDataService.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Object = System.Object;
using UnityEngine;

public class ConvUIController : GameCtrlBase
{
	public GameObject npcPanel;
	public GameObject playerPanel;
	public GameObject skipButton;
	public TweenPosition npcTP;
	public TweenPosition playerTP;
	public UILabel npcName;
	public UILabel npcContent;
	public UILabel playerName;
	public UILabel playerContent;
	public UISprite playerHead;
	public UISprite npcHead;
	public int state;
	public bool isSkip = false;

	Action onFinished;
	Conversation[] conv;

	public static GameObject OpenConversation(GameObject parent,int levelId,int _stat,Action _onFinished)
	{
		GameObject obj = NGUITools.AddChild (parent,Resources.Load<GameObject>("MainGameUI/ConversationPanel"));
		obj.name = "Conversation";
		ConvUIController convUI = obj.GetComponent<ConvUIController> ();
		convUI.onFinished = _onFinished;
		// The callbacks are wired before ShowConversation because ShowConversation can finish and
		// close the panel at once.
		convUI.onClose = convUI.UpdateConversation;
		convUI.ShowConversation (levelId,_stat);
		return obj;
	}

	public void ShowConversation(int levelId,int stat)
	{
		state = stat;
		conv = LocalDataService.GetConversationsByMapID(levelId,state);
		// Only the first line's isShown flag is checked, so an empty or already-seen conversation
		// finishes immediately without showing anything.
		if (conv.Length>0&&!conv[0].isShown)
		{
			StartCoroutine(ShowContent (conv));
			ShowSkip();
		}
		else
		{
			HideImmediately();
		}
	}

	public void ShowPlayerPanel()
	{
		playerPanel.SetActive (true);
		PlayerInfo playerInfo = LocalDataService.GetPlayerInfo ();
		string spritename = "rolehead" + playerInfo.roleid;
		playerHead.spriteName = spritename;
		playerName.text = LocalDataService.GetStRoleById (playerInfo.roleid).name;
		playerTP.PlayForward ();
	}

	public void ShowNPCPanel(int npcId)
	{
		npcPanel.SetActive (true);
		string spritename = "rolehead" + npcId;
		npcHead.spriteName = spritename;
		// NPC id 16 gets a fixed name literal instead of a lookup in the role table; every other
		// id is looked up.
		if (npcId != 16)
		{
			npcName.text = LocalDataService.GetStRoleById (npcId).name;
		}
		else
		{
			npcName.text = "小公主";
		}
		npcTP.PlayForward ();
	}

	public void ShowSkip()
	{
		skipButton.SetActive (true);
	}

	public void OnSkipClick()
	{
		for (int i=0;i<conv.Length;i++)
		{
			conv [i].isShown = true;
		}
		isSkip = true;
		StartCoroutine (AutoHidePanel ());
	}

	IEnumerator AutoHidePanel()
	{
		playerTP.PlayReverse ();
		npcTP.PlayReverse ();
		skipButton.SetActive (false);
		// The 0.3 s wait lets the reverse slide tweens play out before the callback runs and the
		// panel closes.
		yield return new WaitForSeconds (0.3f);
		onFinished ();
		Close ();
	}

	public void HideImmediately()
	{
		onFinished ();
		Close ();
	}

	IEnumerator ShowContent(Conversation[] conv)
	{
		for (int i = 0; i < conv.Length; i++)
		{
			// The skip flag is read only at the start of each line, so the line currently being
			// typed still runs to its end.
			if(isSkip)
				break;
			// A line is marked shown as soon as it starts, so it counts as seen even if it is
			// interrupted.
			conv [i].isShown = true;
			// A side's panel slides in only the first time that side speaks; the 0.25 s wait
			// covers the slide-in tween.
			if (conv [i].isPlayer && !playerPanel.activeSelf)
			{
				ShowPlayerPanel ();
				yield return new WaitForSeconds (0.25f);
			}
			else if(!conv[i].isPlayer && !npcPanel.activeSelf)
			{
				ShowNPCPanel (conv [i].roleid);
				yield return new WaitForSeconds (0.25f);
			}
			
			if (conv [i].isPlayer)
			{
				// Typewriter effect: one character is appended every 0.035 s, so a 20-character
				// line takes about 0.7 s. Concatenating onto null yields just the first character.
				char[] cont = conv[i].content.ToCharArray ();
				string tempContent = null;
				for (int j=0; j < cont.Length; j++)
				{
					tempContent += cont[j];
					playerContent.text = tempContent;
					yield return new WaitForSeconds(0.035f);
				}
			}
			else if(!conv[i].isPlayer)
			{
				char[] cont = conv[i].content.ToCharArray ();
				string tempContent = null;
				for (int j=0; j < cont.Length; j++)
				{
					tempContent += cont[j];
					npcContent.text = tempContent;
					yield return new WaitForSeconds(0.035f);
				}
			}
			
			isSkip = false;
			// Half-second pause between consecutive lines.
			yield return new WaitForSeconds (0.5f);
		}
		StartCoroutine (AutoHidePanel ());
	}

	public void UpdateConversation()
	{
		// Persists every line, including lines skipped without being displayed.
		foreach (var item in conv)
		{
			LocalDataService.UpdateConversation(item);
		}
	}
}
