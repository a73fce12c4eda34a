/*
 * Drives the example's scenes the way its host does: SendMessage stands for clicks and triggers,
 * and Engine.Frame stands for time. Each test then checks which objects are shown, the Text
 * contents, PlayerPrefs, the active scene and the printed output. The constructor captures Console
 * output, clears saved values, resets the ad result and registers the scenes again, so no test
 * sees another's saved values or output. SceneManager, PlayerPrefs, Time and Console are static
 * and shared, which is why the assembly runs the tests one at a time.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test per action of the scripts, on the example's scenes and as its host sends clicks, then the rules.</summary>
public class BusGameTests
{
    /// <summary>
    /// The same frame length as the host, so Wait(1f) is about 50 frames.
    /// </summary>
    const float Step = 0.02f;
    readonly StringWriter output = new StringWriter();

    public BusGameTests()
    {
        // Debug.Log writes to Console, so the captured text lets tests check the ad and trigger
        // messages.
        System.Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        Advertisement.viewerResult = ShowResult.Finished;
        // Assigns the build list and loader again; Load needs the loader to build the scene
        // objects.
        Program.SetUp();
    }

    /// <summary>
    /// One frame carries out the pending load and runs Awake, OnEnable and Start in the new scene.
    /// </summary>
    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame(Step);
    }

    /// <summary>
    /// Counts in float steps, so the frame count is approximate: Wait(3.9f) is about 195 frames.
    /// </summary>
    static void Wait(float seconds)
    {
        for (float waited = 0f; waited < seconds; waited += Step)
        {
            Engine.Frame(Step);
        }
    }

    /// <summary>
    /// The frame lets a scene load requested by the message happen before the test asserts.
    /// </summary>
    static void Click(string objectName, string method)
    {
        GameObject.Find(objectName).SendMessage(method);
        Engine.Frame(Step);
    }

    static void Press(string method) => Click("BusSelection", method);

    /// <summary>
    /// No frame follows, so only the message's own effects are visible until a Wait.
    /// </summary>
    static void Trigger(string message, string objectName)
    {
        GameObject.Find("Bus").SendMessage(message, GameObject.Find(objectName).GetComponent<Collider>());
    }

    /// <summary>
    /// Find skips inactive objects, so this reports whether the player would see the object.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// Throws when the object is hidden or missing.
    /// </summary>
    static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static Rigidbody Body => GameObject.Find("Bus").GetComponent<Rigidbody>();
    static Light Sun => GameObject.Find("Directional Light").GetComponent<Light>();

    [Fact]
    public void BusScreenOpensOnBusOne()
    {
        PlayerPrefs.SetInt("UserCash", 700);
        Load("BusSelection");
        // At load the cash text has a leading space; after a purchase or a reward it has none, as
        // later tests check.
        Assert.Equal(" 700", TextOf("cashText"));
        Assert.True(Shown("Bus5") && Shown("busInfo5") && Shown("rightButton") && Shown("VideoButton"));
        Assert.False(Shown("Bus6") || Shown("busInfo6") || Shown("Bus8") || Shown("leftButton") || Shown("Locked"));
    }

    [Fact]
    public void ArrowsBrowseTheBusesAndHideAtTheEnds()
    {
        Load("BusSelection");
        Press("RightButtonClicked");
        // The second bus is locked, and its price is the first entry of busPrices, 1200.
        Assert.True(Shown("Bus6") && Shown("busInfo6") && Shown("Locked") && Shown("BuyButton") && Shown("leftButton"));
        Assert.False(Shown("Bus5"));
        Assert.Equal("1200XP", TextOf("BusPriceText"));
        Press("RightButtonClicked");
        Assert.Equal("2500XP", TextOf("BusPriceText"));
        Press("RightButtonClicked");
        Assert.True(Shown("Bus8") && Shown("busInfo8"));
        // Three right presses reach the fourth bus, Bus8, where the right arrow hides.
        Assert.False(Shown("rightButton"));
        Press("LeftButtonClicked");
        Press("LeftButtonClicked");
        Press("LeftButtonClicked");
        Assert.True(Shown("Bus5") && Shown("rightButton"));
        Assert.False(Shown("Locked") || Shown("BuyButton") || Shown("leftButton"));
        // The first bus shows no price text.
        Assert.Equal(string.Empty, TextOf("BusPriceText"));
    }

    [Fact]
    public void YesBuysTheBusWithCash()
    {
        PlayerPrefs.SetInt("UserCash", 3000);
        Load("BusSelection");
        Press("RightButtonClicked");
        Press("BuyButtonClicked");
        Assert.True(Shown("BuyDialog"));
        // Both arrows stay hidden while a dialog is open.
        Assert.False(Shown("leftButton") || Shown("rightButton"));
        Press("YesButtonClickedBuyDialog");
        Assert.False(Shown("BuyDialog"));
        Assert.Equal(1, PlayerPrefs.GetInt("Bus2Status"));
        // 3000 minus the second bus's price of 1200.
        Assert.Equal(1800, PlayerPrefs.GetInt("UserCash"));
        Assert.Equal("1800", TextOf("cashText"));
    }

    [Fact]
    public void TooLittleCashOrNoBuysNothing()
    {
        // 1000 is below the 1200 price, so Buy opens the not-enough-cash dialog instead.
        PlayerPrefs.SetInt("UserCash", 1000);
        Load("BusSelection");
        Press("RightButtonClicked");
        Press("BuyButtonClicked");
        Assert.True(Shown("NotEnoughCashDialog"));
        Assert.False(Shown("BuyDialog") || Shown("leftButton") || Shown("rightButton"));
        Press("OkButtonNotEnoughCash");
        Assert.False(Shown("NotEnoughCashDialog"));
        PlayerPrefs.SetInt("UserCash", 3000);
        Press("BuyButtonClicked");
        // No closes the dialog and leaves the cash and the lock as they were.
        Press("NoButtonClickedBuyDialog");
        Assert.False(Shown("BuyDialog"));
        Assert.True(Shown("Locked"));
        Assert.Equal(0, PlayerPrefs.GetInt("Bus2Status"));
        Assert.Equal(3000, PlayerPrefs.GetInt("UserCash"));
    }

    [Fact]
    public void UnlockAllOwnsEveryBus()
    {
        Load("BusSelection");
        Press("RightButtonClicked");
        Press("RightButtonClicked");
        Press("UnLockEveryThing");
        // Every key from Bus2Status to Bus5Status must read as owned.
        for (int bus = 2; bus <= 5; bus++)
        {
            Assert.Equal(1, PlayerPrefs.GetInt("Bus" + bus + "Status"));
        }
        Assert.False(Shown("Locked") || Shown("BuyButton") || Shown("unlockAll"));
        Assert.Equal(string.Empty, TextOf("BusPriceText"));
    }

    [Fact]
    public void FinishedVideoAdds500()
    {
        PlayerPrefs.SetInt("UserCash", 100);
        Load("BusSelection");
        Assert.True(Shown("VideoButton"));
        Press("ShowRewardedAd");
        // A finished video adds 500, so 100 becomes 600.
        Assert.Equal(600, PlayerPrefs.GetInt("UserCash"));
        Assert.Equal("600", TextOf("cashText"));
    }

    [Fact]
    public void SkippedOrFailedVideoAddsNothing()
    {
        PlayerPrefs.SetInt("UserCash", 100);
        Load("BusSelection");
        // Neither result pays, and the cash text keeps its load-time form with the leading space.
        Advertisement.viewerResult = ShowResult.Skipped;
        Press("ShowRewardedAd");
        Advertisement.viewerResult = ShowResult.Failed;
        Press("ShowRewardedAd");
        Assert.Equal(100, PlayerPrefs.GetInt("UserCash"));
        Assert.Equal(" 100", TextOf("cashText"));
    }

    [Fact]
    public void SelectingAnOwnedBusShowsAdsAndLoadsGamePlay()
    {
        PlayerPrefs.SetInt("Bus2Status", 1);
        Load("BusSelection");
        Press("RightButtonClicked");
        Press("SelectButtonClicked");
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedBus"));
        // The loader built this image disabled; selecting a bus enables it.
        Assert.True(GameObject.Find("Loading").GetComponent<Image>().enabled);
        Assert.True(Object.FindObjectOfType<GoogleMobileAdsDemoScript>().bannerShown);
        Assert.Contains("Interstitial ad shown", output.ToString());
        // The scene changes about four seconds after the press: still BusSelection after 3.9 s,
        // GamePlay by 4.1 s.
        Wait(3.9f);
        Assert.Equal("BusSelection", SceneManager.activeScene);
        Wait(0.2f);
        Assert.Equal("GamePlay", SceneManager.activeScene);
        Assert.Contains("Banner hidden", output.ToString());
    }

    [Fact]
    public void BusOneSelectsFreeAndALockedBusOpensTheBuyFlow()
    {
        Load("BusSelection");
        Press("SelectButtonClicked");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedBus"));
        Load("BusSelection");
        // Cleared after the load, so the buy flow below sees 0 cash, and SelectedBus reads 0
        // unless a select sets it.
        PlayerPrefs.DeleteAll();
        Press("RightButtonClicked");
        Press("SelectButtonClicked");
        Assert.True(Shown("NotEnoughCashDialog"));
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedBus"));
        // Selecting a locked bus schedules no scene load.
        Wait(4.1f);
        Assert.Equal("BusSelection", SceneManager.activeScene);
    }

    [Fact]
    public void BackLoadsLevelSelection()
    {
        Load("BusSelection");
        Press("BackButtonClicked");
        Assert.Equal("LevelSelection", SceneManager.activeScene);
        // The loader builds no objects for LevelSelection.
        Assert.Empty(SceneManager.objects);
    }

    [Fact]
    public void LevelCompleteButtonsResetTimeAndLoadScenes()
    {
        PlayerPrefs.SetInt("CurrentLevel", 10);
        Load("GamePlay");
        var bus = GameObject.Find("Bus");
        // A zero timeScale would also make each frame's deltaTime zero; the test expects the
        // button to set it back to 1.
        Time.timeScale = 0f;
        Click("LevelComplete", "NextButtonClicked");
        Assert.Equal(11, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(1f, Time.timeScale);
        // A new Bus object shows that GamePlay was loaded again.
        Assert.NotSame(bus, GameObject.Find("Bus"));
        bus = GameObject.Find("Bus");
        Time.timeScale = 0f;
        Click("LevelComplete", "RestartButtonClicked");
        Assert.Equal(1f, Time.timeScale);
        // 3 is GamePlay's index in the build list.
        Assert.Equal(3, Application.loadedLevel);
        Assert.NotSame(bus, GameObject.Find("Bus"));
        Click("LevelComplete", "HomeButtonClicked");
        Assert.Contains("Interstitial ad shown", output.ToString());
        Assert.Equal("MainMenu", SceneManager.activeScene);
    }

    [Fact]
    public void NextAfterLevel10LoadsTheMainMenu()
    {
        // Compared with the previous test, a level of 10 leads to GamePlay again while 11 leads to
        // the main menu.
        PlayerPrefs.SetInt("CurrentLevel", 11);
        Load("GamePlay");
        Click("LevelComplete", "NextButtonClicked");
        Assert.Equal(12, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal("MainMenu", SceneManager.activeScene);
    }

    [Fact]
    public void LevelFailedRestartsOrGoesHomeWithTheVideo()
    {
        Load("BusSelection");
        Load("GamePlay");
        var bus = GameObject.Find("Bus");
        Click("LevelFailed", "RestartButtonClicked");
        Assert.Equal("GamePlay", SceneManager.activeScene);
        Assert.NotSame(bus, GameObject.Find("Bus"));
        Click("LevelFailed", "HomeButtonClicked");
        // Home here shows the video ad through Advertisement.Show(), not the interstitial.
        Assert.Contains("Video ad shown", output.ToString());
        Assert.Equal("MainMenu", SceneManager.activeScene);
    }

    [Fact]
    public void NitroPushesAndLightsUntilShortlyAfterLeaving()
    {
        Load("GamePlay");
        Trigger("OnTriggerEnter", "Nitro");
        Wait(2f);
        // Acceleration mode adds force times deltaTime each frame; a speed of about 20 after 2 s
        // means roughly 10 per second squared.
        Assert.InRange(Body.velocity.magnitude, 19f, 21f);
        Assert.InRange(Sun.intensity, 3f, 4f);
        Trigger("OnTriggerExit", "Nitro");
        // The push goes on after exit: after 1.4 s the speed passes 32. By 1.6 s the speed has
        // stopped changing and the light is back at 1.
        Wait(1.4f);
        Assert.True(Body.velocity.magnitude > 32f);
        Wait(0.2f);
        var speed = Body.velocity.magnitude;
        Wait(2f);
        Assert.Equal(speed, Body.velocity.magnitude);
        Assert.Equal(1f, Sun.intensity);
    }

    [Fact]
    public void NitroStopsPushingAtMaxVelocityInBothModes()
    {
        Load("GamePlay");
        var nitro = GameObject.Find("Bus").GetComponent<VehicleNitro>();
        nitro.maxVelocity = 5f;
        Trigger("OnTriggerEnter", "Nitro");
        Wait(1f);
        // Pushing stops once the speed reaches max velocity, so it can pass 5 by at most one
        // frame's increase.
        Assert.InRange(Body.velocity.magnitude, 5f, 5.2f);
        Load("GamePlay");
        // The reload gives a fresh component, so maxVelocity is back to its default and only the
        // mode differs.
        nitro = GameObject.Find("Bus").GetComponent<VehicleNitro>();
        nitro.mode = VehicleNitro.Mode.Impulse;
        Trigger("OnTriggerEnter", "Nitro");
        Wait(1f);
        // Compared to 3 decimal places.
        Assert.Equal(50f, Body.velocity.magnitude, 3);
    }

    [Fact]
    public void ResetPutsTheVehicleAtTheLastCheckpoint()
    {
        Load("GamePlay");
        Trigger("OnTriggerEnter", "Checkpoint");
        // Entering a checkpoint deactivates its Flag child.
        Assert.False(Shown("Flag"));
        Body.velocity = new Vector3(0f, 0f, 5f);
        Body.angularVelocity = new Vector3(1f, 0f, 0f);
        Wait(1f);
        // The reset zeroes the velocity, so the frame that Click runs does not move the bus.
        Click("Bus", "ResetVehicletoCheckpoint");
        var checkpoint = GameObject.Find("Checkpoint").transform;
        Assert.Equal(checkpoint.position, Body.transform.position);
        Assert.Equal(checkpoint.rotation, Body.transform.rotation);
        Assert.Equal(Vector3.zero, Body.velocity);
        Assert.Equal(Vector3.zero, Body.angularVelocity);
    }

    [Fact]
    public void ResetBeforeAnyCheckpointDoesNothing()
    {
        Load("GamePlay");
        Body.velocity = new Vector3(0f, 0f, 5f);
        Wait(1f);
        var position = Body.transform.position;
        // Called directly with no frame, and no checkpoint has been entered.
        GameObject.Find("Bus").GetComponent<VehicleNitro>().ResetVehicletoCheckpoint();
        Assert.Equal(position, Body.transform.position);
        Assert.Equal(5f, Body.velocity.magnitude);
    }

    [Fact]
    public void TriggersAreLogged()
    {
        Load("GamePlay");
        Trigger("OnTriggerEnter", "Nitro");
        // The expected text has two spaces before the object's name.
        Assert.Contains("Collide With  Nitro", output.ToString());
    }
}
