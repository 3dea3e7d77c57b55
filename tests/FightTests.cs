/*
 * Plays whole fight flows through the running game: World.Start loads it, Engine.Run(4) lets it
 * reach the fight screen, and clicks by object path act for the player. Tests cover the bomb
 * button and its purchase, game-over routing by score and saved name, name entry, reconnection
 * when the score server is down, the end screen's buttons and the newbie guide. Uploads go to a
 * local GameServer that each test stops in finally, and World.s_playersFile shows what reached it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class FightTests
{
    [Fact]
    public void BombButtonAndGameOver()
    {
        // Fight UI bomb button and game over
        World.Start();
        Engine.Run(4);
        TPFightingUI fight = TPFightingUI.fightUI;
        Assert.True(fight == TPCommonManager.s_TPFightingUI && World.Find("FightUI/BoomBtn") != null);
        // AddBoom gives one bomb, so the first click spends it without opening the purchase panel.
        // With none left, the second click opens NboomUI, and a paid goon adds a pack of 5 and
        // closes the panel within 0.2 s.
        fight.AddBoom();
        World.Click("BoomBtn");
        Assert.Equal("0", World.Label("BoomBtn/Num"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerBoom"));
        Assert.Null(World.Find("NboomUI"));
        World.Click("BoomBtn");
        AndroidJavaObject.AnswerPaid("success");
        World.Click("NboomUI/goon");
        Engine.Run(0.2f);
        Assert.Null(World.Find("NboomUI"));
        Assert.Equal("5", World.Label("BoomBtn/Num"));
        Assert.Equal(5, PlayerPrefs.GetInt("PlayerBoom"));

        GameServer server = World.StartServer();
        try
        {
            // A score of 90, below the stored 100, shows the end screen at once and keeps the best
            // score.
            PlayerPrefs.SetInt("UserMaxScore", 100);
            TPCommonManager.s_scores = 90;
            fight.OnSendMsgOfGameOver();
            Engine.Step();
            Assert.NotNull(World.Find("GameEndUI"));
            Assert.Equal(100, PlayerPrefs.GetInt("UserMaxScore"));
            TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.GAMEENDUI);
            PlayerPrefs.SetString("MyTopName", "Ace");
            // Beating the best with a saved name uploads it: after a second, the best is 120 and
            // the players file holds the quoted name.
            TPCommonManager.s_scores = 120;
            fight.OnSendMsgOfGameOver();
            Engine.Run(1);
            Assert.NotNull(World.Find("GameEndUI"));
            Assert.Equal(120, PlayerPrefs.GetInt("UserMaxScore"));
            Assert.Contains("\"Ace\"", File.ReadAllText(World.s_playersFile));
            TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.GAMEENDUI);
            // Without a saved name, a new best opens name entry instead of the end screen.
            PlayerPrefs.DeleteKey("MyTopName");
            TPCommonManager.s_scores = 130;
            fight.OnSendMsgOfGameOver();
            Engine.Run(1);
            Assert.True(World.Find("InputNameUI") != null && World.Find("GameEndUI") == null);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void NameEntryChecksLengthAndUploads()
    {
        // Name entry
        World.Start();
        Engine.Run(4);
        GameServer server = World.StartServer();
        try
        {
            TPCommonManager.s_scores = 100;
            TPFightingUI.fightUI.OnSendMsgOfGameOver();
            Engine.Step();
            Assert.Null(World.Find("InputNameUI/Message"));
            UILabel name = World.Find("InputNameUI/Name").GetComponent<UILabel>();
            // Both entries are refused. Each one shows a message that is still there after 0.9 s
            // and gone by 1.1 s.
            foreach (string text in new[] { "  ", "飞行员a" })
            {
                name.text = text;
                World.Click("InputNameUI/ok");
                Assert.NotNull(World.Find("InputNameUI/Message"));
                Engine.Run(0.9f);
                Assert.NotNull(World.Find("InputNameUI/Message"));
                Engine.Run(0.2f);
                Assert.Null(World.Find("InputNameUI/Message"));
            }
            // A padded name is accepted: entry closes at once, the end screen follows the upload,
            // and the name is stored and sent trimmed.
            name.text = " 飞行员 ";
            World.Click("InputNameUI/ok");
            Assert.Null(World.Find("InputNameUI"));
            Engine.Run(1);
            Assert.NotNull(World.Find("GameEndUI"));
            Assert.Equal("飞行员", PlayerPrefs.GetString("MyTopName"));
            Assert.Contains("飞行员", File.ReadAllText(World.s_playersFile));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void ReconnectionRetriesOrGoesOn()
    {
        // Reconnection
        World.Start();
        Engine.Run(4);
        // Starting a server and stopping it at once gives an address that refuses connections, so
        // the upload fails and ReconnectionUI replaces the end screen.
        GameServer server = World.StartServer();
        server.Stop();
        PlayerPrefs.SetString("MyTopName", "Ace");
        TPCommonManager.s_scores = 100;
        TPFightingUI.fightUI.OnSendMsgOfGameOver();
        Engine.Run(1);
        Assert.True(World.Find("ReconnectionUI") != null && World.Find("GameEndUI") == null);
        World.Click("ReconnectionUI/ret");
        Assert.True(World.Find("ReconnectionUI") == null && World.Find("GameEndUI") != null);

        TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.GAMEENDUI);
        TPCommonManager.s_scores = 200;
        TPFightingUI.fightUI.OnSendMsgOfGameOver();
        Engine.Run(1);
        Assert.NotNull(World.Find("ReconnectionUI"));
        // The server is restarted on the old port so that the retry from again reaches it.
        server = World.StartServer(null, new System.Uri(server.BaseUrl).Port);
        try
        {
            World.Click("ReconnectionUI/again");
            Assert.Null(World.Find("ReconnectionUI"));
            Engine.Run(1);
            Assert.NotNull(World.Find("GameEndUI"));
            Assert.Contains("\"Ace\"", File.ReadAllText(World.s_playersFile));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void GameEndShowsScoreAndLeaves()
    {
        // Game end
        World.Start();
        Engine.Run(4);
        PlayerPrefs.SetInt("UserMaxScore", 100);
        TPCommonManager.s_scores = 57;
        TPFightingUI.fightUI.OnSendMsgOfGameOver();
        Engine.Step();
        // 57 is below the best of 100, so no HighScore mark appears. Num1 holds one child per
        // digit, named and drawn by that digit, and the end screen pauses the game.
        Assert.Null(World.Find("GameEndUI/HighScore"));
        Transform num = World.Find("GameEndUI/Num1").transform;
        Assert.Equal("57", num.GetChild(0).name + num.GetChild(1).name);
        Assert.Equal("7", num.GetChild(1).GetComponent<UISprite>().spriteName);
        Assert.Equal(0f, Time.timeScale);
        World.Click("GetBtn");
        Assert.True(World.Find("EveryDayUI(Clone)") != null && Time.timeScale == 1f);
        // The game is paused again by hand so the UpBtn check can show that leaving resets
        // timeScale to 1.
        Time.timeScale = 0f;
        World.Click("UpBtn");
        Assert.True(World.Find("UpMenu") != null && World.Find("GameEndUI") == null && Time.timeScale == 1f);

        World.Click("BeginBtn");
        Engine.Run(4);
        // A score equal to the stored best of 100 already shows HighScore.
        TPCommonManager.s_scores = 100;
        TPFightingUI.fightUI.OnSendMsgOfGameOver();
        Engine.Step();
        Assert.NotNull(World.Find("GameEndUI/HighScore"));
        World.Click("AgainBtn");
        Assert.True(World.Find("loadUI") != null && World.Find("GameEndUI") == null && Time.timeScale == 1f);
    }

    [Fact]
    public void ReturnFromAFightShowsTheShipOnTheMainScreen()
    {
        // The ship outlives the level load that the main screen asks for.
        World.Start();
        Engine.Run(4);
        // ReturnBtn loads the main screen, and the player ship Plane101 must still exist under
        // Player/PlayerShow after that load.
        TPFightingUI.fightUI.OnSendMsgOfGameOver();
        Engine.Step();
        World.Click("ReturnBtn");
        Engine.Step();
        Assert.True(World.Find("mainUI") != null && World.Find("GameEndUI") == null && Time.timeScale == 1f);
        Assert.NotNull(World.Find("Player/PlayerShow/Plane101"));
    }

    [Fact]
    public void NewbieGuideRunsToMainScreen()
    {
        // Newbie guide
        World.Start();
        Engine.Run(4);
        GameObject camera = new GameObject("FightCamera");
        camera.tag = "FightCamera";
        GameObject plane = new GameObject("Plane");
        plane.AddComponent<TPPlayerPlane>();
        new GameObject("anchor1").transform.parent = plane.transform;
        new GameObject("anchor2").transform.parent = plane.transform;
        GameObject scene = new GameObject("Guide");
        TPNewbieGuide guide = scene.AddComponent<TPNewbieGuide>();
        guide.m_root = new GameObject("GuideRoot");
        guide.m_f1 = new GameObject("F1");
        guide.m_screen = new GameObject("Screen");
        guide.m_camera = new GameObject("CameraTip");
        guide.m_btnF1 = new GameObject("F1Btn");
        guide.m_boomShow = new GameObject("BoomShow");
        guide.m_btnF1.AddComponent<BoxCollider>();
        guide.m_boomShow.AddComponent<BoxCollider>();
        guide.m_g = new List<GameObject>();
        for (int i = 0; i < 5; i++)
        {
            guide.m_g.Add(new GameObject("G" + i));
        }
        guide.m_f1.SetActive(false);
        Engine.Step();
        Assert.True(World.Find("CameraTip") == null && World.Find("BoomShow") == null);

        // At height 150, the first tip and the camera tip show, and the camera tip goes after 3 s.
        // At 350, the second tip replaces the first without pausing.
        camera.transform.position = new Vector3(0, 150, 0);
        Engine.Step();
        Assert.True(World.Find("G0") != null && World.Find("G1") == null && World.Find("CameraTip") != null);
        Engine.Run(3.1f);
        Assert.Null(World.Find("CameraTip"));
        camera.transform.position = new Vector3(0, 350, 0);
        Engine.Step();
        Assert.True(World.Find("G1") != null && World.Find("G0") == null && Time.timeScale == 1f);

        // At 1100, the game pauses on G2 with F1 shown. F1Btn resumes play and places a PetPlane1
        // copy under anchor2.
        camera.transform.position = new Vector3(0, 1100, 0);
        Engine.Step();
        Assert.True(World.Find("G2") != null && World.Find("F1") != null && Time.timeScale == 0f);
        World.Click("F1Btn");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("PetPlane1(Clone)", plane.transform.Find("anchor2").GetChild(0).name);

        // At 3100, F1Btn hands over one bomb and pauses on BoomShow with the guide root hidden.
        // Clicking BoomShow uses the bomb and brings the guide back.
        camera.transform.position = new Vector3(0, 3100, 0);
        Engine.Step();
        World.Click("F1Btn");
        Assert.True(World.Find("BoomShow") != null && World.Find("GuideRoot") == null && Time.timeScale == 0f);
        Assert.Equal("1", World.Label("BoomBtn/Num"));
        World.Click("BoomShow");
        Assert.True(World.Find("GuideRoot") != null && Time.timeScale == 1f);
        Assert.Equal("0", World.Label("BoomBtn/Num"));

        // At 4600, the new-player flag clears and G4 pauses the game. F1Btn then ends the guide on
        // the main screen and saves the gold, lives and bombs checked below.
        camera.transform.position = new Vector3(0, 4600, 0);
        Engine.Step();
        Assert.False(TPCommonManager.s_isNewPlayer);
        Assert.True(World.Find("G4") != null && Time.timeScale == 0f);
        World.Click("F1Btn");
        Engine.Run(0.2f);
        Assert.True(World.Find("mainUI") != null && World.Find("Guide") == null && Time.timeScale == 1f);
        Assert.Equal(1, PlayerPrefs.GetInt("NewPlayer"));
        Assert.Equal(3500, PlayerPrefs.GetInt("PlayerGold"));
        Assert.True(PlayerPrefs.GetInt("PlayerLive") == 2 && PlayerPrefs.GetInt("PlayerBoom") == 2);
    }
}
