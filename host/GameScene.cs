// Scene 0, "Game", as its scene file would hold it: the level, the player, the UI, and the
// prefabs that scr_Game, scr_Shop, MyShop and scr_LevelBar index.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static GameHost.Make;

namespace GameHost
{
    /// <summary>
    /// Builds scene 0 entirely in code. It creates each object and fills the serialized fields that
    /// the game's scripts read. Host registers Build as the builder for scene 0.
    /// </summary>
    static class GameScene
    {
        /// <summary>
        /// Sounds, the star material and Perm are made before anything that refers to them. The
        /// scr_Game fields set at the end come after BuildUi and BuildLevel have filled the rest of
        /// the GameManager.
        /// </summary>
        public static void Build()
        {
            Obj("EventSystem", null, typeof(EventSystem));
            // The "MainCamera" tag is the one Unity's Camera.main looks up. This camera sits 30 up
            // and 25 back from the origin and later becomes game.playcamera.
            var cam = Obj("Main Camera", null, new Vector3(0, 30, -25), typeof(Camera));
            cam.tag = "MainCamera";
            Audio(cam, "music");
            // The coin camera is placed 500 units behind the origin, apart from the play area.
            // Only its Camera component is handed to scr_Game, at the end of Build.
            var coinCam = Obj("CoinCamera", null, new Vector3(0, 0, -500), typeof(Camera), typeof(scr_Camera));
            var music = Obj("MusicSound", null);
            Audio(music, "music");

            // The same scr_Sounds instance is later the target of the "Button" persistent calls on
            // the shop and UI buttons, so those clicks play ac_but_.
            var sounds = Obj("Sounds", null, typeof(AudioSource)).AddComponent<scr_Sounds>();
            sounds.ac_but_ = Clip("button"); sounds.ac_win_ = Clip("win"); sounds.ac_nextStage_ = Clip("next stage");
            sounds.ac_coin_ = Clip("coin"); sounds.ac_unlock_ = Clip("buy"); sounds.ac_perfect_ = Clip("perfect");
            sounds.ac_sizeUp_ = Clip("size up"); sounds.ac_Boom_ = Clip("boom");
            var star = Obj("StarMaterial", null).AddComponent<scr_Material>();
            star.mat_starPlayer = Mat("mat_star");

            var perm = Obj("Perm", null).AddComponent<scr_Perm>();
            perm.mat_objects = Mat("mat_objects");
            // Each name becomes a field name, for example "ice" gives scr_Perm.t_ice, filled with
            // texture "t_ice". Type.GetField(string) finds only public fields, so a renamed or
            // non-public field makes GetField return null and SetValue throw.
            foreach (var n in new[] { "normal", "dark", "orange", "pink", "ice", "blue" })
                typeof(scr_Perm).GetField("t_" + n).SetValue(perm, Tex("t_" + n));
            perm.mat_haus1 = Mat("mat_haus1"); perm.mat_haus2 = Mat("mat_haus2"); perm.mat_haus3 = Mat("mat_haus3");
            perm.txt_red = Texs("red", 3); perm.txt_orange = Texs("orange", 3); perm.txt_yellow = Texs("yellow", 3); perm.txt_lila = Texs("lila", 3);
            perm.mat_baum1 = Mat("mat_baum1"); perm.mat_baum2 = Mat("mat_baum2"); perm.mat_baum3 = Mat("mat_baum3");
            perm.txt_baum1 = Texs("baum1_", 5); perm.txt_baum2 = Texs("baum2_", 5); perm.txt_baum3 = Texs("baum3_", 5);

            // The shop comes first: MyShop builds its items on Start, before scr_Game's first check.
            var player = BuildPlayer();
            // BuildShop needs the player because the shop's tr_player is taken from the player's
            // children.
            var shop = BuildShop(player, sounds);
            // The UI canvas comes before the GameManager: scr_LevelBar.Start sets a bonus level's
            // reward to 100 first, then scr_Game.Start draws the 150-199 that is shown and paid.
            var can = Obj("Canvas", null, typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(scr_Canvas));
            var game = Obj("GameManager", null).AddComponent<scr_Game>();
            // scr_Player gets its scr_Game reference here, right after the GameManager exists and
            // before the UI and level are wired.
            player.scr_game = game;
            BuildUi(game, can, perm, sounds, shop, coinCam);
            BuildLevel(game);
            game.perm_ = perm;
            game.playcamera = cam;
            game.playersound = player.gameObject;
            game.musicsound = music;
            game.coinCamera = coinCam.GetComponent<Camera>();
            // color11 is white at half opacity.
            game.color11 = new Color(1, 1, 1, 0.5f);
        }

