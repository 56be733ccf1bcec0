/*
 * Runs a loading screen: picks a random background sprite, fills a clipped progress bar over
 * roughly 1.2 seconds, waits half a second, then loads the scene selected by typeOfLoading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class LoadingController : MonoBehaviour {

	public tk2dClippedSprite clipBar;
	public tk2dSprite _bgLoading;
	private float fillSpeed;
	/// <summary>
	/// 0: Map
	/// 1: Gameplay
	/// 2: Shop
	/// </summary>
	public int typeOfLoading;

	void Awake()
	{
		if (_bgLoading != null) {
			// Integer Random.Range excludes its maximum, so the sprite name is "1" to "4".
			_bgLoading.SetSprite (Random.Range (1, 5) + "");
		}
	}
	void Start () 
	{
		fillSpeed = 1.65f;
		StartCoroutine (EndLoading ());
	}
	IEnumerator EndLoading()
	{
		// Sixty steps of 1.65 / 100 = 0.0165 shift the clip rect's x by 0.99 in total.
		for (int i = 0; i < 60; i++) 
		{
			yield return new WaitForSeconds (0.02f);
			clipBar.ClipRect = new Rect (clipBar.ClipRect.x + fillSpeed / 100f, 0f, 1f, 1f);
		}
		yield return new WaitForSeconds (0.5f);
		// Any value other than 0 or 1 falls through to the Shop scene.
		if (typeOfLoading == 0) 
		{
			SceneManager.LoadScene ("SelectMap");
		} 
		else if (typeOfLoading == 1) 
		{
			SceneManager.LoadScene ("GamePlay");
		} else {
			SceneManager.LoadScene ("Shop");
		}
	}
}
