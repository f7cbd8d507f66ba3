/*
 * Holds game-wide static state and its persistence, plus ad helpers. Awake turns vsync off, caps
 * the frame rate at 60 and loads the save file. Outside the "Map" scene it also derives the stage
 * count, applies one of six colour and texture environments and sets platform flags. Save and Load
 * move a Data object through BinaryFormatter to data2.dat under persistentDataPath, collecting
 * fields owned by scr_Game, scr_Map, scr_Shop and MyShop. Static helpers derive difficulty and
 * enemy setup from i_level, and the ad methods call AdsControl unless revive is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.UI;

public class scr_Perm : MonoBehaviour
{
    public static bool bl_vibrate = true, bl_setVibrate = true;
    public static bool bl_music = true, bl_setMusic = true;
    public static int i_level;
    public static int i_stages;
    public static int i_gems;
    public static int i_shopCoin;
    public static bool bl_iphone;
    public static bool pushnotstart;
    public static bool accept;
    /// <summary>
    /// When true, ShowReward and ShownInterstitial do nothing.
    /// </summary>
    public bool revive;

    /// <summary>
    /// 怪物
    /// </summary>
    public static int i_enemies = 0;
    /// <summary>
    /// Enemy type names added by CalculateEnemies, which only appends to the list.
    /// </summary>
    public static List<string> type = new List<string>();

    /// <summary>
    /// Environment colours written by SetEnvironment for other scripts to read.
    /// </summary>
    public static Color c_water, c_ground, c_bridge, c_markierung;
    public Material mat_objects;
    public Texture t_normal, t_dark, t_orange, t_pink, t_ice, t_blue;
    /// <summary>
    /// Range 0 to 5, computed from i_level in SetEnvironment.
    /// </summary>
    public static int environment;
    [Space(32)]
    public Material mat_haus1;
    public Material mat_haus2, mat_haus3;
    public Texture[] txt_red, txt_orange, txt_yellow, txt_lila;
    [Header("0 grün, 1 orange, 2 blau, 3 rot, 4 lila")]

    [Space(32)]
    public Material mat_baum1;
    public Material mat_baum2, mat_baum3;
    [Space(16)]
    public Texture[] txt_baum1;
    public Texture[] txt_baum2, txt_baum3;

    /// <summary>
    /// Raised or lowered by SetDifficulty; clamped to 0 to 10 in GetDifficulty.
    /// </summary>
    public static int difficulty;

    private void Awake()
    {
        // Load must come before SetLevel and SetEnvironment, because both read the restored
        // i_level. The Map scene needs only the saved data.
        if (SceneManager.GetActiveScene().name == "Map")
        {
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 60;
            Load();
        }
        else
        {
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 60;
            Load();
            SetLevel();
            SetEnvironment();
            SetVibration();
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        

    }
    /// <summary>
    /// 显示banner
    /// </summary>
    public void BannerShow()
    {
        AdsControl.Instance.ShowBanner();
    }
    /// <summary>
    /// 检查网络是否可用（只针对激励视频）
    /// </summary>
    /// <returns></returns>
    public bool CheckNet()
    {
        return AdsControl.Instance.GetRewardAvailable();
    }

    /// <summary>
    /// 显示激励视频
    /// </summary>
    public bool ShowReward()
    {
        // Returns true only when revive is false and a reward video was available and started.
        bool b = false;
        if (!revive)
        {
            if (AdsControl.Instance.GetRewardAvailable())
            {
                AdsControl.Instance.ShowRewardVideo();
                b = true;
            }
            else
            {

                b = false;
            }
        }

        return b;

    }
    //播放插屏
    public void ShownInterstitial()
    {
        if (!revive)
        {
            AdsControl.Instance.showAds();
        }
    }
    //关闭插屏
    public void InfoInterstitial()
    {
    }

    //无网络时回调
    public void InfoNoNetworkInterstitial()
    {
    }
    //关闭Banner
    public void InfoBanner()
    {
    }
    //关闭激励视频不能复活
    public void InfoRewardRevive()
    {
    }

    //关闭激励视频不能领取宝石
    public void InfoRewardGems()
    {

    }
    //关闭激励视频开始游戏
    public void InfoStart()
    {
    }
    //关闭激励视频领取警车
    public void InfoWin()
    {

    }
    //关闭激励视频失败
    public void InfoFail()
    {

    }

    /// <summary>
    /// Level 0 to 1 gives 2 stages, 2 to 3 gives 3, 4 to 6 gives 4, and 7 onward gives 5.
    /// scr_LevelBar creates one marker per stage.
    /// </summary>
    void SetLevel()
    {
        if (i_level <= 1)
        {
            i_stages = 2;
        }
        else if (i_level <= 3)
        {
            i_stages = 3;
        }
        else if (i_level <= 6)
        {
            i_stages = 4;
        }
        else
        {
            i_stages = 5;
        }
    }

    void SetEnvironment()
    {
        // Each environment lasts five levels and the cycle repeats every 30. For example, level 37
        // gives 37 % 30 = 7, and 7 / 5 = 1.
        environment = i_level % (6 * 5) / 5;

        // HSV arguments are written as degrees over 360 and percentages over 100.
        if (environment == 0)
        {
            c_water = Color.HSVToRGB(225f / 360f, 100f / 100f, 100f / 100f);
            c_ground = Color.HSVToRGB(25f / 360f, 100f / 100f, 100f / 100f);
            c_markierung = Color.HSVToRGB(25f / 360f, 100f / 100f, 37.5f / 100f);
            c_bridge = Color.HSVToRGB(25f / 360f, 100f / 100f, 62.5f / 100f);
            RenderSettings.fogColor = Color.HSVToRGB(180f / 360f, 17.5f / 100f, 100f / 100f);
            mat_objects.SetTexture("_MainTex", t_normal);

            SetHouseMaterial(0);
            SetBaumMaterial(3);
        }
        else if (environment == 1)
        {
            c_water = Color.HSVToRGB(230f / 360f, 100f / 100f, 100f / 100f);
            c_ground = Color.HSVToRGB(20f / 360f, 100f / 100f, 100f / 100f);
            c_markierung = Color.HSVToRGB(20f / 360f, 100f / 100f, 37.5f / 100f);
            c_bridge = Color.HSVToRGB(20f / 360f, 100f / 100f, 62.5f / 100f);
            RenderSettings.fogColor = Color.HSVToRGB(25f / 360f, 17.5f / 100f, 100f / 100f);
            mat_objects.SetTexture("_MainTex", t_orange);

            SetHouseMaterial(3);
            SetBaumMaterial(0);
        }
        else if (environment == 2)
        {
            c_water = Color.HSVToRGB(160f / 360f, 100f / 100f, 25f / 100f);
            c_ground = Color.HSVToRGB(120f / 360f, 62.5f / 100f, 100f / 100f);
            c_markierung = Color.HSVToRGB(160f / 360f, 100f / 100f, 37.5f / 100f);
            c_bridge = Color.HSVToRGB(120f / 360f, 62.5f / 100f, 62.5f / 100f);
            RenderSettings.fogColor = Color.HSVToRGB(60f / 360f, 17.5f / 100f, 100f / 100f);
            mat_objects.SetTexture("_MainTex", t_dark);

            SetHouseMaterial(2);
            SetBaumMaterial(1);
        }
        else if (environment == 3)
        {
            c_water = Color.HSVToRGB(350f / 360f, 88f / 100f, 100f / 100f);
            c_ground = Color.HSVToRGB(350f / 360f, 75f / 100f, 100f / 100f);
            c_markierung = Color.HSVToRGB(350f / 360f, 100f / 100f, 37.5f / 100f);
            c_bridge = Color.HSVToRGB(350f / 360f, 75f / 100f, 62.5f / 100f);
            RenderSettings.fogColor = Color.HSVToRGB(25f / 360f, 17.5f / 100f, 100f / 100f);
            mat_objects.SetTexture("_MainTex", t_pink);

            SetHouseMaterial(3);
            SetBaumMaterial(2);
        }
        else if (environment == 4)
        {
            c_water = Color.HSVToRGB(200f / 360f, 25f / 100f, 37.5f / 100f);
            c_ground = Color.HSVToRGB(20f / 360f, 0f / 100f, 50f / 100f);
            c_markierung = Color.HSVToRGB(205f / 360f, 0f / 100f, 25f / 100f);
            c_bridge = Color.HSVToRGB(20f / 360f, 0f / 100f, 37.5f / 100f);
            RenderSettings.fogColor = Color.HSVToRGB(160f / 360f, 25f / 100f, 100f / 100f);
            mat_objects.SetTexture("_MainTex", t_ice);

            SetHouseMaterial(1);
            SetBaumMaterial(4);
        }
        else
        {
            // Environment 5, used for levels 25 to 29 of each 30-level cycle.
            c_water = Color.HSVToRGB(205f / 360f, 100f / 100f, 37.5f / 100f);
            c_ground = Color.HSVToRGB(205f / 360f, 75f / 100f, 100f / 100f);
            c_markierung = Color.HSVToRGB(205f / 360f, 100f / 100f, 37.5f / 100f);
            c_bridge = Color.HSVToRGB(205f / 360f, 75f / 100f, 62.5f / 100f);
            RenderSettings.fogColor = Color.HSVToRGB(280f / 360f, 17.5f / 100f, 100f / 100f);
            mat_objects.SetTexture("_MainTex", t_blue);

            SetHouseMaterial(0);
            SetBaumMaterial(3);
        }
    }

    /// <summary>
    /// Cases 0 to 3 pick a texture set whose first three entries go to the three house materials,
    /// so each set needs at least three textures.
    /// </summary>
    public void SetHouseMaterial(int i)
    {
        Texture[] txt = new Texture[0];

        switch (i)
        {
            case 0:
                txt = txt_red;
                break;
            case 1:
                txt = txt_orange;
                break;
            case 2:
                txt = txt_yellow;
                break;
            case 3:
                txt = txt_lila;
                break;
        }
        mat_haus1.SetTexture("_MainTex", txt[0]);
        mat_haus2.SetTexture("_MainTex", txt[1]);
        mat_haus3.SetTexture("_MainTex", txt[2]);
    }

    /// <summary>
    /// i indexes every tree texture array directly, so each array needs more than i entries;
    /// SetEnvironment passes values 0 to 4.
    /// </summary>
    public void SetBaumMaterial(int i)
    {
        mat_baum1.SetTexture("_MainTex", txt_baum1[i]);
        mat_baum2.SetTexture("_MainTex", txt_baum2[i]);
        mat_baum3.SetTexture("_MainTex", txt_baum3[i]);
    }

    void SetVibration()
    {
        // iPhone only sets bl_iphone; Android turns vibration on and clears bl_iphone. Other
        // platforms keep the static defaults.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            bl_iphone = true;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            bl_vibrate = true;
            bl_iphone = false;
        }

    }

    /// <summary>
    /// Recreates the file on every call with a snapshot of values owned by several classes.
    /// MyShop.instance must exist when this runs, since unclockCount is read from it.
    /// </summary>
    public static void Save()
    {
        BinaryFormatter bF = new BinaryFormatter();
        FileStream fS = File.Create(Application.persistentDataPath + "/data2.dat");

        Data data = new Data()
        {
            i_level = i_level,
            i_best = scr_Game.i_best,
            i_money = i_gems,
            index = scr_Map.index,
            max = scr_Map.max,
            i_selectedSkin = scr_Shop.i_selectedSkin,
            bl_setVibrate = bl_setVibrate,
            skins = scr_Shop.skins,
            pushnotstart = pushnotstart,
            accept = accept,
            shopcoin = MyShop.instance.unclockCount,
        };

        bF.Serialize(fS, data);
        fS.Close();
    }

    public void Load()
    {
        // Without a save file every static keeps its default. skins is only replaced when the
        // stored list is non-null, and the saved shop count goes to i_shopCoin.
        if (File.Exists(Application.persistentDataPath + "/data2.dat"))
        {
            BinaryFormatter bF = new BinaryFormatter();
            using FileStream fS = File.Open(Application.persistentDataPath + "/data2.dat", FileMode.Open);

            Data data = (Data)bF.Deserialize(fS);

            i_level = data.i_level;
            scr_Game.i_best = data.i_best;
            i_gems = data.i_money;
            scr_Map.index = data.index;
            scr_Map.max = data.max;
            scr_Shop.i_selectedSkin = data.i_selectedSkin;
            bl_setVibrate = data.bl_setVibrate;
            i_shopCoin = data.shopcoin;
            if (data.skins != null) scr_Shop.skins = data.skins;

            pushnotstart = data.pushnotstart;
            accept = data.accept;
        }
    }

    public static int CheckMesh()
    {
        // Position 0 to 4 within the current group of five levels.
        return i_level % 5;
    }

    public static void SetDifficulty(bool win)
    {
        if (win) difficulty++;
        else difficulty--;
    }

    public static void GetDifficulty()
    {
        // Clamps to the range 0 to 10, then adds to the player speed. For example, difficulty 13
        // becomes 10, and a speed of 50 becomes 60.
        difficulty = difficulty > 10 ? 10 : difficulty < 0 ? 0 : difficulty;
        scr_Player.playerSpeed += difficulty;
    }
    /// <summary>
    /// 怪物
    /// </summary>
    public static void CalculateEnemies()
    {
        // Levels up to i_levelabstand have no enemies. Beyond it the count is i_level / 5, and the
        // types depend on the level's distance past i_levelabstand. Each of the first three
        // five-level bands adds one type, the next three add pairs, and from 30 on all three are
        // added. With the offset at 0, level 7 gives one enemy and adds Enemy2.
        if (i_level <= i_levelabstand) {
            i_enemies = 0;
            return;
        }
        i_enemies = i_level / 5;

        if (i_level < i_levelabstand + 5) {
            type.Add("Enemy1");
        }
        else if (i_level < i_levelabstand + 10) {
            type.Add("Enemy2");
        }
        else if (i_level < i_levelabstand + 15) {
            type.Add("Enemy3");
        }
        else if (i_level < i_levelabstand + 20) {
            type.Add("Enemy1");
            type.Add("Enemy2");
        }
        else if (i_level < i_levelabstand + 25) {
            type.Add("Enemy1");
            type.Add("Enemy3");
        }
        else if (i_level < i_levelabstand + 30) {
            type.Add("Enemy2");
            type.Add("Enemy3");
        }
        else {
            type.Add("Enemy1");
            type.Add("Enemy2");
            type.Add("Enemy3");
        }
    }

    /// <summary>
    /// Level offset for where enemies begin; 0 by default.
    /// </summary>
    public static int i_levelabstand = 0;
}
