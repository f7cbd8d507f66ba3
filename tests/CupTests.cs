// The run and the cup: steering, stages passed or failed, the revive, the win.
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

public class CupTests
{
    /// <summary>
    /// Polls in 0.25 s host steps until the condition holds or the time runs out, which is at most
    /// 240 steps at the default. It never fails by itself, so the assert after it reports a
    /// timeout.
    /// </summary>
    static void WaitFor(System.Func<bool> done, float seconds = 60)
    {
        for (float t = 0; t < seconds && !done(); t += 0.25f) Host.Wait(0.25f);
    }

    [Fact]
    public void LevelPlayedThroughIsWonAndTheNextLevelSaved()
    {
        // Both starts share this save folder, so the second start reads what the won run wrote.
        string dir = Play.Dir();
        Play.Start(dir);
        string screen = Play.WinLevel();
        // The level index has already moved from 0 to 1, while the end panel names the finished
        // level as 1. stageNow 2 means both stages of the first level were passed.
        Assert.Equal(1, scr_Perm.i_level);
        Assert.Equal(2, scr_Game.stageNow);
        Assert.Equal(18, scr_Game.i_score);
        Assert.Contains("EndLevel: 关卡 1", screen);
        Assert.Contains("txt_endScore: 分数 18", screen);
        Assert.True(scr_Player.done);
        Assert.Empty(Debug.exceptions);
        Play.Start(dir);
        Assert.Equal(1, scr_Perm.i_level);
    }

    [Fact]
    public void PerfectStageGrowsTheScoopAndShowsSuperPerfect()
    {
        Play.Start();
        Host.Do("tap 360");
        // A straight run makes the first stage perfect, and that sets the scoop scale to 2.1.
        WaitFor(() => scr_Game.stageNow == 1);
        Assert.True(scr_Player.perfect);
        Assert.Equal(2.1f, scr_Player.fl_scale, 3);
        Assert.Same(scr_Player.mat_perfectS, scr_Player.mr.sharedMaterial);
        Assert.True(scr_Material.bl_staranim);
        Assert.Equal("超级完美", scr_Game.obj_perfectTextS.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Contains("perfect", AudioSource.played);
        // The size step ends and the run goes on, bounded by the wider bridge of stage 1.
        WaitFor(() => !scr_Player.bl_sizeUp);
        Assert.True(scr_Player.bl_move);
        // Worked: half of 30 × 1.125 is 16.875, and half of 4 × 2.1 is 4.2, which leaves a limit
        // of 12.675. The bound shrinks as the scoop grows.
        Assert.Equal(30 * 1.125f / 2 - 4 * 2.1f / 2, scr_Player.rand, 3);
    }

    [Fact]
    public void SteeringStopsAtTheBridgeEdge()
    {
        Play.Start();
        Host.Do("tap 360");
        Host.Do("drag 360 720 0.5");
        // The drag pushes past the edge, yet the limit stays 15 − 3.6 = 11.4. x stays at or under
        // that limit, with 0.01 of slack for float error.
        Assert.Equal(15 - 3.6f, scr_Player.rand, 3);
        Assert.InRange(scr_Player.tr.position.x, 10.5f, 15 - 3.6f + 0.01f);
    }

    static void FailFirstStage()
    {
        Host.Do("tap 360");
        Host.Do("drag 360 300 0.2");
        // The drag during the first stage misses enough balls to fail it. The wait accepts either
        // panel, so callers can check which one the failure opened.
        WaitFor(() => scr_Game.obj_failS.activeSelf || scr_Game.instance.obj_Revive.activeSelf);
    }

    [Fact]
    public void TooFewBallsOffersTheReviveWhichContinuesTheStage()
    {
        Play.Start();
        FailFirstStage();
        Assert.True(scr_Game.instance.obj_Revive.activeSelf);
        Assert.Equal(0, scr_Game.stageNow);
        // Until the revive is taken the stage is not counted. Pressing it plays a rewarded video
        // and moves stageNow to 1 without a perfect.
        string screen = Host.Do("press but_revive");
        Assert.Contains("rewarded video", screen);
        Assert.Equal(1, scr_Game.stageNow);
        Assert.False(scr_Player.perfect);
        WaitFor(() => scr_Player.bl_move);
        Assert.True(scr_Player.bl_move);
    }

    [Fact]
    public void UntakenReviveClosesIntoTheFailPanelAfterFourSeconds()
    {
        Play.Start();
        FailFirstStage();
        Host.Wait(3.5f);
        Assert.True(scr_Game.instance.obj_Revive.activeSelf);
        // At 3.5 s the panel is still up and its fill has reached 1. One more second closes it
        // into the fail panel.
        Assert.True(scr_Game.instance.img_fillRevive.fillAmount >= 1);
        Host.Wait(1);
        Assert.False(scr_Game.instance.obj_Revive.activeSelf);
        Assert.True(scr_Game.obj_failS.activeSelf);
        string screen = Host.Do("wait 3");
        Assert.Contains("but_Restart", screen);
        Host.Do("press but_Restart");
        Assert.Equal(0, scr_Perm.i_level);
        Assert.False(scr_Game.obj_failS.activeSelf);
    }

    [Fact]
    public void WithoutVideosAFailGoesStraightToTheFailPanel()
    {
        Play.Start();
        AdsRecord.VideosUnavailable = true;
        try
        {
            FailFirstStage();
            Assert.True(scr_Game.obj_failS.activeSelf);
            Assert.False(scr_Game.instance.obj_Revive.activeSelf);
        }
        finally { AdsRecord.VideosUnavailable = false; }
    }

    [Fact]
    public void BonusLinePassesWithAnyCountOfCrystals()
    {
        string dir = Play.Dir();
        Play.Start(dir);
        scr_Perm.i_level = 4;
        scr_Perm.Save();
        // Saving index 4 and restarting loads the fifth level, where scr_cup[3] has its bonus line
        // set.
        Play.Start(dir);
        Assert.True(scr_Game.scr_cup[3].bl_bonusLine);
        Host.Do("tap 360");
        WaitFor(() => scr_Game.stageNow == 3);
        WaitFor(() => scr_Player.bl_move);
        Host.Do("wait 2.5");
        Assert.Contains("crystal", AudioSource.played);
        // This steering catches few crystals, yet the stage still passes and the level is won.
        Host.Do("drag 360 700 0.2");
        WaitFor(() => scr_Game.won);
        Assert.Equal(5, scr_Perm.i_level);
        Assert.True(scr_Game.obj_bonusTextS.activeSelf);
    }
}
