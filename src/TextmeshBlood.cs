/*
 * Animates a floating tk2d text number upward while scaling it, then destroys it after 2.4
 * seconds. typeOfText 0 shows the bare value, larger when isCrit is set and magenta when
 * numberColor is 1. Type 1 prefixes "Exp + ", and any other value prefixes "+ ". SetUpdate(true)
 * makes the tweens ignore Time.timeScale.
 */
using Assets;
using UnityEngine;
using DG.Tweening;


public class TextmeshBlood : MonoBehaviour
{
	public tk2dTextMesh texhMeshblood;
	public int Blood;
	public int typeOfText;
	public int numberColor;
	public bool isCrit;

	void Start ()
	{
		if (typeOfText == 0) {
			// The rise waits 0.7 seconds, then climbs 0.75 to 1.25 units over 0.5 to 1 seconds.
			transform.DOMoveY (transform.position.y + Random.Range (0.75f, 1.25f), Random.Range (0.5f, 1f), false).SetEase (Ease.InBack).SetUpdate (true).SetDelay (0.7f);
			
			if (isCrit) {
				transform.DOScale (0.8f, 0.7f).SetEase (Ease.InOutBack).SetUpdate (true);
			} else {
				transform.DOScale (0.5f, 0.7f).SetEase (Ease.InOutBack).SetUpdate (true);
			}
			if (numberColor == 1) {
				texhMeshblood.color = new Color (255 / 255f, 0 / 255f, 255 / 255f, 255 / 255f);
			}
			texhMeshblood.text = Blood.ToString ();
			texhMeshblood.Commit ();
		} else if (typeOfText == 1) {
			transform.DOMoveY (transform.position.y + Random.Range (1f, 1.5f), Random.Range (0.75f, 1.5f), false).SetEase (Ease.InBack).SetUpdate (true).SetDelay (0.7f);
			transform.DOScale (0.5f, 0.7f).SetEase (Ease.InOutBack).SetUpdate (true);
			texhMeshblood.text = "Exp + " + Blood.ToString ();
			texhMeshblood.Commit ();
		} else {
			
			transform.DOMoveY (transform.position.y + Random.Range (1f, 1.5f), Random.Range (0.75f, 1.5f), false).SetEase (Ease.InBack).SetUpdate (true).SetDelay (0.7f);
			transform.DOScale (0.6f, 0.7f).SetEase (Ease.InOutBack).SetUpdate (true);
			texhMeshblood.text = "+ " + Blood.ToString ();
			texhMeshblood.Commit ();
		}
		// The longest path, a 0.7 second delay plus up to 1.5 seconds of rise, finishes by 2.2
		// seconds, inside this lifetime at normal time scale.
		Destroy (gameObject, 2.4f);

	}
}
