/*
 * Tests the ad, sign-in and store scripts against the ad, game-service and purchase singletons,
 * setting their state directly and reading back object activity, button labels and saved flags.
 * AdMobBannerTests covers the phone banner and the television placements. SignInTests covers the
 * indicator and sign-in button that follow UM_GameServiceManager's connection state. StoreTests
 * covers the product labels and the unlocks that only a paid purchase grants.
 */
using ColorTvPlugin;
using CodeStage.AntiCheat.ObscuredTypes;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdMobBannerTests : SceneTest {
    [Theory]
    [InlineData(RuntimePlatform.Android)]
    [InlineData(RuntimePlatform.IPhonePlayer)]
    public void OnPhoneBannerIsHiddenAtStartShownOnCallAndDestroyedWithObject(RuntimePlatform platform) {
        // On either phone platform the banner is loaded and shown on creation and hidden after the
        // first frame. ShowBanner and HideBanner toggle it along with state, and it is destroyed a
        // frame after its object is.
        Application.platform = platform;
        KK_AdMobBanner ads = Make("Ads").AddComponent<KK_AdMobBanner>();
        BannerView banner = Get<BannerView>(ads, "bannerView");
        Assert.True(banner.loaded && banner.shown);
        Frame();
        Assert.False(banner.shown);
        ads.ShowBanner();
        Assert.True(banner.shown && ads.state);
        ads.HideBanner();
        Assert.False(banner.shown || ads.state);
        Object.Destroy(ads.gameObject);
        Frame();
        Assert.True(banner.destroyed);
    }

    [Fact]
    public void OnTvNoBannerAndEachPlacementIsShownOnceLoaded() {
        // UI mode type 4 makes the device a television: no banner is made and ColorTv receives the
        // app id.
        AndroidJavaObject.uiModeType = 4;
        // ColorTv.shown is reached through the type, so it is emptied first to hold only this
        // test's placements.
        ColorTv.shown.Clear();
        KK_AdMobBanner ads = Make("Ads").AddComponent<KK_AdMobBanner>();
        Frame();
        Assert.Null(Get<BannerView>(ads, "bannerView"));
        Assert.Equal("YOUR_COLORTV_APP_ID", ColorTv.appId);
        // Each placement asked for is shown in call order: Pause, then BetweenLevels.
        ads.ShowPauseAd();
        ads.ShowLevelAd();
        Assert.Equal(new[] { "Pause", "BetweenLevels" }, ColorTv.shown);
    }
}

public class SignInTests : SceneTest {
    [Fact]
    public void IndicatorFollowsSignInStateOnEnableAndOnCheck() {
        GameObject indicator = Make("Connected");
        // The state is set before Add so the indicator already matches it on enable;
        // CheckConnection then reads it again.
        UM_GameServiceManager.Instance.ConnectionSate = UM_ConnectionState.CONNECTED;
        KK_CheckConnection check = Add<KK_CheckConnection>(Make("Check"), ("isConnected", indicator));
        Assert.True(indicator.activeSelf);
        UM_GameServiceManager.Instance.ConnectionSate = UM_ConnectionState.CONNECTING;
        check.CheckConnection();
        Assert.False(indicator.activeSelf);
    }

    static KK_SignInButton Button(GameObject[] status, GameObject autosign) {
        return Add<KK_SignInButton>(Make("SignIn"), ("status", status), ("autosign", autosign));
    }

    [Fact]
    public void ShowsTheStatusObjectOfEachState() {
        // The status objects are ordered disconnected, connected, connecting, and a frame after
        // each state change only the matching one is shown.
        GameObject[] status = { Make("Off"), Make("On"), Make("Connecting") };
        Button(status, Make("Auto"));
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(status, s => s.activeSelf));
        UM_GameServiceManager.Instance.ConnectionSate = UM_ConnectionState.CONNECTED;
        Frame();
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(status, s => s.activeSelf));
        UM_GameServiceManager.Instance.ConnectionSate = UM_ConnectionState.CONNECTING;
        Frame();
        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(status, s => s.activeSelf));
    }

    /// <summary>
    /// From disconnected, AutoConnect becomes 1 whatever it was before; from connecting or
    /// connected it becomes 0. After a frame, autosign is shown only when the value is 1, and
    /// stillDisable sets it to 0 in every row.
    /// </summary>
    [Theory]
    [InlineData(UM_ConnectionState.DISCONNECTED, 0, 1)]
    [InlineData(UM_ConnectionState.DISCONNECTED, 1, 1)]
    [InlineData(UM_ConnectionState.CONNECTING, 1, 0)]
    [InlineData(UM_ConnectionState.CONNECTED, 0, 0)]
    public void ChangeConnectionSetsAutoConnectAndAutosignFollows(UM_ConnectionState state, int before, int after) {
        GameObject autosign = Make("Auto");
        UM_GameServiceManager.Instance.ConnectionSate = state;
        PlayerPrefs.SetInt("AutoConnect", before);
        KK_SignInButton button = Button(new[] { Make("Off"), Make("On"), Make("Connecting") }, autosign);
        button.changeConnection();
        Assert.Equal(after, PlayerPrefs.GetInt("AutoConnect"));
        Frame();
        Assert.Equal(after == 1, autosign.activeSelf);
        button.stillDisable();
        Assert.Equal(0, PlayerPrefs.GetInt("AutoConnect"));
    }
}

