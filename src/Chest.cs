using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Chest : MonoBehaviour
{
    public Animator animator;

    MyChestPanel mp;

    public bool isOpen = false;

    public Image bigRewardImage;
    public Text coinText;
    public GameObject coinRewardObj;

    public int chestId;
    public Transform rewImg;

    /// <summary>
    /// Static and shared by all chests. Each chest's Start resets it to 0.
    /// </summary>
    public static int chestNum = 0;

    public GameObject bigRewObj;

    public void OpenChest()
    {
        // No key means no open. An opened chest stays opened and leaves GetChests.
        if (mp.keyCount <= 0) return;
        if (!isOpen)
        {
            isOpen = true;
        }
        else
        {
            return;
        }

        mp.keyCount--;
        // Counted after the key and open checks, so only presses that open a chest count toward 9.
        chestNum += 1;

        animator.SetTrigger("Open");

        rewImg.GetComponent<DOTweenAnimation>().tween.Play();
        // The ninth opened chest grants the panel's chosen skin instead of coins.
        if (chestNum == 9)
        {
            bigRewardImage.gameObject.SetActive(true);

            bigRewardImage.sprite = mp.bigImg.sprite;
            bigRewObj.SetActive(true);
            MyShop.instance.FreeUse(MyChestPanel.bigRewSkinID);
        }
        else
        {
            // 0 or 1 gives 50 or 100 coins.
            int rewardCoin = Random.Range(0, 2) * 50 + 50;
            
            scr_Game.instance.CoinFX(20, 1);
            scr_Perm.i_gems += rewardCoin;
            scr_Game.ChangeCoins();
            // Saves right away so the coins persist.
            scr_Perm.Save();
            coinText.text = rewardCoin.ToString();
            coinRewardObj.SetActive(true);

        }

        // Called after the key is spent, so OnOpen sees the new count.
        mp.OnOpen();
    }

    // Start is called before the first frame update
    void Start()
    {
        chestNum = 0;
        // The chest must be a direct child of the MyChestPanel.
        mp = transform.parent.GetComponent<MyChestPanel>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
