/*
 * Runs a skin shop in which every prefab in pref_skins is instantiated twice: once as a shop
 * preview under tr_parent and once as a wearable copy under tr_player. Owned skin indices are kept
 * in the static skins list, and the equipped index is kept in the static i_selectedSkin, so both
 * outlive this component. Browsing moves i_selectedPage through the previews. BuyOrSelect, Select
 * and CoinUnlock swap the equipped copy, spend gems or count coin unlocks, and then call
 * scr_Perm.Save.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class scr_Shop : MonoBehaviour
{
    public GameObject[] pref_skins;
    public GameObject pref_shopButton;

    // Parents
    public Transform tr_parent;
    public GameObject obj_shopCam;
    public GameObject obj_otherCanvas;

    // Skins
    [SerializeField]
    private GameObject[] shopSkins;
    private GameObject[] shopButton;
    private GameObject[] skinsImPlayer;

    /// <summary>
    /// Indices of owned skins, shared by every instance because the list is static. CoinUnlock adds
    /// without checking for an existing entry, and Bought still answers correctly with repeats.
    /// </summary>
    public static List<int> skins = new List<int>();

    // Player
    [Space(16)]
    public Transform tr_player;



    // Selected
    public static int i_selectedSkin = 0;
    /// <summary>
    /// Index of the preview being browsed, kept apart from i_selectedSkin, the equipped skin;
    /// BuildShop and OnEnable reset it to the equipped one.
    /// </summary>
    private int i_selectedPage = 0;

    public Text txt_name;
    
    public Sprite spr_select;
    public Sprite spr_buy;

    

    /// <summary>
    /// Stays false until the first OnEnable. Unity calls OnEnable before Start, so at that point
    /// the skin arrays have not been built yet.
    /// </summary>
    private bool first;

    /// <summary>
    /// Gem price charged by BuyOrSelect for any skin not yet in skins.
    /// </summary>
    private int cost=750;
    public GameObject player;
    public GameObject shopCanvas;

    // Use this for initialization
    public void Start()
    {
        // Skin 0 is always owned, and the search keeps a second 0 out when a new instance starts
        // with the static list already filled.
        bool hasSkin0 = false;
        foreach (var item in skins)
        {
            if (item == 0)
            {
                hasSkin0 = true;
                break;
            }
        }
        if (!hasSkin0)
            skins.Add(0);
        BuildShop();
        
    }

    /// <summary>
    /// Opens the shop by calling SDK.ShowAD first, then turning on the shop camera and canvas. It
    /// disables scr_Player while browsing; ExitBut turns it back on.
    /// </summary>
    public void shopbt()
    {
            SDK.ShowAD(ADType.Forced);
        
        obj_shopCam.SetActive(true);
        shopCanvas.GetComponent<Canvas>().enabled = true;
        player.GetComponent<scr_Player>().enabled=false;
    }
	
	// Update is called once per frame
	public void Update () {
        
	}





    /// <summary>
    /// Indexes both arrays with i_selectedSkin, so that value must be below pref_skins.Length. With
    /// an empty pref_skins nothing is shown, but the page is still reset.
    /// </summary>
    private void BuildShop()
    {
        shopSkins = new GameObject[pref_skins.Length];
        skinsImPlayer = new GameObject[pref_skins.Length];

        for (int i = 0; i < pref_skins.Length; i++)
        {
            //Shop
            shopSkins[i] = Instantiate(pref_skins[i]);
            // The local transform is set while the clone sits at the scene root, and SetParent
            // with false keeps these values as local ones under tr_parent.
            shopSkins[i].transform.localEulerAngles = new Vector3(45, 180, 0);
            shopSkins[i].transform.localScale = new Vector3(40, 26.666666f, 40);
            shopSkins[i].transform.localPosition = new Vector3(0, 0, -40);
            shopSkins[i].transform.SetParent(tr_parent, false);
            shopSkins[i].SetActive(false);
            
            //Player
            skinsImPlayer[i] = Instantiate(pref_skins[i]);
            skinsImPlayer[i].transform.SetParent(tr_player, false);
            skinsImPlayer[i].transform.localPosition = Vector3.zero;
            skinsImPlayer[i].transform.localEulerAngles = new Vector3(0, -180, 0);
            skinsImPlayer[i].transform.localScale = Vector3.one;
            skinsImPlayer[i].SetActive(false);

        }


        // Guards the direct indexing below against an empty prefab list.
        if (shopSkins.Length != 0)
        {
            shopSkins[i_selectedSkin].SetActive(true);
            skinsImPlayer[i_selectedSkin].SetActive(true);
        }

        i_selectedPage = i_selectedSkin;
        ChangeValues();
    }

    bool Bought(int i)
    {
        foreach (var item in skins)
        {
            if (item == i)
                return true;
        }
        return false;
    }

    public void BuyOrSelect(int i)
    {
        // For an owned skin, the player copy is swapped and the whole shop view closes:
        // tr_parent.parent, the shop camera and the canvas are hidden, and obj_otherCanvas is
        // shown instead.
        if (Bought(i))
        {
            skinsImPlayer[i_selectedSkin].SetActive(false);
            i_selectedSkin = i;
            skinsImPlayer[i_selectedSkin].SetActive(true);
            tr_parent.parent.gameObject.SetActive(false);
            obj_otherCanvas.SetActive(true);
            obj_shopCam.SetActive(false);
            shopCanvas.GetComponent<Canvas>().enabled = false;
        }
        else
        {
            // Example: with 1000 gems, skin i is added and equipped and 250 gems remain. With 700
            // gems nothing changes, though Save still runs afterwards.
            if (scr_Perm.i_gems >= cost)
            {
                scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_unlock);
                skins.Add(i);
                scr_Perm.i_gems -= cost;
                skinsImPlayer[i_selectedSkin].SetActive(false);
                i_selectedSkin = i;
                skinsImPlayer[i_selectedSkin].SetActive(true);
                scr_Game.ChangeCoins();
            }
            ChangeValues();

        }
        scr_Perm.Save();
    }

    /// <summary>
    /// Equips index i on both the player copy and the shop preview without consulting skins.
    /// </summary>
    public void Select(int i)
    {
        scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_but);
        skinsImPlayer[i_selectedSkin].SetActive(false);
        shopSkins[i_selectedSkin].SetActive(false);

        i_selectedSkin = i;

        skinsImPlayer[i_selectedSkin].SetActive(true);
        shopSkins[i_selectedSkin].SetActive(true);
        ChangeValues();
        scr_Perm.Save();
 
    }

    /// <summary>
    /// Grants skin i without spending gems, raises scr_Perm.i_shopCoin by one and copies it to
    /// MyShop.instance.unclockCount, then equips the skin the same way Select does.
    /// </summary>
    public void CoinUnlock(int i)
    {

        scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_unlock);
        scr_Perm.i_shopCoin += 1;
        MyShop.instance.unclockCount = scr_Perm.i_shopCoin;
        skins.Add(i);
        skinsImPlayer[i_selectedSkin].SetActive(false);
        shopSkins[i_selectedSkin].SetActive(false);

        i_selectedSkin = i;

        skinsImPlayer[i_selectedSkin].SetActive(true);
        shopSkins[i_selectedSkin].SetActive(true);
        scr_Game.ChangeCoins();
        ChangeValues();
        scr_Perm.Save();
    }



    /// <summary>
    /// Steps the browsed preview with wrap-around: with 4 skins, right from page 3 gives 0 and left
    /// from page 0 gives 3. The old preview is hidden before the index moves, so the correct object
    /// is turned off.
    /// </summary>
    public void ChangeSkinSelection(bool right)
    {
        scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_but);
        if (right)
        {
            shopSkins[i_selectedPage].SetActive(false);
            i_selectedPage = i_selectedPage >= shopSkins.Length - 1 ? 0 : i_selectedPage + 1;
            ChangeValues();
            shopSkins[i_selectedPage].SetActive(true);
        }
        else
        {
            shopSkins[i_selectedPage].SetActive(false);
            i_selectedPage = i_selectedPage > 0 ? i_selectedPage - 1 : shopSkins.Length - 1;
            ChangeValues();
            shopSkins[i_selectedPage].SetActive(true);
        }
    }

    private void ChangeValues()
    {
        //Selection
        Bought(i_selectedPage);
    }








    public void OnEnable()
    {

        // The early return skips the first enable, before Start has built shopSkins. Each later
        // enable shows only the equipped skin's preview and restarts browsing from it.
        if (!first)
        {
            first = true;
            return;
        }
        for (int i = 0; i < shopSkins.Length; i++)
        {
            if (i_selectedSkin == i)
            {
                shopSkins[i].SetActive(true);

            }
            else
            {
                shopSkins[i].SetActive(false);

            }
        }
        i_selectedPage = i_selectedSkin;
        ChangeValues();
    }

    /// <summary>
    /// Reverses the player lock set in shopbt and hides the shop canvas.
    /// </summary>
    public void ExitBut()
    {
        player.GetComponent<scr_Player>().enabled=true;
        shopCanvas.GetComponent<Canvas>().enabled = false;
    }
}
