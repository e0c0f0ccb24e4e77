/*
 * Tests drive the shop against a test server: each test logs in to Main, opens the gold or diamond
 * shop with a message to the Main object, then sends messages to the ActionLogic object. They
 * check which panels are active, label texts, client state and the bytes sent to the server.
 * OpenShop must run before any ActionLogic lookup, because it waits for the Shop level to load.
 * Server replies are injected with Push, and Host.Frame lets the client handle them.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : ServerTest
{
    /// <summary>
    /// Logs in, asks Main to open the shop through method_, and waits for the Shop level; the extra
    /// frame lets the scene's objects start before tests look them up.
    /// </summary>
    void OpenShop(string method_)
    {
        GameRun.LoginToMain(m_server);
        Host.Find("Main").SendMessage(method_);
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "Shop"));
        Host.Frame();
    }

    [Fact]
    public void TheGoldShopShowsThePacksFromTheConfig()
    {
        OpenShop("OnAddGold");
        Assert.True(GameRun.Active("ActionLogic/m_goldShop"));
        Assert.False(GameRun.Active("ActionLogic/m_diamondShop"));
        // The expected count and price for pack 7002 end in a space, as the labels show them,
        // while the balance label has none.
        Assert.Equal("5500 ", GameRun.Label("ActionLogic/m_goldNum_7002"));
        Assert.Equal("50 ", GameRun.Label("ActionLogic/m_goldPrice_7002"));
        Assert.Equal("1000", GameRun.Label("ActionLogic/m_gold"));
    }

    [Fact]
    public void BuyingGoldSendsThePackAndEachReplyShowsItsPanel()
    {
        OpenShop("OnAddGold");
        GameObject shop = Host.Find("ActionLogic");
        // The buy button of pack 7003 is passed as the message argument.
        shop.SendMessage("OnBuyGoldClick", shop.transform.Find("m_goldShop/btn_buy_7003").gameObject);
        Assert.True(GameRun.Active("ActionLogic/m_confirmBuyWindow"));
        shop.SendMessage("OnConfirmBuyGoldClick");
        Assert.True(GameRun.RunUntil(() => GameRun.Active("ActionLogic/m_buyGoldOk")));
        // Single fails unless exactly one message with this id was sent.
        Assert.Equal(new byte[] { 6, 5, 0x41, 0x12, 0x5B, 0x1B }, GameRun.Sent(m_server, 0x12410506).Single());
        Assert.True(GameRun.Active("ActionLogic/m_buyGoldOk/Info/lbl_des1"));
        // With no reply yet, the success panel hides on its own within the bound of 100 given to
        // RunUntil.
        Assert.True(GameRun.RunUntil(() => !GameRun.Active("ActionLogic/m_buyGoldOk"), 100));

        // After this pushed reply the second description label shows, and the panel now stays up
        // through 100 steps until OnConfirmBuyGoldOk closes it.
        Push("12410506 u8 1");
        Host.Frame();
        Assert.True(GameRun.Active("ActionLogic/m_buyGoldOk/Info/lbl_des2"));
        // The predicate is never true, so this just runs the full 100 steps.
        GameRun.RunUntil(() => false, 100);
        Assert.True(GameRun.Active("ActionLogic/m_buyGoldOk"));
        shop.SendMessage("OnConfirmBuyGoldOk");
        Assert.False(GameRun.Active("ActionLogic/m_buyGoldOk"));
    }

    [Fact]
    public void TheStoresConfirmationSendsTheReceipt()
    {
        OpenShop("OnAddDiamond");
        Assert.True(GameRun.Active("ActionLogic/m_diamondShop"));
        // The store's confirmation arrives as a message carrying the receipt string; the test
        // waits for exactly one send of that id before comparing its bytes.
        Host.Find("ActionLogic").SendMessage("OC_ConfirmBuy", "r-42");
        Assert.True(GameRun.RunUntil(() => GameRun.Sent(m_server, 0x12410504).Length == 1));
        Assert.Equal(new byte[] { 4, 5, 0x41, 0x12, 4, 0, (byte)'r', (byte)'-', (byte)'4', (byte)'2' }, GameRun.Sent(m_server, 0x12410504)[0]);
    }

    [Fact]
    public void ALuckyDrawShowsItsAwardOnMainOnceAndClearsTheFlag()
    {
        GameRun.LoginToMain(m_server);
        // Two frames let the client handle the pushed draw result and show the award, and by then
        // both lucky flags are cleared.
        Push("12410508 u8 0 u16 1 u16 7");
        Host.Frame();
        Host.Frame();
        Assert.False(GlobalRef.s_ri.m_luckySuccess);
        Assert.Empty(GlobalRef.s_ri.m_luckyHeroId);
        Transform main = Host.Find("Main/m_main").transform;
        // Exactly one LuckyDraw clone may sit under m_main, so the award is shown once.
        Assert.Single(Enumerable.Range(0, main.childCount), i => main.GetChild(i).name == "LuckyDraw(Clone)");
        Assert.Equal("7", Host.Find("Main/m_main/LuckyDraw(Clone)/spr_hero0").GetComponent<UISprite>().spriteName);
        // After 70 steps the clone is gone from Main.
        GameRun.RunUntil(() => false, 70);
        Assert.Null(Host.Find("Main/m_main/LuckyDraw(Clone)"));
    }
}
