/*
 * Drives a three-page skin shop. On Start it loads three sprite sets from Resources and fills
 * basePanel, bigPanel and sPanel with MyShopItem tiles whose indices continue across the pages.
 * Page changes from MyScrollRect switch which title is highlighted and which buttons show. The
 * coin button spends gems at a price that check derives from unclockCount, and the video button
 * grants an unlock in the SDK callback; both start Unlock, which flashes the locked tiles of a
 * panel at random and grants the last one. Unlocks reach the tiles through the static OnSkinUnlock
 * event.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyShop : MonoBehaviour
{
    public Sprite[] playerIcons1;
    public Sprite[] playerIcons2;
    public Sprite[] playerIcons3;
    public MyScrollRect scrollRect;
    public Transform basePanel;
    public Transform bigPanel;
    public Transform sPanel;
    public GameObject shopItem;
    public GameObject text3;
    public GameObject leftRow;
    public GameObject rightRow;
    public Text txt1, txt2,txt3;
    public Color color2;
    public Button buttonCoin,buttonVideo;
    public GameObject butVideoImg;
    public Button buttonAdd;
    public Text buttonCoin_Text;
    public Text buttonCoin_Text2;
    public scr_Shop ss;
    public int i_cost;
    public int unclockCount;

    /// <summary>
    /// Set in Awake, so the most recently woken MyShop is the one referenced.
    /// </summary>
    public static MyShop instance;

    public Color undo;
    public GameObject tanhao;
    public Color COL1;
    public Color COL2;
    public Color COL5;
    public Color COL6;

    public Sprite buttonCoinFalse;
    public Sprite buttonCoinTrue;

    public static event Action<int> OnSkinUnlock;
    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        // unclockCount is read once here from scr_Perm and selects the price tier in check.
        unclockCount = scr_Perm.i_shopCoin;
        txt1.color = Color.white;
        txt2.color = color2;
        txt3.color = color2;
        // The LoadAll order decides which sprite gets which skin index, because CreateSkins
        // numbers tiles in array order.
        playerIcons1 = Resources.LoadAll<Sprite>("PlayerIcon/1/");
        playerIcons2 = Resources.LoadAll<Sprite>("PlayerIcon/2/");
        playerIcons3 = Resources.LoadAll<Sprite>("PlayerIcon/3/");
        CreateSkins();
        scrollRect.OnLanChange += OnLanChange;
        buttonCoin.onClick.AddListener(() =>
        {
            // check runs first so that i_cost matches the current unclockCount before gems are
            // compared.
            check();

            if (scr_Perm.i_gems>=i_cost)
            {
                // The button stays disabled during the Unlock animation; Unlock re-enables it and
                // calls check again when it finishes.
                buttonCoin.interactable = false;
                buttonCoin.image.sprite = buttonCoinFalse;
                scr_Perm.i_gems -= i_cost;
                scr_Perm.Save();
                StartCoroutine(Unlock(basePanel));
            }
        }
        );
        buttonVideo.onClick.AddListener(() =>
        {
            // The first delegate holds the reward; the second is left empty.
            SDK.GetInstence().ShowADVideo(delegate {

                StartCoroutine(Unlock(bigPanel));
                // Unlock has only started its first scale tween at this point, so this check sees
                // the panel as it was before this reward.
                if (IsUnlockAll(bigPanel))
                {
                    buttonVideo.interactable = false;
                }

                check();
                if (i_cost == -1)
                {
                    buttonCoin_Text.text = "无";
                    buttonCoin_Text2.text = buttonCoin_Text.text;
                    buttonCoin.interactable = false;
                    buttonCoin.image.sprite = buttonCoinFalse;
                }
                else
                {
                    buttonCoin_Text.text = TransUnit(i_cost);
                    buttonCoin_Text2.text = buttonCoin_Text.text;
                }

            }, delegate {
            });


            Debug.Log("看视频");


        }
        );
    }

    private void OnDestroy()
    {
        scrollRect.OnLanChange -= OnLanChange;
    }

    private void CreateSkins()
    {
        // cou and cou2 end up as the counts of the first two sprite sets, so indices continue
        // across panels. For example, with 6 and 8 sprites, base tiles get 0-5, big tiles get 6-13
        // and s tiles start at 14.
        int cou = 0;
        for (int i = 0; i < playerIcons1.Length; i++)
        {
            GameObject go = Instantiate(shopItem, basePanel);
            MyShopItem mi = go.GetComponent<MyShopItem>();
            mi.Init(playerIcons1[i], i);
            cou = i + 1;
        }
        int cou2 = 0;
        for (int i = 0; i < playerIcons2.Length; i++)
        {
            GameObject go = Instantiate(shopItem, bigPanel);
            MyShopItem mi = go.GetComponent<MyShopItem>();
            mi.Init(playerIcons2[i], i + cou);
            cou2 = i + 1;
        }
        for (int i = 0; i < playerIcons3.Length; i++)
        {
            GameObject go = Instantiate(shopItem, sPanel);
            MyShopItem mi = go.GetComponent<MyShopItem>();
            mi.Init(playerIcons3[i], i + cou + cou2);
        }
    }

    /// <summary>
    /// Highlights the current page's title in white and dims the others to color2. The coin and add
    /// buttons show only on page 0, the video button only on page 1, and text3 only on page 2.
    /// leftRow is hidden only on page 0, while rightRow is shown on page 1 and hidden on page 2.
    /// </summary>
    private void OnLanChange(int index)
    {
        switch (index)
        {
            case 0:
                txt1.color = Color.white;
                txt2.color = color2;
                txt3.color = color2;
                break;
            case 1:
                txt2.color = Color.white;
                txt1.color = color2;
                txt3.color = color2;
                break;
            case 2:
                txt3.color = Color.white;
                txt1.color = color2;
                txt2.color = color2;
                break;
            default:
                break;
        }
        if (index == 0)
        {
            buttonCoin.gameObject.SetActive(true);
            buttonAdd.gameObject.SetActive(true);
            buttonVideo.gameObject.SetActive(false);
            text3.SetActive(false);
            leftRow.SetActive(false);
        }
        else
        {
            buttonCoin.gameObject.SetActive(false);
            buttonAdd.gameObject.SetActive(false);
            text3.SetActive(false);
            leftRow.SetActive(true);
            if (index == 2)
            {
                buttonVideo.gameObject.SetActive(false);
                text3.SetActive(true);
                rightRow.SetActive(false);

            }
            else
            {
                buttonVideo.gameObject.SetActive(true);
                rightRow.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Collects the panel's locked tiles (non-interactable buttons), then repeatedly picks one at
    /// random, pulses it to 1.2 and back, and removes it from the list. Each locked tile flashes
    /// once, but only the tile picked last is actually granted. If nothing is locked, only the
    /// button reset at the end runs.
    /// </summary>
    IEnumerator Unlock(Transform t)
    {
        List<MyShopItem> lockedItems = new List<MyShopItem>();
        foreach (MyShopItem item in t.GetComponentsInChildren<MyShopItem>())
        {
            if (!item.button.interactable)
            {
                lockedItems.Add(item);
            }
        }
        while (lockedItems.Count >= 1)
        {
            int r = UnityEngine.Random.Range(0, lockedItems.Count);

            {

                MyShopItem myShopItem = lockedItems[r];
                bool goon = false;
                myShopItem.transform.DOScale(1.2f, 0.2f).SetAutoKill(true).OnComplete(() =>
                {
                    myShopItem.transform.DOScale(1f, 0.2f).SetAutoKill(true);
                    goon = true;
                });
                // Waits for the grow tween to finish, so the pulses play one at a time.
                yield return new WaitUntil(() => goon);
                if (lockedItems.Count == 1)
                {
                    // Indices below 6 go through scr_Shop.CoinUnlock, and others are added to
                    // scr_Shop.skins directly. Either way, OnSkinUnlock then tells the matching
                    // tile to unlock and select itself.
                    if (myShopItem.i < 6)
                    ss.CoinUnlock(myShopItem.i);
                    else
                    scr_Shop.skins.Add(myShopItem.i);


                    OnSkinUnlock(myShopItem.i);


                }
            }
            lockedItems.RemoveAt(r);
            yield return null;

        }
        buttonCoin.interactable = true;
        buttonCoin.image.sprite = buttonCoinTrue;
        check();
        if (IsUnlockAll(t))
        {
            // Only a panel whose Transform is named exactly bigPanel disables the video button.
            if (t.name == "bigPanel")
            {
                buttonVideo.interactable = false;
            }


        }
    }

    /// <summary>
    /// Returns true when no tile under t has a non-interactable button; an empty panel counts as
    /// fully unlocked.
    /// </summary>
    public bool IsUnlockAll(Transform t)
    {
        foreach (MyShopItem item in t.GetComponentsInChildren<MyShopItem>())
        {
            if (!item.button.interactable)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Grants skin s without spending gems: it broadcasts the unlock to the tiles, then records s
    /// in scr_Shop.skins.
    /// </summary>
    public void FreeUse(int s)
    {
        print(s);
        OnSkinUnlock(s);
        scr_Shop.skins.Add(s);

    }

    /// <summary>
    /// After the video reward it adds 500 gems, refreshes the coin display, saves, and reruns check
    /// so the buy button reflects the new balance.
    /// </summary>
    public void AddCoins()
    {
        SDK.GetInstence().ShowADVideo(delegate {
            scr_Perm.i_gems += 500;
            scr_Game.ChangeCoins();
            scr_Perm.Save();

            check();
        }, delegate {
        });


        Debug.Log("看视频");

    }

    private void Update()
    {
    }


    /// <summary>
    /// Divides by the largest unit the value reaches and formats with "n", which adds group
    /// separators and two decimals. For example, 2500 gives 2.50K under a dot-decimal culture, and
    /// 999 is returned as 999. Because the input is an int, the T branch is never reached.
    /// </summary>
    public static string TransUnit(int v)
    {
        float value = v;
        if (value >= 1000000000000f)
        {
            return (value / 1000000000000f).ToString("n") + "T";
        }
        if (value >= 1000000000f)
        {
            return (value / 1000000000f).ToString("n") + "B";
        }
        if (value >= 1000000f)
        {
            return (value / 1000000f).ToString("n") + "M";
        }
        if (value >= 1000f)
        {
            return (value / 1000f).ToString("n") + "K";
        }

        return value.ToString();
    }
    /// <summary>
    /// Maps unclockCount to a price: 0 gives 1000, 1 gives 2000, and so on up to 4 giving 5000,
    /// while 5 or more gives -1, meaning nothing is left to buy. A negative count leaves i_cost
    /// unchanged. The exclamation mark and coin button light up when gems cover the price.
    /// </summary>
    public void check()
    {
        
        if (IsUnlockAll(bigPanel))
        {
            buttonVideo.interactable = false;
        }

        if (unclockCount == 0)
            i_cost = 1000;
        if (unclockCount == 1)
            i_cost = 2000;
        if (unclockCount == 2)
            i_cost = 3000;
        if (unclockCount == 3)
            i_cost = 4000;
        if (unclockCount == 4)
            i_cost = 5000;
        if (unclockCount >= 5)
            i_cost = -1;

        if (i_cost <= scr_Perm.i_gems)
        {
            tanhao.SetActive(true);
            buttonCoin.interactable = true;
            buttonCoin.image.sprite = buttonCoinTrue;
        }
        else
        {
            tanhao.SetActive(false);
            buttonCoin.interactable = false;
            buttonCoin.image.sprite = buttonCoinFalse;
        }
        // The -1 case is handled last so it overrides the enabled state set above whenever the
        // balance comparison passed.
        if (i_cost == -1)
        {
            buttonCoin_Text.text = "无";
            buttonCoin_Text2.text = buttonCoin_Text.text;
            buttonCoin.interactable = false;
            buttonCoin.image.sprite = buttonCoinFalse;

        }
        else
        {
            buttonCoin_Text.text = TransUnit(i_cost);
            buttonCoin_Text2.text = buttonCoin_Text.text;


        }


    }
}