public class StoreTests : SceneTest {
    static GameObject StoreButton(string name) {
        // Each button starts not interactable, with Text, Price, StatusNo and StatusYes children
        // whose text is their own name, so an untouched label still reads that name.
        GameObject button = Make(name);
        button.AddComponent<Button>().interactable = false;
        foreach (string part in new[] { "Text", "Price", "StatusNo", "StatusYes" }) {
            GameObject child = Make(part);
            child.transform.parent = button.transform;
            child.AddComponent<Text>().text = part;
        }
        return button;
    }

    static string Label(GameObject button, string part) { return button.transform.Find(part).GetComponent<Text>().text; }
    static bool Shown(GameObject button, string part) { return button.transform.Find(part).gameObject.activeSelf; }

    [Fact]
    public void ConnectedStoreShowsProductsAndOnlyAPaidPurchaseUnlocks() {
        UM_InAppPurchaseManager store = SA_Singleton<UM_InAppPurchaseManager>.Instance;
        UM_InAppProduct removeAds = store.GetProductById("removeads");
        removeAds.Title = "No ads";
        removeAds.CurrencyCode = "EUR";
        removeAds.ActualPrice = "1.99";
        GameObject ads = StoreButton("Ads"), kittens = StoreButton("Kittens"), cancelled = Make("Cancelled");
        cancelled.SetActive(false);
        KK_StoreController controller = Make("Store").AddComponent<KK_StoreController>();
        controller.buttonAds = ads;
        controller.buttonKittens = kittens;
        controller.cancelled = cancelled;
        Frame();
        // Once the store connects, the ads button shows the product title and "EUR 1.99" from
        // currency code and price. The kittens button keeps its label, and both buttons become
        // interactable.
        Assert.Equal("No ads", Label(ads, "Text"));
        Assert.Equal("EUR 1.99", Label(ads, "Price"));
        Assert.Equal("Text", Label(kittens, "Text"));
        Assert.True(ads.GetComponent<Button>().interactable && kittens.GetComponent<Button>().interactable);

        // An unpaid purchase shows the cancelled object and leaves ShowThemAds at 0.
        controller.Purchase("removeads");
        Assert.True(cancelled.activeSelf);
        Assert.Equal(0, ObscuredPrefs.GetInt("ShowThemAds", 0));

        // Once paid, removeads sets ShowThemAds to 1, locks its button and switches its status to
        // yes.
        store.MarkPaid("removeads");
        controller.Purchase("removeads");
        Assert.Equal(1, ObscuredPrefs.GetInt("ShowThemAds", 0));
        Assert.False(ads.GetComponent<Button>().interactable);
        Assert.True(Shown(ads, "StatusYes") && !Shown(ads, "StatusNo"));

        store.MarkPaid("unlockallkittens");
        controller.Purchase("unlockallkittens");
        // The bitwise AND is 1 only when both WeissUnlock and DarkoUnlock are 1.
        Assert.Equal(1, ObscuredPrefs.GetInt("WeissUnlock", 0) & ObscuredPrefs.GetInt("DarkoUnlock", 0));
        Assert.True(Shown(kittens, "StatusYes") && !kittens.GetComponent<Button>().interactable);
    }

    [Fact]
    public void InitAgainConnectsWhenNotInitedAndRefreshesTheButtons() {
        GameObject ads = StoreButton("Ads"), kittens = StoreButton("Kittens");
        KK_StoreController controller = Make("Store").AddComponent<KK_StoreController>();
        controller.buttonAds = ads;
        controller.buttonKittens = kittens;
        Frame();
        UM_InAppPurchaseManager store = SA_Singleton<UM_InAppPurchaseManager>.Instance;
        // With the store marked not inited, InitAgain must init it and relabel the buttons from
        // the product titles.
        store.IsInited = false;
        store.GetProductById("unlockallkittens").Title = "All kittens";
        controller.InitAgain();
        Assert.True(store.IsInited);
        Assert.Equal("All kittens", Label(kittens, "Text"));
    }
}
