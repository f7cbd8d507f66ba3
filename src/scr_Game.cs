/*
 * Builds and runs one level scene. On Start it resets the shared static flags and lays out a row
 * of stages along +z, each with its cup, ball pattern, enemies and scenery. It also picks the
 * level's gem reward and copies instance UI references into static fields, so the static End and
 * ChangeCoins can reach them. Update then drives the end of the level: once bl_waitEnd and won are
 * set, it awards a key on key levels, waits for waitKey, and after one second calls End. Claiming
 * the reward adds gems, counts the display up, and spawns coins whose coroutine then opens the
 * unlock panel, the chest panel or reloads the scene.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class scr_Game : MonoBehaviour
{
    public GameObject playcamera;
    public GameObject playersound;
    public GameObject musicsound;
    public GameObject coinPre;
    public GameObject coinfxx;
    public Camera coinCamera;
    public Color color11;
    /// <summary>
    /// Index of the stage in play. Restart sets it to 0, and Weiter uses it to pick which cup to
    /// set rotating.
    /// </summary>
    public static int stageNow;
    /// <summary>
    /// Running placement cursor shared by SpawnStage and SpawnCollectables. Its z only grows from
    /// stage to stage, and its y is switched between -25.5 for stage bodies and 1 for ball
    /// patterns. Build therefore has to call the two methods in that order for each stage.
    /// </summary>
    private Vector3 v3_spawnPos = new Vector3(0, 25.5f, 0);
    /// <summary>
    /// Uniform scale given to every non-enemy, non-BOOM child of a ball pattern.
    /// </summary>
    private float fl_ballSize = 1.25f;
    public static scr_Game instance;
    public Material ballMtr;
    public Texture ballTexture;
    public Material[] materialList;
    public Mesh[] mesh;

    /// <summary>
    /// One selectable ball look. SpawnCollectables uses mn and mesh on the balls, and UnlockModel
    /// shows sprite as the preview of a newly unlocked model.
    /// </summary>
    [System.Serializable]
    public class Model
    {
        public Material mn;
        public Mesh mesh;
        public Sprite sprite;
    }
    public GameObject chestPanel;
    public GameObject keyPrefab;
    public Image key1;
    public Image key2;
    public Image key3;
    /// <summary>
    /// Static key total, mirrored in PlayerPrefs under "keyCounts". CountKey adds to it, and
    /// OnUnlockBtClick resets it to 0 once it reaches 3.
    /// </summary>
    public static int keyCounts = 0;
    public GameObject unlockPanel;
    public List<Model> orgModels;
    /// <summary>
    /// The first modelIndex entries of orgModels, rebuilt by InitModel. SpawnCollectables picks one
    /// of these at random for each stage.
    /// </summary>
    public List<Model> currentModels;
    /// <summary>
    /// Holds the number of unlocked models, not an index. For example, the default of 3 puts
    /// orgModels[0..2] into currentModels.
    /// </summary>
    public int modelIndex = 1;
    public Text modelNameText;
    public Image modelImage;
    public bool waitAD;
    public bool keysAdded;
    /// <summary>
    /// Starts true each scene and is cleared by AddKeys or CountKey.
    /// </summary>
    public bool waitKey = true;

    public void SaveKeys()
    {
        PlayerPrefs.SetInt("keyCounts", keyCounts);
    }

    /// <summary>
    /// Reloads keyCounts from PlayerPrefs, writing 0 first when no value is saved, and then sets
    /// the three key images from that total.
    /// </summary>
    public void InitKeys()
    {
        keyCounts = 0;
        if (!PlayerPrefs.HasKey("keyCounts"))
        {
            PlayerPrefs.SetInt("keyCounts", 0);
            keyCounts = PlayerPrefs.GetInt("keyCounts");
        }
        else
        {
            keyCounts = PlayerPrefs.GetInt("keyCounts");
        }
        key3.enabled = false;
        key2.enabled = false;
        key1.enabled = false;
        print("KEY" + keyCounts);
        // For counts 0 to 3, the number of enabled images is 3 minus the count. For example, a
        // count of 1 enables key2 and key3 only. Counts above 3 take the default branch and show
        // none.
        switch (keyCounts)
        {
            default:
                break;
            case 2:
                key3.enabled = true;
                break;
            case 1:
                key2.enabled = true;
                key3.enabled = true;
                break;
            case 0:
                key2.enabled = true;
                key3.enabled = true;
                key1.enabled = true;
                break;
            case 3:
                break;
        }
    }
    /// <summary>
    /// Called once per won level from Update. On key levels it starts CountKey and shows the key
    /// display with a key prefab; on other levels it only clears waitKey.
    /// </summary>
    public void AddKeys()
    {


        // Matches i_level values 3, 6, 8, 11, 13 and so on. Level 1 also has a remainder of 1 but
        // is skipped by the inner check.
        if (scr_Perm.i_level % 5 == 1 || scr_Perm.i_level % 5 == 3)
        {
            if (scr_Perm.i_level!=1)
            {
                StartCoroutine(CountKey());
                key1.transform.parent.parent.gameObject.SetActive(true);
                // The key prefab is placed 30 units in front of the coin camera and parented to
                // it, the same depth coinFx uses for coins.
                Vector3 keyPosition = new Vector3(coinCamera.transform.position.x, coinCamera.transform.position.y, coinCamera.transform.position.z + 30);

                GameObject spawnedKey = Instantiate(keyPrefab, coinCamera.transform);
                spawnedKey.transform.position = keyPosition;
                return;
            }
           
        }
        // waitKey gates the end-of-level countdown in Update; when no key is awarded it must be
        // cleared here, otherwise the win panel never appears.
        waitKey = false;
    }
    /// <summary>
    /// Adds one key after a 3 second delay, refreshes the key images, then after one more second
    /// releases waitKey and hides the key display.
    /// </summary>
    IEnumerator CountKey()
    {
        yield return new WaitForSeconds(3f);
        // The new total is written to PlayerPrefs first and InitKeys then reads it back, which
        // updates the static keyCounts. The total is not capped at 3 here.
        PlayerPrefs.SetInt("keyCounts", keyCounts + 1);

        InitKeys();
        yield return new WaitForSeconds(1f);
        // waitKey is cleared only after the key animation finishes, so the win panel waits about 4
        // seconds for the key display.
        waitKey = false;
        key1.transform.parent.parent.gameObject.SetActive(false);
    }
    /// <summary>
    /// Loads the unlocked model count, defaulting to 3, and rebuilds currentModels from the start
    /// of orgModels. This needs orgModels to hold at least modelIndex entries.
    /// </summary>
    public void InitModel()
    {
        if (!PlayerPrefs.HasKey("modelIndex"))
        {
            PlayerPrefs.SetInt("modelIndex", 3);
            modelIndex = PlayerPrefs.GetInt("modelIndex");
        }
        else
        {
            modelIndex = PlayerPrefs.GetInt("modelIndex");
        }
        currentModels.Clear();
        for (int i = 0; i < modelIndex; i++)
        {
            currentModels.Add(orgModels[i]);

        }


    }
    /// <summary>
    /// Unlocks one more model if any are left, saves the new count, previews it, and opens the
    /// unlock panel with a banner ad. It returns false when every model is already unlocked.
    /// </summary>
    public bool UnlockModel()
    {
        InitModel();
        // Example: with 5 models and modelIndex 3, model becomes 4 and orgModels[3] is previewed.
        // With modelIndex 5, the clamp keeps it at 5, which equals modelIndex, so nothing changes.
        int model = Mathf.Clamp(modelIndex + 1, 1, orgModels.Count);
        if (model == modelIndex) //full unlocked 
        {
            return false;
        }
        else
        {
            modelIndex = model;

            PlayerPrefs.SetInt("modelIndex", modelIndex);
            InitModel();
            modelImage.sprite = orgModels[modelIndex - 1].sprite;
            SDK.ShowAD(ADType.Banner);
            unlockPanel.SetActive(true);
            return true;

        }
    }
    /// <summary>
    /// Opens the chest panel and spends all keys when at least 3 are held. Otherwise it leaves the
    /// level through GameRestart.
    /// </summary>
    public void OnUnlockBtClick()
    {
        if (keyCounts >= 3)
        {
            chestPanel.SetActive(true);
            unlockPanel.SetActive(false);

            can.SetActive(false);
            keyCounts = 0;
            SaveKeys();
        }
        else
        {
            GameRestart();

        }
    }

    /// <summary>
    /// Sets the singleton before anything else uses instance, then loads models and keys.
    /// </summary>
    void Awake()
    {
        instance = this;
        InitModel();
        InitKeys();
        // The key display stays hidden until AddKeys shows it for an awarded key.
        key1.transform.parent.parent.gameObject.SetActive(false);
    }

    public GameObject pref_stage;
    public GameObject[] pref_end;
    public GameObject[] pref_endHouse;
    public GameObject[] pref_endForest;
    /// <summary>
    /// Ground transform (child 0) of the previous stage. Its z scale sets the gap before the next
    /// stage and before the end piece.
    /// </summary>
    Transform tr_preStage;
    public GameObject[] obj_balls1;
    public GameObject[] obj_balls2;
    public GameObject[] obj_balls3;
    public GameObject[] obj_balls4;
    public GameObject[] obj_balls5;
    /// <summary>
    /// One cup per stage, filled by SpawnStage and indexed by stage number.
    /// </summary>
    public static scr_Cup[] scr_cup;

    [Space(16)]
    public static int i_score;
    public static int i_best;
    public Text txt_scoreOut;
    public Text txt_score;
    public Text txt_endScoreOut;
    public Text txt_endScore;
    public static Text txt_endScoreOutS;
    public static Text txt_endScoreS;
    public Text txt_endBestOut;
    public Text txt_endBest;
    public static Text txt_endBestOutS;
    public static Text txt_endBestS;
    public Text txt_FendScoreOut;
    public Text txt_FendScore;
    public static Text txt_FendScoreOutS;
    public static Text txt_FendScoreS;
    public Text txt_FendBestOut;
    public Text txt_FendBest;
    public static Text txt_FendBestOutS;
    public static Text txt_FendBestS;
    [Space(16)]
    public Material mat_water;
    public Material mat_ground;
    public Material mat_bridge;
    public Material mat_markierung;

    public scr_Perm perm_;
    public static scr_Perm perm;
    [Space(16)]
    public GameObject[] pref_deko;
    public GameObject[] pref_haus;
    public GameObject[] pref_forest;

    [Space(16)]
    public Material mat_bonusLineGround;
    public Material mat_bonusLineMarkierung;

    public static bool bl_waitEnd = false;
    public static bool bl_start;
    public Text txt_myCrystal;
    public Text txt_myCrystalOut;
    public Text txt_endCrystal;
    public Text txt_endCrystalOut;
    /// <summary>
    /// Running gem total shown during the count-up animation. It starts at the gem balance before
    /// the payout and climbs in steps of Crystal.
    /// </summary>
    static int i_animCrystal;
    /// <summary>
    /// Gem reward for this level. Crystal consumes it during the count-up, so txt_endCrystal keeps
    /// the original value.
    /// </summary>
    public static int i_getCrystal;
    public Text EndLevelOut;
    public Text EndLevel;
    public Text FEndLevelOut;
    public Text FEndLevel;
    public static bool won;

    [Space(16)]
    public Mesh ms_crystal;
    public Material mat_crystal;
    Transform tr_temp;
    Transform tr;
    static int s;
    public GameObject can;
    public GameObject can2;
    public static Text txt_myCrystalS;
    public static Text txt_myCrystalOutS;
    [Space(16)]
    public GameObject obj_titel;
    public GameObject obj_tts;
    public GameObject obj_gems;
    public static GameObject obj_gemsS;
    public GameObject obj_shop;
    public GameObject obj_option;
    public GameObject obj_gridLevel;
    public GameObject obj_map;
    public GameObject obj_video;
    public GameObject obj_NoAD;
    public GameObject obj_win;
    public GameObject obj_fail;
    public GameObject obj_FreeUse;
    public GameObject obj_NowLevel;
    public static GameObject obj_gridLevelS;
    public static GameObject obj_scoreS;
    public static GameObject obj_winS;
    public static GameObject obj_failS;
    public static Text txt_coin;
    public Text _txt_coin;

    public Image img_start;
    public Image img_Vib;
    public Image img_Muc;
    public Sprite spr_mucOn;
    public Sprite spr_mucOff;
    public Sprite spr_VibOn;
    public Sprite spr_VibOff;
    public Image img_music;

    public static bool scoreBounceAnim;
    bool scoreBounceTo;
    float fl_waitEndTime;
    /// <summary>
    /// The scene's setup order matters. Static text references are assigned before ChangeCoins,
    /// Restart clears the flags before Build lays out stages, and perm is assigned before CheckNet
    /// uses it.
    /// </summary>
    void Start()
    {
        keysAdded = false;
        // i_level is zero-based, so this is the first level, where the shop and map buttons stay
        // hidden.
        if (scr_Perm.i_level + 1 == 1)
        {
            obj_shop.SetActive(false);
            obj_map.SetActive(false);
        }
        else
        {
            obj_shop.SetActive(true);
            obj_map.SetActive(true);
        }
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
        // These instance references are copied into statics because End is static and has no
        // instance to read them from.
        txt_endScoreOutS = txt_endScoreOut;
        txt_endScoreS = txt_endScore;
        txt_endBestOutS = txt_endBestOut;
        txt_endBestS = txt_endBest;
        txt_FendScoreOutS = txt_FendScoreOut;
        txt_FendScoreS = txt_FendScore;
        txt_FendBestOutS = txt_FendBestOut;
        txt_FendBestS = txt_FendBest;
        // Every fifth displayed level pays 150 to 199 gems, and other levels pay 25 to 69.
        // Random.Range with ints excludes the upper bound. For example, i_level 4 gives (4+1)%5 ==
        // 0, so the high range is used.
        if ((scr_Perm.i_level + 1) % 5 == 0 && scr_Perm.i_level != 0)
        {
            i_getCrystal = Random.Range(150, 200);
        }
        else
        {
            i_getCrystal = Random.Range(25, 70);
        }
        EndLevelOut.text = "关卡 " + (scr_Perm.i_level + 1);
        EndLevel.text = "关卡 " + (scr_Perm.i_level + 1);
        FEndLevelOut.text = "关卡 " + (scr_Perm.i_level + 1);
        FEndLevel.text = "关卡 " + (scr_Perm.i_level + 1);
        txt_myCrystalS = txt_myCrystal;
        txt_myCrystalOutS = txt_myCrystalOut;
        txt_coin = _txt_coin;
        Restart();
        Build();
        ChangeCoins();
        txt_endCrystal.text = i_getCrystal.ToString();
        txt_endCrystalOut.text = i_getCrystal.ToString();
        obj_gridLevelS = obj_gridLevel;
        obj_scoreS = txt_scoreOut.gameObject;
        obj_winS = obj_win;
        obj_failS = obj_fail;
        obj_gemsS = obj_gems;
        SetText();
        ClickVib(true);
        perm = perm_;
        MapMark();
        // On every third displayed level, the gem offer is shown only when perm reports a network
        // connection.
        if ((scr_Perm.i_level + 1) % 3 == 0)
        {
            if (perm.CheckNet())
            {
                obj_getGems.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Resets the static state, which otherwise survives a scene reload, so a new level does not
    /// start already ended or mid-animation.
    /// </summary>
    void Restart()
    {
        bl_crystalAnim = false;
        stageNow = 0;
        i_animCrystal = 0;
        bl_start = false;
        bl_waitEnd = false;
        won = false;
        bl_animPanelPopup = false;
    }
    /// <summary>
    /// Acts only after scr_Perm.accept is set. It then hides the menu UI, lets the player move,
    /// shows the score and level grid, and stops img_start from catching further taps.
    /// </summary>
    public void GameStart()
    {
        if (scr_Perm.accept)
        {
            perm.BannerShow();
            perm.InfoStart();
            obj_titel.SetActive(false);
            obj_tts.SetActive(false);
            obj_shop.SetActive(false);
            obj_option.SetActive(false);
            obj_map.SetActive(false);
            obj_video.SetActive(false);
            obj_FreeUse.SetActive(false);
            obj_NowLevel.SetActive(false);
            if (obj_NoAD)
            {
                obj_NoAD.SetActive(false);
            }
            scr_Player.bl_move = true;
            bl_start = true;
            txt_scoreOut.gameObject.SetActive(true);
            obj_gridLevel.SetActive(true);
            img_start.raycastTarget = false;
        }
    }
    /// <summary>
    /// Shows an interstitial on some levels, then fades back to scene 0 and saves progress. The
    /// interstitial is skipped when the gem offer was taken this scene. A won level checks i_level
    /// % 3 == 0, and a lost one checks (i_level + 1) % 3 == 0.
    /// </summary>
    public void GameRestart()
    {
        if (won)
        {
            if (scr_Perm.i_level % 3 == 0 && !bl_gems)
            {
                perm.ShownInterstitial();
            }
        }
        else
        {
            if ((scr_Perm.i_level + 1) % 3 == 0 && !bl_gems)
            {
                perm.ShownInterstitial();
            }
        }
        Scr_Fade.SetScene(0);
        scr_Perm.Save();
    }

    public bool rewardClaimed;

    /// <summary>
    /// Pays the level's base reward once. When x5 is set, it also requests a rewarded video whose
    /// success callback adds the other four shares.
    /// </summary>
    public void winCoin(bool x5)
    {
        // rewardClaimed makes the payout run only once per scene, so repeated button taps cannot
        // pay gems more than once.
        if (!rewardClaimed)
        {
            rewardClaimed = true;
        }
        else
        {
            return;
        }
        if (x5)
        {
            // The video callback fires when the video closes, after the lines below have credited
            // the base reward, so it credits and counts up the other four shares itself.
            int reward = i_getCrystal;
            SDK.GetInstence().ShowADVideo(delegate
            {
                i_getCrystal += reward * 4;
                scr_Perm.i_gems += reward * 4;
                scr_Perm.Save();
            }, delegate
            {
            });
            Debug.Log("看视频");
        }
        // The gem count-up starts from the balance before this payout. Update then calls Crystal
        // every 0.05 seconds until i_getCrystal has been moved across.
        obj_winS.GetComponent<Image>().color = color11;
        // At most 20 coin effects are spawned however large the reward is. For example, a reward
        // of 47 gives 20 coins.
        instance.CoinFX(Mathf.Clamp(i_getCrystal, 0, 20));
        i_animCrystal = scr_Perm.i_gems;
        bl_crystalAnim = true;
        scr_Perm.i_gems += i_getCrystal;
        scr_Perm.Save();
    }
    /// <summary>
    /// Static so other scripts can end the level. Either branch records the best score, shows the
    /// win or fail panel, reports the result to scr_Perm.SetDifficulty, and starts the staggered
    /// panel popup in AnimActivateEnd.
    /// </summary>
    public static void End(bool win)
    {
        if (win)
        {
            if (scr_Perm.i_level % 3 != 0)
            {
                perm.ShownInterstitial();
            }
            perm.InfoWin();
            scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_win);
            obj_gridLevelS.SetActive(false);
            obj_scoreS.SetActive(false);
            obj_winS.SetActive(true);
            obj_gemsS.SetActive(true);
            if (i_score > i_best)
                i_best = i_score;
            scr_Perm.Save();
            txt_endScoreOutS.text = "分数 " + i_score;
            txt_endScoreS.text = "分数 " + i_score;
            txt_endBestOutS.text = "最佳 " + i_best;
            txt_endBestS.text = "最佳 " + i_best;
            scr_Perm.SetDifficulty(true);
            bl_animPanelPopup = true;
            bl_animWin = win;
        }
        else
        {
            if (!perm.revive)
            {
                perm.ShownInterstitial();
            }
            perm.InfoFail();
            txt_FendScoreOutS.text = "分数 " + i_score;
            txt_FendScoreS.text = "分数 " + i_score;
            if (i_score > i_best)
                i_best = i_score;
            txt_FendBestOutS.text = "最佳 " + i_best;
            txt_FendBestS.text = "最佳 " + i_best;
            // The score is only cleared on failure, after it has been written to the fail texts
            // and compared with the best.
            i_score = 0;
            obj_gridLevelS.SetActive(false);
            obj_scoreS.SetActive(false);
            obj_failS.SetActive(true);
            scr_Perm.SetDifficulty(false);
            bl_animPanelPopup = true;
            bl_animWin = win;
        }
    }

    /// <summary>
    /// Creates i_stages stages in order. Each cup is initialised with the number of balls
    /// SpawnCollectables returned for its stage.
    /// </summary>
    void Build()
    {
        scr_cup = new scr_Cup[scr_Perm.i_stages];
        for (int i = 0; i < scr_Perm.i_stages; i++)
        {
            SpawnStage(i);
            scr_cup[i].Init(SpawnCollectables(i));
        }
        scr_Cup.SetRand(0);
        SetEnvironment();
    }
    /// <summary>
    /// Instantiates one stage prefab, dresses it with scenery, places it after the previous stage,
    /// and widens it by a factor of 1.125 per stage index. This relies on the prefab's child order:
    /// 0 is the ground, 1 is the cup, and 2 and 3 hold further parts.
    /// </summary>
    void SpawnStage(int i)
    {
        Transform tr_new = Instantiate(pref_stage).transform;

        // Decoration is added only when neither the house nor the forest count is 2.
        if (SpawnHouse() != 2 && SpawnForest() != 2)
        {

            Transform tr0 = Instantiate(pref_deko[Random.Range(0, pref_deko.Length)]).transform;
            tr0.SetParent(tr_new, false);
            tr0.localPosition = new Vector3(0, 25, 0);
        }

        int l = 1;

        // Each house goes beside the ground, alternating sides through l, and the second one is
        // turned around to face inward.
        for (int j = 0; j < SpawnHouse(); j++)
        {
            Transform tr1 = Instantiate(pref_haus[Random.Range(0, pref_haus.Length)]).transform;
            tr1.SetParent(tr_new, false);
            // Example: for stage 0 and a house 10 wide, (20 + 30 + 10) / -2 = -30. The first house
            // sits at x -30, and the second at +30 after l flips.
            tr1.localPosition = new Vector3((20 + 30 * Mathf.Pow(1.125f, i) + tr1.localScale.x) / -2 * l, 0, 0);

            if (j == 1)
            {
                tr1.localEulerAngles = Vector3.up * 180;
            }
            l *= -1;
        }
        for (int j = 0; j < SpawnForest(); j++)
        {
            Transform tr1 = Instantiate(pref_forest[Random.Range(0, pref_forest.Length)]).transform;
            tr1.SetParent(tr_new, false);
            tr1.localPosition = new Vector3((30 * Mathf.Pow(1.125f, i) + tr1.localScale.x) / -2 * l, 0, 0);

            if (j == 1)
            {
                tr1.localEulerAngles = Vector3.up * 180;
            }
            l *= -1;
        }


        scr_cup[i] = tr_new.GetChild(1).GetComponent<scr_Cup>();
        Vector3 tr_tempScaleOLD = tr_new.GetChild(0).localScale;
        // The ground is lengthened by 180 before its length is used for spacing. tr_tempScaleOLD
        // keeps the old length for scaling the walls.
        tr_new.GetChild(0).localScale += Vector3.forward * 180;
        // Example: with a prefab ground length of 100, the new length is 280 and the first stage
        // centre lands at z 280/2 + 15 = 155. Later stages add half their own length, half the
        // previous one, and a gap of 10.
        if (i == 0)
            v3_spawnPos.z = tr_new.GetChild(0).localScale.z / 2 + 15;
        else
            v3_spawnPos.z += tr_new.GetChild(0).localScale.z / 2 + tr_preStage.localScale.z / 2 + 10;
        v3_spawnPos.y = -25.5f;
        tr_new.position = v3_spawnPos;
        // Ground width is 30 × 1.125^i. For example, stage 2 is about 37.97 wide.
        tr_new.GetChild(0).localScale = new Vector3(30 * Mathf.Pow(1.125f, i), tr_new.GetChild(0).localScale.y, tr_new.GetChild(0).localScale.z);

        // The cup, child 3's first child and child 2 are moved to the far end of the lengthened
        // ground, just past its half length.
        scr_cup[i].transform.localPosition = new Vector3(scr_cup[i].transform.localPosition.x, scr_cup[i].transform.localPosition.y, tr_new.GetChild(0).localScale.z / 2 + 5 + 1f);
        tr_new.GetChild(3).GetChild(0).localPosition = new Vector3(tr_new.GetChild(3).GetChild(0).localPosition.x, tr_new.GetChild(3).GetChild(0).localPosition.y, tr_new.GetChild(0).localScale.z / 2 + 10f + 0.5f);
        tr_new.GetChild(2).localPosition = new Vector3(tr_new.GetChild(2).localPosition.x, tr_new.GetChild(2).localPosition.y, tr_new.GetChild(0).localScale.z / 2 - 5 + 0.5f);
        // The side walls are pushed out by half the ground width, in opposite directions, so they
        // line its edges.
        Vector3 v = tr_new.GetChild(0).localScale.x / 2 * Vector3.left;
        scr_cup[i].tr_L.localPosition += v;
        scr_cup[i].tr_R.localPosition += v * -1;
        // The walls are stretched in z by the same ratio as the ground. For example, going from
        // 100 to 280 multiplies their z scale by 2.8.
        scr_cup[i].tr_L.localScale = new Vector3(scr_cup[i].tr_L.localScale.x, scr_cup[i].tr_L.localScale.y, scr_cup[i].tr_L.localScale.z * tr_new.GetChild(0).localScale.z / tr_tempScaleOLD.z);
        scr_cup[i].tr_R.localScale = new Vector3(scr_cup[i].tr_R.localScale.x, scr_cup[i].tr_R.localScale.y, scr_cup[i].tr_R.localScale.z * tr_new.GetChild(0).localScale.z / tr_tempScaleOLD.z);

        scr_cup[i].stop.localScale = new Vector3(30 * Mathf.Pow(1.125f, i), 50, 150);

        // This grandchild is detached while child 3 is widened below and reparented at the end.
        // SetParent keeps world transforms by default, so it keeps its size instead of being
        // stretched with child 3.
        tr_new.GetChild(3).GetChild(0).GetChild(0).SetParent(tr_new);
        tr_new.GetChild(1).localScale = new Vector3(tr_new.GetChild(1).localScale.x * Mathf.Pow(1.125f, i), tr_new.GetChild(1).localScale.y, tr_new.GetChild(1).localScale.z);
        tr_new.GetChild(3).localScale = new Vector3(tr_new.GetChild(3).localScale.x * Mathf.Pow(1.125f, i), tr_new.GetChild(3).localScale.y, tr_new.GetChild(3).localScale.z);
        // The object detached above is now tr_new's last child, which is why it is found by
        // childCount - 1.
        tr_new.GetChild(tr_new.childCount - 1).SetParent(tr_new.GetChild(3).GetChild(0));
        // Stored for the spacing of the next stage, or of the end piece.
        tr_preStage = tr_new.GetChild(0);


        // The last stage of a bonus level swaps ground and wall materials. Renderers tagged
        // "bonuslinerand" get the marking material.
        if (CheckLastStage(i))
        {
            scr_cup[i].bl_bonusLine = true;
            foreach (MeshRenderer item in tr_new.GetChild(0).GetComponentsInChildren<MeshRenderer>())
            {
                item.material = mat_bonusLineGround;
                if (item.tag == "bonuslinerand")
                    item.material = mat_bonusLineMarkierung;
            }
            foreach (MeshRenderer item in scr_cup[i].tr_L.GetComponentsInChildren<MeshRenderer>())
            {
                item.material = mat_bonusLineGround;
                if (item.tag == "bonuslinerand")
                    item.material = mat_bonusLineMarkierung;
            }
            foreach (MeshRenderer item in scr_cup[i].tr_R.GetComponentsInChildren<MeshRenderer>())
            {
                item.material = mat_bonusLineGround;
                if (item.tag == "bonuslinerand")
                    item.material = mat_bonusLineMarkierung;
            }
        }
    }
    /// <summary>
    /// Spawns the ball pattern for stage i, restyles its balls, enables a limited random set of
    /// enemies, and mirrors or rotates it at random. It returns the number of ball children for the
    /// stage's cup. Patterns exist only for stage indices 0 to 4.
    /// </summary>
    int SpawnCollectables(int i)
    {
        if (i == 0)
            tr = Instantiate(obj_balls1[Random.Range(0, obj_balls1.Length)]).transform;
        else if (i == 1)
            tr = Instantiate(obj_balls2[Random.Range(0, obj_balls2.Length)]).transform;
        else if (i == 2)
            tr = Instantiate(obj_balls3[Random.Range(0, obj_balls3.Length)]).transform;
        else if (i == 3)
            tr = Instantiate(obj_balls4[Random.Range(0, obj_balls4.Length)]).transform;
        else if (i == 4)
            tr = Instantiate(obj_balls5[Random.Range(0, obj_balls5.Length)]).transform;
        // Ball patterns sit at y 1, while stage bodies use -25.5. SpawnStage and the end piece
        // reset y themselves.
        v3_spawnPos.y = 1;

        // One model is drawn per stage, so every ball in a pattern shares the same mesh and
        // material.
        var modelIndex = Random.Range(0, currentModels.Count);
        foreach (var item in tr.GetComponentsInChildren<MeshFilter>())
        {
            if (CheckLastStage(i))
            {
                if (item.tag != "Enemy" && item.tag != "BOOM" && item.tag != "Deko")
                {
                    item.mesh = ms_crystal;
                    item.GetComponent<MeshRenderer>().material = mat_crystal;
                }
            }
            else
            {
                if (item.tag != "Enemy" && item.tag != "BOOM" && item.tag != "Deko")
                {
                    item.mesh = currentModels[modelIndex].mesh;
                    item.GetComponent<MeshRenderer>().material = currentModels[modelIndex].mn;
                }

            }

        }
        // Every enemy starts disabled. Only enemies whose name contains one of scr_Perm.type, as
        // set by CalculateEnemies, become candidates.
        scr_Perm.CalculateEnemies();
        int c_enemy = 0;
        List<Transform> allEnemys = new List<Transform>();
        foreach (Transform item in tr)
        {
            if (item.tag == "Enemy")
            {
                item.gameObject.SetActive(false);
                foreach (var tile in scr_Perm.type)
                {
                    if (item.name.Contains(tile))
                    {
                        c_enemy++;
                        allEnemys.Add(item);
                        break;
                    }
                }
            }
        }
        // Caps the enemy count at the number of candidates. For example, a requested 4 with 2
        // candidates becomes 2, and scr_Perm.i_enemies itself is lowered.
        scr_Perm.i_enemies = scr_Perm.i_enemies > c_enemy ? c_enemy : scr_Perm.i_enemies;
        // Picks enemies without replacement, so none is enabled twice.
        for (int i1 = 0; i1 < scr_Perm.i_enemies; i1++)
        {
            int r = Random.Range(0, allEnemys.Count);
            allEnemys[r].gameObject.SetActive(true);
            allEnemys.RemoveAt(r);
        }
        // On a bonus stage, every child is re-enabled, including enemies that were not picked.
        if (CheckLastStage(i))
        {
            foreach (Transform item in tr)
            {
                item.gameObject.SetActive(true);
            }
        }
        tr.position = v3_spawnPos;
        int c = 0;
        Transform tr_lookAt = new GameObject().transform;
        // r0 is ±1 and mirrors every child's x below, flipping the whole layout left to right half
        // of the time.
        int r0 = Random.Range(0, 2) == 1 ? 1 : -1;
        // Half of the time, every child not named Enemy2 is turned to look 4 units toward -z.
        if (Random.Range(0, 2) == 0)
        {
            foreach (Transform item in tr)
            {
                if (!item.name.Contains("Enemy2"))
                {
                    tr_lookAt.position = item.position - (Vector3.forward * 4);
                    item.LookAt(tr_lookAt);
                }
            }
        }
        // Destroy takes effect at the end of the frame, so tr_lookAt can still be positioned in
        // the next loop.
        Destroy(tr_lookAt.gameObject);
        // Enemies other than Enemy2 are always turned toward -z, even if the random turn above was
        // skipped.
        foreach (Transform item in tr)
        {
            if (!item.name.Contains("Enemy2"))
            {
                if (item.tag == "Enemy")
                {
                    tr_lookAt.position = item.position - (Vector3.forward);
                    item.LookAt(tr_lookAt);
                }
            }
        }
        // Any child that is neither Enemy nor BOOM becomes a ball. It gets the Ball tag, layer 11,
        // the shared scale and a plain gravity rigidbody, and it is counted in c.
        foreach (Transform item in tr)
        {
            if (item.tag != "Enemy" && item.tag != "BOOM")
            {
                item.tag = "Ball";
                item.gameObject.layer = 11;
                item.localScale = new Vector3(fl_ballSize, fl_ballSize, fl_ballSize);
                Rigidbody rb = item.GetComponent<Rigidbody>();
                rb.collisionDetectionMode = CollisionDetectionMode.Discrete;
                rb.mass = 0;
                rb.drag = 0;
                rb.angularDrag = 0;
                rb.useGravity = true;
                rb.interpolation = RigidbodyInterpolation.None;
                c++;
            }
            item.localPosition = new Vector3(item.localPosition.x * r0, item.localPosition.y, item.localPosition.z);
        }
        // Enemy3 children are put at local height 0.5 whatever the pattern gave them.
        foreach (Transform item in tr)
        {
            if (item.name.Contains("Enemy3"))
            {
                item.localPosition = new Vector3(item.localPosition.x, 0.5f, item.localPosition.z);
            }
        }
        // The last stage also gets an end piece matching the scenery: plain at levels 0 to 29 and
        // 90 onward without forest, house style for 30 to 89, and forest style otherwise. It is
        // spaced after the last ground the same way stages are.
        if (i == scr_Perm.i_stages - 1)
        {
            if (SpawnHouse() == 0 && SpawnForest() == 0)
                tr_temp = Instantiate(pref_end[Random.Range(0, pref_end.Length)].transform);
            else if (SpawnHouse() == 1 || SpawnHouse() == 2)
                tr_temp = Instantiate(pref_endHouse[Random.Range(0, pref_endHouse.Length)].transform);
            else if (SpawnForest() != 0)
                tr_temp = Instantiate(pref_endForest[Random.Range(0, pref_endForest.Length)].transform);
            v3_spawnPos.z += tr_temp.localScale.z / 2 + tr_preStage.localScale.z / 2 + 10;
            v3_spawnPos.y = -25.5f;
            tr_temp.position = v3_spawnPos;
        }
        return c;
    }
    /// <summary>
    /// True only for the last stage of a level whose displayed number is a multiple of 5. For
    /// example, with i_level 4 and 5 stages, only stage 4 qualifies.
    /// </summary>
    bool CheckLastStage(int i)
    {
        return (scr_Perm.i_level + 1) % 5 == 0 && i == scr_Perm.i_stages - 1 && scr_Perm.i_level != 0;
    }
    /// <summary>
    /// Houses beside the stage by level: none up to i_level 29, one from 30 to 59, two from 60 to
    /// 89, and none from 90 on, where SpawnForest takes over.
    /// </summary>
    public int SpawnHouse()
    {
        if (scr_Perm.i_level > 89)
        {
            return 0;
        }
        else if (scr_Perm.i_level > 59)
        {
            return 2;
        }
        else if (scr_Perm.i_level > 29)
        {
            return 1;
        }
        else
            return 0;
    }
    /// <summary>
    /// Two forest pieces from i_level 90 on, none before. It never overlaps with houses.
    /// </summary>
    public int SpawnForest()
    {
        if (scr_Perm.i_level > 89)
        {
            return 2;
        }
        else
            return 0;
    }
    /// <summary>
    /// Colours the shared materials from the palette scr_Perm holds, which changes every object
    /// using them.
    /// </summary>
    void SetEnvironment()
    {
        mat_water.color = scr_Perm.c_water;
        mat_ground.color = scr_Perm.c_ground;
        mat_bridge.color = scr_Perm.c_bridge;
        mat_markierung.color = scr_Perm.c_markierung;
    }
    /// <summary>
    /// Each frame, Update refreshes the gem and score texts and runs the revive timer. It also
    /// handles a pending end, steps the gem count-up, the score bounce and the end panel popup.
    /// </summary>
    void Update()
    {
        if (!bl_crystalAnim) ChangeCoins();
        // Pressing A marks the level as won, advances the level and leaves the scene through
        // GameRestart.
        if (Input.GetKeyDown(KeyCode.A))
        {
            bl_waitEnd = true;
            won = true;
            scr_Perm.i_level++;
            GameRestart();
        }
        fillTime();
        txt_scoreOut.text = "分数 " + i_score;
        txt_score.text = "分数 " + i_score;
        if (bl_waitEnd)
        {
            if (won)
            {
                // keysAdded makes AddKeys run only once per win, and waitKey holds off the win panel
                // until the key sequence has ended.
                if (!keysAdded)
                {
                    keysAdded = true;
                    instance.AddKeys();
                }
                // The early return also skips the gem count-up, score bounce and panel popup below
                // until waitKey clears.
                if (waitKey)
                {
                    return;
                }
                // The win panel appears one second after the key step finishes. This timer is not
                // reset, because the scene reloads after a level.
                fl_waitEndTime += Time.deltaTime;
                if (fl_waitEndTime >= 1)
                {
                    End(won);
                    bl_waitEnd = false;
                }
            }
            else
            {
                // A failed level offers a revive panel once, if no revive has been used and a
                // network is available. Otherwise it ends immediately.
                if (!perm.revive)
                {
                    if (perm.CheckNet())
                    {
                        obj_Revive.SetActive(true);
                    }
                    else
                        End(won);
                }
                else
                    End(won);
                bl_waitEnd = false;
            }
        }
        if (bl_crystalAnim)
        {
            fl_crystalSpeed += Time.deltaTime;
            if (fl_crystalSpeed >= 0.05f)
            {
                Crystal();
                fl_crystalSpeed = 0f;
            }
        }
        if (scoreBounceAnim)
        {
            TextBounce();
        }
        AnimActivateEnd();
    }
    /// <summary>
    /// Shows the saved gem balance in both gem texts and asks the shop to refresh. Update calls it
    /// every frame except while the count-up owns those texts.
    /// </summary>
    public static void ChangeCoins()
    {
        txt_myCrystalS.text = TransUnit(scr_Perm.i_gems);
        txt_myCrystalOutS.text = TransUnit(scr_Perm.i_gems);
        MyShop.instance.check();
    }
    /// <summary>
    /// With start true it only syncs the icon to the saved setting, which is how Start uses it.
    /// With false it toggles the setting first. It saves either way.
    /// </summary>
    public void ClickVib(bool start)
    {
        if (start == false)
        {
            scr_Perm.bl_setVibrate = !scr_Perm.bl_setVibrate;
            if (scr_Perm.bl_setVibrate == true)
            {
                img_Vib.sprite = spr_VibOn;
            }
            else
            {
                img_Vib.sprite = spr_VibOff;
            }
        }
        else
        {
            if (scr_Perm.bl_setVibrate == true)
            {
                img_Vib.sprite = spr_VibOn;
            }
            else
            {
                img_Vib.sprite = spr_VibOff;
            }
        }
        scr_Perm.Save();
    }
    /// <summary>
    /// Same pattern as ClickVib. The music setting enables or disables the music, player and main
    /// camera audio sources together.
    /// </summary>
    public void ClickMusic(bool start)
    {
        if (start == false)
        {
            scr_Perm.bl_setMusic = !scr_Perm.bl_setMusic;
            if (scr_Perm.bl_setMusic == true)
            {
                img_Muc.sprite = spr_mucOn;
                musicsound.GetComponent<AudioSource>().enabled = true;
                playersound.GetComponent<AudioSource>().enabled = true;
                Camera.main.GetComponent<AudioSource>().enabled = true;
            }
            else
            {
                img_Muc.sprite = spr_mucOff;
                musicsound.GetComponent<AudioSource>().enabled = false;
                playersound.GetComponent<AudioSource>().enabled = false;
                Camera.main.GetComponent<AudioSource>().enabled = false;
            }
        }
        else
        {
            if (scr_Perm.bl_setMusic == true)
            {
                img_Muc.sprite = spr_mucOn;
                musicsound.GetComponent<AudioSource>().enabled = true;
                playersound.GetComponent<AudioSource>().enabled = true;
                Camera.main.GetComponent<AudioSource>().enabled = true;
            }
            else
            {
                img_Muc.sprite = spr_mucOff;
                musicsound.GetComponent<AudioSource>().enabled = false;
                playersound.GetComponent<AudioSource>().enabled = false;
                Camera.main.GetComponent<AudioSource>().enabled = false;
            }
        }
        scr_Perm.Save();
    }
    /// <summary>
    /// One count-up step: moves 10 gems, or the remainder, from i_getCrystal to the displayed
    /// total. For example, 47 takes five steps (10, 10, 10, 10, 7), about 0.25 seconds. When
    /// nothing is left it stops, and Update goes back to showing the real balance.
    /// </summary>
    public void Crystal()
    {
        if (i_getCrystal != 0)
        {
            if (i_getCrystal >= 10)
            {
                i_getCrystal -= 10;
                i_animCrystal += 10;
            }
            else
            {
                i_animCrystal += i_getCrystal;
                i_getCrystal = 0;
            }
            txt_myCrystal.text = TransUnit(i_animCrystal);
            txt_myCrystalOut.text = TransUnit(i_animCrystal);
        }
        else
        {
            bl_crystalAnim = false;
        }
    }

    /// <summary>
    /// Grows the score text to 1.5 at 6 units per second, about 0.08 seconds, and then shrinks it
    /// back at 2 units per second, about 0.25 seconds. MoveTowards lands exactly on its target, so
    /// the equality checks do end each phase.
    /// </summary>
    public void TextBounce()
    {
        if (!scoreBounceTo)
        {
            obj_scoreS.transform.localScale = Vector3.MoveTowards(obj_scoreS.transform.localScale, Vector3.one * 1.5f, 6 * Time.deltaTime);
            if (obj_scoreS.transform.localScale == Vector3.one * 1.5f)
            {
                scoreBounceTo = true;
            }
        }
        else
        {
            obj_scoreS.transform.localScale = Vector3.MoveTowards(obj_scoreS.transform.localScale, Vector3.one, 2 * Time.deltaTime);
            if (obj_scoreS.transform.localScale == Vector3.one)
            {
                scoreBounceTo = false;
                scoreBounceAnim = false;
            }
        }
    }

    float fl_crystalSpeed;


    static bool bl_crystalAnim;
    [Space(32)]
    public GameObject[] obj_winPanel;
    public GameObject[] obj_losePanel;
    int index;
    float delta;
    static bool bl_animPanelPopup;
    static bool bl_animWin;
    /// <summary>
    /// Enables the win or lose panel elements one after another, every 0.525 seconds. For example,
    /// three elements appear at about 0.525, 1.05 and 1.575 seconds after End.
    /// </summary>
    void AnimActivateEnd()
    {
        if (bl_animPanelPopup)
        {
            delta += Time.deltaTime;
            if (delta >= 0.525f)
            {
                if (bl_animWin)
                {
                    if (index < obj_winPanel.Length)
                    {
                        obj_winPanel[index++].SetActive(true);
                        delta = 0f;
                    }
                    else
                        bl_animPanelPopup = false;
                }
                else
                {
                    if (index < obj_losePanel.Length)
                    {
                        obj_losePanel[index++].SetActive(true);
                        delta = 0f;
                    }
                    else
                        bl_animPanelPopup = false;
                }
            }
        }
    }

    [Space(32)]
    public GameObject obj_perfectText;
    public static GameObject obj_perfectTextS;
    public GameObject obj_bonusText;
    public static GameObject obj_bonusTextS;
    public GameObject obj_sizeText;
    public static GameObject obj_sizeTextS;
    public GameObject obj_mark;
    public static string s_perfect = "超级完美";
    public static string[] s_textother = new string[]
    {
        "奥力给！giao","给力 给力！","干的漂亮！！","牛掰 牛掰！","哦耶 哦耶！"
    };

    /// <summary>
    /// Copies the text objects into statics for the static ChangePerfectText and for callers
    /// elsewhere.
    /// </summary>
    void SetText()
    {
        obj_perfectTextS = obj_perfectText;
        obj_bonusTextS = obj_bonusText;
        obj_sizeTextS = obj_sizeText;
    }
    /// <summary>
    /// Writes the same string to the text and to its first child's Text, then shows it. A
    /// non-perfect result picks one of s_textother at random.
    /// </summary>
    public static void ChangePerfectText(bool perfect)
    {
        if (perfect)
        {
            obj_perfectTextS.GetComponent<Text>().text = s_perfect;
            obj_perfectTextS.transform.GetChild(0).GetComponent<Text>().text = s_perfect;
        }
        else
        {
            string str = s_textother[Random.Range(0, s_textother.Length)];
            obj_perfectTextS.GetComponent<Text>().text = str;
            obj_perfectTextS.transform.GetChild(0).GetComponent<Text>().text = str;
        }
        obj_perfectTextS.SetActive(true);
    }
    public void ClickMap()
    {
        Scr_Fade.SetScene(1);
        SDK.ShowAD(ADType.Interstitial);
    }
    /// <summary>
    /// Shows the map marker when the gems cover the threshold for the map's current index: 25 at
    /// index 0, 100 at index 1, and 300 beyond that unless scr_Map.max is set. Nothing hides it
    /// here.
    /// </summary>
    public void MapMark()
    {
        if (scr_Map.index == 0)
        {
            if (scr_Perm.i_gems >= 25)
            {
                obj_mark.SetActive(true);
                return;
            }
        }
        else if (scr_Map.index == 1)
        {
            if (scr_Perm.i_gems >= 100)
            {
                obj_mark.SetActive(true);
                return;
            }
        }
        else
        {
            if (!scr_Map.max)
            {
                if (scr_Perm.i_gems >= 300)
                {
                    obj_mark.SetActive(true);
                    return;
                }
            }
        }
    }

    [Space(32)]
    public GameObject obj_Revive;
    public Image img_fillRevive;
    float t;
    public GameObject but_revive;
    public GameObject but_ok;

    /// <summary>
    /// Fills the revive bar over 3 seconds and ends the level at 4 seconds if the panel is still
    /// open. The bar is already full for the final second.
    /// </summary>
    void fillTime()
    {
        if (obj_Revive.activeInHierarchy)
        {
            t += Time.deltaTime;
            img_fillRevive.fillAmount = t / 3;

            if (t >= 4)
            {
                obj_Revive.SetActive(false);
                End(won);
            }

        }
    }
    /// <summary>
    /// Revives only when perm.ShowReward returns true. It marks the revive as used, sets the
    /// current stage's cup rotating and closes the panel.
    /// </summary>
    public void Weiter()
    {
        if (perm.ShowReward())
        {
            perm.revive = true;
            scr_cup[stageNow].bl_rotate = true;
            obj_Revive.SetActive(false);
        }
    }

    public GameObject obj_getGems;
    bool bl_gems;
    /// <summary>
    /// Pays five times the shown level reward through the count-up and coin effects, then reloads
    /// scene 0 after half a second. bl_gems set here makes GameRestart skip its interstitial.
    /// </summary>
    public void GetGems()
    {
        perm.revive = false;
        bl_gems = true;
        obj_getGems.SetActive(false);
        i_animCrystal = scr_Perm.i_gems;
        bl_crystalAnim = true;
        instance.CoinFX(Mathf.Clamp(i_getCrystal, 0, 20));
        // The reward is read back from txt_endCrystal, which Start set to the original
        // i_getCrystal. It stays correct after Crystal has consumed i_getCrystal.
        scr_Perm.i_gems += int.Parse(txt_endCrystal.text) * 5;
        ChangeCoins();
        scr_Perm.Save();
        Debug.Log(i_getCrystal);
        // Invoke finds the method by name, so this string must match _Restart.
        Invoke("_Restart", 0.5f);
    }
    public void _Restart()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Shortens large counts with K, M, B or T, using the "n" format with two decimals. For
    /// example, 1500 gives "1.50K" under an English culture, and 999 prints as "999".
    /// </summary>
    public static string TransUnit(int v)
    {
        float value = v;
        if (value >= 1e12f)
        {
            return (value / 1e12f).ToString("n") + "T";
        }
        if (value >= 1e9f)
        {
            return (value / 1e9f).ToString("n") + "B";
        }
        if (value >= 1e6f)
        {
            return (value / 1e6f).ToString("n") + "M";
        }
        if (value >= 1000f)
        {
            return (value / 1000f).ToString("n") + "K";
        }
        return value.ToString();
    }

    public void CoinFX(int count, int type = 0)
    {
        StartCoroutine(coinFx(count, type));
    }

    /// <summary>
    /// Spawns count coin and effect pairs 0.1 seconds apart, at random points within radius 10 of
    /// the coin camera and 30 units ahead of it. With count 0 the loop body never runs, so none of
    /// the follow-up steps happen.
    /// </summary>
    IEnumerator coinFx(int count, int type = 0)
    {
        for (int i = 0; i < count; i++)
        {
            Vector2 offset = Random.insideUnitCircle * 10f;
            Vector3 pos = new Vector3(offset.x + coinCamera.transform.position.x, offset.y + coinCamera.transform.position.y, coinCamera.transform.position.z + 30);
            Instantiate(coinPre, pos, Quaternion.identity, coinCamera.transform);
            Instantiate(coinfxx, pos, Quaternion.identity, coinCamera.transform);
            // After the last coin of a type 0 run and a 1.5 second pause, exactly one follow-up
            // runs. A model is unlocked at i_level 2 or a multiple of 5 while models remain.
            // Otherwise the chest flow runs on key levels when MyChestPanel.IsNew() is true, and
            // failing both, the scene restarts.
            if (type == 0 && i == count - 1)
            {
                Debug.Log(scr_Perm.i_level);
                yield return new WaitForSeconds(1.5f);
                if ((scr_Perm.i_level == 2 || scr_Perm.i_level % 5 == 0) && modelIndex < orgModels.Count)
                {
                    UnlockModel();
                }
                else if ((scr_Perm.i_level % 5 == 1 || scr_Perm.i_level % 5 == 3) && scr_Perm.i_level != 1 && MyChestPanel.IsNew())
                {
                    OnUnlockBtClick();
                }
                else
                {
                    GameRestart();
                }
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
