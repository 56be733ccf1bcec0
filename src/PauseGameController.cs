/*
 * Drives the pause panel: Start shows the button matching GameManager.key_sound, OnclickContinue
 * restores Time.timeScale to 1 and hides the panel, and the two sound handlers swap the buttons
 * and set key_sound, which InstanceEnemyController reads every frame to mute music.
 */
using UnityEngine;

public class PauseGameController : MonoBehaviour
{
  public GameObject SoundOn;
  public GameObject SoundOff;

  // Use this for initialization
  void Start()
  {
    if (GameManager.key_sound == 1)
    {
      SoundOn.SetActive(true);
      SoundOff.SetActive(false);
    }
    else
    {
      SoundOn.SetActive(false);
      SoundOff.SetActive(true);
    }
  }

  void OnclickContinue()
  {
    Time.timeScale = 1;
    gameObject.SetActive(false);
  }

  void OnclickSoundOn()
  {
    SoundOn.SetActive(false);
    SoundOff.SetActive(true);
    GameManager.key_sound = 0;
  }

  void OnclickSoundOff()
  {
    SoundOn.SetActive(true);
    SoundOff.SetActive(false);
    GameManager.key_sound = 1;
  }
}