        /// <summary>
        /// Creates the Player root and, as a separate root object, the Staubsauger target in front
        /// of it. Returns the scr_Player so Build can link it to the shop and the GameManager.
        /// </summary>
        static scr_Player BuildPlayer()
        {
            var g = Obj("Player", null, typeof(Rigidbody));
            g.tag = "Player";
            // The root scale multiplies the local sizes of the boxes on the player and its
            // children. The scoop box, 4 wide and 2 deep, spans 7.2 by 3.6 in world units.
            g.transform.localScale = new Vector3(1.8f, 1.2f, 1.8f);
            var p = g.AddComponent<scr_Player>();
            // The scoop: a solid box that pushes the balls before it, and a trigger in front that
            // holds the gathered balls and launches them at the stop.
            p.box_ = Box(g, new Vector3(0, 0.5f, 0), new Vector3(4, 2, 2), false);
            Audio(g, "ball");
            // Body is the first child and Skins the second, and BuildShop reads Skins back with
            // GetChild(1). A new child added before either one would change that index.
            Obj("Body", g.transform);
            Obj("Skins", g.transform);
            Renderer(Obj("Scoop", g.transform), Mat("mat_player"));
            // With centre z 3 and depth 6, the trigger runs from local z 0 to 6, just ahead of the
            // scoop's centre. After the 1.8 scale that is 0 to 10.8 in world units.
            Box(Obj("ScoopTrigger", g.transform), new Vector3(0, 0, 3), new Vector3(4, 2, 6), true);
            p.coinAudio = Audio(Obj("CrystalSound", g.transform), "crystal");
            p.staub_par = Obj("VacuumParticles", g.transform).transform;
            p.trail = g.AddComponent<TrailRenderer>();
            p.c_trail2 = new Color(1, 1, 1);
            // The perfect material reuses mat_star, the same material held by StarMaterial.
            p.mat_perfect = Mat("mat_star");
            // The Staubsauger is not parented to the player; it is a root at z 4.5 with an 8 by 4
            // by 8 trigger. The player only keeps its transform as a target.
            var vac = Obj("Staubsauger", null, new Vector3(0, 0, 4.5f), typeof(scr_Staubsauger));
            Box(vac, Vector3.zero, new Vector3(8, 4, 8), true);
            p.tr_targetStaubsauger = vac.transform;
            return p;
        }

