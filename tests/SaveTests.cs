/*
 * Sets the level, gems, owned and worn skins, and vibration, then saves and restarts on the same
 * folder. It checks that each value comes back, with five stages for level index 7 and no
 * exceptions.
 */
using System.Collections.Generic;
using Xunit;

public class SaveTests
{
    [Fact]
    public void ProgressSavedIsLoadedOnTheNextStart()
    {
        string dir = Play.Dir();
        Play.Start(dir);
        scr_Perm.i_level = 7;
        scr_Perm.i_gems = 1234;
        scr_Shop.skins = new List<int> { 0, 4 };
        scr_Shop.i_selectedSkin = 4;
        scr_Perm.bl_setVibrate = false;
        scr_Perm.Save();

        Play.Start(dir);
        Assert.Equal(7, scr_Perm.i_level);
        Assert.Equal(1234, scr_Perm.i_gems);
        Assert.Equal(new List<int> { 0, 4 }, scr_Shop.skins);
        Assert.Equal(4, scr_Shop.i_selectedSkin);
        Assert.False(scr_Perm.bl_setVibrate);
        Assert.Equal(5, scr_Perm.i_stages);
        Assert.Empty(UnityEngine.Debug.exceptions);
    }
}
