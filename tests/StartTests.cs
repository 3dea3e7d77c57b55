/*
 * Walks the game from launch through login, loading and the main screen, and exercises the screen
 * manager and the main screen's menus, settings, upgrades and dialogs. Each test resets the shared
 * world state, sets PlayerPrefs values where it needs a given save, clicks named objects and
 * advances engine time with Engine.Run or Engine.Step before asserting. The assertions show the
 * shared state the screens read and write: static fields on TPCommonManager, the PlayerPrefs keys
 * and the current screen type kept by TPUIManager. Waits of 0.6 s cover screen transitions, and
 * roughly 2 s covers the login delay before loading.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoginSetsUpANewPlayerForLoadingAndBringsAReturningOneToMain()
    {
        // Launch and login
        World.Start();
        Assert.NotNull(World.Find("loginUI"));
        Assert.Equal(3000, PlayerPrefs.GetInt("PlayerGold"));
        // The default of -1 tells an unwritten key apart from a stored 0, so this checks that a
        // new player gets an explicit diamond balance.
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerDiamond", -1));
        Assert.Equal(5, TPCommonManager.s_bossStyleCount);
        Assert.True(TPCommonManager.s_isCanBuyEveryDayGift);
        // The bomb item must be the same instance as entry 5 of the item table, not a copy of it.
        Assert.Same(TPDataManager.Instance().m_itemDefine[5], TPCommonManager.s_itemBomb);
        Assert.Equal(4, TPCommonManager.s_wingmanInfo.Count);
        Assert.True(File.Exists(Path.Combine(World.s_dataPath, "Debris.xml")) && File.Exists(Path.Combine(World.s_dataPath, "Wingman.xml")));
        // The loading screen replaces the login screen between 1.9 s and 2.1 s after start.
        Engine.Run(1.9f);
        Assert.Null(World.Find("loadUI"));
        Engine.Run(0.2f);
        Assert.NotNull(World.Find("loadUI"));
        Assert.Null(World.Find("loginUI"));
        World.MainScreen();
        Assert.Equal(3000, (int)TPCommonManager.s_goldCount);
        Assert.NotNull(World.Find("mainUI"));
        Assert.NotNull(World.Find("Player/PlayerShow/Plane101"));
        Assert.Equal("3000", World.Label("GoldShow/Top/GoldLabel"));
    }

    [Fact]
    public void LoginRefillsBossTriesOnANewDayAndKeepsThemThroughTheDay()
    {
        // The daily boss tries
        World.Start();
        Assert.Equal(5, PlayerPrefs.GetInt("BossCount"));
        World.Reset();
        // A last login dated today keeps the stored tries of 2. A last login dated yesterday
        // refills them to 5.
        PlayerPrefs.SetString("LastTimeLogin", DateTime.Now.ToString("yyyyMMdd"));
        PlayerPrefs.SetInt("BossCount", 2);
        StartScene.Build();
        // One step lets the rebuilt start scene run its startup before the counts are read.
        Engine.Step();
        Assert.Equal(2, TPCommonManager.s_bossStyleCount);
        Assert.True(TPCommonManager.s_isCanBuyEveryDayGift);
        World.Reset();
        PlayerPrefs.SetString("LastTimeLogin", DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
        PlayerPrefs.SetInt("IsBuyGiftBag", 0);
        StartScene.Build();
        Engine.Step();
        Assert.Equal(5, PlayerPrefs.GetInt("BossCount"));
        Assert.True(TPCommonManager.s_isCanBuyEveryDayGift);
    }

    [Fact]
    public void ScreenManagerKeepsOneOfEachScreenFromItsPrefab()
    {
        // OnCreateUI, OnDestroyUI, OnRemoveType
        GameObject root = World.MainScreen();
        TPUIManager ui = TPCommonManager.s_TPGameManager;
        ui.OnDestroyUI();
        Engine.Step();
        // Counts objects with the given name both as scene roots and as direct children of the
        // main screen root, because screens can sit in either place.
        Func<string, int> count = n => Engine.Roots.Count(r => r.name == n) + Enumerable.Range(0, root.transform.childCount).Count(i => root.transform.GetChild(i).name == n);
        Assert.Equal(0, count("mainUI") + count("Player") + count("GoldShow"));
        string[] names = { "loginUI", "loadUI", "mainUI", "FightUI", "NreviveUI", "GameEndUI", "buyPropUI", "setUI", "Player", "buyGoldUI", "GoldShow", "LadderAwardUI", "QuitUI", "buyDiamondUI", "PetUI", "BossUI", "BossEndUI", "BuyDebrisShow", "ReconnectionUI", "UpMenu", "RankMenu", "TyrantMenu", "PromptShowUI", "EveryDayUI", "InputNameUI", "NboomUI", "NParseUI" };
        // Skips the first enum value, which the later checks use as the state after a destroy. The
        // loop then indexes names by (int)type - 1, so the array order must match the enum order.
        foreach (E_UIType type in Enum.GetValues<E_UIType>().Skip(1))
        {
            // The game-end screen is created only after level 1 has loaded.
            if (type == E_UIType.GAMEENDUI)
            {
                Application.LoadLevel(1);
                Engine.Step();
            }
            // Creating the same type twice must still leave a single instance.
            ui.OnCreateUI(type);
            ui.OnCreateUI(type);
            Assert.Equal(type, TPUIManager.m_nowUIType);
            Engine.Step();
            Assert.Equal(1, count(names[(int)type - 1]));
            if (type == E_UIType.MAINUI)
            {
                // The main screen also brings up the Player and GoldShow objects.
                Assert.Equal(2, count("Player") + count("GoldShow"));
            }
            ui.OnDestroyUI(type);
            Engine.Step();
            Assert.Equal(E_UIType.NONE, TPUIManager.m_nowUIType);
            Assert.Equal(0, count(names[(int)type - 1]));
        }
        ui.OnCreateUI(E_UIType.QUITUI);
        // Removing the type from the manager's record, without destroying the screen, lets a
        // second QuitUI be created next to the first, which gives the count of 2.
        ui.OnRemoveType(E_UIType.QUITUI);
        ui.OnCreateUI(E_UIType.QUITUI);
        Engine.Step();
        Assert.Equal(2, count("QuitUI"));
        ui.OnDestroyUI();
        // A login result of 1 makes the login screen open the main screen with its Player and
        // GoldShow objects.
        TPCommonManager.s_loginPara = new TPLoginPara { result = 1 };
        ui.OnCreateUI(E_UIType.LOGINUI);
        Engine.Step();
        Assert.Equal(3, count("mainUI") + count("Player") + count("GoldShow"));
    }

    [Fact]
    public void ScreenManagerShowsMessagesPopUpsTheTopBarAndJudgesGameOver()
    {
        // CreateLabelShow, CreateNoGoldMenu, ShowTopUI, Shake, OnIsGameOver, OnIsBossGameOver
        World.MainScreen();
        TPUIManager ui = TPCommonManager.s_TPGameManager;
        ui.CreateLabelShow("hello");
        Engine.Step();
        Assert.Equal("hello", World.Label("Anchor/ReminderShow(Clone)/Label"));
        // The message clone removes itself within a second.
        Engine.Run(1f);
        Assert.Null(World.Find("ReminderShow(Clone)"));
        ui.CreateNoGoldMenu("GoldSupplyUI");
        Engine.Step();
        Assert.NotNull(World.Find("GoldSupplyUI(Clone)/ok"));
        Transform top = World.Find("GoldShow/Top").transform;
        // Mode 0 slides the top bar to y 440 and mode 1 to y 518, each within 0.6 s.
        TPUIManager.ShowTopUI(0);
        Engine.Run(0.6f);
        Assert.Equal(440f, top.localPosition.y, 3);
        TPUIManager.ShowTopUI(1);
        Engine.Run(0.6f);
        Assert.Equal(518f, top.localPosition.y, 3);
        TPUIManager.Shake();
        Assert.Contains("Vibrate", World.s_log.ToString());
        // Traced results: alive in normal play gives 1, no lives gives 2, play type 1 with no
        // lives gives 4, play type 1 alive gives 1, and after level 1 loads with play type 0 the
        // result is 0.
        Assert.Equal(1, ui.OnIsGameOver());
        TPCommonManager.s_playerOfLive = 0;
        Assert.Equal(2, ui.OnIsGameOver());
        TPCommonManager.s_playType = 1;
        Assert.Equal(4, ui.OnIsGameOver());
        TPCommonManager.s_playerOfLive = 1;
        Assert.Equal(1, ui.OnIsGameOver());
        TPCommonManager.s_playType = 0;
        Application.LoadLevel(1);
        Engine.Step();
        Assert.Equal(0, ui.OnIsGameOver());
        // The boss check is true only on level 2 with no lives left. Level 1, or one life left,
        // gives false.
        TPCommonManager.s_isBossStyle = 1;
        TPCommonManager.s_playerOfLive = 0;
        Assert.False(ui.OnIsBossGameOver());
        Application.LoadLevel(2);
        Engine.Step();
        Assert.True(ui.OnIsBossGameOver());
        Assert.Equal(0, ui.OnIsGameOver());
        TPCommonManager.s_playerOfLive = 1;
        Assert.False(ui.OnIsBossGameOver());
    }

    [Fact]
    public void MainScreenOpensScreensWhoseBackButtonsReturnToIt()
    {
        // The main screen's buttons
        World.MainScreen();
        World.Click("GiftBtn");
        Assert.NotNull(World.Find("EveryDayUI(Clone)"));
        // Clearing the flag removes the gift button from every rebuilt main screen in the loop
        // below.
        TPCommonManager.s_isCanBuyEveryDayGift = false;
        // Triples of button to click, screen it opens and back button that closes it. Each opened
        // screen replaces mainUI, and each back click restores mainUI within 0.6 s.
        string[] ways = { "SetBtn", "setUI", "backBtn", "RankBtn", "RankMenu", "RankMenu/BackBtn", "TyrantBtn", "TyrantMenu", "TyrantMenu/BackBtn", "UpBtn", "UpMenu", "UpMenu/BackBtn", "mainUI/GoldBtn", "buyGoldUI", "buyGoldUI/BackBtn" };
        for (int i = 0; i < ways.Length; i += 3)
        {
            World.Click(ways[i]);
            Assert.NotNull(World.Find(ways[i + 1]));
            Assert.Null(World.Find("mainUI"));
            World.Click(ways[i + 2]);
            Engine.Run(0.6f);
            Assert.Null(World.Find(ways[i + 1]));
            Assert.NotNull(World.Find("mainUI/SetBtn"));
            Assert.Null(World.Find("mainUI/GiftBtn"));
            Assert.NotNull(World.Find("Player/PlayerShow/Plane101"));
        }
        Assert.Equal("MAIN", TPCommonManager.s_SceneName);
    }

    [Fact]
    public void MainScreenSwitchesPlanesAndOffersTheOnesNotOwned()
    {
        // Plane switch
        World.MainScreen();
        // Marks plane 103 as owned. Plane 102 has no entry, so selecting it offers the buy dialog.
        PlayerPrefs.SetString("MyPlane103", "0,0,0,0");
        // The current plane is removed at once and the next one is shown after the 0.6 s
        // transition. The selection moves 101 → 102 → 103 → 101, and Left from 101 wraps to 103.
        World.Click("RightBtn");
        Assert.Null(World.Find("PlayerShow/Plane101"));
        Engine.Run(0.6f);
        Assert.NotNull(World.Find("PlayerShow/Plane102"));
        // The selected id changes even for a plane the player does not own.
        Assert.Equal(102, TPCommonManager.s_MySelectPlaneId);
        Assert.Equal("月火战机", World.Label("BuyPlaneUI(Clone)/Name"));
        World.Click("BuyPlaneUI(Clone)/no");
        Assert.Null(World.Find("BuyPlaneUI(Clone)"));
        World.Click("RightBtn");
        Engine.Run(0.6f);
        Assert.NotNull(World.Find("PlayerShow/Plane103"));
        Assert.Null(World.Find("PlayerShow/Plane102"));
        World.Click("RightBtn");
        Engine.Run(0.6f);
        Assert.NotNull(World.Find("PlayerShow/Plane101"));
        World.Click("LeftBtn");
        Engine.Run(0.6f);
        Assert.Equal(103, TPCommonManager.s_MySelectPlaneId);
        Assert.Null(World.Find("BuyPlaneUI(Clone)"));
    }

    [Fact]
    public void ShipShowsTheSelectedPlaneWithItsFightPet()
    {
        // The ship and its fight pet
        World.MainScreen();
        Assert.Equal(0, World.Find("Plane101/anchor1").transform.childCount);
        // The pet set while the main screen is open shows only after the main screen is rebuilt.
        // Pet 2 appears on both anchors with the suffix 1012 and pet 3 with 1013.
        PlayerPrefs.SetInt("FightPet", 2);
        World.Click("UpBtn");
        World.Click("UpMenu/BackBtn");
        Assert.NotNull(World.Find("Plane101/anchor1/an1:1012"));
        Assert.NotNull(World.Find("Plane101/anchor2/an2:1012"));
        PlayerPrefs.SetInt("FightPet", 3);
        // Right then Left within the same transition leaves plane 101 shown and never plane 102.
        World.Click("RightBtn");
        World.Click("LeftBtn");
        Engine.Run(0.6f);
        Assert.Null(World.Find("PlayerShow/Plane102"));
        Transform anchor = World.Find("Plane101/anchor2").transform;
        // A single child confirms that the new pet replaced the old model rather than being added
        // beside it.
        Assert.Equal(1, anchor.childCount);
        Assert.Equal("an2:1013", anchor.GetChild(0).name);
    }

    [Fact]
    public void GoldBarShowsAndChangesGoldAndOffersTheGoldSupply()
    {
        // The gold bar
        World.MainScreen();
        // The change reaches the label, the stored PlayerPrefs value and the static count
        // together, taking 3000 down to 2500.
        TPCommonManager.s_goldShowManager.ShowChangeGold(-500);
        Assert.Equal("2500", World.Label("GoldLabel"));
        Assert.Equal(2500, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(2500, (int)TPCommonManager.s_goldCount);
        World.Click("GoldShow/Top/GoldBtn");
        World.Click("GoldSupplyUI(Clone)/back");
        Assert.Null(World.Find("GoldSupplyUI(Clone)"));
        // In the BuyGold scene the gold button opens no supply popup.
        TPCommonManager.s_SceneName = "BuyGold";
        World.Click("GoldShow/Top/GoldBtn");
        Assert.Null(World.Find("GoldSupplyUI(Clone)"));
    }

    [Fact]
    public void SettingsKeepTheTogglesThatTheAudioFollowsSlideAboutGoBackAndLogOut()
    {
        // Settings
        AudioSource[] audio = World.MainScreen().GetComponentsInChildren<AudioSource>();
        Assert.True(audio[0].isPlaying);
        World.Click("mainUI/SetBtn");
        Assert.True(audio[1].isPlaying);
        World.Click("musicCotrol");
        World.Click("voiceCotrol");
        // Each toggle stores 1 when it is switched off and -1 when it is switched back on, and its
        // Background child is hidden while it is off.
        Assert.Equal(1, PlayerPrefs.GetInt("musicCotrol"));
        Assert.Equal(1, PlayerPrefs.GetInt("voiceCotrol"));
        Assert.Null(World.Find("musicCotrol/Background"));
        Assert.False(audio[0].isPlaying);
        // Waiting here lets the earlier click sounds finish, so the stopped second source checks
        // that the sound toggle mutes the about click.
        Engine.Run(1.1f);
        World.Click("aboutBtn");
        Assert.False(audio[1].isPlaying);
        // The about button alternates the panel between x -560 and x 0.
        Assert.Equal(-560f, World.Find("AboutPanel").transform.localPosition.x, 3);
        Assert.Equal("btn038", World.Find("aboutBtn/Background").GetComponent<UISprite>().spriteName);
        World.Click("aboutBtn");
        Assert.Equal(0f, World.Find("AboutPanel").transform.localPosition.x, 3);
        World.Click("backBtn");
        Engine.Run(0.6f);
        Assert.Null(World.Find("setUI"));
        World.Click("mainUI/SetBtn");
        // Reopening settings shows the sound toggle still off, because its state persists through
        // PlayerPrefs.
        Assert.Null(World.Find("voiceCotrol/Background"));
        World.Click("musicCotrol");
        Assert.Equal(-1, PlayerPrefs.GetInt("musicCotrol"));
        Assert.True(audio[0].isPlaying);
        World.Click("logoutBtn");
        Engine.Run(0.6f);
        Assert.True(TPCommonManager.s_isLoginOut);
        Assert.Equal(1, PlayerPrefs.GetInt("LoginOut"));
        // Logging out clears the item table and sets both the static flag and the stored flag.
        Assert.Empty(TPDataManager.Instance().m_itemDefine);
        Assert.NotNull(World.Find("mainUI"));
    }

    [Fact]
    public void UpgradeMenuSpendsGoldOnLevelsAndBeginsTheFight()
    {
        // The upgrade menu
        World.MainScreen();
        // The comma-separated fields give plane 101 level 9 in the first upgrade and level 1 in
        // the second.
        PlayerPrefs.SetString("MyPlane101", "9,1,0,0");
        World.Click("UpBtn");
        Assert.Equal("90%", World.Label("Label1"));
        Assert.Equal("X 5000", World.Label("Gold1"));
        // The first upgrade costs 5000, which is more than the 3000 gold held, so only the gold
        // supply popup opens. The second costs 1000, leaving 2000, and moves its level to 2, shown
        // as 0.2 on the slider.
        World.Click("Up1");
        Assert.NotNull(World.Find("GoldSupplyUI(Clone)"));
        World.Click("Up2");
        Assert.Equal("2000", World.Label("GoldLabel"));
        Assert.Equal("9,2,0,0", PlayerPrefs.GetString("MyPlane101"));
        Assert.Equal("6%", World.Label("Label2"));
        Assert.Equal("X 1500", World.Label("Gold2"));
        Assert.Equal(0.2f, World.Find("Slider2").GetComponent<UISlider>().sliderValue, 3);
        // Begin shows the loading screen and, after a second, the fight on level 1.
        World.Click("BeginBtn");
        Assert.NotNull(World.Find("loadUI"));
        Engine.Run(1f);
        Assert.NotNull(World.Find("FightUI"));
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void LoadingScreenAnimatesLoadsTheLevelAndOpensTheFight()
    {
        // The loading screen
        World.Start();
        Engine.Run(2.05f);
        Assert.Equal(13, TPCommonManager.s_level);
        Engine.Run(0.35f);
        UISprite[] strips = World.Find("loadUI/Center").GetComponentsInChildren<UISprite>();
        // After 2.4 s the eight strips' red values form the ramp 0.3 to 1.0 rotated by four
        // places.
        Assert.Equal(new[] { 0.7f, 0.8f, 0.9f, 1f, 0.3f, 0.4f, 0.5f, 0.6f }, strips.Select(s => (float)Math.Round(s.color.r, 3)));
        Assert.NotNull(World.Find("CatPad/1"));
        Assert.Null(World.Find("CatPad/2"));
        // Half a second later loading is done: level 13 is loaded, the fight screen is up and the
        // loading texture is gone.
        Engine.Run(0.5f);
        Assert.Null(World.Find("loadUI"));
        Assert.NotNull(World.Find("FightUI"));
        Assert.Null(World.Find("Anchor/Texture"));
        Assert.Equal(13, Application.loadedLevel);
    }

    [Fact]
    public void QuitDialogQuitsOnOkAndClosesOnCancel()
    {
        // The quit dialog
        World.MainScreen();
        World.Click("QuitBtn");
        World.Click("QuitUI/cancel");
        Assert.Null(World.Find("QuitUI"));
        // Cancel closes the dialog without a quit request, and ok requests one.
        Assert.False(Engine.QuitRequested);
        World.Click("QuitBtn");
        World.Click("QuitUI/ok");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void AnalyticsSessionPausesAndResumesWithTheApp()
    {
        // Analytics pause and resume
        World.MainScreen();
        Engine.Pause(true);
        Engine.Pause(false);
        // Splitting on '\n' and trimming strips any '\r', so lines match whatever the log's
        // newline is. The main screen's own resume comes first, then the pause and resume pair.
        Assert.Equal(new[] { "DCAgent.onResume", "DCAgent.onPause", "DCAgent.onResume" }, World.s_log.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("DCAgent")));
    }
}