        /// <summary>
        /// Builds the 3D shop stage with its skin prefabs and the shop canvas with its scroll
        /// pages, buttons and item prefab. Returns the scr_Shop that the main UI's shop button
        /// calls.
        /// </summary>
        static scr_Shop BuildShop(scr_Player player, scr_Sounds sounds)
        {
            // The shop camera starts switched off.
            var shopCam = Off(Obj("ShopCam", null, typeof(Camera)));
            var stage = Obj("ShopStage", null);
            var shop = Obj("pan_Shop", stage.transform).AddComponent<scr_Shop>();
            shop.tr_parent = shop.transform;
            shop.tr_player = player.transform.GetChild(1);
            shop.obj_shopCam = shopCam;
            shop.player = player.gameObject;
            // Makes eighteen skin prefabs, numbered 0 to 17. For i = 3 the prefab is named
            // "Skin3", its str_name reads "Skin 3" and it is drawn with "mat_skin3".
            shop.pref_skins = Enumerable.Range(0, 18).Select(i =>
            {
                var s = Prefab(Obj("Skin" + i, null, typeof(str_name)));
                s.GetComponent<str_name>().skinName = "Skin " + i;
                Renderer(s, Mat("mat_skin" + i));
                return s;
            }).ToArray();

            var canvas = Obj("ShopCanvas", null, typeof(RectTransform), typeof(Canvas));
            // With this Canvas disabled, Host.Visible treats everything under ShopCanvas as
            // hidden. Shop texts and buttons are printed and pressable only once the canvas is
            // enabled.
            canvas.GetComponent<Canvas>().enabled = false;
            shop.shopCanvas = canvas;
            var my = canvas.AddComponent<MyShop>();
            my.ss = shop;
            var view = Ui("ScrollView", canvas.transform, typeof(MyScrollRect)).GetComponent<MyScrollRect>();
            var content = Ui("Content", view.transform);
            view.content = (RectTransform)content.transform;
            my.scrollRect = view;
            // The three page panels sit under the scroll view's content, which is what
            // MyScrollRect moves between pages.
            my.basePanel = Ui("basePanel", content.transform).transform;
            my.bigPanel = Ui("bigPanel", content.transform).transform;
            my.sPanel = Ui("sPanel", content.transform).transform;
            my.txt1 = Label("txt_page1", canvas.transform, "Coins");
            my.txt2 = Label("txt_page2", canvas.transform, "Videos");
            my.txt3 = Label("txt_page3", canvas.transform, "Chests");
            // The tab labels become buttons. Each calls MoveLanTo on the scroll view with its own
            // index fixed at build time: Coins 0, Videos 1, Chests 2.
            for (int i = 0; i < 3; i++)
                new[] { my.txt1, my.txt2, my.txt3 }[i].gameObject.AddComponent<Button>().onClick.AddPersistentCall(view, "MoveLanTo", i);
            my.color2 = new Color(0.5f, 0.5f, 0.5f);
            // The coin buy button's click calls BuyButton on scr_Sounds. Its two labels are
            // children, so they show only while the button is active.
            my.buttonCoin = Btn("but_Coin", canvas.transform, sounds, "BuyButton");
            my.buttonCoin_Text = Label("buttonCoin_Text", my.buttonCoin.transform);
            my.buttonCoin_Text2 = Label("buttonCoin_Text2", my.buttonCoin.transform);
            // The video unlock button and its image start hidden.
            my.buttonVideo = Off(Btn("but_VideoUnlock", canvas.transform, sounds, "Button"));
            my.butVideoImg = Img("butVideoImg", my.buttonVideo.transform).gameObject;
            my.buttonAdd = Btn("but_AddCoins", canvas.transform, my, "AddCoins");
            my.text3 = Off(Label("text3", canvas.transform, "Open chests to win these").gameObject);
            my.leftRow = Off(Btn("but_Left", canvas.transform, view, "Left").gameObject);
            my.rightRow = Btn("but_Right", canvas.transform, view, "Right").gameObject;
            my.tanhao = Img("tanhao", my.buttonCoin.transform).gameObject;
            my.buttonCoinFalse = Spr("buttonCoinFalse");
            my.buttonCoinTrue = Spr("buttonCoinTrue");
            Btn("but_Exit", canvas.transform, shop, "ExitBut");

            // The ShopItem prefab wires its own Button to Buy on its own MyShopItem. MyShop
            // receives only the prefab, as shopItem.
            var item = Prefab(Ui("ShopItem", null, typeof(Image), typeof(Button), typeof(MyShopItem)));
            var mi = item.GetComponent<MyShopItem>();
            item.GetComponent<Button>().onClick.AddPersistentCall(mi, "Buy");
            mi.backgroundImage = item.GetComponent<Image>();
            mi.skinIcon = Img("skinIcon", item.transform);
            mi.placeholderIcon = Img("placeholderIcon", item.transform);
            mi.LockedIcon = Img("LockedIcon", item.transform);
            mi.SelectedOutline = Img("SelectedOutline", item.transform).gameObject;
            mi.LockedOutline = Img("LockedOutline", item.transform).gameObject;
            mi.starImage = Img("starImage", item.transform);
            // Selected items get a yellow outline colour. Unselected ones get white at zero alpha,
            // which is invisible.
            mi.selectedC = new Color(1, 1, 0); mi.unSelectC = new Color(1, 1, 1, 0);
            my.shopItem = item;

            // obj_otherCanvas and shopCanvas are the same ShopCanvas object.
            shop.obj_otherCanvas = canvas;
            return shop;
        }

