/*
 * Holds game-wide state in static fields that screens read and write directly: manager slots,
 * login and rank data, the player's currency, plane and pet bonuses, and the current fight's
 * numbers and flags. s_audioManager, for one, is set by TPAudioManager.Awake and is null before
 * that runs. OnResetOfPlayerData is the single reset step, and it clears only part of the fight
 * state.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Game-wide state shared by every screen.
/// </summary>
public class TPCommonManager
{
    #region 管理器

    public static TPUIManager s_TPGameManager;
    public static TPFightingUI s_TPFightingUI;
    public static TPGoldShowMenu s_goldShowManager;
    public static TPAudioManager s_audioManager;
    public static GameObject s_MainBg;

    #endregion

    #region 登录与网络

    /// <summary>
    /// Main replaces this from --server, always with a trailing slash.
    /// </summary>
    public static string s_loginBaseUrl = "http://127.0.0.1:8080/";
    public static TPLoginPara s_loginPara;
    public static Dictionary<int, TPRankInfo> s_rankData;
    public static TPPlaneUpgrade s_planeUpgrade;
    public static string s_playerName = string.Empty;

    #endregion

    #region 玩家数据

    /// <summary>
    /// ObscuredInt, from the anti-cheat library, keeps the gold count encoded in memory; it
    /// converts to and from int, as the = 0 initializer shows.
    /// </summary>
    public static ObscuredInt s_goldCount = 0;
    public static int s_diamondCount = 0;
    public static int s_MySelectPlaneId = 101;
    public static TPPlaneItem s_itemBomb = new TPPlaneItem();
    public static int s_skillNum = 0;
    public static Dictionary<int, TPWingman> s_wingmanInfo = new Dictionary<int, TPWingman>();
    public static Dictionary<int, TPDebris> s_debris = new Dictionary<int, TPDebris>();
    public static int s_fireAddOfPet = 0;
    public static float s_fireAdditionOfPet = 0f;
    public static int s_scoreAddOfPet = 0;
    public static int s_playerWeaponAdd = 1000;
    public static float s_scoresBonus_a1 = 0f;
    public static float s_scoreAddition = 1f;
    public static int s_bombHitData = 0;
    public static float s_intensifyTime = 0f;

    #endregion

    #region 战斗数据

    public static int s_level = 1;
    public static int s_playType = 0;
    public static int s_isBossStyle = 0;
    public static int s_bossStyleCount = 5;
    public static int s_scores = 0;
    public static int s_scoresBase = 0;
    public static int s_scoresAddition = 0;
    public static int s_nowgold = 0;
    public static int s_curEnergyCount = 0;
    public static int s_playerOfLive = 1;
    public static int s_playerBlood = 200;
    public static int s_playerBloodNew = 200;
    public static int s_playerProtectBlood = 200;
    public static float s_timeScale = 0f;
    public static float s_bgScale = 1f;
    /// <summary>
    /// Name of the clip under Resources/Sounds that TPAudioManager.PlayBackgroudMusic loads on each
    /// call.
    /// </summary>
    public static string s_bgMusicPath = "UIBg";
    public static string s_SceneName = string.Empty;

    #endregion

    #region 状态标志

    public static bool s_isNewPlayer = true;
    public static bool s_isPayObject = false;
    public static bool s_isCanBuyEveryDayGift = false;
    public static bool s_isLoginOut = false;
    public static bool s_isGameEnd = false;
    public static bool s_isEnd = false;
    public static bool s_isParse = false;
    public static bool s_isNewGame = false;
    public static bool s_isStartGame = false;
    public static bool s_isShowPlayer = true;
    public static bool s_isPlayerNoHit = false;
    public static bool s_isCloseBuyCollder = true;

    #endregion

    /// <summary>
    /// Clears what one fight gathered before the player leaves it.
    /// </summary>
    public static void OnResetOfPlayerData()
    {
        // Level, blood, bonuses and the other flags, such as s_isGameEnd, keep their values.
        s_scores = 0;
        s_scoresBase = 0;
        s_scoresAddition = 0;
        s_nowgold = 0;
        s_curEnergyCount = 0;
        s_isEnd = false;
        s_isParse = false;
    }
}
