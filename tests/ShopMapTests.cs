// The skin shop and the map, and a whole session through the host.
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

public class ShopMapTests
{
    [Fact]
    public void CoinUnlockClimbsThePriceLadderToNothingLeft()
    {
        Saved.Level(1, 20000);
        // Opening the shop records a forced ad. Each coin unlock then costs 1000 more than the
        // last, from 1000 to 5000, 15000 in all.
        Assert.Contains("ads: Forced", Host.Do("press but_Shop"));
        int[] prices = { 1000, 2000, 3000, 4000, 5000 };
        foreach (int price in prices)
        {
            int gems = scr_Perm.i_gems;
            Host.Do("press but_Coin");
            Assert.Equal(gems - price, scr_Perm.i_gems);
            Host.Wait(1.5f);
        }
        Assert.Equal(Enumerable.Range(0, 6), scr_Shop.skins.OrderBy(i => i));
        Assert.Equal(5, scr_Perm.i_shopCoin);
        string screen = Host.Screen();
        Assert.Contains("buttonCoin_Text: 无", screen);
        Assert.Contains("but_Coin (off)", screen);
        // Once the ladder is used up the button is off, and a press costs nothing: 20000 − 15000 =
        // 5000 gems stay.
        Host.Do("press but_Coin");
        Assert.Equal(20000 - 15000, scr_Perm.i_gems);
    }

    [Fact]
    public void CoinUnlockIsRefusedWhenGemsAreShortAndVideoAddsFiveHundred()
    {
        // 600 is below the first price of 1000, so the coin button is off and the press is
        // refused.
        Saved.Level(1, 600);
        Host.Do("press but_Shop");
        Assert.Contains("but_Coin (off)", Host.Screen());
        Host.Do("press but_Coin");
        Assert.Equal(600, scr_Perm.i_gems);
        // A video adds 500, and 600 + 500 = 1100 clears the price, so the button turns on.
        Host.Do("press but_AddCoins");
        Assert.Equal(1100, scr_Perm.i_gems);
        Assert.Contains("but_Coin,", Host.Screen());
    }

    [Fact]
    public void PagesTurnBySwipeArrowsAndTitles()
    {
        Saved.Level(1);
        Host.Do("press but_Shop");
        var view = Play.Find("ScrollView").GetComponent<MyScrollRect>();
        // A swipe of −300 turns to page 1 and snaps the content to x −911. On that page the video
        // unlock replaces the coin button.
        string screen = Host.Do("swipe ScrollView -300");
        Assert.Equal(1, view.Lan);
        Assert.Contains("but_VideoUnlock", screen);
        Assert.DoesNotContain("but_Coin", screen);
        Assert.Equal(-911, view.content.anchoredPosition.x, 1);
        Host.Do("swipe ScrollView 3");
        Assert.Equal(1, view.Lan);
        Host.Do("press but_Right");
        Assert.Equal(2, view.Lan);
        Assert.Contains("text3", Host.Screen());
        Assert.DoesNotContain("but_Right", Host.Screen());
        Host.Do("press txt_page1");
        Assert.Equal(0, view.Lan);
        // Tapping the first title jumps back to page 0 and turns that title white.
        Assert.Equal(Color.white, view.GetComponentInParent<MyShop>().txt1.color);
    }

    [Fact]
    public void VideoUnlocksASkinOfPageTwoAndPickingAnOwnedSkinWearsIt()
    {
        Saved.Level(1);
        Host.Do("press but_Shop");
        Host.Do("press but_Right");
        Assert.Contains("rewarded video", Host.Do("press but_VideoUnlock"));
        Host.Wait(2);
        // The video unlock grants one random skin from 6 to 11 and wears it.
        int skin = scr_Shop.skins.Single(i => i >= 6);
        Assert.InRange(skin, 6, 11);
        Assert.Equal(skin, scr_Shop.i_selectedSkin);
        // Pressing the shop item for the owned skin 0 wears it and shows its model.
        Host.Do("press ShopItem(Clone)");
        Assert.Equal(0, scr_Shop.i_selectedSkin);
        var worn = Play.Find("Skins").transform.GetChild(0).gameObject;
        Assert.True(worn.activeSelf);
        Assert.True(Play.Find("pan_Shop").transform.GetChild(0).gameObject.activeSelf);
        Host.Do("press but_Exit");
        Assert.True(Play.Find("Player").GetComponent<scr_Player>().enabled);
        Assert.DoesNotContain("but_VideoUnlock", Host.Screen());
    }

