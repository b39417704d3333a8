/*
 * Checks the music mixer control and the small sound scripts by building objects in a cleared
 * scene, stepping engine time with Frame, Run or EngineHost.Step and reading mixer parameters back
 * through Level. OSTControlTests covers KK_OSTControl's start fade, pause, automatic crossfades,
 * static music and the trigger that holds it. SoundTests covers pitch following the time scale and
 * the two toggle buttons, which write prefs, dim their image and push mixer levels down.
 */
using RoadCrossing;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OSTControlTests : SceneTest {
    /// <summary>
    /// With no volume prefs the control is expected to start with Music at -80 and City, Cars and
    /// Ambience at 0, -6 and 0. With MusicVolume 1 and SoundVolume 0 this flips: Music is at 0 and
    /// the three sound groups are at -80.
    /// </summary>
    [Theory]
    [InlineData(false, -80, 0, -6, 0)]
    [InlineData(true, 0, -80, -80, -80)]
    public void StartSetsTheMixFromThePrefsAndFadesTheMasterIn(bool musicOnSoundOff, float music, float city, float cars, float ambience) {
        if (musicOnSoundOff) {
            PlayerPrefs.SetFloat("MusicVolume", 1);
            PlayerPrefs.SetFloat("SoundVolume", 0);
        }
        KK_OSTControl control = Audio();
        Frame();
        Assert.Equal(new[] { music, city, cars, ambience },
            new[] { Level(control, "Music"), Level(control, "City"), Level(control, "Cars"), Level(control, "Ambience") });
        // One frame in, the master must sit between -79 and -60, and 1.5 seconds later it must be
        // fully up at 0.
        Assert.InRange(Level(control, "MasterVol"), -79, -60);
        Run(1.5f);
        Assert.Equal(0, Level(control, "MasterVol"));
    }

    [Fact]
    public void PauseFadesIntoTheSevenAfterHalfASecondAndUnpauseRestoresTheTrack() {
        KK_OSTControl control = Audio();
        // With the auto mixer off, only the pause calls move the track volumes.
        control.runAutoMixer = false;
        Frame();
        // Pausing within the first half second leaves track 1 at 0. After a second, the same call
        // fades track 1 to -80 and raises track 7 to -5.
        control.pauseMus();
        Assert.Equal(0, Level(control, "TVol1"));
        Run(1);
        control.pauseMus();
        Assert.Equal(new float[] { -80, -5 }, new[] { Level(control, "TVol1"), Level(control, "TVol7") });
        control.unPauseMus();
        Assert.Equal(new float[] { 0, -80 }, new[] { Level(control, "TVol1"), Level(control, "TVol7") });
    }

    [Fact]
    public void AutoMixerFadesFromTrackOneIntoAnotherOverFrames() {
        KK_OSTControl control = Audio();
        // Each loop steps 0.1 s until the mixer changes and gives up after 5000 steps shared by
        // both loops, so a mixer that never moves fails the asserts instead of hanging. The first
        // wait ends partway through track 1's fade, between -19 and -1.
        int frames = 0;
        while (Level(control, "TVol1") == 0 && frames++ < 5000) EngineHost.Step(0.1f);
        Assert.InRange(Level(control, "TVol1"), -19, -1);
        while (Get<int>(control, "curTrack") == 1 && frames++ < 5000) EngineHost.Step(0.1f);
        // Once curTrack leaves 1, track 1 rests at -20 and the new current track is fully up at 0.
        Assert.Equal(-20, Level(control, "TVol1"));
        Assert.Equal(0, Level(control, "TVol" + Get<int>(control, "curTrack")));
    }

    [Fact]
    public void StaticMusicForMoreThanFourSecondsMixesIntoTrackSix() {
        KK_OSTControl control = Audio();
        control.staticMusic = true;
        // Four seconds of static music in 0.1 s steps is not yet enough to reach track 6; after
        // twelve seconds in all it must be there.
        Run(4, 0.1f);
        Assert.NotEqual(6, Get<int>(control, "curTrack"));
        Run(8, 0.1f);
        Assert.Equal(6, Get<int>(control, "curTrack"));
    }

    [Fact]
    public void StartTrack6SetsStaticMusicOnTheAudioObject() {
        KK_OSTControl control = Audio();
        // The flag is expected on the control made by Audio(), the object tagged Audio.
        Make("Track6").AddComponent<KK_StartTrack6>();
        Frame();
        Assert.True(control.staticMusic);
    }

    [Fact]
    public void TriggerScoresForThePlayerAndHoldsStaticMusicWhileInside() {
        KK_OSTControl control = Audio();
        Recorder gameController = Make("GameController", "GameController").AddComponent<Recorder>();
        KK_Trigger trigger = Make("Trigger").AddComponent<KK_Trigger>();
        trigger.triggerState = "win";
        Frame();
        // A car entering must hold static music but send nothing to the GameController. Only the
        // player's entry sends TriggerScore with the trigger's state, and static music ends once
        // the player has left.
        Collider car = Make("Car", "Car").AddComponent<Collider>(), player = Make("Hobo", "Player").AddComponent<Collider>();
        trigger.SendMessage("OnTriggerEnter", car);
        Assert.Empty(gameController.got);
        Assert.True(control.staticMusic);
        trigger.SendMessage("OnTriggerExit", car);
        trigger.SendMessage("OnTriggerEnter", player);
        Assert.Equal(("TriggerScore", (object)"win"), Assert.Single(gameController.got));
        trigger.SendMessage("OnTriggerExit", player);
        Assert.False(control.staticMusic);
    }
}

