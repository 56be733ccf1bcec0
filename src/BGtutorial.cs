/*
 * Tweens its object's scale linearly over 0.75 seconds to a size picked from the tutorial state,
 * then destroys the object once the tween completes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;


public class BGtutorial : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Stage 0 step 1 targets 0.01, later stage-0 steps 0.07, and every other state 0.05.
		if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 1) {
			transform.DOScale (0.01f, 0.75f).SetEase(Ease.Linear).OnComplete(DeleteA);
		} else if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave >= 2)
		{
			transform.DOScale (0.07f, 0.75f).SetEase(Ease.Linear).OnComplete(DeleteA);
		} else {
			transform.DOScale (0.05f, 0.75f).SetEase(Ease.Linear).OnComplete(DeleteA);
		}
	}
	void DeleteA()
	{
		Destroy (gameObject);	
	}
}
