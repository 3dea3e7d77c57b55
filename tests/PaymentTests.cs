/*
 * Checks purchase flows. Each test opens the main screen with World.MainScreen and sets
 * AndroidJavaObject.AnswerPaid to choose what the payment call returns. It then clicks through a
 * purchase panel and checks the rewards in PlayerPrefs, in TPCommonManager's statics and in the
 * saved XML copies. s_isPayObject is read before and after a frame to see the purchase lock set by
 * a click and released by the next step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

public class PaymentTests
{
    /// <summary>
    /// Reads one node's text from a save file in the data path, proving a purchase reached disk and
    /// not only memory. An XPath that matches nothing makes SelectSingleNode return null, and this
    /// throws.
    /// </summary>
    static string Saved(string file, string path)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(Path.Combine(World.s_dataPath, file));
        return doc.SelectSingleNode(path).InnerText;
    }

    [Fact]
    public void PayAnswerClearsLockRaisesEventAndReportsAmountOnlyOnSuccess()
    {
        // MyPayExpend, resultMessgae, PayReturnEvent, analytics.
        World.MainScreen();
        List<string> answers = new List<string>();
        TPUIManager.PayReturnHandle handler = (r, c) => answers.Add(r + ";" + c);
        TPUIManager.PayReturnEvent += handler;
        StringWriter log = World.s_log;
        try
        {
            World.Click("TyrantBtn");
            // The lock is set by the click itself and released one frame later.
            World.Find("BuyBtn1").SendMessage("OnClick");
            Assert.True(TPCommonManager.s_isPayObject);
            Engine.Step();
            Assert.False(TPCommonManager.s_isPayObject);
            World.Click("BackBtn");
            AndroidJavaObject.AnswerPaid("success");
            string[] codes = { "0001", "0017", "0099" };
            int[] amounts = { 15, 6, 0 };
            foreach (string code in codes)
            {
                TPCommonManager.s_TPGameManager.MyPayExpend(code);
                Engine.Step();
            }
            // The one answer raised before the loop is 5;0013, and each code then raises 1
            // followed by that code.
            Assert.Equal(new[] { "5;0013" }.Concat(codes.Select(c => "1;" + c)), answers);
            // Only the three successful charges are logged, with the amounts 15, 6 and 0 in code
            // order.
            Assert.Equal(amounts.Select(a => "DCVirtualCurrency.onChargeOnlySuccess " + a + " RMB 短信支付"),
                log.ToString().Split(Environment.NewLine).Where(l => l.StartsWith("DCVirtualCurrency")));
        }
        finally
        {
            TPUIManager.PayReturnEvent -= handler;
        }
    }

    [Fact]
    public void BuyGoldAddsEachPackAndGoesBackByEachSceneName()
    {
        // TPBuyGoldMenu.
        World.MainScreen();
        World.Click("mainUI/GoldBtn");
        AndroidJavaObject.AnswerPaid("success");
        // Gold starts at 3000, and each pack adds its own amount: 53000, 68000, then 73000.
        int gold = 3000;
        foreach ((string btn, int add) in new[] { ("Buy1", 50000), ("Buy2", 15000), ("Buy3", 5000) })
        {
            World.Click(btn);
            gold += add;
            Assert.Equal(gold, PlayerPrefs.GetInt("PlayerGold"));
        }
        Assert.Equal(gold.ToString(), World.Label("GoldLabel"));
        // Pairs of s_SceneName and the object that BackBtn must return to: GRADE goes back to
        // mainUI, and UpMenu returns to itself.
        string[] scenes = { "SET", "setUI", "MAIN", "mainUI", "GRADE", "mainUI", "PROP", "buyPropUI", "BOSS", "BossUI", "PET", "PetUI", "UpMenu", "UpMenu" };
        for (int i = 0; i < scenes.Length; i += 2)
        {
            TPCommonManager.s_SceneName = scenes[i];
            TPCommonManager.s_TPGameManager.OnDestroyUI();
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.BUYGOLDUI);
            Engine.Step();
            World.Click("buyGoldUI/BackBtn");
            Assert.Null(World.Find("buyGoldUI"));
            Assert.NotNull(World.Find(scenes[i + 1]));
        }
    }

    [Fact]
    public void GoldSupplyAddsGoldOnSuccessAndCloses()
    {
        // TPGoldSupply.
        World.MainScreen();
        World.Click("GoldShow/Top/GoldBtn");
        AndroidJavaObject.AnswerPaid("success");
        World.Click("GoldSupplyUI(Clone)/ok");
        Assert.Null(World.Find("GoldSupplyUI(Clone)"));
        Assert.False(TPCommonManager.s_isPayObject);
        // One supply pack gives 3000 + 50000 = 53000 on both label and pref; back closes the panel
        // without paying.
        Assert.Equal("53000", World.Label("GoldLabel"));
        Assert.Equal(53000, PlayerPrefs.GetInt("PlayerGold"));
        World.Click("GoldShow/Top/GoldBtn");
        World.Click("GoldSupplyUI(Clone)/back");
        Assert.Null(World.Find("GoldSupplyUI(Clone)"));
    }

    [Fact]
    public void BuyPlaneFromMainScreenUnlocksPlaneAndWingman()
    {
        // TPBuyPlaneShow.
        World.MainScreen();
        World.Click("RightBtn");
        World.Click("BuyPlaneUI(Clone)/no");
        Assert.Null(World.Find("BuyPlaneUI(Clone)"));
        World.Click("LeftBtn");
        AndroidJavaObject.AnswerPaid("success");
        // The debris count is set only in memory, and buying must write it: Debris.xml then holds
        // 7.
        TPCommonManager.s_debris[1].number = 7;
        World.Click("RightBtn");
        Assert.Equal("月火战机", World.Label("BuyPlaneUI(Clone)/Name"));
        // Buying the first offer gives 5 bombs and marks wingman 3 bought on disk. The second
        // offer leaves gold at 33000, sets both plane keys and marks wingman 4 bought.
        World.Click("BuyPlaneUI(Clone)/ok");
        Assert.Null(World.Find("BuyPlaneUI(Clone)"));
        Assert.False(TPCommonManager.s_isPayObject);
        Assert.Equal(5, PlayerPrefs.GetInt("PlayerBoom"));
        Assert.Equal("1", Saved("Wingman.xml", "RECORDS/Wingman[@id='3']/Buy"));
        Assert.Equal("7", Saved("Debris.xml", "RECORDS/Debris[@id='1']/number"));
        TPCommonManager.s_debris[1].number = 8;
        World.Click("RightBtn");
        Assert.Equal("烈阳战机", World.Label("BuyPlaneUI(Clone)/Name"));
        World.Click("BuyPlaneUI(Clone)/ok");
        Assert.Equal(33000, PlayerPrefs.GetInt("PlayerGold"));
        Assert.True(PlayerPrefs.HasKey("MyPlane102") && PlayerPrefs.HasKey("MyPlane103"));
        Assert.Equal("1", Saved("Wingman.xml", "RECORDS/Wingman[@id='4']/Buy"));
        Assert.Equal("8", Saved("Debris.xml", "RECORDS/Debris[@id='1']/number"));
    }

    [Fact]
    public void UpgradeButtonOffersAPlaneNotOwnedAgain()
    {
        // A declined plane is had only by paying, not by upgrading it.
        World.MainScreen();
        World.Click("RightBtn");
        World.Click("BuyPlaneUI(Clone)/no");
        // While the offered plane is not owned, UpBtn offers it again instead of opening UpMenu;
        // once it is paid for, UpBtn opens UpMenu.
        World.Click("UpBtn");
        Assert.Null(World.Find("UpMenu"));
        Assert.Equal("月火战机", World.Label("BuyPlaneUI(Clone)/Name"));
        Assert.False(PlayerPrefs.HasKey("MyPlane102"));
        AndroidJavaObject.AnswerPaid("success");
        World.Click("BuyPlaneUI(Clone)/ok");
        World.Click("UpBtn");
        Assert.NotNull(World.Find("UpMenu"));
    }

    [Fact]
    public void TyrantMenuRefusesOwnedPlaneAndSellsTheOther()
    {
        // TPTyrantMenu.
        World.MainScreen();
        // Plane 102 is marked owned beforehand, so BuyBtn1 is refused with a reminder. BuyBtn2
        // brings PlayerBoom to 10 and gives plane 103 and wingman 4, but not wingman 3.
        PlayerPrefs.SetString("MyPlane102", "0,0,0,0");
        AndroidJavaObject.AnswerPaid("success");
        World.Click("TyrantBtn");
        World.Click("BuyBtn1");
        Assert.Equal("已拥有战机！\n支付失败！", World.Label("ReminderShow(Clone)/Label"));
        World.Click("BuyBtn2");
        Assert.Equal(10, PlayerPrefs.GetInt("PlayerBoom"));
        Assert.True(PlayerPrefs.HasKey("MyPlane103"));
        Assert.True(TPCommonManager.s_wingmanInfo[4].isOwn == 1 && TPCommonManager.s_wingmanInfo[3].isOwn == 0);
        Assert.Equal("1", Saved("Wingman.xml", "RECORDS/Wingman[@id='4']/Buy"));
        World.Click("BackBtn");
        Assert.NotNull(World.Find("mainUI"));
    }

    [Fact]
    public void BombsBoughtInTheTyrantMenuReachTheFight()
    {
        // Bought bombs are saved as every other bomb source saves them.
        World.MainScreen();
        AndroidJavaObject.AnswerPaid("success");
        World.Click("TyrantBtn");
        World.Click("BuyBtn1");
        World.Click("BackBtn");
        // The bombs bought on the main screen must still show as 5 on the fight's bomb button
        // after UpBtn and BeginBtn.
        World.Click("UpBtn");
        World.Click("BeginBtn");
        Engine.Run(4);
        Assert.Equal("5", World.Label("BoomBtn/Num"));
    }

    [Fact]
    public void DailyGiftFromMainScreenAndAfterGameEnd()
    {
        // TPEveryLoginMenu, both prefabs.
        World.MainScreen();
        AndroidJavaObject.AnswerPaid("success");
        World.Click("GiftBtn");
        World.Click("EveryDayUI(Clone)/ok");
        Assert.Null(World.Find("EveryDayUI(Clone)"));
        Assert.False(TPCommonManager.s_isPayObject);
        // The gift pack from the main screen leaves 13000 gold, 9 bombs and 3 lives. Reading
        // IsBuyGiftBag with a default of 1 makes a missing key fail the check.
        Assert.Equal(13000, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(9, PlayerPrefs.GetInt("PlayerBoom"));
        Assert.Equal(3, PlayerPrefs.GetInt("PlayerLive"));
        Assert.Equal(0, PlayerPrefs.GetInt("IsBuyGiftBag", 1));
        // Opened directly, the panel shows the meiri sprite. Opened from the end screen's GetBtn,
        // it is a clone showing benju, and its ok adds another 10000 gold and leads to the main
        // screen.
        TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.EVERYDAYLOGIN);
        Engine.Step();
        Assert.Equal("meiri", World.Find("EveryDayUI/Name").GetComponent<UISprite>().spriteName);
        World.Click("EveryDayUI/cancel");
        Assert.Null(World.Find("EveryDayUI"));
        Application.LoadLevel(1);
        Engine.Step();
        TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.GAMEENDUI);
        Engine.Step();
        World.Click("GameEndUI/GetBtn");
        Assert.Equal("benju", World.Find("EveryDayUI(Clone)/Name").GetComponent<UISprite>().spriteName);
        World.Click("EveryDayUI(Clone)/ok");
        Assert.Equal(23000, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Null(World.Find("GameEndUI"));
        Assert.NotNull(World.Find("mainUI"));
    }

    [Fact]
    public void BuyBombPausesTimeAndAddsPackToFight()
    {
        // TPBuyBoom.
        World.MainScreen();
        // Level 1 is loaded and FIGHTUI is created by hand to reach the fight screen without
        // playing.
        Application.LoadLevel(1);
        Engine.Step();
        TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.FIGHTUI);
        Engine.Step();
        // With no bombs, the button pauses the game on NboomUI; ret closes it and resumes.
        World.Click("BoomBtn");
        Assert.Equal(0f, Time.timeScale);
        World.Click("NboomUI/ret");
        Assert.Null(World.Find("NboomUI"));
        Assert.Equal(1f, Time.timeScale);
        World.Click("BoomBtn");
        AndroidJavaObject.AnswerPaid("success");
        // The lock is set by the goon click and released one frame later, when the pack of 5
        // reaches the button and time runs again.
        World.Find("NboomUI/goon").SendMessage("OnClick");
        Assert.True(TPCommonManager.s_isPayObject);
        Engine.Step();
        Assert.False(TPCommonManager.s_isPayObject);
        Assert.Null(World.Find("NboomUI"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("5", World.Label("BoomBtn/Num"));
    }

    [Fact]
    public void ParseReportsEachButton()
    {
        // TPParse.
        World.MainScreen();
        List<int> results = new List<int>();
        TPParse.DelegateParse handler = r => results.Add(r);
        TPParse.EventParse += handler;
        try
        {
            AndroidJavaObject.AnswerPaid("success");
            foreach (string btn in new[] { "no", "ret", "ok" })
            {
                TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.PARSEUI);
                Engine.Step();
                World.Click("NParseUI/" + btn);
                Assert.Null(World.Find("NParseUI"));
            }
            // EventParse reports 2 for no, 3 for ret and 1 for ok, and each click closes the panel
            // it came from.
            Assert.Equal(new[] { 2, 3, 1 }, results);
            Assert.False(TPCommonManager.s_isPayObject);
        }
        finally
        {
            TPParse.EventParse -= handler;
        }
    }

    [Fact]
    public void ReviveShowsBestRecordTextPaysLivesAndDeclineEndsFight()
    {
        // TPRevive.
        World.MainScreen();
        Application.LoadLevel(1);
        Engine.Step();
        TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.FIGHTUI);
        PlayerPrefs.SetInt("UserMaxScore", 1000);
        TPCommonManager.s_scoreAddition = 1.2f;
        TPCommonManager.s_scores = 400;
        TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.REVIVEUI);
        Engine.Step();
        // The gap shown is the stored 1000 minus the raw 400, so s_scoreAddition does not enter
        // it; the panel also pauses the game.
        Assert.Equal("还有600分你就可以超越你的最佳分数", World.Label("NreviveUI/Info"));
        Assert.Equal(0f, Time.timeScale);
        AndroidJavaObject.AnswerPaid("success");
        // Paying revives the player: the panel closes, PlayerLive becomes 3 and time resumes.
        World.Click("NreviveUI/PayBtn");
        Assert.Null(World.Find("NreviveUI"));
        Assert.Equal(3, PlayerPrefs.GetInt("PlayerLive"));
        Assert.Equal(1f, Time.timeScale);
        TPCommonManager.s_scores = 900;
        TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.REVIVEUI);
        Engine.Step();
        // The beaten-record text is expected, although the raw 900 is below the stored 1000.
        Assert.Equal("你已经超过了你的最佳纪录", World.Label("NreviveUI/Info"));
        TPCommonManager.s_isNewPlayer = true;
        World.Click("NreviveUI/PayBtn");
        // RetBtn declines the revive, closing the panel and ending the fight with GameEndUI.
        World.Click("NreviveUI/RetBtn");
        Assert.Null(World.Find("NreviveUI"));
        Assert.NotNull(World.Find("GameEndUI"));
    }
}