        /// <summary>
        /// Fills the main Canvas and a second root canvas with the title, options, level bar,
        /// score, popups, keys, end panels and offers. It stores the pieces in scr_Game and its
        /// helper scripts, then builds the chest panel.
        /// </summary>
        static void BuildUi(scr_Game game, GameObject can, scr_Perm perm, scr_Sounds sounds, scr_Shop shop, GameObject coinCam)
        {
            Transform c = can.transform;
            game.can = can;
            game.can2 = Obj("Canvas2", null, typeof(RectTransform), typeof(Canvas));

            game.obj_titel = Ui("Title", c);
            // OnceInGame is a root object, but the Logo it holds hangs under Title, and that Logo
            // starts hidden.
            var once = Obj("OnceInGame", null).AddComponent<OnceInGame>();
            once.Logo = Off(Img("Logo", game.obj_titel.transform).gameObject);
            once.color1 = new Color(1, 1, 1, 0.8f);
            game.obj_tts = Label("TapToStart", c, "TAP TO START").gameObject;
            game.obj_tts.AddComponent<anim_taptostart>();
            game.img_start = Img("img_start", c);
            game.obj_gems = Ui("obj_gems", c);
            game.txt_myCrystalOut = Label("txt_myCrystalOut", game.obj_gems.transform);
            game.txt_myCrystal = Label("txt_myCrystal", game.obj_gems.transform);
            game._txt_coin = Label("txt_coin", game.obj_gems.transform);
            // The shop button has two persistent calls, shopbt on the shop and then the button
            // sound, and they run in that order on each click.
            game.obj_shop = Btn("but_Shop", c, shop, "shopbt").gameObject;
            game.obj_shop.GetComponent<Button>().onClick.AddPersistentCall(sounds, "Button");

            game.obj_option = Ui("obj_option", c);
            var vib = Btn("but_Vib", game.obj_option.transform, game, "ClickVib", false);
            var mus = Btn("but_Music", game.obj_option.transform, game, "ClickMusic", false);
            // The settings button has no target of its own. Its click runs OnClicked on the
            // ButtonAnimation added to it.
            var set = Btn("but_Settings", game.obj_option.transform);
            var anim = set.gameObject.AddComponent<ButtonAnimation>();
            set.onClick.AddPersistentCall(anim, "OnClicked");
            // Each option button gets a child named after it plus "Slide", such as "but_VibSlide",
            // with a tween that moves to (0, 150, 0) in 0.3 seconds.
            foreach (var (b, end) in new[] { (vib, new Vector3(0, 0, 0)), (mus, new Vector3(0, 0, 0)) })
            {
                var slide = Ui(b.name + "Slide", b.transform, typeof(DOTweenAnimation)).GetComponent<DOTweenAnimation>();
                slide.endValueV3 = new Vector3(0, 150, 0);
                slide.duration = 0.3f;
            }
            // autoPlay is off, so the gear's 1.2 scale tween runs only when started from code, not
            // when the object wakes.
            var gear = Ui("SettingsIcon", set.transform, typeof(DOTweenAnimation)).GetComponent<DOTweenAnimation>();
            gear.animationType = DOTweenAnimation.AnimationType.Scale;
            gear.endValueV3 = Vector3.one * 1.2f;
            gear.duration = 0.3f;
            gear.autoPlay = false;
            game.img_Vib = vib.image; game.img_Muc = mus.image; game.img_music = mus.image;
            game.spr_VibOn = Spr("vib on"); game.spr_VibOff = Spr("vib off");
            game.spr_mucOn = Spr("music on"); game.spr_mucOff = Spr("music off");

            // but_Map has no Button component. Host can list and press it only if anim_button
            // implements a pointer down or up handler. Its UnityEvent plays the sound first, then
            // calls ClickMap.
            var map = Ui("but_Map", c, typeof(Image), typeof(anim_button));
            var ab = map.GetComponent<anim_button>();
            // The event is created fresh before the calls are added, so it holds exactly these
            // two.
            ab.methods = new UnityEngine.Events.UnityEvent();
            ab.methods.AddPersistentCall(sounds, "Button");
            ab.methods.AddPersistentCall(game, "ClickMap");
            game.obj_map = map;
            game.obj_mark = Off(Img("obj_mark", map.transform).gameObject);
            game.obj_video = Ui("obj_video", c);
            game.obj_FreeUse = Ui("obj_FreeUse", c);
            game.obj_NowLevel = Ui("obj_NowLevel", c);
            game.obj_getGems = Off(Btn("but_GetGems", c, game, "GetGems").gameObject);

            // The level bar.
            var grid = Ui("obj_gridLevel", c);
            game.obj_gridLevel = grid;
            var bar = grid.AddComponent<scr_LevelBar>();
            bar.img_first = Img("LevelFirst", grid.transform);
            // The level number text and its shadow are nested under the LevelFirst image, the
            // shadow being a child of the text.
            var levelText = Label("txt_level", bar.img_first.transform);
            Label("txt_levelShadow", levelText.transform);
            bar.img_bar = Img("LevelBar", grid.transform);
            // Each of the three dot images starts hidden and gets its own sprite: current, done
            // and reward.
            bar.now_Lve = Off(Img("dot_now", grid.transform));
            bar.now_Lve.sprite = Spr("dot now");
            bar.now_Lve_out = Off(Img("dot_done", grid.transform));
            bar.now_Lve_out.sprite = Spr("dot done");
            bar.Rew_Lve = Off(Img("dot_reward", grid.transform));
            bar.Rew_Lve.sprite = Spr("dot reward");
            // LevelDot is the prefab the bar copies for each level; its Mark child starts hidden.
            var dot = Prefab(Ui("LevelDot", null, typeof(Image)));
            Off(Img("Mark", dot.transform));
            bar.pref_levelImg = dot;
            bar.bar_vec2 = new Vector2(98, 20);

            // The score text sits inside txt_scoreOut, which starts hidden, so the score shows
            // only with its outer label.
            game.txt_scoreOut = Off(Label("txt_scoreOut", c));
            game.txt_score = Label("txt_score", game.txt_scoreOut.transform);

            game.obj_perfectText = Off(Label("obj_perfectText", c)).gameObject;
            game.obj_perfectText.AddComponent<anim_PopupText>();
            Label("obj_perfectTextShadow", game.obj_perfectText.transform);
            game.obj_bonusText = Off(Label("obj_bonusText", c, "BONUS")).gameObject;
            // Only the bonus popup sets bl_bonus; the perfect and size popups keep the default.
            game.obj_bonusText.AddComponent<anim_PopupText>().bl_bonus = true;
            game.obj_sizeText = Off(Label("obj_sizeText", c, "SIZE UP")).gameObject;
            game.obj_sizeText.AddComponent<anim_PopupText>();

            // The keys: key1's grandparent is the key bar, hidden until a key flies in.
            var keyBar = Ui("KeyBar", c);
            var keys = Ui("Keys", keyBar.transform);
            game.key1 = Img("key1", keys.transform); game.key2 = Img("key2", keys.transform); game.key3 = Img("key3", keys.transform);
            // FlyingKey is a prefab with DKey, kept apart from the three key images on the bar.
            game.keyPrefab = Prefab(Obj("FlyingKey", null, typeof(DKey)));

            // The win panel: its parts pop up in turn; "no thanks" claims plainly after 4 s.
            var win = Off(Ui("obj_win", c, typeof(Image), typeof(anim_winPanel)));
            game.obj_win = win;
            var wp = win.GetComponent<anim_winPanel>();
            // Only the win panel sets win; the fail panel below uses the same script with win left
            // at its default.
            wp.win = true;
            // Makes a hidden outer label "<name>Out" carrying anim_Popup, with the label "<name>"
            // inside it. It returns the outer one and hands back the inner one through out.
            // Pair("EndLevel", …) gives EndLevelOut containing EndLevel.
            Text Pair(string name, Transform parent, out Text inner)
            {
                var o = Off(Label(name + "Out", parent));
                o.gameObject.AddComponent<anim_Popup>();
                inner = Label(name, o.transform);
                return o;
            }
            // The out argument writes straight into scr_Game's field, so one call fills both the
            // outer and the inner text fields.
            game.EndLevelOut = Pair("EndLevel", win.transform, out game.EndLevel);
            game.txt_endScoreOut = Pair("txt_endScore", win.transform, out game.txt_endScore);
            game.txt_endBestOut = Pair("txt_endBest", win.transform, out game.txt_endBest);
            game.txt_endCrystalOut = Pair("txt_endCrystal", win.transform, out game.txt_endCrystal);
            // x5 and No thanks both call winCoin, one with true and one with false.
            var x5 = Off(Btn("but_x5", win.transform, game, "winCoin", true));
            wp.obj_NoThanks = Off(Btn("but_NoThanks", win.transform, game, "winCoin", false).gameObject);
            wp.Restart_bt = Off(Btn("but_Next", win.transform, game, "GameRestart").gameObject);
            // The panel list holds the four popup pairs and x5 in that order. No thanks and Next
            // are held by anim_winPanel instead.
            game.obj_winPanel = new[] { game.EndLevelOut.gameObject, game.txt_endScoreOut.gameObject, game.txt_endBestOut.gameObject, game.txt_endCrystalOut.gameObject, x5.gameObject };

            var fail = Off(Ui("obj_fail", c, typeof(Image), typeof(anim_winPanel)));
            game.obj_fail = fail;
            var fp = fail.GetComponent<anim_winPanel>();
            game.FEndLevelOut = Pair("FEndLevel", fail.transform, out game.FEndLevel);
            game.txt_FendScoreOut = Pair("txt_FendScore", fail.transform, out game.txt_FendScore);
            game.txt_FendBestOut = Pair("txt_FendBest", fail.transform, out game.txt_FendBest);
            // On the fail panel, Restart fills anim_winPanel's NoThanks slot. An empty hidden
            // object, RestartHidden, fills Restart_bt, so the slot is not empty.
            var restart = Off(Btn("but_Restart", fail.transform, game, "GameRestart"));
            fp.obj_NoThanks = restart.gameObject;
            fp.Restart_bt = Off(Ui("RestartHidden", fail.transform));
            game.obj_losePanel = new[] { game.FEndLevelOut.gameObject, game.txt_FendScoreOut.gameObject, game.txt_FendBestOut.gameObject, restart.gameObject };

            // The revive offer.
            var revive = Off(Ui("obj_Revive", c));
            game.obj_Revive = revive;
            game.img_fillRevive = Img("img_fillRevive", revive.transform);
            // From the revive offer, Weiter continues the run and ok restarts through GameRestart.
            game.but_revive = Btn("but_revive", revive.transform, game, "Weiter").gameObject;
            game.but_ok = Btn("but_ok", revive.transform, game, "GameRestart").gameObject;

            // The model unlock panel.
            var unlock = Off(Ui("unlockPanel", c));
            game.unlockPanel = unlock;
            game.modelImage = Img("modelImage", unlock.transform);
            game.modelNameText = Label("modelNameText", unlock.transform, "NEW BALL");
            // The OK button is the only control on the unlock panel, and it calls OnUnlockBtClick.
            Btn("but_UnlockOk", unlock.transform, game, "OnUnlockBtClick");

            // The free skin offer: FreeUse's parent is the panel that it hides on Awake.
            var freePanel = Ui("FreeUseSkin", c);
            var free = Ui("FreeUse", freePanel.transform).AddComponent<FreeUse>();
            free.FreeUseSkin = freePanel;
            free.P_Icon = Img("P_Icon", free.transform);
            // Both free-skin buttons call methods on the FreeUse component itself.
            Btn("but_FreeUse", free.transform, free, "FreeUseButClick");
            Btn("but_NoThanksFree", free.transform, free, "NoThanksClick");

            Ui("PrivacyPanel", c, typeof(Scr_PP));

            // Coins that fly in when gems are paid; each one calls destroythis at the end of its
            // animation.
            var coin = Prefab(Obj("Coin", null, typeof(coin), typeof(Animator)));
            // The event fires one second into the animation.
            coin.GetComponent<Animator>().events.Add(new AnimationEvent { time = 1f, functionName = "destroythis" });
            game.coinPre = coin;
            var fx = Prefab(Obj("CoinFX", null, typeof(ParticleSystem), typeof(CFX_AutoDestructShuriken)));
            game.coinfxx = fx;

            // c is passed along, but the chest panel is built on its own ChestCanvas.
            BuildChests(game, c);
        }

