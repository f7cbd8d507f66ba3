// Scene 0 around the run, played through the host's commands.
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

public class GameSceneTests
{
    [Fact]
    public void FirstLaunchShowsTheLogoThenTheLevelBarOnLaterOnes()
    {
        string dir = Play.Dir();
        // A fresh folder makes this the first launch. The logo shows, the level bar stays hidden,
        // and accept is already set with no privacy panel.
        Play.Start(dir);
        Assert.True(Play.Find("Logo").activeSelf);
        Assert.False(Play.Find("obj_gridLevel").activeSelf);
        Assert.True(scr_Perm.accept);
        Assert.False(Play.Find("PrivacyPanel").activeSelf);
        // The second start on the same folder skips the logo and shows the level bar at the first
        // level.
        string screen = Play.Start(dir);
        Assert.Contains("txt_level: 第 1 关", screen);
        Assert.True(scr_Perm.accept);
        Assert.Contains("互推更多游戏图标", Host.Do("key Escape"));
        Assert.True(PlayerPrefs.HasKey("DIYICI"));
    }

    [Fact]
    public void TapStartsTheRunWithItsAds()
    {
        Play.Start();
        // One tap starts the run: the start prompt and the settings button leave the screen, the
        // score reads 0, and a banner and an interstitial are recorded.
        string screen = Host.Do("tap 360");
        Assert.DoesNotContain("TapToStart", screen);
        Assert.DoesNotContain("but_Settings", screen);
        Assert.Contains("txt_score: 分数 0", screen);
        Assert.Contains("ads: banner, Interstitial", screen);
        Assert.True(scr_Player.bl_move);
        Host.Do("wait 1");
        Assert.True(scr_Player.tr.position.z > 5);
        // The camera trails the player by between 24.9 and 26.1 units on z.
        Assert.InRange(Camera.main.transform.position.z - scr_Player.tr.position.z, -26.1f, -24.9f);
        float z = scr_Player.tr.position.z;
        Host.Do("key S 0.5");
        Assert.True(scr_Player.tr.position.z - z > 50);
    }

    [Fact]
    public void ThirdLevelOffersAFreeSkinOnTheFirstTap()
    {
        Saved.Level(2);
        // On the third level (index 2) the first tap opens the free-skin offer instead of
        // starting. Further taps do not start the run while the offer is open.
        string screen = Host.Do("tap 360");
        Assert.Contains("but_FreeUse", screen);
        Assert.False(scr_Game.bl_start);
        Host.Do("tap 360");
        Assert.False(scr_Game.bl_start);
        // Taking the offer plays a rewarded video, grants skin 11, wears it and closes the offer.
        // After that a tap starts the run.
        screen = Host.Do("press but_FreeUse");
        Assert.Contains("rewarded video", screen);
        Assert.Contains(11, scr_Shop.skins);
        Assert.Equal(11, scr_Shop.i_selectedSkin);
        Assert.DoesNotContain("but_FreeUse", screen);
        Host.Do("tap 360");
        Assert.True(scr_Game.bl_start);
    }

    [Fact]
    public void ClaimTimesFivePaysFiveRewardsThenTheNextLevelStartsFaster()
    {
        Play.Start();
        string screen = Play.WinLevel();
        // The reward is read before claiming, so the panel text and the payout are checked against
        // the same number.
        int reward = scr_Game.i_getCrystal;
        Assert.Contains("txt_endCrystal: " + reward, screen);
        Assert.DoesNotContain("but_NoThanks", screen);
        Assert.Contains("but_NoThanks", Host.Do("wait 1.5"));
        Host.Do("press but_x5");
        // Times five pays 5 × reward at once, for example 90 gems for a reward of 18. Waiting for
        // the next level adds nothing more.
        Assert.Equal(5 * reward, scr_Perm.i_gems);
        screen = Host.Do("wait 5");
        Assert.Contains("txt_level: 第 2 关", screen);
        Assert.Contains("coin", screen);
        Assert.Equal(5 * reward, scr_Perm.i_gems);
        Assert.Equal(51, scr_Player.playerSpeed);
        Play.WinLevel();
        Assert.True(scr_Game.obj_winS.activeSelf);
    }

