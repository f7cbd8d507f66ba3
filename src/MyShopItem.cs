/*
 * One shop tile. Init sets its sprite and skin index, shows it locked unless scr_Shop.skins holds
 * the index or it is the selected skin, and subscribes to MyShop.OnSkinUnlock. When that event
 * names this index, the tile unlocks and selects itself; Buy also selects it. Selecting recolours
 * the outlines of every tile under the grandparent and passes the index to the scr_Shop on
 * pan_Shop.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MyShopItem : MonoBehaviour
{
    [Header("Images")]
    public Image backgroundImage;
    public Image skinIcon;
    public Image placeholderIcon;
    public Image LockedIcon;
    public GameObject SelectedOutline;
    public GameObject LockedOutline;
    public Image starImage;
    public int i;
    Outline outline;

    [HideInInspector]
    public Button button;
    public Color selectedC;
    public Color unSelectC;
    public Color unlockedC;
    public Color lockC;
    void Start()
    {
        button = GetComponent<Button>();
    }
    private void OnDestroy()
    {
        MyShop.OnSkinUnlock -= OnSkinUnlock;
    }
    public void Init(Sprite sp,int index)
    {
        // Init can run before Start, which is why the button is fetched here when still null.
        // OnDestroy removes this handler.
        MyShop.OnSkinUnlock += OnSkinUnlock;
        if (button == null)
        {
            button = GetComponent<Button>();
        }
        skinIcon.sprite = sp;
        i = index;
        if (scr_Shop.skins.Contains(i))
        {
            button.interactable = true;
            LockedIcon.gameObject.SetActive(false);
        }
        else
        {
            button.interactable = false;
            LockedIcon.gameObject.SetActive(true);
        }
        if (index == scr_Shop.i_selectedSkin)
        {
            Select();
            button.interactable = true;
            LockedIcon.gameObject.SetActive(false);
        }
    }
    public void Select()
    {
        // Searching from the grandparent means every tile under it loses its highlight before this
        // tile gets selectedC.
        foreach (MyShopItem item in transform.parent.parent.GetComponentsInChildren<MyShopItem>())
        {
            item.SelectedOutline.GetComponent<Image>().color = unSelectC;
        }
        SelectedOutline.GetComponent<Image>().color = selectedC;
    }
    public void OnSkinUnlock(int index)
    {
        if (index!= i)
        {
            return;
        }
        button.interactable = true;
        LockedIcon.gameObject.SetActive(false);
        Select();
        GameObject.Find("pan_Shop").GetComponent<scr_Shop>().Select(index);
    }

    public void Buy()
    {
        Select();
        GameObject.Find("pan_Shop").GetComponent<scr_Shop>().Select(i);

    }
}
