/*
 * Exercises the scene-loading, UI, block, colour, removal and camera image-effect scripts. Each
 * test builds just the objects a script looks up by name, tag or field, sets inspector fields
 * through Add before Awake, then steps frames and checks object state. Recorder objects tagged
 * Player and GameController capture the messages blocks send, and PoolManager gets a fresh
 * SpawnPool where a block is pooled.
 */
using PathologicalGames;
using RoadCrossing;
using SylaVio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class UiTests : SceneTest {
    [Fact]
    public void AddSceneLoadsTheTrafficSceneAdditivelyOnce() {
        // Two KK_AddScene objects must still leave KK_Traffic loaded only once, after Menu was
        // loaded as the single scene.
        SceneManager.LoadScene("Menu", LoadSceneMode.Single);
        Make("First").AddComponent<KK_AddScene>();
        Make("Second").AddComponent<KK_AddScene>();
        Assert.Equal(new[] { "Menu", "KK_Traffic" }, SceneManager.loaded);
    }

    static Transform At(string name, float z) {
        Transform point = Make(name).transform;
        point.position = new Vector3(0, 0, z);
        return point;
    }

    // The arrow guides kat between a target 4 behind and one 4 ahead.
    static KK_ArrowNav Arrow(Transform kat) {
        // Back is targets[0] and Front is targets[1].
        return Add<KK_ArrowNav>(Make("Arrow"), ("kat", kat), ("targets", new[] { At("Back", -4), At("Front", 4) }));
    }

    [Fact]
    public void ArrowPointsFromKatToItsTargetTurnsOnEachPassAndHidesAfterTheThird() {
        // Over 300 frames of 0.02 s the arrow's z must dip to between -4 and -2 and peak at
        // exactly -1, so it stays between the back target and kat.
        Transform kat = At("Kat", 0);
        KK_ArrowNav arrow = Arrow(kat);
        float nearest = 0, farthest = -4;
        for (int i = 0; i < 300; i++) {
            Frame();
            nearest = System.Math.Min(nearest, arrow.transform.position.z);
            farthest = System.Math.Max(farthest, arrow.transform.position.z);
        }
        Assert.InRange(nearest, -4, -2);
        Assert.Equal(-1, farthest, 3);
        // Moving kat past the back target to -5, then past the front to 5, must each time flip the
        // sign of the arrow's right x: one turn per pass.
        foreach (float z in new float[] { -5, 5 }) {
            float right = arrow.transform.right.x;
            kat.position = new Vector3(0, 0, z);
            Frame();
            Assert.Equal(-right, arrow.transform.right.x, 3);
        }
        Assert.True(arrow.gameObject.activeSelf);
        // The arrow is still shown after two passes and hides on the third, back at -5.
        kat.position = new Vector3(0, 0, -5);
        Frame();
        Assert.False(arrow.gameObject.activeSelf);
    }

    [Fact]
    public void ArrowHidesAtStartAboveAHighScoreOfTwo() {
        // A saved high score of 3, above 2, hides the arrow at Start.
        PlayerPrefs.SetInt("KK_GameLevel_HighScore", 3);
        KK_ArrowNav arrow = Arrow(At("Kat", 0));
        Frame();
        Assert.False(arrow.gameObject.activeSelf);
    }

    [Fact]
    public void SetActiveTimedHidesAfterItsSecondsCountedFromEachEnable() {
        // The one-second count restarts on each enable. At 1.2 s after the first enable, but only
        // 0.6 s after the second, the hint is still shown; 1.1 s after the second it is hidden.
        GameObject hint = Make("Hint");
        Add<KK_SetActiveTimed>(hint, ("inSeconds", 1f));
        Run(0.6f);
        hint.SetActive(false);
        hint.SetActive(true);
        Run(0.6f);
        Assert.True(hint.activeSelf);
        Run(0.5f);
        Assert.False(hint.activeSelf);
    }

    [Fact]
    public void SwitchTextsSwapsTopForBottomOnTheSecondEnable() {
        GameObject top = Make("Top"), bottom = Make("Bottom"), panel = Make("Panel");
        // Bottom starts hidden and Add's enable keeps top shown; the panel's second enable swaps
        // them.
        bottom.SetActive(false);
        Add<KK_SwitchTexts>(panel, ("toptext", top), ("bottomtext", bottom));
        Assert.True(top.activeSelf && !bottom.activeSelf);
        panel.SetActive(false);
        panel.SetActive(true);
        Assert.True(!top.activeSelf && bottom.activeSelf);
    }

    [Fact]
    public void SelectButtonSelectsItsButtonOnEnable() {
        EventSystem events = Make("EventSystem").AddComponent<EventSystem>();
        GameObject button = Make("Play");
        Add<RCGSelectButton>(Make("Menu"), ("selectedButton", button));
        // The button becomes the EventSystem's current selection as soon as the menu is enabled.
        Assert.Same(button, events.currentSelectedGameObject);
    }

    /// <summary>
    /// Android with UI mode type 4 counts as television whether or not touch is supported. Android
    /// at mode 1 without touch also gets the television text, and with touch it gets the mobile
    /// text. Each &lt;br&gt; comes out as a newline.
    /// </summary>
    [Theory]
    [InlineData(RuntimePlatform.Android, 4, true, "PRESS\nOK")]
    [InlineData(RuntimePlatform.Android, 1, false, "PRESS\nOK")]
    [InlineData(RuntimePlatform.Android, 1, true, "TAP\nNOW")]
    [InlineData(RuntimePlatform.IPhonePlayer, 1, true, "TAP\nNOW")]
    [InlineData(RuntimePlatform.WindowsEditor, 1, true, "CLICK")]
    [InlineData(RuntimePlatform.PS4, 1, true, "PRESS A")]
    public void TextByPlatformWritesThePlatformsText(RuntimePlatform platform, int uiModeType, bool touch, string expected) {
        Application.platform = platform;
        AndroidJavaObject.uiModeType = uiModeType;
        Input.touchSupported = touch;
        GameObject label = Make("Label");
        Text text = label.AddComponent<Text>();
        Add<RCGTextByPlatform>(label, ("tvText", "PRESS<br>OK"), ("mobileText", "TAP<br>NOW"), ("computerText", "CLICK"), ("consoleText", "PRESS A"));
        Assert.Equal(expected, text.text);
    }
}

