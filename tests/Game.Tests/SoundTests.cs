using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SoundTests : GameTest
{
    static int EffectsPlaying()
    {
        return System.Array.FindAll(Object.FindObjectsOfType<AudioSource>(), s => s.name.StartsWith("Audio: ")).Length;
    }

    // Back to the fight until the clicks have faded, then the pause button (which clicks) again.
    static void Repause()
    {
        Tap("OnclickContinue");
        Engine.Run(0.2f);
        Tap("OnclickPause");
    }

    [Fact]
    public void TheSoundButtonsSwitchKeySoundTheSourcesFollowAndTheSettingIsSaved()
    {
        GameManager.Tutorial = 10;
        Launch("GamePlay");
        InstanceEnemyController game = Object.FindObjectOfType<InstanceEnemyController>();
        AudioController audio = AudioController.Instance;
        Tap("OnclickPause");
        Engine.Step(0.02f);
        PauseGameController pause = game.systemPause.GetComponent<PauseGameController>();
        Assert.True(pause.SoundOn.activeSelf && !pause.SoundOff.activeSelf);
        // The stage plays its own music; the menu's stays silent.
        Assert.True(game.BGMusic_GamePlay.isPlaying && !game.BGMusic_GamePlay.mute);
        Assert.True(audio.BGmusic.mute);

        Tap("OnclickSoundOn");
        Engine.Step(0.02f);
        Assert.Equal(0, GameManager.key_sound);
        Assert.True(!pause.SoundOn.activeSelf && pause.SoundOff.activeSelf);
        Assert.True(game.BGMusic_GamePlay.mute);
        Repause();
        Assert.Equal(0, EffectsPlaying());
        Engine.SendApplicationPause(true);
        Assert.Equal(0, ES2.Load<int>("key_sound"));

        Tap("OnclickSoundOff");
        Engine.Step(0.02f);
        Assert.Equal(1, GameManager.key_sound);
        Assert.False(game.BGMusic_GamePlay.mute);
        Repause();
        AudioSource effect = System.Array.Find(Object.FindObjectsOfType<AudioSource>(), s => s.name == "Audio: " + audio.buttonAll.name);
        Assert.Same(audio.buttonAll, effect.LastOneShot);
        Tap("OnclickContinue");
        Engine.Run(0.6f);
        Assert.Equal(0, EffectsPlaying());
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Errors);
    }
}
