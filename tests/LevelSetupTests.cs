// Level set-up: stages, scenery and collectables by level, the level bar.
using System.Linq;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelSetupTests
{
    /// <summary>
    /// Finds instances by the "(Clone)" suffix that Unity gives objects made with Instantiate,
    /// searching every object in the runtime.
    /// </summary>
    static GameObject[] Clones(string name) => EngineRuntime.AllObjects().Where(g => g.name == name + "(Clone)").ToArray();

    [Fact]
    public void FirstLevelHasTwoPlainStagesOfBallsAndNoEnemies()
    {
        string screen = Saved.Level(0);
        // Level index 0 builds two stages, one end piece and one level dot per stage, with no
        // houses.
        Assert.Equal(2, Clones("Stage").Length);
        Assert.Single(Clones("End"));
        Assert.Empty(Clones("Haus"));
        Assert.Equal(2, Clones("LevelDot").Length);
        var balls = Clones("Balls1").Single().transform.Cast<Transform>().ToArray();
        Assert.All(balls.Where(b => b.name.StartsWith("Cube")), b => Assert.Equal("Ball", b.tag));
        // In the first stage the Cube children are tagged Ball and every Enemy child is switched
        // off.
        Assert.All(balls.Where(b => b.name.StartsWith("Enemy")), b => Assert.False(b.gameObject.activeSelf));
        Assert.Contains(balls.First().GetComponent<MeshFilter>().mesh.name, new[] { "ball0", "ball1", "ball2" });
        Assert.Equal(scr_Perm.c_water, scr_Game.instance.mat_water.color);
        Assert.Equal("t_normal", scr_Game.perm.mat_objects.GetTexture("_MainTex").name);
    }

    [Fact]
    public void FifthLevelOfTheHouseBandHasCrystalsEnemiesAndAMarkedRewardStage()
    {
        string screen = Saved.Level(34);
        Assert.Contains("txt_level: 第 35 关", screen);
        // Index 34 sits in the house band: five stages, each with a house, and the house ending.
        Assert.Equal(5, scr_Perm.i_stages);
        Assert.Equal(5, Clones("Stage").Length);
        Assert.Equal(5, Clones("Haus").Length);
        Assert.Single(Clones("EndHouse"));
        var bonus = Clones("Balls5").Single().transform.Cast<Transform>().ToArray();
        // The last stage is the reward stage: its balls are crystals, its enemies are active, and
        // its ground uses the bonus-line material.
        Assert.All(bonus.Where(b => b.tag == "Ball"), b => Assert.Equal("crystal", b.GetComponent<MeshFilter>().mesh.name));
        Assert.All(bonus.Where(b => b.tag == "Enemy"), b => Assert.True(b.gameObject.activeSelf));
        Assert.Contains(Clones("Balls1").Single().transform.Cast<Transform>(), b => b.tag == "Enemy" && b.gameObject.activeSelf);
        Assert.Equal("mat_bonusLineGround", Clones("Stage")[4].transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.name);
        // The level dots are checked after 0.3 s. The last dot carries the reward sprite, and the
        // water takes hue 225°.
        Host.Wait(0.3f);
        var dots = Clones("LevelDot");
        Assert.Equal("dot reward", dots.Last().GetComponent<Image>().sprite.name);
        Assert.Equal(Color.HSVToRGB(225f / 360f, 1, 1), scr_Game.instance.mat_water.color);
    }
}