    [Fact]
    public void BonusLevelPaysTheRewardThatItsWinPanelShows()
    {
        // Index 4 is the fifth level. Its win panel shows a reward between 150 and 199, and a
        // plain claim pays exactly the shown amount.
        Saved.Level(4);
        Play.WinLevel();
        int shown = int.Parse(scr_Game.instance.txt_endCrystal.text);
        Assert.InRange(shown, 150, 199);
        Play.ClaimPlainly();
        Assert.Equal(shown, scr_Perm.i_gems);
    }

    [Fact]
    public void KeyLevelsAddAKeyBeforeTheWinPanel()
    {
        Saved.Level(2);
        Host.Do("tap 360");
        Host.Do("press but_NoThanksFree");
        Host.Do("tap 360");
        for (int i = 0; i < 120 && !scr_Game.won; i++) Host.Wait(0.25f);
        Assert.Equal(3, scr_Perm.i_level);
        Assert.True(Play.Find("KeyBar").activeSelf);
        // The key comes before the win panel. At 2.5 s the panel is still hidden; by 5.5 s the key
        // count of 1 is saved, the panel is up and the key bar is gone.
        Host.Wait(2.5f);
        Assert.False(scr_Game.obj_winS.activeSelf);
        Host.Wait(3);
        Assert.Equal(1, PlayerPrefs.GetInt("keyCounts"));
        Assert.Equal(1, scr_Game.keyCounts);
        Assert.True(scr_Game.obj_winS.activeSelf);
        Assert.False(Play.Find("KeyBar").activeSelf);
    }

