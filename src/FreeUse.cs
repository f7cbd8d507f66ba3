using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers a skin for a rewarded video. RandomSkin takes the highest skin id from 11 down to 6 not
/// in scr_Shop.skins. ShowFreeUse then shows the popup with that skin's icon, and the ad's success
/// callback hides it and grants the skin through MyShop.
/// </summary>
public class FreeUse : MonoBehaviour
{
    public GameObject P_InScene;
    public List<GameObject> PlayerClone;
    public Sprite[] playerIcon;
    public Image P_Icon;
    public GameObject FreeUseSkin;
    public static FreeUse ins;
    public int i;

    public GameObject playerscript;

    private void Awake()
    {
        ins = this;
        FreeUseSkin.SetActive(false);
    }

    public void ShowFreeUse()
    {
        if (!RandomSkin()) return;
        FreeUseSkin.SetActive(true);
        // The icon array starts at skin 6, so skin 9 uses slot 3.
        P_Icon.sprite = MyShop.instance.playerIcons2[i - 6];
    }

    public bool RandomSkin()
    {
        // For example, owning 10 and 11 selects 9. If all of 6 to 11 are owned it returns false
        // and no popup appears.
        for (var j = 11; j > 5; j--)
            if (!scr_Shop.skins.Contains(j))
            {
                i = j;
                return true;
            }

        return false;
    }

    public void FreeUseButClick()
    {
        SDK.GetInstence().ShowADVideo(delegate
        {
            FreeUseSkin.SetActive(false);
            MyShop.instance.FreeUse(i);
        }, delegate {

        });
        Debug.Log("看视频");
    }

    public void NoThanksClick()
    {
        FreeUseSkin.SetActive(false);
    }
}
