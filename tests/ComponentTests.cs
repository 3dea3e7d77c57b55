/*
 * Checks single components and static helpers apart from the full game flows: TPUIManager's prefs
 * wrapper, the save-file round trip between XMLManager and TPDataManager, TPImageReplaceWord's
 * glyph and icon layout, TPAnimation, TPEffect and small per-frame scripts. Tests that need the
 * managers call World.Start(true) and read TPCommonManager's statics. The rest call World.Reset
 * and build GameObjects by hand. Engine.Step and Engine.Run advance frames, so per-frame updates
 * and the removal of destroyed objects happen before the asserts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class ComponentTests
{
    // TPUIManager's prefs calls clamp at 0, keep gold, spend stored lives first and save.
    [Fact]
    public void PlayerPrefsCalls()
    {
        World.Start(true);
        TPUIManager ui = TPCommonManager.s_TPGameManager;
        // Gold starts at 3000 here: -500 leaves 2500 in both the pref and s_goldCount, and -9999
        // clamps at 0 rather than going negative.
        ui.SetIntPlayerPrefs((int)E_PlayCount.E_GOLDCOUNT, -500);
        Assert.Equal(2500, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(2500, (int)TPCommonManager.s_goldCount);
        ui.SetIntPlayerPrefs((int)E_PlayCount.E_GOLDCOUNT, -9999);
        Assert.Equal(0, (int)TPCommonManager.s_goldCount);
        // Skills move by the given delta and clamp the same way: 3 then -1 leaves 2, mirrored in
        // s_skillNum, and -5 from 2 gives 0.
        ui.SetIntPlayerPrefs((int)E_PlayCount.E_SKILLCOUNT, 3);
        ui.SetIntPlayerPrefs((int)E_PlayCount.E_SKILLCOUNT, -1);
        Assert.Equal(2, ui.GetIntPlayerPrefs((int)E_PlayCount.E_SKILLCOUNT));
        Assert.Equal(2, TPCommonManager.s_skillNum);
        ui.SetIntPlayerPrefs((int)E_PlayCount.E_SKILLCOUNT, -5);
        Assert.Equal(0, ui.GetIntPlayerPrefs((int)E_PlayCount.E_SKILLCOUNT));
        // -2 then +1 leaves 1, and every write is saved at once: PlayerPrefs.txt in the data path
        // gains a tab-separated line of i, key and value.
        ui.SetIntPlayerPrefs((int)E_PlayCount.E_LIVECOUNT, -2);
        ui.SetIntPlayerPrefs((int)E_PlayCount.E_LIVECOUNT, 1);
        Assert.Equal(1, ui.GetIntPlayerPrefs((int)E_PlayCount.E_LIVECOUNT));
        Assert.Contains("i\tPlayerLive\t1", File.ReadAllText(Path.Combine(World.s_dataPath, "PlayerPrefs.txt")));
        // ReduceLive spends a stored life first and leaves s_playerOfLive at 1. With none stored,
        // the second call takes s_playerOfLive down to 0 instead.
        ui.ReduceLive();
        Assert.Equal(0, ui.GetIntPlayerPrefs((int)E_PlayCount.E_LIVECOUNT));
        Assert.Equal(1, TPCommonManager.s_playerOfLive);
        ui.ReduceLive();
        Assert.Equal(0, ui.GetIntPlayerPrefs((int)E_PlayCount.E_LIVECOUNT));
        Assert.Equal(0, TPCommonManager.s_playerOfLive);
        PlayerPrefs.SetString("MyTopName", "ace");
        PlayerPrefs.SetInt("UserMaxScore", 9);
        ui.DeletePlayerPrefs();
        foreach (string key in new[] { "PlayerLive", "PlayerBoom", "MyTopName", "UserMaxScore" })
        {
            Assert.False(PlayerPrefs.HasKey(key), key);
        }
        Assert.True(PlayerPrefs.HasKey("PlayerGold"));
    }

    // Login copies the save files into persistentDataPath; writes change that copy and reads use it.
    [Fact]
    public void SaveFilesCopiedWrittenAndRead()
    {
        World.Start(true);
        Assert.True(File.Exists(Path.Combine(World.s_dataPath, "Debris.xml")));
        Assert.True(File.Exists(Path.Combine(World.s_dataPath, "Wingman.xml")));
        Assert.Equal(500, TPCommonManager.s_debris[4].price);
        Assert.Equal(1, TPCommonManager.s_wingmanInfo[1].isOwn);
        // Each write saves the in-memory record to the copy: debris 2 as a whole file, and wingman
        // 3 by index after switching it to series 5, owned and fighting.
        TPCommonManager.s_debris[2].number = 7;
        XMLManager.GetInstances().WriteDebrisFile();
        TPWingman pet = TPCommonManager.s_wingmanInfo[3];
        pet.seriaID = 5;
        pet.isFight = 1;
        pet.isOwn = 1;
        XMLManager.GetInstances().WriteWingmanFile(3);
        // After the write, the wingman's fireAdd must equal the data-table value for series 5.
        float fireAdd = TPDataManager.Instance().m_wingmanInfo[3][5].fireAdd;
        Assert.Equal(fireAdd, TPCommonManager.s_wingmanInfo[3].fireAdd);
        // Reloading both files and finding 7, then writing and reloading 8, shows that reads and
        // repeated writes use the same copy.
        TPDataManager.Instance().OnInitDebrisData();
        TPDataManager.Instance().OnInitWingmanData();
        Assert.Equal(7, TPCommonManager.s_debris[2].number);
        TPCommonManager.s_debris[2].number = 8;
        XMLManager.GetInstances().WriteDebrisFile();
        TPDataManager.Instance().OnInitDebrisData();
        Assert.Equal(8, TPCommonManager.s_debris[2].number);
        Assert.Equal(5, TPCommonManager.s_wingmanInfo[3].seriaID);
        Assert.Equal(1, TPCommonManager.s_wingmanInfo[3].isOwn);
        Assert.Equal(3, PlayerPrefs.GetInt("FightPet"));
        // The fighting pet's index goes to FightPet, and its fireAdd goes to s_fireAddOfPet as a
        // truncated whole percent: 0.25 would give 25.
        Assert.Equal((int)(fireAdd * 100), TPCommonManager.s_fireAddOfPet);
    }

    // ShowScore draws fresh glyphs (at most 7) or places the reused create0.. children.
    [Fact]
    public void ShowScoreFreshAndReused()
    {
        World.Reset();
        GameObject score = new GameObject("Score");
        new GameObject("old").transform.parent = score.transform;
        // Nine digits are cut to seven glyphs named "by" plus the digit, each 68 by 92, laid 68
        // apart from x 0 at z -10. The old child is gone once a frame has passed.
        TPImageReplaceWord.ShowScore("123456789", score, 1, 1, 2f);
        Engine.Step();
        Assert.Equal(7, score.transform.childCount);
        for (int i = 0; i < 7; i++)
        {
            Transform glyph = score.transform.GetChild(i);
            Assert.Equal("by" + (i + 1), glyph.name);
            Assert.Equal("by" + (i + 1), glyph.GetComponent<UISprite>().spriteName);
            Assert.Equal(new Vector3(68, 92, 0), glyph.localScale);
            Assert.Equal(new Vector3(i * 68, 0, -10), glyph.localPosition);
        }
        GameObject reused = new GameObject("Reused");
        for (int i = 0; i < 2; i++)
        {
            GameObject slot = new GameObject("create" + i);
            slot.transform.parent = reused.transform;
            slot.SetActive(false);
            new GameObject("1").transform.parent = slot.transform;
            new GameObject("2").transform.parent = slot.transform;
        }
        // With the reuse flag, each slot is activated and shows its child named by the digit:
        // create0 places "2" at x 0, and create1 places "1" at x 11 with size 11 by 20. The
        // unchosen child is parked at x 10000 and nothing is added.
        TPImageReplaceWord.ShowScore("21", reused, 2, 1, 1f, true);
        Engine.Step();
        Transform c0 = reused.transform.GetChild(0), c1 = reused.transform.GetChild(1);
        Assert.Equal(2, reused.transform.childCount);
        Assert.True(c0.gameObject.activeSelf && c1.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 0, -10), c0.Find("2").localPosition);
        Assert.Equal(new Vector3(11, 0, -10), c1.Find("1").localPosition);
        Assert.Equal(10000, c0.Find("1").localPosition.x);
        Assert.Equal(10000, c1.Find("2").localPosition.x);
        Assert.Equal(new Vector3(11, 20, 0), c1.Find("2").localScale);
    }

    // Glyph positions for directions 1-3 and a single glyph; ShowPlane's icon row.
    [Fact]
    public void GlyphPositionsAndPlaneIcons()
    {
        World.Reset();
        GameObject row = new GameObject("Row");
        // Each case is {direction, count, x for each index}, and for the arguments 2 and 10 the
        // step is 20. Direction 1 runs right from 0 and direction 3 ends at 0. Direction 2 starts
        // at -(count/2)*20 with integer halving, so count 4 starts at -40 and count 3 at -20.
        int[][] cases = { new[] { 1, 3, 0, 20, 40 }, new[] { 0, 1, 0 }, new[] { 2, 4, -40, -20, 0, 20 }, new[] { 2, 3, -20, 0, 20 }, new[] { 3, 3, -40, -20, 0 } };
        foreach (int[] c in cases)
        {
            for (int i = 0; i < c[1]; i++)
            {
                TPImageReplaceWord.GetImgPosition(row, i, c[1], 0, c[0], 2f, 10f);
                Assert.Equal(new Vector3(c[2 + i], 0, -10), row.transform.localPosition);
            }
        }
        new GameObject("old").transform.parent = row.transform;
        // ShowPlane replaces the row's children with one comm0029 icon per count, spaced 70 apart
        // leftward; a count of 0 leaves none.
        TPImageReplaceWord.ShowPlane(row, 3, 102);
        Engine.Step();
        Assert.Equal(3, row.transform.childCount);
        for (int i = 0; i < 3; i++)
        {
            Transform icon = row.transform.GetChild(i);
            Assert.Equal("comm0029", icon.name);
            Assert.Equal("comm0029", icon.GetComponent<UISprite>().spriteName);
            Assert.Equal(new Vector3(-70 * i, 0, 0), icon.localPosition);
        }
        TPImageReplaceWord.ShowPlane(row, 0, 101);
        Engine.Step();
        Assert.Equal(0, row.transform.childCount);
    }

    // TPAnimation plays by type on itself and its children, queues legacy clips, spawns effects, flashes.
    [Fact]
    public void AnimationTypesQueueEffectAndFlash()
    {
        World.Reset();
        GameObject boss = new GameObject("Boss");
        TPAnimation anim = boss.AddComponent<TPAnimation>();
        anim.m_tkSpriteAnimator = boss.AddComponent<tk2dSpriteAnimator>();
        anim.m_Idle = "idle";
        anim.m_Attack = "fire";
        GameObject wing = new GameObject("Wing");
        wing.transform.parent = boss.transform;
        TPAnimation wingAnim = wing.AddComponent<TPAnimation>();
        wingAnim.m_tkSpriteAnimator = wing.AddComponent<tk2dSpriteAnimator>();
        wingAnim.m_Attack = "flap";
        wingAnim.m_childObj = new List<GameObject>();
        anim.m_childObj = new List<GameObject> { wing };
        // Attack plays on the boss and on each object in m_childObj. The wing has no idle name and
        // keeps playing flap after Idle.
        anim.PlayAnimation(E_AnimationType.Attack);
        Assert.Equal("fire", anim.m_tkSpriteAnimator.CurrentClip.name);
        Assert.Equal("flap", wingAnim.m_tkSpriteAnimator.CurrentClip.name);
        anim.PlayAnimation(E_AnimationType.Idle);
        Assert.Equal("idle", anim.m_tkSpriteAnimator.CurrentClip.name);
        Assert.Equal("flap", wingAnim.m_tkSpriteAnimator.CurrentClip.name);

        anim.m_IdleClip = new AnimationClip { name = "hover" };
        anim.m_AttackClip = new AnimationClip { name = "shoot" };
        wingAnim.m_AttackClip = new AnimationClip { name = "spread" };
        // The first legacy call adds an Animation component. Attack, asked while hover plays once,
        // is queued in m_animOrder rather than played, and Death, which has no clip, adds nothing.
        // The wing, with nothing playing, starts spread at once. After StopAnimation, a new Attack
        // request plays shoot with PingPong.
        anim.PlayAnimationClip(E_AnimationType.Idle, E_WrapMode.Once);
        Animation legacy = boss.GetComponent<Animation>();
        anim.PlayAnimationClip(E_AnimationType.Attack, E_WrapMode.Once);
        anim.PlayAnimationClip(E_AnimationType.Death, E_WrapMode.Once);
        Assert.True(legacy.IsPlaying("hover"));
        Assert.Same(anim.m_AttackClip, Assert.Single(anim.m_animOrder));
        Assert.True(wing.GetComponent<Animation>().IsPlaying("spread"));
        anim.StopAnimation(E_AnimationType.Idle);
        anim.PlayAnimationClip(E_AnimationType.Attack, E_WrapMode.PingPong);
        Assert.True(legacy.IsPlaying("shoot"));
        Assert.Equal(WrapMode.PingPong, legacy.wrapMode);

        boss.transform.position = new Vector3(1, 1, 0);
        GameObject gun = new GameObject("Gun");
        gun.transform.parent = boss.transform;
        gun.transform.localPosition = new Vector3(5, 6, 0);
        anim.m_AttackEffect = new GameObject("Spark");
        anim.m_AttackEffect.transform.localScale = new Vector3(3, 3, 3);
        anim.m_AttackPos = gun;
        // The effect is created under m_AttackPos and keeps the prefab's name, so Find("Spark")
        // locates it. Its position is reset to zero and its scale to one, despite the prefab's
        // scale of 3.
        anim.PlayEffect(E_AnimationType.Attack);
        Transform spark = gun.transform.Find("Spark");
        Assert.Equal(Vector3.zero, spark.localPosition);
        Assert.Equal(Vector3.one, spark.localScale);

        tk2dSprite sprite = boss.AddComponent<tk2dSprite>();
        anim.m_scaleOfBlood = 0.4f;
        anim.m_colorIntervalTime = 0.2f;
        anim.m_flashTime = 1f;
        // A Count flash tints green and blue to 1 - m_scaleOfBlood, here 0.6, and returns to white
        // within 0.25 s.
        anim.PlayFlash(E_HurtFlashType.Count);
        Assert.True(new Color(1, 0.6f, 0.6f, 1) == sprite.color);
        Engine.Run(0.25f);
        Assert.True(Color.white == sprite.color);
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The Itween flash is started under de-DE, whose decimal separator is a comma, and then
        // the culture is restored. The 45 frames that follow must show two separate tints and end
        // on white.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        anim.PlayFlash(E_HurtFlashType.Itween);
        CultureInfo.CurrentCulture = culture;
        int flashes = 0;
        bool tinted = false;
        for (int i = 0; i < 45; i++)
        {
            Engine.Step();
            flashes += sprite.color != Color.white && !tinted ? 1 : 0;
            tinted = sprite.color != Color.white;
        }
        Assert.Equal(2, flashes);
        Assert.False(tinted);
    }

    // TPEffect once is destroyed when its clip completes; ping-pong and loop are kept.
    [Fact]
    public void EffectOnceDestroyedOthersKept()
    {
        World.Reset();
        TPEffect[] fx = new TPEffect[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject go = new GameObject("fx" + i);
            go.AddComponent<tk2dSprite>();
            go.AddComponent<tk2dSpriteAnimator>();
            fx[i] = go.AddComponent<TPEffect>();
            fx[i].m_effectPlayType = i;
        }
        Engine.Run(0.2f);
        // Destroyed components compare equal to null through Unity's overloaded ==, so these
        // checks see destruction. The once effect survives 0.2 s and is gone after its clip
        // completes within the next 2 s.
        Assert.True(fx[0] != null);
        Assert.Equal(tk2dSpriteAnimationClip.WrapMode.PingPong, fx[1].m_tk2dSpriteAnimator.CurrentClip.wrapMode);
        Assert.Equal(tk2dSpriteAnimationClip.WrapMode.Loop, fx[2].m_tk2dSpriteAnimator.CurrentClip.wrapMode);
        Engine.Run(2f);
        Assert.True(fx[0] == null);
        Assert.True(fx[1] != null && fx[2] != null);
    }

    // NumScaleChangeManager scales out and back, ScrollUV scrolls with time, TPRound turns each frame.
    [Fact]
    public void ScaleScrollAndRound()
    {
        World.Reset();
        GameObject num = new GameObject("Num");
        TweenScale tween = num.AddComponent<TweenScale>();
        tween.enabled = false;
        tween.duration = 0.5f;
        tween.to = new Vector3(2, 2, 2);
        NumScaleChangeManager scaler = num.AddComponent<NumScaleChangeManager>();
        scaler.OnChangeScaleForNum();
        // Halfway through the 0.5 s tween, the scale is near 1.5. At 0.25 s into the return leg it
        // is near 1.5 again, with from and to swapped. After another 0.3 s it rests at one and the
        // tween is disabled.
        Engine.Run(0.25f);
        Assert.InRange(num.transform.localScale.x, 1.4f, 1.6f);
        Engine.Run(0.5f);
        Assert.InRange(num.transform.localScale.x, 1.4f, 1.6f);
        Assert.Equal(new Vector3(2, 2, 2), tween.from);
        Assert.Equal(Vector3.one, tween.to);
        Engine.Run(0.3f);
        Assert.Equal(Vector3.one, num.transform.localScale);
        Assert.False(tween.enabled);
        scaler.OnChangeScaleForNum();
        Assert.Equal(Vector3.one, tween.from);
        Assert.True(tween.enabled);
        Assert.Equal("OnCallWhenScaleFinished", tween.callWhenFinished);

        ScrollUV scroll = new GameObject("Sea").AddComponent<ScrollUV>();
        scroll.gameObject.AddComponent<Renderer>();
        TPRound round = new GameObject("Round").AddComponent<TPRound>();
        Engine.Run(1f);
        // After one second the offset is 5 and 0.5, so it moves 5 and 0.5 per second, and after
        // Reset a single frame gives 5/30. The rotation's quaternion z is the sine of half the
        // angle, and 30 frames of 0.035 give sin(0.525).
        Assert.Equal(5f, scroll.renderer.material.mainTextureOffset.x, 3);
        Assert.Equal(0.5f, scroll.renderer.material.mainTextureOffset.y, 3);
        Assert.Equal(Math.Sin(30 * 0.035 / 2), round.transform.localRotation.z, 3);
        scroll.Reset();
        Engine.Step();
        Assert.Equal(5f / 30, scroll.renderer.material.mainTextureOffset.x, 3);
    }
}
