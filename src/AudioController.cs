/*
 * Plays background music and one-shot effects from one persistent instance reached through
 * Instance. Awake keeps the first copy across scene loads and destroys later duplicates, so the
 * music does not stack. Each Sound method plays only when GameManager.key_sound is 1, starting
 * PlaySound, which gives the clip its own temporary GameObject and AudioSource. Update re-reads
 * key_sound each frame and also mutes the music while GameManager.isMSGamePlay is set.
 */
using UnityEngine;
using System.Collections;
public class AudioController : MonoBehaviour 
{

	private AudioSource fxSound;
	/// <summary>
	/// Set in the Inspector; Awake uses it at once, so a missing reference throws there.
	/// </summary>
	public AudioSource BGmusic;
	public AudioClip PlayerKatana, Blood;
	public AudioClip PlayerHammer;
	public AudioClip PlayerHammer2;
	public AudioClip PlayerNone;
	public AudioClip PlayerBlade;
	public AudioClip PlayerDualSword;
	public AudioClip PlayerSword;
	public AudioClip PlayerMage;
	public AudioClip PlayerMace;
	public AudioClip PlayerBow,Phoenix;
	public AudioClip skillKatana1;
	public AudioClip skillKatana2;
	public AudioClip SkillKatana3;

	public AudioClip skillHammer2;
	public AudioClip skillHammer3;

	public AudioClip skillDualBlade1;
	public AudioClip skillDualBlade2;
	public AudioClip skillDualBlade3;

	public AudioClip skill1Mage;
	public AudioClip skill2Mage;
	public AudioClip skill3Mage;
	public AudioClip Ren;
	public AudioClip Jump;
	public AudioClip lvUP, sell, Coin, buttonAll, win, lose, playerdie, Craft, TakeItem, takeJewel, error;
	public static AudioController Instance{ get; private set;}

	private void Awake()
	{
		// A duplicate leaves before touching BGmusic, so the track already playing is not
		// restarted by a scene reload.
		if ((Instance != null) && (Instance != this) )
		{ 
			Destroy(gameObject); 
			return;
		} 
		Instance = this;
		DontDestroyOnLoad (gameObject);
		// The track always starts playing and is only muted, so Update can turn sound back on
		// without calling Play again.
		if (GameManager.key_sound == 0) 
		{
			BGmusic.mute = true;
		} 
		else 
		{
			BGmusic.mute = false;
		}
		BGmusic.Play ();
	}
	private void Update()
	{
		// Checked every frame, so a change to either flag applies within one frame; a key_sound
		// other than 0 or 1 leaves the mute state as it was when isMSGamePlay is false.
		if ((GameManager.key_sound == 0) || GameManager.isMSGamePlay) 
		{
			BGmusic.mute = true;
		} 
		else if((GameManager.key_sound == 1) && !GameManager.isMSGamePlay)
		{
			BGmusic.mute = false;
		}
	}
	public void SoundTakeItem()
	{
		// Effects are skipped outright when sound is off, while the music keeps running muted.
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound (TakeItem,0));
		}
	}
	public void SoundError()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound (error,0));
		}
	}
	public void SoundTakeJewel()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound (takeJewel,0));
		}
	}
	public void SoundCraftSuccess()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound (Craft,0));
		}
	}
	public void SoundPlayerdie()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound (playerdie,0));
		}
	}
	public void SoundbuttonAll(){
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound (buttonAll,0));
		}
	}
	public void SoundWin(){
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound (win,0));
		}
	}
	public void SoundLose(){
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound (lose,0));
		}
	}

	public void SoundCoinDrop()
	{
		if (GameManager.key_sound == 1) {
			// Coin and Blood are the two effects played at reduced volume.
			StartCoroutine (PlaySound (Coin,1));
		}
	}
	public void SoundSellItem()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound (sell,0));
		}
	}
	public void SoundPlayerlevelUp(){
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound (lvUP,0));
		}
	}
	public void SoundPlayerKatana()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound (PlayerKatana,0));
		}
	}
	public void SoundSkill1Katana()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound (skillKatana1,0));
		}
	}
	public void SoundSkill2Katana()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound (skillKatana2,0));
		}
	}
	public void SoundSkill3Katana()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(SkillKatana3,0));
		}
	}
	public void SoundPlayerHammer()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound (PlayerHammer,0));
		}
	}
	public void SoundSkill2Hammer()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound (skillHammer2,0));
		}
	}
	public void SoundSkill3Hammer()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(skillHammer3,0));
		}
	}
	public void SoundPlayerHammer2()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound (PlayerHammer2,0));
		}
	}
	public void SoundPlayerNone()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(PlayerNone,0));
		}
	}
	public void SoundPlayerBlade()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(PlayerBlade,0));
		}
	}
	public void SoundPlayerDualSword()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(PlayerDualSword,0));
		}
	}
	public void SoundSkill1DualSword()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(skillDualBlade1,0));
		}
	}
	public void SoundSkill2DualSword()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(skillDualBlade2,0));
		}
	}
	public void SoundSkill3DualSword()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(skillDualBlade3,0));
		}
	}
	public void SoundPlayerSword()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(PlayerSword,0));
		}
	}
	public void SoundPlayerMage()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(PlayerMage,0));
		}
	}
	public void Soundskill1Mage()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(skill1Mage,0));
		}
	}
	public void Soundskill2Mage()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(skill2Mage,0));
		}
	}
	public void Soundskill3Mage()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(skill3Mage,0));
		}
	}
	public void SoundPlayerBow()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(PlayerBow,0));
		}
	}
	public void SoundPlayerMace()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(PlayerMace,0));
		}
	}
	public void SoundPhoenix()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(Phoenix,0));
		}
	}
	public void SoundBlood()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(Blood,1));
		}
	}
	public void SoundRen()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(Ren,0));
		}
	}
	public void SoundJump()
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound(Jump,0));
		}
	}
	/// <summary>
	/// A quiet value of 1 sets the volume to 0.2; any other value leaves the AudioSource default.
	/// </summary>
	private IEnumerator PlaySound( AudioClip clip ,int quiet)
	{
		// A new object per call lets effects overlap without cutting each other off.
		GameObject go = new GameObject("Audio: " + clip.name);
		var source = go.AddComponent< AudioSource >();
		source.clip = clip;
		if (quiet == 1) {
			go.GetComponent<AudioSource> ().volume = 0.2f;
		}

		go.GetComponent< AudioSource >().PlayOneShot( clip );
		// WaitForSeconds follows Time.timeScale, so while time is paused at 0 the object is not
		// destroyed until time resumes.
		yield return new WaitForSeconds( clip.length );
		Destroy( go );
	}
}
