/*
 * Upgrade screen that unlocks a fixed sequence of objects, one per purchase, paid in gems. The
 * static index is the count of unlocked objects, and it is saved and loaded by scr_Perm together
 * with max. Check turns index into a price, shows exactly the first index objects, and refreshes
 * the gem labels and the buy button. Buy and the ad reward callback both change the gem count,
 * then call Check and scr_Perm.Save so the screen and the save file agree.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class scr_Map : MonoBehaviour
{
    public GameObject[] allobjects;
    private int i_cost;
    public Text txt_cost;
    public Text txt_gemsOut;
    public Text txt_gems;
    /// <summary>
    /// Set once index reaches allobjects.Length; persisted by scr_Perm.
    /// </summary>
    public static bool max;
    public static int index;
    public Button but_Buy;
    public Sprite but_BuyFalse, but_BuyTrue;
    public GameObject creatimg;

    public Color color1;
    public Color color0;
    

    private void Start()
    {
        Check();
        
        // creatimg stays hidden once at least one object has been bought.
        if (index > 0)
        {
            creatimg.SetActive(false);
        }
        
    }

    private void Check()
    {
        // Price by index is 1000, 1100, 1300, 1600, 2000, 2500, 3100, 3800. For any other index,
        // i_cost keeps the value from the previous call.
        if (index == 0)
        {
            i_cost = 1000;
        }
        else if (index == 1)
        {
            i_cost = 1100;
        }
        else if (index == 2)
        {
            i_cost = 1300;
        }
        else if (index == 3)
        {
            i_cost = 1600;
        }
        else if (index == 4)
        {
            i_cost = 2000;
        }
        else if (index == 5)
        {
            i_cost = 2500;
        }
        else if (index == 6)
        {
            i_cost = 3100;
        }
        else if (index == 7)
        {
            i_cost = 3800;
        }


        // Objects 0 to index - 1 are active and the rest inactive; for example, index 3 shows
        // allobjects[0], [1] and [2].
        for (int i = 0; i < allobjects.Length; i++)
        {
            if (i < index)
            {
                allobjects[i].SetActive(true);
            }
            else
            {
                allobjects[i].SetActive(false);
            }
        }
        txt_gemsOut.text = TransUnit(scr_Perm.i_gems);
        txt_gems.text = TransUnit(scr_Perm.i_gems);
        // Affordability is decided before the max check, so once every object is bought the button
        // is disabled below whatever the gem count.
        if (scr_Perm.i_gems >= i_cost)
        {
            but_Buy.interactable = true;
            txt_cost.color = Color.white;
            but_Buy.image.sprite = but_BuyTrue;
        }
        else
        {
            but_Buy.interactable = false;
            but_Buy.image.sprite = but_BuyFalse;
        }

        // At full count the cost label shows fixed text instead of a price.
        if (index == allobjects.Length)
        {
            max = true;
            txt_cost.text = "已满级";
            txt_cost.color = Color.white;
            but_Buy.interactable = false;
        }
        else
        {
            txt_cost.text = TransUnit(i_cost);
        }
    }

    public void Buy()
    {
        // Does nothing when fully upgraded or when gems are short. Otherwise it pays the cost,
        // advances index, refreshes the UI with the next price and saves.
        if (allobjects.Length != index)
        {
            if (scr_Perm.i_gems >= i_cost)
            {
                scr_Perm.i_gems -= i_cost;
                index += 1;
                Check();
                creatimg.SetActive(false);


                scr_Perm.Save();
            }
        }
    }

    public void Back()
    {
        Scr_Fade.SetScene(0);
    }

    public void getcoin()
    {
        // Passes GetADSRewards and GetADSRewardsCancel as the completion and failure callbacks.
        SDK.GetInstence().ShowADVideo(GetADSRewards, GetADSRewardsCancel);

        Debug.Log("看视频");
    }

    /// <summary>
    /// 当广告视频播放完成时
    /// </summary>
    void GetADSRewards()
    {

        // Clears revive on scr_Game.perm and grants 500 gems. After saving, it re-runs Check so
        // the buy button reflects the new balance.
        scr_Game.perm.revive = false;
        scr_Perm.i_gems += 500;
        txt_gemsOut.text = TransUnit(scr_Perm.i_gems);
        txt_gems.text = TransUnit(scr_Perm.i_gems);

        scr_Perm.Save();
        Check();
    }
    /// <summary>
    /// 当广告视频播放失败时
    /// </summary>
    void GetADSRewardsCancel()
    {
    }
    /// <summary>
    /// Divides by the largest matching power of 1000 and formats with the "n" format in the current
    /// culture plus a suffix. For example, 2500 gives 2.50K under an English culture, and 999 gives
    /// 999.
    /// </summary>
    public static string TransUnit(int v)
    {
        float f = v;
        if (f >= 1000000000000)
        {
            return (f / 1000000000000f).ToString("n") + "T";
        }

        if (f >= 1000000000)
        {
            return (f / 1000000000f).ToString("n") + "B";
        }

        if (f >= 1000000)
        {
            return (f / 1000000f).ToString("n") + "M";
        }

        if (f >= 1000)
        {
            return (f / 1000f).ToString("n") + "K";
        }
        return f.ToString();
    }
}