    [Fact]
    public void MapPiecesAreBoughtInTurnUntilAllAreBought()
    {
        Saved.Level(1, 17000);
        Host.Do("press but_Map");
        // Each map piece costs more than the one before, and the gap grows by 100 each time. The
        // eight pieces total 16400, so 17000 leaves 600.
        int[] prices = { 1000, 1100, 1300, 1600, 2000, 2500, 3100, 3800 };
        for (int i = 0; i < prices.Length; i++)
        {
            int gems = scr_Perm.i_gems;
            string screen = Host.Do("press but_Buy");
            Assert.Equal(gems - prices[i], scr_Perm.i_gems);
            Assert.Contains("MapPiece" + (i + 1) + ":", screen);
        }
        // After the eighth piece the map is maxed, the cost text shows its full label and the buy
        // button is off.
        Assert.Contains("txt_cost: 已满级", Host.Screen());
        Assert.True(scr_Map.max);
        Assert.Contains("but_Buy (off)", Host.Screen());
    }

    [Fact]
    public void MapBuyGreysOutWhenGemsAreShort()
    {
        // 999 is short of the first price, so buying is refused and the index stays 0. One video
        // adds 500, and 1499 shows as 1.50K.
        Saved.Level(1, 999);
        string screen = Host.Do("press but_Map");
        Assert.Contains("but_Buy (off)", screen);
        Host.Do("press but_Buy");
        Assert.Equal(0, scr_Map.index);
        screen = Host.Do("press but_AddGems");
        Assert.Contains("txt_gems: 1.50K", screen);
        Assert.Contains("but_Buy,", screen);
    }

    [Fact]
    public void ASessionThroughTheHostIsKeptAcrossARestart()
    {
        string dir = Play.Dir();
        Play.Start(dir);
        Play.WinLevel();
        Play.ClaimPlainly();
        int gems = scr_Perm.i_gems;
        Assert.True(gems > 0);
        Host.Do("press but_Shop");
        // Each video adds 500. Two pay for the 1000 coin unlock and two more for the 1000 map
        // piece, which leaves the gems where they were.
        Host.Do("press but_AddCoins");
        Host.Do("press but_AddCoins");
        Host.Do("press but_Coin");
        Host.Wait(2);
        Host.Do("press but_Exit");
        Host.Do("press but_Map");
        Host.Do("press but_AddGems");
        Host.Do("press but_AddGems");
        Host.Do("press but_Buy");
        string screen = Host.Do("press but_Back");
        Assert.Contains("txt_level: 第 2 关", screen);

        // The restart on the same folder shows that the level, gems, both skins, one coin unlock
        // and one map piece were all saved.
        screen = Play.Start(dir);
        Assert.Contains("txt_level: 第 2 关", screen);
        Assert.Equal(gems + 1000 - 1000 + 1000 - 1000, scr_Perm.i_gems);
        Assert.Equal(2, scr_Shop.skins.Count);
        Assert.Equal(1, scr_Perm.i_shopCoin);
        Assert.Equal(1, scr_Map.index);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void BuyOrSelectBuysAtSevenFiftyAndChangeSkinSelectionWraps()
    {
        Saved.Level(1, 1000);
        var shop = Play.Find("pan_Shop").GetComponent<scr_Shop>();
        var shown = Enumerable.Range(0, 18).Select(i => shop.tr_parent.GetChild(i).gameObject).ToArray();
        // Stepping back from skin 0 wraps to 17, the last of the 18 shown models. Stepping forward
        // wraps back to 0.
        shop.ChangeSkinSelection(false);
        Assert.True(shown[17].activeSelf);
        Assert.False(shown[0].activeSelf);
        shop.ChangeSkinSelection(true);
        Assert.True(shown[0].activeSelf);
        Assert.Contains("button", AudioSource.played);

        // Skin 7 costs 750, so 1000 − 750 = 250 gems remain and the skin is owned and worn. Skin 8
        // is then refused at 250, leaving gems and selection as they were.
        shop.BuyOrSelect(7);
        Assert.Equal(250, scr_Perm.i_gems);
        Assert.Contains(7, scr_Shop.skins);
        Assert.Equal(7, scr_Shop.i_selectedSkin);
        Assert.Contains("buy", AudioSource.played);
        shop.BuyOrSelect(8);
        Assert.Equal(250, scr_Perm.i_gems);
        Assert.DoesNotContain(8, scr_Shop.skins);
        Assert.Equal(7, scr_Shop.i_selectedSkin);

        // Choosing the owned skin 0 wears it, hides skin 7's model and hides the shop stage.
        shop.BuyOrSelect(0);
        Assert.Equal(0, scr_Shop.i_selectedSkin);
        Assert.True(Play.Find("Skins").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Play.Find("Skins").transform.GetChild(7).gameObject.activeSelf);
        Assert.False(Play.Find("ShopStage").activeSelf);
    }
}