public class SoundTests : SceneTest {
    [Fact]
    public void PitchHalvesWhileTimeIsSlowedAndComesBack() {
        GameObject source = Make("Source");
        AudioSource audio = source.AddComponent<AudioSource>();
        source.AddComponent<KK_SoundPitch>();
        // Pitch follows a time scale of 0.5 but goes back to 1, not 0, when time stops.
        Time.timeScale = 0.5f;
        Frame();
        Assert.Equal(0.5f, audio.pitch);
        Time.timeScale = 0;
        Frame();
        Assert.Equal(1, audio.pitch);
    }

    /// <summary>
    /// The image's material starts fully opaque, so a toggle's dimming shows as alpha 0.5.
    /// </summary>
    static Image Button() {
        GameObject button = Make("Button");
        Image image = button.AddComponent<Image>();
        image.material.color = new Color(1, 1, 1, 1);
        return image;
    }

    [Fact]
    public void ToggleMusicFlipsThePrefDimsTheImageAndTurnsMusicDown() {
        KK_OSTControl control = Audio();
        Image image = Button();
        KK_ToggleMusic toggle = Add<KK_ToggleMusic>(image.gameObject, ("musicObject", control.transform));
        Assert.Equal(0, Level(control, "Music"));
        toggle.ToggleMusic();
        // Reading with a default of 1 makes the check pass only if the toggle actually stored 0.
        Assert.Equal(0, PlayerPrefs.GetFloat("MusicVolume", 1));
        Assert.Equal(0.5f, image.color.a);
        Assert.Equal(-80, Level(control, "Music"));
    }

    [Fact]
    public void ToggleSoundFlipsThePrefDimsTheImageAndSetsTheVolume() {
        KK_OSTControl control = Audio();
        AudioSource sound = Make("Sound").AddComponent<AudioSource>();
        Image image = Button();
        KK_ToggleSound toggle = Add<KK_ToggleSound>(image.gameObject, ("musicObject", control.transform), ("soundObject", sound.transform));
        Assert.Equal(0, Level(control, "Ambience"));
        toggle.ToggleSound();
        Assert.Equal(0, PlayerPrefs.GetFloat("SoundVolume", 1));
        Assert.Equal(0.5f, image.color.a);
        Assert.Equal(-80, Level(control, "Ambience"));
        Assert.Equal(0, sound.volume);
        // A second toggle restores volume 1, full alpha and Ambience at 0.
        toggle.ToggleSound();
        Assert.Equal(new[] { 1, 1, 0f }, new[] { sound.volume, image.color.a, Level(control, "Ambience") });
    }
}