        /// <summary>
        /// Builds a hidden chest panel on a separate root canvas with nine chests, a row of
        /// spent-key images and the extra-key and no-thanks buttons. It is stored as
        /// game.chestPanel.
        /// </summary>
        static void BuildChests(scr_Game game, Transform c)
        {
            var canvas = Obj("ChestCanvas", null, typeof(RectTransform), typeof(Canvas));
            var panel = Off(Ui("chestPanel", canvas.transform));
            game.chestPanel = panel;
            var mp = panel.AddComponent<MyChestPanel>();
            // Chests are numbered from 1, so "Chest4" has chestId 4. Each one opens through its
            // own OpenChest.
            for (int i = 1; i <= 9; i++)
            {
                var b = Btn("Chest" + i, panel.transform);
                var chest = b.gameObject.AddComponent<Chest>();
                b.onClick.AddPersistentCall(chest, "OpenChest");
                chest.chestId = i;
                chest.animator = b.gameObject.AddComponent<Animator>();
                // The reward image's tween scales to 1.5 over 0.5 seconds and waits to be started
                // from code.
                var rew = Ui("rewImg", b.transform, typeof(DOTweenAnimation)).GetComponent<DOTweenAnimation>();
                rew.animationType = DOTweenAnimation.AnimationType.Scale;
                rew.endValueV3 = Vector3.one * 1.5f;
                rew.duration = 0.5f;
                rew.autoPlay = false;
                chest.rewImg = rew.transform;
                // The coin reward with its text, the big reward image and the "NEW SKIN" label all
                // start hidden.
                chest.coinRewardObj = Off(Ui("coinReward", b.transform));
                chest.coinText = Label("coinText", chest.coinRewardObj.transform);
                chest.bigRewardImage = Off(Img("bigRewardImage", b.transform));
                chest.bigRewObj = Off(Label("bigReward", b.transform, "NEW SKIN").gameObject);
            }
            var row = Ui("KeyRow", panel.transform);
            var keys = Ui("Keys", row.transform);
            mp.key1 = Img("spentKey1", keys.transform); mp.key2 = Img("spentKey2", keys.transform); mp.key3 = Img("spentKey3", keys.transform);
            // Here the Image components are turned off while their objects stay active. So Host
            // still counts them as visible, but they draw nothing.
            mp.key1.enabled = mp.key2.enabled = mp.key3.enabled = false;
            // The extra-keys button starts hidden and calls AddKeys on MyChestPanel.
            mp.x3Btn = Off(Btn("but_ExtraKeys", panel.transform, mp, "AddKeys").gameObject);
            mp.bigImg = Img("bigImg", panel.transform);
            Btn("but_NoThanksChest", panel.transform, mp, "NoThanks");
        }