    [Fact]
    public void ThreeKeysOpenTheChestRoom()
    {
        string dir = Play.Dir();
        Saved.Level(2, 0, dir);
        // Two keys saved beforehand, plus the one this key level adds, make three.
        PlayerPrefs.SetInt("keyCounts", 2);
        Play.Start(dir);
        Host.Do("tap 360");
        Host.Do("press but_NoThanksFree");
        Play.WinLevel();
        // Three keys open the chest room after the plain claim, and the saved key count drops back
        // to 0.
        Assert.Contains("Chest9", Play.ClaimPlainly());
        Assert.Equal(0, PlayerPrefs.GetInt("keyCounts"));
        int gems = scr_Perm.i_gems;
        for (int i = 1; i <= 3; i++) Host.Do("press Chest" + i);
        // Three presses spend the three keys on chests 1 to 3, which pay 150 to 300 gems together.
        Assert.InRange(scr_Perm.i_gems - gems, 150, 300);
        Assert.Contains("but_ExtraKeys", Host.Screen());
        // With no keys left, a press on Chest4 leaves it shut.
        Host.Do("press Chest4");
        Host.Do("press Chest1");
        Assert.False(Play.Find("Chest4").GetComponent<Chest>().isOpen);
        Host.Do("press but_ExtraKeys");
        Assert.Equal(3, Play.Find("chestPanel").GetComponent<MyChestPanel>().keyCount);
        for (int i = 4; i <= 6; i++) Host.Do("press Chest" + i);
        Host.Wait(2.5f);
        Assert.Contains("Giggle", Play.Find("Chest9").GetComponent<Animator>().triggers);
        Host.Do("press but_ExtraKeys");
        Host.Do("press Chest7");
        Host.Do("press Chest8");
        // The big-reward skin is granted only when Chest9 is opened, and its id lies between 12
        // and 17.
        Assert.DoesNotContain(MyChestPanel.bigRewSkinID, scr_Shop.skins);
        Host.Do("press Chest9");
        Assert.Contains(MyChestPanel.bigRewSkinID, scr_Shop.skins);
        Assert.InRange(MyChestPanel.bigRewSkinID, 12, 17);
        Assert.Contains("bigReward: NEW SKIN", Host.Screen());
        Host.Do("press but_NoThanksChest");
        Assert.Contains("txt_level: 第 4 关", Host.Screen());
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void SecondLevelUnlocksANewBallModel()
    {
        Saved.Level(1);
        // Winning the second level (index 1) and claiming plainly unlocks a ball model, giving
        // modelIndex 4 and four current models. Confirming moves on to the third level.
        Play.WinLevel();
        string screen = Play.ClaimPlainly();
        Assert.Contains("modelNameText", screen);
        Assert.Equal(4, PlayerPrefs.GetInt("modelIndex"));
        Assert.Equal(4, scr_Game.instance.currentModels.Count);
        screen = Host.Do("press but_UnlockOk");
        Assert.Contains("txt_level: 第 3 关", screen);
    }

    [Fact]
    public void BonusGemsPayFiveRewardsOnEveryThirdLevel()
    {
        string dir = Play.Dir();
        // On the third level with 10 gems the bonus offer shows. Taking it pays five times the
        // shown reward, for example 10 + 5 × 20 = 110, and the level does not advance.
        string screen = Saved.Level(2, 10, dir);
        Assert.Contains("but_GetGems", screen);
        int reward = int.Parse(scr_Game.instance.txt_endCrystal.text);
        Host.Do("press but_GetGems");
        Assert.Equal(10 + 5 * reward, scr_Perm.i_gems);
        Host.Wait(1);
        Assert.Equal(2, scr_Perm.i_level);
        AdsRecord.VideosUnavailable = true;
        try
        {
            // Host.Start is called directly because Play.Start would set VideosUnavailable back to
            // false. With no videos, the offer is not shown.
            Host.Start(dir);
            Assert.DoesNotContain("but_GetGems", Host.Screen());
        }
        finally { AdsRecord.VideosUnavailable = false; }
    }

    [Fact]
    public void SettingsToggleVibrationAndMusicAndAreSaved()
    {
        string dir = Play.Dir();
        Play.Start(dir);
        // Each toggle flips its flag and sprite, and muting also disables the camera's
        // AudioSource. The restart shows that the vibration choice was saved.
        Host.Do("press but_Vib");
        Assert.False(scr_Perm.bl_setVibrate);
        Assert.Equal("vib off", scr_Game.instance.img_Vib.sprite.name);
        Host.Do("press but_Music");
        Assert.False(scr_Perm.bl_setMusic);
        Assert.False(Camera.main.GetComponent<AudioSource>().enabled);
        Assert.Equal("music off", scr_Game.instance.img_Muc.sprite.name);
        Play.Start(dir);
        Assert.False(scr_Perm.bl_setVibrate);
        Assert.Equal("vib off", scr_Game.instance.img_Vib.sprite.name);
    }

    [Fact]
    public void SettingsButtonOpensAndClosesItsMenu()
    {
        Play.Start();
        var vib = Play.Find("but_VibSlide").transform;
        Host.Wait(1);
        // The vibration slide rests at y 150 while the menu is closed and reaches 0 within a
        // second of opening. The second press returns it, and the first press also records a
        // banner.
        Assert.Equal(150, vib.localPosition.y, 1);
        Assert.Contains("Banner", Host.Do("press but_Settings"));
        Host.Wait(1);
        Assert.Equal(0, vib.localPosition.y, 1);
        Assert.Equal(Vector3.one, Play.Find("but_Settings").transform.localScale);
        Host.Do("press but_Settings");
        Host.Wait(1);
        Assert.Equal(150, vib.localPosition.y, 1);
    }

    [Fact]
    public void MapButtonOpensTheMapWithAnInterstitial()
    {
        // From the second level the map button loads scene 1 and shows an interstitial.
        Saved.Level(1);
        string screen = Host.Do("press but_Map");
        Assert.Contains("== scene 1 \"Map\"", screen);
        Assert.Contains("ads: Interstitial", screen);
    }

    [Fact]
    public void KeyASkipsTheLevel()
    {
        string dir = Play.Dir();
        Play.Start(dir);
        // Key A jumps straight to the second level, and the restart shows that index 1 was saved.
        Assert.Contains("txt_level: 第 2 关", Host.Do("key A"));
        Play.Start(dir);
        Assert.Equal(1, scr_Perm.i_level);
    }
}
