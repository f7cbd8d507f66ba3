// The components that do one thing each, on GameObjects of their own.
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test and clears static
    /// state that would otherwise carry over: the runtime's objects, logged exceptions, the
    /// AudioSource.played record and the shown-ads record. The fixed random seed makes randomised
    /// components repeat. Static flags on scripts, such as scr_Material.bl_staranim, are not reset
    /// here, so tests that change them set them back themselves.
    /// </summary>
    public ComponentTests()
    {
        EngineRuntime.Reset();
        Debug.exceptions.Clear();
        AudioSource.played.Clear();
        AdsRecord.Shown.Clear();
        UnityEngine.Random.InitState(7);
    }

    static GameObject Obj(string name, params Type[] components) => new GameObject(name, components);
    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var g = Obj(name, components);
        // Passing false keeps the child's local values, so a fresh child sits at the parent's
        // origin and takes on the parent's rotation and scale; with true it would keep its world
        // pose instead.
        g.transform.SetParent(parent.transform, false);
        return g;
    }
    /// <summary>
    /// Returns the same collider so a test can add it, size it and make it a trigger in one
    /// expression.
    /// </summary>
    static T Box<T>(T c, Vector3 size, bool trigger) where T : BoxCollider { c.size = size; c.isTrigger = trigger; return c; }
    /// <summary>
    /// The clips are named so that AudioSource.played holds readable names. One frame runs before
    /// returning, so the component has been through a frame before a test calls it.
    /// </summary>
    static scr_Sounds Sounds()
    {
        var s = Obj("Sounds", typeof(AudioSource)).AddComponent<scr_Sounds>();
        s.ac_Boom_ = new AudioClip { name = "boom" }; s.ac_but_ = new AudioClip { name = "button" };
        s.ac_unlock_ = new AudioClip { name = "buy" }; s.ac_coin_ = new AudioClip { name = "coin" };
        EngineRuntime.Frame();
        return s;
    }
    /// <summary>
    /// Tests put the balls that should react on layer 11 and the balls that should stay put on
    /// layer 0.
    /// </summary>
    static GameObject Ball(Vector3 at, int layer)
    {
        var b = Obj("Cube (1)", typeof(Rigidbody), typeof(BoxCollider));
        b.transform.position = at;
        b.layer = layer;
        return b;
    }

    /// <summary>
    /// The bomb swings along x before anyone touches it. The 240 frames give it time to reach both
    /// ends, and the test expects each end to lie between 2 and 2.5 units from the start.
    /// </summary>
    [Fact]
    public void BombSwingsAndExplodesOnThePlayerPushingBallsAway()
    {
        Sounds();
        var bomb = Obj("BOOM", typeof(MeshRenderer));
        Box(bomb.AddComponent<BoxCollider>(), new Vector3(2, 2, 2), true);
        for (int i = 0; i < 7; i++) Child(bomb, "Part" + i, typeof(MeshRenderer));
        var boom = bomb.AddComponent<scr_BOOM>();
        boom.ps = Child(bomb, "fx", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        boom.obj_fire = Child(bomb, "fire");
        var ball = Ball(new Vector3(30, 0, 0), 11);
        var still = Ball(new Vector3(-30, 0, 0), 0);
        float min = 0, max = 0;
        for (int i = 0; i < 240; i++)
        {
            EngineRuntime.Frame();
            min = Math.Min(min, bomb.transform.localPosition.x);
            max = Math.Max(max, bomb.transform.localPosition.x);
        }
        Assert.InRange(min, -2.5f, -2f);
        Assert.InRange(max, 2f, 2.5f);
        // Part6 is the seventh child, and its renderer is expected to be off even before the
        // explosion.
        Assert.False(bomb.transform.GetChild(6).GetComponent<MeshRenderer>().enabled);

        var player = Obj("Player", typeof(Rigidbody), typeof(BoxCollider));
        player.tag = "Player";
        // Putting the player at the bomb's current position places it inside the bomb's 2-unit
        // trigger box.
        player.transform.position = bomb.transform.position;
        EngineRuntime.Run(0.1f);
        Assert.Contains("boom", AudioSource.played);
        Assert.True(boom.ps.isPlaying);
        Assert.False(boom.obj_fire.activeSelf);
        Assert.False(bomb.GetComponent<BoxCollider>().enabled);
        // GetComponentsInChildren includes the bomb's own renderer, so the whole bomb must be
        // hidden.
        Assert.All(bomb.GetComponentsInChildren<MeshRenderer>(), r => Assert.False(r.enabled));
        // Only the layer-11 ball at x = 30 is pushed, and it is pushed away from the bomb; the
        // layer-0 ball keeps zero velocity.
        Assert.True(ball.GetComponent<Rigidbody>().velocity.x > 0);
        Assert.Equal(Vector3.zero, still.GetComponent<Rigidbody>().velocity);
    }

    /// <summary>
    /// The tagged ball at (3, 1, 3) lies inside the 8 by 4 by 8 trigger. It is expected to move at
    /// speed 15 toward the centre in the horizontal plane, so x and z turn negative and y stays 0.
    /// The untagged ball, also inside the trigger, is left alone.
    /// </summary>
    [Fact]
    public void VacuumPullsBallsTowardItsCentre()
    {
        var vac = Obj("Staubsauger", typeof(scr_Staubsauger));
        Box(vac.AddComponent<BoxCollider>(), new Vector3(8, 4, 8), true);
        var ball = Ball(new Vector3(3, 1, 3), 11);
        ball.tag = "Ball";
        var enemy = Ball(new Vector3(-2, 1, 0), 11);
        EngineRuntime.Run(0.05f);
        var v = ball.GetComponent<Rigidbody>().velocity;
        Assert.Equal(15, v.magnitude, 3);
        Assert.Equal(0, v.y);
        Assert.True(v.x < 0 && v.z < 0);
        Assert.Equal(Vector3.zero, enemy.GetComponent<Rigidbody>().velocity);
    }

    /// <summary>
    /// The layer-11 ball and the tagged player both start inside the 3-wide trigger. Only the ball
    /// is hidden, the effect plays, and the wall is expected to end up between x = -2.5 and 0.
    /// </summary>
    [Fact]
    public void WallHidesWhatItTouchesButThePlayer()
    {
        var wall = Obj("Enemy2", typeof(BoxCollider));
        var w = wall.AddComponent<scr_wall>();
        w.ps = Child(wall, "fx", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        Box(wall.GetComponent<BoxCollider>(), new Vector3(3, 2, 1), true);
        var ball = Ball(new Vector3(-2, 0, 0), 11);
        var player = Obj("Player", typeof(Rigidbody), typeof(BoxCollider));
        player.tag = "Player";
        player.transform.position = new Vector3(2, 0, 0);
        EngineRuntime.Run(0.5f);
        Assert.False(ball.activeSelf);
        Assert.True(player.activeSelf);
        Assert.True(w.ps.isPlaying);
        Assert.InRange(wall.transform.position.x, -2.5f, 0);
    }

    /// <summary>
    /// Children are added in order, so GetChild(3) is Part3: the last enemy part is hidden while
    /// Part2 stays shown. The cube turns by rot, but the enemy does not.
    /// </summary>
    [Fact]
    public void LeveChangeTurnsTheCubesAndHidesAnEnemyPart()
    {
        var set = Obj("Balls1");
        var cube = Child(set, "Cube (1)");
        var enemy = Child(set, "Enemy1");
        for (int i = 0; i < 4; i++) Child(enemy, "Part" + i, typeof(MeshRenderer));
        set.AddComponent<LeveChange>().rot = new Vector3(0, 45, 0);
        EngineRuntime.Frame();
        Assert.Equal(45, cube.transform.localEulerAngles.y, 2);
        Assert.Equal(0, enemy.transform.localEulerAngles.y, 2);
        Assert.False(enemy.transform.GetChild(3).GetComponent<MeshRenderer>().enabled);
        Assert.True(enemy.transform.GetChild(2).GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void SoundsPlayButtonBuyAndTheCoinThatDestroysItself()
    {
        var s = Sounds();
        s.Button();
        s.BuyButton();
        var c = Obj("Coin").AddComponent<coin>();
        // destroythis is expected to play the coin clip at once but leave the object alive until
        // the frame ends. The bool checks rely on the Unity convention that a destroyed object
        // tests false.
        c.destroythis();
        Assert.True(c.gameObject);
        EngineRuntime.Frame();
        Assert.False(c.gameObject);
        // played was cleared in the constructor, so it must hold exactly these three names, in
        // call order.
        Assert.Equal(new[] { "button", "buy", "coin" }, AudioSource.played);
    }

    static Camera MainCamera()
    {
        var cam = Obj("Main Camera", typeof(Camera));
        cam.tag = "MainCamera";
        return cam.GetComponent<Camera>();
    }

    /// <summary>
    /// The try/finally puts the screen back to 720 by 1280, the size the other tests rely on.
    /// </summary>
    [Fact]
    public void TallScreensMatchWidthAndMoveTheCameraOut()
    {
        MainCamera();
        try
        {
            Screen.width = 1080; Screen.height = 2340;
            var tall = Obj("Canvas", typeof(CanvasScaler), typeof(scr_Canvas));
            var cam = Obj("CoinCamera");
            cam.transform.localPosition = new Vector3(0, 0, -10);
            cam.AddComponent<scr_Camera>();
            EngineRuntime.Frame();
            // The aspect 1080 / 2340 ≈ 0.46 is narrower than 720 / 1280 = 0.5625, so the scaler is
            // expected to match width (0). The 768 by 1024 screen, at 0.75, is expected to match
            // height (1).
            Assert.Equal(0, tall.GetComponent<CanvasScaler>().matchWidthOrHeight);
            // The camera's z is expected to grow by the ratio of the two aspects: 0.5625 / (1080 /
            // 2340) = 1.21875, so -10 becomes -12.1875.
            Assert.Equal(-10 * 720f / 1080 * 2340 / 1280, cam.transform.localPosition.z, 3);
            Screen.width = 768; Screen.height = 1024;
            var plain = Obj("Canvas", typeof(CanvasScaler), typeof(scr_Canvas));
            EngineRuntime.Frame();
            Assert.Equal(1, plain.GetComponent<CanvasScaler>().matchWidthOrHeight);
        }
        finally { Screen.width = 720; Screen.height = 1280; }
    }

    [Fact]
    public void PopupsGrowSettleAndHide()
    {
        // Adding the component is expected to set the scale to zero at once. Within 30 frames the
        // scale overshoots to between 1.15 and 1.2, then settles at exactly one.
        var pop = Obj("pop", typeof(anim_Popup));
        Assert.Equal(Vector3.zero, pop.transform.localScale);
        float peak = 0;
        for (int i = 0; i < 30; i++) { EngineRuntime.Frame(); peak = Math.Max(peak, pop.transform.localScale.x); }
        Assert.InRange(peak, 1.15f, 1.2f);
        Assert.Equal(Vector3.one, pop.transform.localScale);

        var text = Obj("text", typeof(anim_PopupText));
        var bonus = Obj("bonus");
        // The bonus object stays inactive until bl_bonus is set, so the flag is already true when
        // activation runs the component's enable code. The plain text hides by the end of Run(2);
        // the bonus hides only after the extra 0.5.
        bonus.SetActive(false);
        bonus.AddComponent<anim_PopupText>().bl_bonus = true;
        bonus.SetActive(true);
        EngineRuntime.Run(2);
        Assert.False(text.activeSelf);
        Assert.True(bonus.activeSelf);
        EngineRuntime.Run(0.5f);
        Assert.False(bonus.activeSelf);
    }

    [Fact]
    public void LoopingAnimationsPulseSwayAndTurn()
    {
        var tts = Obj("tts", typeof(anim_taptostart));
        float peak = 0;
        for (int i = 0; i < 60; i++) { EngineRuntime.Frame(); peak = Math.Max(peak, tts.transform.localScale.x); }
        // Within 60 frames the pulse is expected to peak at 1.05 and still be between 1 and 1.05
        // at the end.
        Assert.Equal(1.05f, peak, 3);
        Assert.InRange(tts.transform.localScale.x, 1, 1.05f);

        var water = Obj("water");
        water.transform.position = new Vector3(0, 0, 0);
        water.AddComponent<anim_water>();
        EngineRuntime.Run(2);
        // The water is expected to be up at 0.25 after the first Run(2) and back at 0 after the
        // next one.
        Assert.Equal(0.25f, water.transform.position.y, 3);
        EngineRuntime.Run(2);
        Assert.Equal(0, water.transform.position.y, 3);

        var shine = Obj("shine", typeof(anim_winshine));
        var left = Obj("left");
        left.AddComponent<anim_winshine>().bl_left = true;
        EngineRuntime.Run(1);
        Assert.Equal(12, shine.transform.localEulerAngles.z, 0);
        // The left shine turns the other way: -12 degrees is read back as 360 - 12 = 348, because
        // Euler angles come back in the range 0 to 360.
        Assert.Equal(348, left.transform.localEulerAngles.z, 0);
    }

    [Fact]
    public void PressedButtonShrinksAndCallsItsMethodsOnRelease()
    {
        var target = Obj("target", typeof(MyReady));
        var but = Obj("but_Map");
        // The button is kept inactive until methods is set, so its enable code, which records one
        // ad, already sees the event.
        but.SetActive(false);
        var ab = but.AddComponent<anim_button>();
        ab.methods = new UnityEngine.Events.UnityEvent();
        // With no argument, UnityEvent.Invoke looks up a public instance method named ReadyToHide
        // with no parameters on MyReady.
        ab.methods.AddPersistentCall(target.GetComponent<MyReady>(), "ReadyToHide");
        but.SetActive(true);
        Assert.Equal(new[] { "开始界面横道插屏" }, AdsRecord.Shown);
        ab.OnPointerDown(new PointerEventData());
        // Pressing shrinks the button to 0.75 without calling methods. Releasing restores the
        // scale and runs them, which hides the target.
        Assert.Equal(Vector3.one * 0.75f, but.transform.localScale);
        Assert.True(target.activeSelf);
        ab.OnPointerUp(new PointerEventData());
        Assert.Equal(Vector3.one, but.transform.localScale);
        Assert.False(target.activeSelf);
    }

    [Fact]
    public void WinPanelShowsItsAdAndNoThanksAfterFourSeconds()
    {
        var win = Obj("win");
        var lose = Obj("lose");
        // Both panels are filled in while inactive, so their enable code sees win, obj_NoThanks
        // and Restart_bt. Activating win first gives the expected order of the two ads.
        win.SetActive(false);
        lose.SetActive(false);
        var wp = win.AddComponent<anim_winPanel>();
        wp.win = true;
        wp.obj_NoThanks = Obj("no thanks");
        wp.obj_NoThanks.SetActive(false);
        wp.Restart_bt = Obj("restart");
        var lp = lose.AddComponent<anim_winPanel>();
        lp.Restart_bt = Obj("restart");
        win.SetActive(true);
        lose.SetActive(true);
        // A run of 3.9 stops just short of four, so no-thanks is still hidden; the further 0.2
        // passes that point.
        EngineRuntime.Run(3.9f);
        Assert.Equal(new[] { "获胜横幅", "东西" }, AdsRecord.Shown);
        Assert.False(wp.Restart_bt.activeSelf);
        Assert.False(wp.obj_NoThanks.activeSelf);
        EngineRuntime.Run(0.2f);
        Assert.True(wp.obj_NoThanks.activeSelf);
    }

    [Fact]
    public void ShopSkinsSwingAndTheStarMaterialCycles()
    {
        var shop = Obj("pan_Shop");
        var skin = Child(shop, "Skin0", typeof(str_name));
        var worn = Child(Obj("Skins"), "Skin1", typeof(str_name));
        // Starting at y = 180, the shop skin is expected near 225 after the first Run(5) and near
        // 135 after the next, a swing of 45 either way. The skin under Skins has no start angle
        // and stays at 0.
        skin.transform.eulerAngles = new Vector3(45, 180, 0);
        EngineRuntime.Run(5);
        Assert.InRange(skin.transform.eulerAngles.y, 223, 225.01f);
        EngineRuntime.Run(5);
        Assert.InRange(skin.transform.eulerAngles.y, 134.99f, 137);
        Assert.Equal(0, worn.transform.eulerAngles.y, 0);

        var mat = new Material { name = "mat_star" };
        Obj("star").AddComponent<scr_Material>().mat_starPlayer = mat;
        EngineRuntime.Run(0.2f);
        Assert.Equal(Color.white, mat.color);
        // bl_staranim is static, so the test sets it back to false at the end; the constructor
        // does not clear it.
        scr_Material.bl_staranim = true;
        EngineRuntime.Run(0.2f);
        var first = mat.color;
        EngineRuntime.Run(0.2f);
        Assert.NotEqual(Color.white, first);
        Assert.NotEqual(first, mat.color);
        scr_Material.bl_staranim = false;
    }

    [Fact]
    public void SettingsButtonPulsesAndPlaysItsTweensBothWays()
    {
        var menu = Obj("obj_option");
        // The menu stays inactive until every tween is set, so the auto-playing slide tweens start
        // with their final values. The gear tween has autoPlay off and only moves on a click.
        menu.SetActive(false);
        var slides = new[] { "but_Vib", "but_Music" }.Select(n =>
        {
            var a = Child(Child(menu, n), "slide", typeof(RectTransform)).AddComponent<DOTweenAnimation>();
            a.endValueV3 = new Vector3(0, 100, 0);
            a.duration = 0.2f;
            return a;
        }).ToArray();
        var set = Child(menu, "but_Settings", typeof(Image), typeof(Button));
        var gear = Child(set, "gear").AddComponent<DOTweenAnimation>();
        gear.animationType = DOTweenAnimation.AnimationType.Scale;
        gear.endValueV3 = Vector3.one * 2;
        gear.duration = 0.2f;
        gear.autoPlay = false;
        var anim = set.AddComponent<ButtonAnimation>();
        menu.SetActive(true);
        EngineRuntime.Run(0.5f);
        // The slides are expected to reach y = 100, their end value, within the 0.2 duration.
        Assert.Equal(100, slides[0].transform.localPosition.y, 2);
        anim.OnClicked();
        EngineRuntime.Run(0.1f);
        Assert.False(set.GetComponent<Button>().interactable);
        // Mid-click, the button is expected to be locked and shrunk to between 0.84 and 0.95. Once
        // it is unlocked at full size, the slides are back at 0, isOpenSetting is true and a
        // Banner ad has been recorded.
        Assert.InRange(set.transform.localScale.x, 0.84f, 0.95f);
        EngineRuntime.Run(0.5f);
        Assert.True(set.GetComponent<Button>().interactable);
        Assert.Equal(Vector3.one, set.transform.localScale);
        Assert.Equal(0, slides[1].transform.localPosition.y, 2);
        Assert.True(anim.isOpenSetting);
        Assert.Contains("Banner", AdsRecord.Shown);
        // A second click is expected to play the tweens forward again and return the gear to scale
        // one.
        anim.OnClicked();
        EngineRuntime.Run(0.5f);
        Assert.Equal(100, slides[0].transform.localPosition.y, 2);
        Assert.Equal(Vector3.one, gear.transform.localScale);
    }

    [Fact]
    public void ParticleEffectsDestroyOrDeactivateThemselvesWhenDone()
    {
        // ParticleSystem duration defaults to 1 and the system plays on enable. So at 0.7 both
        // systems are alive, and by 1.2 both are done: one object is destroyed, and the one with
        // OnlyDeactivate is merely inactive.
        var gone = Obj("fx", typeof(ParticleSystem), typeof(CFX_AutoDestructShuriken));
        var kept = Obj("fx2", typeof(ParticleSystem));
        kept.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        EngineRuntime.Run(0.7f);
        Assert.True(gone.activeSelf && kept.activeSelf);
        EngineRuntime.Run(0.5f);
        Assert.False(gone);
        Assert.True(kept);
        Assert.False(kept.activeSelf);

        var looped = Obj("loop", typeof(ParticleSystem));
        // looped is inactive when Play is called; activation plays it again through playOnAwake,
        // which restarts its time. Since loop is true, IsAlive stays true until the effect stops
        // it after an effectDuration of 1, which is also expected to disable the mover.
        looped.SetActive(false);
        var ps = looped.GetComponent<ParticleSystem>();
        ps.loop = true;
        ps.Play();
        var move = looped.AddComponent<CFX_Demo_Translate>();
        looped.AddComponent<CFX_AutoStopLoopedEffect>().effectDuration = 1;
        looped.SetActive(true);
        EngineRuntime.Run(0.9f);
        Assert.True(ps.IsAlive(true));
        EngineRuntime.Run(0.2f);
        Assert.False(ps.IsAlive(true));
        Assert.False(move.enabled);
    }

    [Fact]
    public void EffectMoversTurnAndTravel()
    {
        var rot = Obj("rot");
        var r = rot.AddComponent<CFX_AutoRotate>();
        r.rotation = new Vector3(0, 90, 0);
        EngineRuntime.Run(1);
        // At a rotation of 90 on y, Run(1) is expected to turn y to 90.
        Assert.Equal(90, rot.transform.eulerAngles.y, 0);

        var dir = Obj("dir", typeof(CFX_Demo_RandomDir));
        EngineRuntime.Frame();
        // With the seeded random direction, x stays 0 and only y is random.
        Assert.Equal(0, dir.transform.eulerAngles.x, 2);
        Assert.InRange(dir.transform.eulerAngles.y, 0, 360);

        var trans = Obj("trans", typeof(CFX_Demo_Translate));
        EngineRuntime.Run(1);
        // The translate demo is expected to travel 30 units in Run(1), with no pitch.
        Assert.Equal(30, trans.transform.position.magnitude, 0);
        Assert.Equal(0, trans.transform.localEulerAngles.x, 2);

        var rnd = Obj("rnd");
        var rd = rnd.AddComponent<CFX_Demo_RandomDirectionTranslate>();
        rd.axis = new Vector3(1, 0, 1);
        rd.gravity = true;
        EngineRuntime.Run(1);
        // With gravity on, the mover is expected below y = -9 and more than 5 units out along its
        // x–z axis.
        Assert.True(rnd.transform.position.y < -9);
        Assert.True(new Vector3(rnd.transform.position.x, 0, rnd.transform.position.z).magnitude > 5);

        var center = Obj("center");
        var cam = Obj("cam");
        cam.transform.position = new Vector3(10, 0, 0);
        cam.AddComponent<CFX_Demo_RotateCamera>().rotationCenter = center.transform;
        EngineRuntime.Run(3);
        // The camera circles the centre at radius 10, and after Run(3) it is expected at x ≈ 0.
        Assert.Equal(10, cam.transform.position.magnitude, 2);
        Assert.Equal(0, cam.transform.position.x, 1);
        // rotating is static. While it is false the camera stays at x ≈ 0, and it is set back to
        // true before the assert.
        CFX_Demo_RotateCamera.rotating = false;
        EngineRuntime.Run(1);
        CFX_Demo_RotateCamera.rotating = true;
        Assert.Equal(0, cam.transform.position.x, 1);
    }

    [Fact]
    public void ResponderSetsTheTitleAndOpensItsUrl()
    {
        // The title Text object must exist before the responder's first frame. The opened URL is
        // read back from Application.openedUrls.
        var title = Obj("Text Package Title", typeof(Text));
        var r = Obj("responder").AddComponent<GE_UIResponder>();
        r.m_PackageTitle = "Scoop";
        r.m_TargetURL = "https://example.org/";
        EngineRuntime.Frame();
        Assert.Equal("Scoop", title.GetComponent<Text>().text);
        r.OnButton_AssetName();
        Assert.Equal("https://example.org/", Application.openedUrls.Last());
    }

    [Fact]
    public void FullScreenToggleSwitchesModeAndSize()
    {
        // On the default LinuxPlayer platform the toggle stays active. The first toggle is
        // expected to leave full screen at width 720, and the second to restore full screen.
        var g = Obj("toggle", typeof(Button), typeof(GE_ToggleFullScreenUI));
        EngineRuntime.Frame();
        Assert.True(g.activeSelf);
        var t = g.GetComponent<GE_ToggleFullScreenUI>();
        t.OnButton_ToggleFullScreen();
        EngineRuntime.Frame();
        Assert.False(Screen.fullScreen);
        Assert.Equal(720, Screen.width);
        t.OnButton_ToggleFullScreen();
        EngineRuntime.Frame();
        Assert.True(Screen.fullScreen);

        // On Android the toggle is expected to hide its own object; the finally block restores the
        // platform for other tests.
        Application.platform = RuntimePlatform.Android;
        try
        {
            var phone = Obj("toggle", typeof(GE_ToggleFullScreenUI));
            EngineRuntime.Frame();
            Assert.False(phone.activeSelf);
        }
        finally { Application.platform = RuntimePlatform.LinuxPlayer; }
    }

    [Fact]
    public void FindGivesEveryChildTheStandardShader()
    {
        // All three renderers share mat, yet afterwards each shows the Standard shader while
        // mat.shader stays null. So each renderer must have received its own copy, as the material
        // getter makes.
        var root = Obj("root", typeof(MeshRenderer), typeof(find));
        var mat = new Material { name = "m" };
        root.GetComponent<MeshRenderer>().sharedMaterial = mat;
        var a = Child(root, "a", typeof(MeshRenderer));
        a.GetComponent<MeshRenderer>().sharedMaterial = mat;
        Child(a, "b", typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = mat;
        root.GetComponent<find>().InitPortion();
        Assert.All(root.GetComponentsInChildren<MeshRenderer>(), r => Assert.Equal("Standard", r.sharedMaterial.shader.name));
        Assert.Null(mat.shader);
    }

    [Fact]
    public void PlayerControllerPushesTheBodyByTheAxes()
    {
        var g = Obj("ball", typeof(Rigidbody));
        g.AddComponent<PlayerController>().speed = 10;
        // Input axes are static, so they are zeroed right after the run. Speed 10 with axes 1 and
        // -1 gives velocity x = 10 and z = -10.
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", -1);
        EngineRuntime.Run(1);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        var v = g.GetComponent<Rigidbody>().velocity;
        Assert.Equal(10, v.x, 0);
        Assert.Equal(-10, v.z, 0);
        Assert.True(g.transform.position.x > 4);
    }
}