        // The level: the stage prefab, the ball sets, the end pieces and the scenery.
        static void BuildLevel(scr_Game game)
        {
            // The ball material and texture, the ground materials and the crystal mesh are handed
            // to scr_Game for building levels at run time.
            game.ballMtr = Mat("mat_ball");
            game.ballTexture = Tex("ball");
            game.mat_water = Mat("mat_water"); game.mat_ground = Mat("mat_ground");
            game.mat_bridge = Mat("mat_bridge"); game.mat_markierung = Mat("mat_markierung");
            game.mat_bonusLineGround = Mat("mat_bonusLineGround"); game.mat_bonusLineMarkierung = Mat("mat_bonusLineMarkierung");
            game.ms_crystal = Mesh("crystal");
            game.mat_crystal = Mat("mat_crystal");
            // Six models, 0 to 5. Model i uses "mat_ball" + i, "ball" + i as its mesh and "ball" +
            // i as its sprite. The list of current models starts empty.
            game.orgModels = Enumerable.Range(0, 6).Select(i => new scr_Game.Model { mn = Mat("mat_ball" + i), mesh = Mesh("ball" + i), sprite = Spr("ball" + i) }).ToList();
            game.currentModels = new List<scr_Game.Model>();

            // Children 0 to 3 as scr_Game.SpawnStage indexes them; the stage sits at y -25.5.
            var stage = Prefab(Obj("Stage", null));
            // With the stage at y -25.5, the ground at local y 25 ends up at world y -0.5. The
            // cup, marker and wall at 25.5 end up at world y 0.
            var ground = Obj("Ground", stage.transform, new Vector3(0, 25, 0));
            ground.transform.localScale = new Vector3(30, 1, 20);
            Renderer(ground, game.mat_bridge);
            var mark = Obj("Markierung", ground.transform);
            // The Markierung child carries the "bonuslinerand" tag and the marking material.
            mark.tag = "bonuslinerand";
            Renderer(mark, game.mat_markierung);
            var cup = Obj("Cup", stage.transform, new Vector3(0, 25.5f, 0)).AddComponent<scr_Cup>();
            // The cup's trigger is centred 10 above it and measures 30 by 40 by 10.
            Box(cup.gameObject, new Vector3(0, 10, 0), new Vector3(30, 40, 10), true);
            // The Stop child sits 67 ahead inside the cup and has a unit-size trigger. Its
            // transform is also kept as cup.stop.
            var stop = Obj("Stop", cup.transform, new Vector3(0, 0, 67));
            stop.tag = "Stop";
            Box(stop, Vector3.zero, Vector3.one, true);
            cup.stop = stop.transform;
            Obj("Wall", stage.transform, new Vector3(0, 25.5f, 0));
            var marker = Obj("Marker", stage.transform, new Vector3(0, 25.5f, 0));
            Obj("MarkerSign", Obj("MarkerLine", marker.transform).transform);
            // The rails are created after Marker, so they are children 4 and 5 and the indices 0
            // to 3 stay Ground, Cup, Wall and Marker.
            cup.tr_L = Obj("RailL", stage.transform, new Vector3(-0.5f, 25.5f, 0)).transform;
            cup.tr_R = Obj("RailR", stage.transform, new Vector3(0.5f, 25.5f, 0)).transform;
            Renderer(cup.tr_L.gameObject, game.mat_markierung);
            Renderer(cup.tr_R.gameObject, game.mat_markierung);
            game.pref_stage = stage;

            // Each end or scenery set is a one-element array holding an empty prefab with the
            // given name.
            GameObject Piece(string name) => Prefab(Obj(name, null));
            game.pref_end = new[] { Piece("End") };
            game.pref_endHouse = new[] { Piece("EndHouse") };
            game.pref_endForest = new[] { Piece("EndForest") };
            game.pref_deko = new[] { Piece("Deko") };
            game.pref_haus = new[] { Piece("Haus") };
            game.pref_forest = new[] { Piece("Forest") };
            // Only the house and forest prefabs are scaled, ten times in each axis.
            foreach (var p in game.pref_haus.Concat(game.pref_forest)) p.transform.localScale = new Vector3(10, 10, 10);

            // Set n holds 6 + 2n balls: 8 for set 1, up to 16 for set 5.
            game.obj_balls1 = new[] { BallSet(1, 8) };
            game.obj_balls2 = new[] { BallSet(2, 10) };
            game.obj_balls3 = new[] { BallSet(3, 12) };
            game.obj_balls4 = new[] { BallSet(4, 14) };
            game.obj_balls5 = new[] { BallSet(5, 16) };
        }

