/*
 * Blinks the attached tk2dSprite while the object is enabled: opaque for 0.5 seconds, transparent
 * for 0.25, then Invoke restarts the coroutine, giving a 0.75-second cycle. OnDisable cancels the
 * pending Invoke and stops the running coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using tk2dUI;
using Spine.Unity;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;
public class PointRed : MonoBehaviour {
	IEnumerator coroutine;

	void OnEnable () {
		coroutine = NhapNhay ();
		StartCoroutine (coroutine);
	}
	IEnumerator NhapNhay(){
		gameObject.GetComponent<tk2dSprite> ().color = new Color (1f, 1f, 1f, 1f);
		yield return new WaitForSeconds (0.5f);
		gameObject.GetComponent<tk2dSprite> ().color = new Color (1f, 1f, 1f, 0f);
		Invoke ("Alo",0.25f);
	}
	void Alo(){
		coroutine = NhapNhay ();
		StartCoroutine (coroutine);
	}
	void OnDisable () {
		CancelInvoke ("Alo");
		StopCoroutine (coroutine);
	}
}
