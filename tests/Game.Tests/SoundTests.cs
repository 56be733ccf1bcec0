using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SoundTests : GameTest
{
    static int EffectsPlaying()
    {
        return System.Array.FindAll(Object.FindObjectsOfType<AudioSource>(), s => s.name.StartsWith("Audio: ")).Length;
    }

    [Fact]
    public void TheSoundButtonsSwitchKeySoundTheSourcesFollowAndTheSettingIsSaved()
    {
        AudioController audio = null;
        tk2dUIItem soundOn = null, soundOff = null;
        Engine.Scenes["GamePlay"] = () =>
        {
            Make<SaveGameController>();
            audio = Audio();
            audio.BGmusic.clip = new AudioClip { name = "Theme", length = 90f };
            audio.buttonAll = new AudioClip { name = "Button", length = 0.5f };
            PauseGameController pause = Make<PauseGameController>("Pause");
            pause.SoundOn = (soundOn = Button(new GameObject("SoundOn"), pause.gameObject, "OnclickSoundOn")).gameObject;
            pause.SoundOff = (soundOff = Button(new GameObject("SoundOff"), pause.gameObject, "OnclickSoundOff")).gameObject;
        };
        Engine.LoadScene("GamePlay");
        Engine.Step(0.02f);
        Assert.True(soundOn.gameObject.activeSelf && !soundOff.gameObject.activeSelf);
        Assert.True(audio.BGmusic.isPlaying && !audio.BGmusic.mute);

        Assert.True(soundOn.SimulateClick());
        Engine.Step(0.02f);
        Assert.Equal(0, GameManager.key_sound);
        Assert.True(!soundOn.gameObject.activeSelf && soundOff.gameObject.activeSelf);
        Assert.True(audio.BGmusic.mute);
        audio.SoundbuttonAll();
        Assert.Equal(0, EffectsPlaying());
        Engine.SendApplicationPause(true);
        Assert.Equal(0, ES2.Load<int>("key_sound"));

        Assert.True(soundOff.SimulateClick());
        Engine.Step(0.02f);
        Assert.Equal(1, GameManager.key_sound);
        Assert.False(audio.BGmusic.mute);
        audio.SoundbuttonAll();
        AudioSource effect = System.Array.Find(Object.FindObjectsOfType<AudioSource>(), s => s.name == "Audio: Button");
        Assert.Same(audio.buttonAll, effect.LastOneShot);
        Engine.Run(0.6f);
        Assert.Equal(0, EffectsPlaying());
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Errors);
    }
}