        // A ball set: balls "Cube (n)" in two rows straight ahead, within the scoop's width;
        // Enemy1 to Enemy3 (moving walls) and a bomb to the sides.
        static GameObject BallSet(int n, int balls)
        {
            // Each set carries a LeveChange whose rot is 45 degrees about y.
            var set = Prefab(Obj("Balls" + n, null));
            set.AddComponent<LeveChange>().rot = new Vector3(0, 45, 0);
            for (int i = 0; i < balls; i++)
            {
                // Even indices go to x -1 and odd ones to x +1. z is -60 + (i / 2) * 12 with
                // integer division. Balls 0 and 1 share z -60, 2 and 3 share z -48, and ball 15 of
                // a 16-ball set reaches z 24.
                var b = Obj("Cube (" + (i + 1) + ")", set.transform, new Vector3(i % 2 == 0 ? -1 : 1, 0, -60 + i / 2 * 12), typeof(MeshFilter), typeof(Rigidbody));
                Renderer(b, Mat("mat_ball"));
                Box(b, Vector3.zero, Vector3.one, false);
            }
            for (int i = 1; i <= 3; i++)
            {
                // Enemies alternate sides. Enemy1 sits at (-10, 0, -15), Enemy2 at (10, 0, 10) and
                // Enemy3 at (-10, 0, 35).
                var e = Obj("Enemy" + i, set.transform, new Vector3(i % 2 == 0 ? 10 : -10, 0, -40 + i * 25), typeof(MeshFilter));
                e.tag = "Enemy";
                Renderer(e, Mat("mat_enemy"));
                // The enemy's box is a 3 by 2 by 1 trigger. Its four Part children share the enemy
                // material.
                Box(e, Vector3.zero, new Vector3(3, 2, 1), true);
                for (int k = 0; k < 4; k++) Renderer(Obj("Part" + k, e.transform), Mat("mat_enemy"));
                e.AddComponent<scr_wall>().ps = Obj("WallFX", e.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
                // playOnAwake is off, so the wall particles run only when scr_wall starts them.
                e.GetComponent<scr_wall>().ps.playOnAwake = false;
            }
            // The bomb sits at (12, 0, 10) with a 2 by 2 by 2 trigger. Its explosion particles
            // also wait to be started.
            var bomb = Obj("BOOM", set.transform, new Vector3(12, 0, 10), typeof(MeshFilter));
            bomb.tag = "BOOM";
            Renderer(bomb, Mat("mat_bomb"));
            Box(bomb, Vector3.zero, new Vector3(2, 2, 2), true);
            var boom = bomb.AddComponent<scr_BOOM>();
            for (int k = 0; k < 7; k++) Renderer(Obj("Part" + k, bomb.transform), Mat("mat_bomb"));
            boom.ps = Obj("Explosion", bomb.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            boom.ps.playOnAwake = false;
            boom.obj_fire = Obj("Fire", bomb.transform);
            return set;
        }
    }
}
