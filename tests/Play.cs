// Helpers for the tests: a fresh start of the host on its own save folder.
using System;
using System.IO;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static string Dir() => Directory.CreateTempSubdirectory("game-test").FullName;

    public static string Start(string dir = null, int seed = 1)
    {
        AdsRecord.VideosUnavailable = false;
        Debug.exceptions.Clear();
        Host.Start(dir ?? Dir(), seed);
        return Host.Screen();
    }

    public static GameObject Find(string name) => EngineRuntime.AllObjects().First(g => g.name == name);

    // Plays the running level from the tap to the win panel, holding the scoop straight.
    public static string WinLevel()
    {
        Host.Do("tap 360");
        for (int i = 0; i < 120 && !scr_Game.obj_winS.activeSelf; i++) Host.Wait(0.5f);
        return Host.Do("wait 3");
    }

    // "No thanks" on the win panel once it shows, then the coins and what comes after them.
    public static string ClaimPlainly()
    {
        Host.Wait(1.5f);
        Host.Do("press but_NoThanks");
        return Host.Do("wait 4");
    }
}

static class Saved
{
    // A fresh start on a save that holds this level (and these gems).
    public static string Level(int level, int gems = 0, string dir = null)
    {
        dir ??= Play.Dir();
        Play.Start(dir);
        scr_Perm.i_level = level;
        scr_Perm.i_gems = gems;
        scr_Perm.Save();
        return Play.Start(dir);
    }
}
