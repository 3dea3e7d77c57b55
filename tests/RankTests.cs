/*
 * Drives the rank menu and the plane upgrade button against a local game server that answers with
 * a JSON player list, advancing engine time between clicks and asserting on screen objects and the
 * shared log. Each test stops its server in a finally block, so the port is released even when an
 * assertion fails.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class RankTests
{
    [Fact]
    public void RankMenuShowsGroupsFromServer()
    {
        // Rank menu against the server stand-in
        World.MainScreen();
        string json = "[{\"id\":126,\"name\":\"Ace\",\"score\":1885,\"planeId\":102,\"groupId\":2}";
        // Adds 23 players per group: i 1..23 gives group 1, named P1..P23 with scores 3000-10n (P1
        // 2990, P23 2770), and i 24..46 gives group 2, named Q1..Q23 with scores 2000-10n (Q1
        // 1990, Q23 1770). Ace's 1885 falls between Q11 (1890) and Q12 (1880), so Ace ranks 12th
        // of 24 in group 2.
        for (int i = 1; i <= 46; i++)
        {
            int g = i > 23 ? 2 : 1;
            int n = i - 23 * (g - 1);
            json += ",{\"id\":" + i + ",\"name\":\"" + (g == 1 ? "P" : "Q") + n + "\",\"score\":" + ((4 - g) * 1000 - n * 10) + ",\"planeId\":101,\"groupId\":" + g + "}";
        }
        GameServer server = World.StartServer(json + "]");
        try
        {
            World.Click("RankBtn");
            Engine.Run(1f);
            Assert.Equal("统领组", World.Label("GroupName"));
            Assert.Equal("BadgeIcon1001", World.Find("GroupIcon").GetComponent<UISprite>().spriteName);
            // With no MyTopName stored, the player has no rank, so only the button for switching
            // to their own ranking is shown.
            Assert.True(World.Find("HeroTopBtn") == null && World.Find("MyTopBtn") != null);
            Transform row = World.Find("PlayerInfo1").transform;
            Assert.Equal("P1", World.Label("PlayerInfo1/Name"));
            Assert.Equal("Rank/Top1", row.Find("RankNum").GetChild(0).name);
            Transform score = row.Find("Score");
            // Each score digit is a separate child sprite named bbo plus the digit, so P1's 2990
            // reads as four children.
            Assert.Equal("bbo2bbo9bbo9bbo0", score.GetChild(0).name + score.GetChild(1).name + score.GetChild(2).name + score.GetChild(3).name);
            Transform rank = World.Find("PlayerInfo12/RankNum").transform;
            // Rank 1 uses a single top sprite, while rank 12 is built from one sprite per digit.
            Assert.Equal("Rank/1Rank/2", rank.GetChild(0).name + rank.GetChild(1).name);
            // The first load shows only rows 1 to 20. Row 23 appears only after the panel is
            // scrolled up by 300 below.
            Assert.True(World.Find("PlayerInfo20") != null && World.Find("PlayerInfo21") == null);

            World.Click("MyTopBtn");
            Assert.Equal("排行尚未成功！\n同志还需努力！", World.Label("ReminderShow(Clone)/Label"));

            SpringPanel.Begin(World.Find("TopShow"), new Vector3(0, 300, 0), 10f);
            Engine.Run(1f);
            Assert.Equal("P23", World.Label("PlayerInfo23/Name"));

            World.Click("BackBtn");
            // Naming the stored player Ace makes the menu open on Ace's group 2 around Ace's rank.
            PlayerPrefs.SetString("MyTopName", "Ace");
            World.Click("RankBtn");
            Engine.Run(1f);
            Assert.Equal("总司令组", World.Label("GroupName"));
            Assert.Equal("BadgeIcon1002", World.Find("GroupIcon").GetComponent<UISprite>().spriteName);
            Assert.True(World.Find("HeroTopBtn") != null && World.Find("MyTopBtn") == null);
            Assert.Equal("Ace", World.Label("PlayerInfo12/Name"));
            Assert.True(World.Find("PlayerInfo12/Me") != null && World.Find("PlayerInfo11/Me") == null);
            // The view around rank 12 shows rows 3 to 22, 20 rows in all, with row 12 marked as
            // Me.
            Assert.True(World.Find("PlayerInfo2") == null && World.Find("PlayerInfo3") != null);
            Assert.True(World.Find("PlayerInfo22") != null && World.Find("PlayerInfo23") == null);

            World.Click("HeroTopBtn");
            Engine.Run(1f);
            Assert.Equal("统领组", World.Label("GroupName"));
            Assert.True(World.Find("PlayerInfo1") != null && World.Find("PlayerInfo12/Me") == null);
            World.Click("MyTopBtn");
            Engine.Run(1f);
            Assert.Equal("BadgeIcon1002", World.Find("GroupIcon").GetComponent<UISprite>().spriteName);
            Assert.True(World.Find("PlayerInfo12/Me") != null && World.Find("PlayerInfo2") == null);

            // Once the server is stopped, a request made from the menu must show the failure
            // message within half a second.
            server.Stop();
            World.Click("HeroTopBtn");
            Engine.Run(0.5f);
            Assert.Equal("网络连接失败！", World.Label("ReminderShow(Clone)/Label"));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void PlaneUpgradeButtonPrintsResultAfterTwoSeconds()
    {
        // Plane upgrade request
        World.Reset();
        GameServer server = World.StartServer("[{\"id\":126,\"name\":\"Ace\",\"score\":500,\"planeId\":101,\"groupId\":1}]");
        // Bound to the server's port but started only after the server stops, so later requests
        // connect and never receive a reply.
        TcpListener quiet = new TcpListener(IPAddress.Loopback, new Uri(server.BaseUrl).Port);
        GameObject button = new GameObject("UpgradeBtn");
        button.AddComponent<TPPlaneUpgradeButtonHandle>();
        StringWriter log = World.s_log;
        try
        {
            button.SendMessage("OnClick");
            // The result is printed two seconds after the click, so nothing is logged at 1.9 s and
            // the print has happened by 2.1 s.
            Engine.Run(1.9f);
            Assert.DoesNotContain("sss", log.ToString());
            Engine.Run(0.2f);
            Assert.EndsWith("sss" + Environment.NewLine + "1" + Environment.NewLine, log.ToString());

            server.Stop();
            quiet.Start();
            button.SendMessage("OnClick");
            Engine.Run(2.1f);
            Assert.EndsWith("sss" + Environment.NewLine + "网络连接超时！" + Environment.NewLine, log.ToString());
        }
        finally
        {
            server.Stop();
            quiet.Stop();
        }
    }
}