public class BlockTests : SceneTest {
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TouchesSendTheirFunctionsPlayTheHitAndRemoveTheBlockAfterItsTouches(bool pooled) {
        // The GameController also carries the AudioSource whose played list records the hit sound.
        Recorder player = Make("Player", "Player").AddComponent<Recorder>(), controller = Make("GameController", "GameController").AddComponent<Recorder>();
        AudioSource sound = controller.gameObject.AddComponent<AudioSource>();
        GameObject smoke = Make("Smoke");
        GameObject blockObject = Make("Rock");
        Animation animation = blockObject.AddComponent<Animation>();
        RCGBlock block = blockObject.AddComponent<RCGBlock>();
        // From these functions the first touch is expected to send CancelMove with the block's
        // transform to the player, and ChangeScore 5, as a float, to the GameController.
        block.touchFunctions = new[] {
            new RoadCrossing.Types.TouchFunction { targetTag = "TouchTarget" },
            new RoadCrossing.Types.TouchFunction { functionName = "ChangeScore", functionParameter = 5, targetTag = "GameController" },
        };
        block.removeAfterTouches = 2;
        block.hitAnimation = new AnimationClip { name = "Hit" };
        block.soundHit = new AudioClip();
        block.deathEffect = smoke.transform;
        if (pooled) {
            block.parentPool = "Blocks";
            PoolManager.Pools["Blocks"] = new SpawnPool();
        }
        Frame();
        Collider toucher = player.gameObject.AddComponent<Collider>();
        block.SendMessage("OnTriggerEnter", toucher);
        Assert.Equal(("CancelMove", (object)block.transform), Assert.Single(player.got));
        Assert.Equal(("ChangeScore", (object)5f), Assert.Single(controller.got));
        Assert.Equal("Hit", animation.playing);
        Assert.Same(block.soundHit, Assert.Single(sound.played));
        // After one touch of two and a frame, the block is still active and no smoke clone exists.
        Frame();
        Assert.True(blockObject.activeSelf && !GameObject.Find("Smoke(Clone)"));
        block.SendMessage("OnTriggerEnter", toucher);
        Frame();
        // The second touch spawns the death effect. A pooled block is despawned but keeps its
        // component, while an unpooled one is destroyed; either way it is no longer an active,
        // live block.
        Assert.True(GameObject.Find("Smoke(Clone)"));
        Assert.Equal(pooled, (bool)block);
        Assert.False(blockObject.activeSelf && block);
        if (pooled) {
            // A respawned block's touch count starts over, so one more touch leaves it active.
            blockObject.SetActive(true);
            block.SendMessage("OnSpawned");
            block.SendMessage("OnTriggerEnter", toucher);
            Assert.True(blockObject.activeSelf);
        }
    }

