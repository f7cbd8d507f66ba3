/*
 * Builds a row of stage markers for the current level and keeps the current one highlighted as
 * play advances. Start runs LevelUI, which creates one prefab image per stage (scr_Perm.i_stages),
 * spaces them 98 units apart around the centre and publishes the array through the static
 * img_levelS. Update and ChangeStageColor both work on img_levelS using scr_Game.stageNow. On
 * every fifth level, Start also schedules RewardStage to restyle the last marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class scr_LevelBar : MonoBehaviour
{
    public Image img_first;
    public Image img_bar;
    public Image now_Lve;
    public Image now_Lve_out;
    public Image Rew_Lve;
    public GameObject pref_levelImg;
    public Image[] img_level;
    /// <summary>
    /// Static copy of img_level, so the static ChangeStageColor can reach the markers; it holds the
    /// array of the bar that most recently ran LevelUI.
    /// </summary>
    public static Image[] img_levelS;
    /// <summary>
    /// Counts markers created on the odd-count branch only, and is never reset.
    /// </summary>
    public int jj;
    public Vector2 bar_vec2;
    void LevelUI()
    {
        img_level = new Image[scr_Perm.i_stages];
        float x = 98f;

        // With an even count the markers straddle the centre by half a step: for 4 stages i_v is 2
        // and f_now is -196 + 49 = -147, giving -147, -49, 49, 147.
        if (scr_Perm.i_stages % 2 /* 判断奇偶*/ == 0)
        {
            int i_v = scr_Perm.i_stages / 2;
            float f_now = -x * i_v + x / 2f;

            for (int i = 0; i < scr_Perm.i_stages; i++)
            {
                Transform ima_now = Instantiate(pref_levelImg).transform;
                img_level[i] = ima_now.GetComponent<Image>();
                ima_now.SetParent(this.transform, false);
                ima_now.localPosition = new Vector3(f_now + x * i, 0f, 0f);
            }
        }
        else
        {
            // With an odd count the middle marker sits at 0: for 5 stages v is 2 and f is -196,
            // giving -196, -98, 0, 98, 196.
            int v = scr_Perm.i_stages / 2;
            float f = -x * v;

            for (int i = 0; i < scr_Perm.i_stages; i++)
            {
                Transform ima_now = Instantiate(pref_levelImg).transform;
                img_level[i] = ima_now.GetComponent<Image>();
                ima_now.SetParent(this.transform, false);
                ima_now.localPosition = new Vector3(f + x * i, 0f, 0f);
                jj++;
            }
        }

        img_levelS = img_level;
        // Bar width is bar_vec2.x per marker and height is bar_vec2.y.
        img_bar.rectTransform.sizeDelta = new Vector2(bar_vec2.x * img_level.Length, bar_vec2.y);
    }

    private void Update()
    {

        // When stageNow equals the marker count, the last marker (stageNow - 1) gets the current
        // look instead of an index past the end.
        if (scr_Game.stageNow == img_levelS.Length)
        {
            img_levelS[scr_Game.stageNow-1].transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
            img_levelS[scr_Game.stageNow-1].sprite = now_Lve.sprite;
            img_levelS[scr_Game.stageNow-1].color = now_Lve.color;
        }
        else
        {
            img_levelS[scr_Game.stageNow].transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
            img_levelS[scr_Game.stageNow].sprite = now_Lve.sprite;
            img_levelS[scr_Game.stageNow].color = now_Lve.color;
        }
        

        // The previous marker returns to scale 1 with the finished sprite and colour. This runs
        // after the branch above, so when stageNow equals the count the last marker ends the frame
        // with the finished look.
        if (scr_Game.stageNow != 0)
        {
            img_levelS[scr_Game.stageNow - 1].transform.localScale = Vector3.one;
            img_levelS[scr_Game.stageNow - 1].sprite = now_Lve_out.sprite;
            img_levelS[scr_Game.stageNow - 1].color = now_Lve_out.color;
        }

    }


    public bool IsRew = true;

    void Start()
    {
        LevelUI();
        // Levels 4, 9, 14 and so on set the crystal reward to 100. RewardStage runs 0.2 s later,
        // after LevelUI has created the markers.
        if ((scr_Perm.i_level + 1) % 5 == 0 && scr_Perm.i_level != 0)
        {
            scr_Game.i_getCrystal = 100;
            Invoke("RewardStage", .2f);
        }
        // The label and its child get the same 1-based level text.
        img_first.transform.GetChild(0).GetComponent<Text>().text = "第 " + (scr_Perm.i_level + 1).ToString() + " 关";
        img_first.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "第 " + (scr_Perm.i_level + 1).ToString() + " 关";
    }

    public static void ChangeStageColor()
    {
        // Shows the first child of the just-finished stage's marker; needs stageNow of at least 1.
        img_levelS[scr_Game.stageNow - 1].transform.GetChild(0).gameObject.SetActive(true);
    }

    public void RewardStage()
    {
        img_level[img_level.Length - 1].sprite = Rew_Lve.sprite;
        img_level[img_level.Length - 1].color = Rew_Lve.color;
        Debug.Log("奖励" + (img_level.Length - 1));
        Debug.Log("奖励关");
        IsRew = true;
    }
}
