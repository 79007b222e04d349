/*
 * When a collider tagged "Collider" enters the trigger, the "attack" child is shown turned toward
 * that collider's position for 2 s and then hidden.
 */
using UnityEngine;
using System.Collections;

public class Shield : GameCtrlBase {

	private void OnTriggerEnter(Collider other)
	{
		if(other.tag.Equals("Collider"))
		{
			StartCoroutine(ShowAttackPos(other.transform.position));
		}
	}
	
	private IEnumerator ShowAttackPos(Vector3 pos)
	{
		NGUITools.SetActive(this["attack"].target.gameObject,true);
		this["attack"].target.transform.LookAt(pos);
		yield return new WaitForSeconds(2);
		NGUITools.SetActive(this["attack"].target.gameObject,false);
	}
}