    /// <summary>
    /// Only a removable block (touches above 0) with a lifespan despawns, between 0.9 and 1.1 s
    /// after OnSpawned.
    /// </summary>
    [Theory]
    [InlineData(1, 1, true)]
    [InlineData(1, 0, false)]
    [InlineData(0, 1, false)]
    public void OnSpawnedARemovableBlockWithALifespanDespawnsToItsPoolAfterThatTime(int touches, float lifespan, bool despawns) {
        PoolManager.Pools["Blocks"] = new SpawnPool();
        RCGBlock block = Make("Coin").AddComponent<RCGBlock>();
        block.parentPool = "Blocks";
        block.removeAfterTouches = touches;
        block.lifespan = lifespan;
        block.SendMessage("OnSpawned");
        Run(0.9f);
        Assert.True(block.gameObject.activeSelf);
        Run(0.2f);
        Assert.Equal(!despawns, block.gameObject.activeSelf);
    }

    [Fact]
    public void RandomizeColorGivesEveryChildRendererTheSameColourFromTheList() {
        Color[] colors = { new Color(1, 0, 0, 1), new Color(0, 1, 0, 1), new Color(0, 0, 1, 1) };
        GameObject car = Make("Car");
        car.AddComponent<Renderer>();
        // The car's own renderer and its eight child parts must all get the one colour picked from
        // the list.
        for (int i = 0; i < 8; i++) {
            Make("Part").AddComponent<Renderer>().transform.parent = car.transform;
        }
        car.AddComponent<RCGRandomizeColor>().colorList = colors;
        Frame();
        Color chosen = car.GetComponent<Renderer>().material.color;
        Assert.Contains(chosen, colors);
        Assert.All(car.GetComponentsInChildren<Renderer>(), r => Assert.Equal(chosen, r.material.color));
    }

    [Fact]
    public void RemoveAfterRemovesTheObjectAfterItsSeconds() {
        RCGRemoveAfter remover = Make("Effect").AddComponent<RCGRemoveAfter>();
        // With its default seconds, the remover is gone between 0.9 and 1.1 s.
        Run(0.9f);
        Assert.True(remover);
        Run(0.2f);
        Assert.False(remover);
    }
}

public class ShaderViewTests : SceneTest {
    static ShaderView View(params (string, object)[] fields) {
        GameObject camera = Make("Camera");
        // A background alpha of 0.25 lets the alpha test see the original value restored.
        camera.AddComponent<Camera>().backgroundColor = new Color(0, 0, 0, 0.25f);
        return Add<ShaderView>(camera, fields);
    }

    [Fact]
    public void RendersThroughTheStitchHandlerWithItsScaleAndOffset() {
        ShaderView view = View();
        Frame();
        // After one frame the handler is a StitchHandler whose material uses the SylaVio/Stitch
        // shader, the Stitch texture and the view's scale.
        StitchHandler handler = Assert.IsType<StitchHandler>(Get<IRenderShaderHandler>(view, "handler"));
        Material material = Get<Material>(handler, "material");
        Assert.Equal("SylaVio/Stitch", material.shader.name);
        Assert.Equal("Stitch", material.GetTexture("_StitchTex").name);
        Assert.Equal(view.scale, material.GetFloat("_Scale"));
        view.transform.position = new Vector3(0, 0, 13);
        Frame();
        // At z 13 the offset must be 13 / (6.5 × 1080 / 1920) = 13 / 3.65625 ≈ 3.5556.
        Assert.Equal(13 / (6.5f * 1080 / 1920), material.GetFloat("_Offset"), 4);
        RenderTexture src = new RenderTexture(), dest = new RenderTexture();
        // Rendering draws src into dest with the handler's material.
        view.OnRenderImage(src, dest);
        Assert.Same(src, dest.drawnFrom);
        Assert.Same(material, dest.drawnWith);
    }

    [Fact]
    public void WithNoHandlerItCopiesTheFrame() {
        // Shader index 5 selects no handler, so the frame is copied with no material.
        ShaderView view = View(("m_currentShaderIndex", 5));
        RenderTexture src = new RenderTexture(), dest = new RenderTexture();
        view.OnRenderImage(src, dest);
        Assert.Same(src, dest.drawnFrom);
        Assert.Null(dest.drawnWith);
    }

    [Fact]
    public void AlphaOnStartMakesTheBackgroundOpaqueAndFalseRestoresIt() {
        ShaderView view = View();
        Frame();
        Camera camera = view.GetComponent<Camera>();
        // Start forces the background opaque, and setting alphaOnStart to false puts back the
        // 0.25.
        Assert.Equal(1, camera.backgroundColor.a);
        view.alphaOnStart = false;
        Assert.Equal(0.25f, camera.backgroundColor.a);
    }

    [Fact]
    public void WithoutImageEffectsItDisablesItself() {
        // Without image effects, the view is disabled as soon as it is added.
        SystemInfo.supportsImageEffects = false;
        Assert.False(View().enabled);
    }
}
