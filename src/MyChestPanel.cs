/*
 * Runs the key-and-chest reward screen. On each enable it picks an unowned skin from 12 to 17 as
 * the big reward and shows its icon. Chest spends a key and calls OnOpen, which marks a key image
 * used. At zero keys it hides the key row and shows a button that refills three keys after a
 * rewarded video. GiggleLoop triggers a Giggle animation on each unopened chest in turn, and
 * GetChests restarts the game once none remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyChestPanel : MonoBehaviour
{
    public Image key1;
    public Image key2;
    public Image key3;

    public float interTime = 0.1f;

    public static int bigRewID;

    public static int bigRewSkinID;

    public int keyCount = 3;

    public GameObject rewPrefab;

    public GameObject x3Btn;
    public Image bigImg;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(GiggleLoop());
    }
    void OnEnable()
    {
        RadomReward();
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void RadomReward()
    {
        bigRewID = UnityEngine.Random.Range(0, 9);
        List<int> rewardIds = new List<int> { 12, 13, 14, 15, 16, 17 };
        foreach (var id in scr_Shop.skins)
        {
            if (id >= 12)
            {
                rewardIds.Remove(id);
            }
        }

        // IsNew runs the same filter and returns false exactly when this list would be empty.
        bigRewSkinID = rewardIds[UnityEngine.Random.Range(0, rewardIds.Count)];

        // Icons are indexed from skin 12, so skin 14 uses playerIcons3[2].
        bigImg.sprite = MyShop.instance.playerIcons3[bigRewSkinID - 12];
    }

    public static bool IsNew()
    {
        List<int> rewardIds = new List<int> { 12, 13, 14, 15, 16, 17 };
        foreach (var id in scr_Shop.skins)
        {
            if (id >= 12)
            {
                rewardIds.Remove(id);
            }
        }

        if(rewardIds.Count <= 0) return false;
        return true;
    }

    public void AddKeys()
    {
        SDK.GetInstence().ShowADVideo(delegate
        {
            x3Btn.SetActive(false);
            key1.transform.parent.parent.gameObject.SetActive(true);
            keyCount = 3;
            key1.enabled = false;
            key2.enabled = false;
            key3.enabled = false;
        }, delegate {

        });
        Debug.Log("看视频");
    }

    

    IEnumerator GiggleLoop()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.5f);
            List<Chest> chests = GetChests();
            for (int i = 0; i < chests.Count; i++)
            {
                chests[i].animator.SetTrigger("Giggle");
                yield return new WaitForSeconds(interTime);
            }
        }
    }

    public void NoThanks()
    {
        OnEndChest();
    }

    public void OnEndChest()
    {
        scr_Game.instance.GameRestart();
        Debug.Log("箱子结束了");
    }

    public void OnOpen()
    {
        // Restarting resets the 1.5 s wait, and the next pass fetches the chests again, leaving
        // out the one just opened.
        StopAllCoroutines();
        StartCoroutine(GiggleLoop());
        // keyCount has already been decremented. At 2 it shows key1, at 1 key2, and at 0 key3,
        // swapping the key row for the refill button.
        switch (keyCount)
        {
            case 2:
                key1.enabled = true;
                break;
            case 1:
                key2.enabled = true;
                break;
            case 0:
                key3.enabled = true;
                x3Btn.SetActive(true);
                key1.transform.parent.parent.gameObject.SetActive(false);
                break;
            default:
                break;

        }
    }

    public List<Chest> GetChests()
    {
        List<Chest> re = new List<Chest>();
        foreach (var chest in GetComponentsInChildren<Chest>())
        {
            if (chest.isOpen) continue;
            re.Add(chest);
        }

        // Since GiggleLoop calls this every pass, the game restarts within about 1.5 s of the last
        // chest opening.
        if(re.Count == 0){
            OnEndChest();
        }

        return re;
    }
}
