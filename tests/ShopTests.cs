/*
 * Builds a minimal Shop scene by hand and checks buying power-up packs with gold. ShopScene
 * creates the objects and wires their fields, and LaunchShop installs it as the builder for "Shop"
 * with a chosen camera aspect and runs one frame. The tests then open a pack's alert, confirm it,
 * and read GameManager's money and counts, the inventory row and saved data. Whether a pack is
 * interactable depends on its price against the balance and is decided again after each purchase,
 * while locked power-ups get a lock message and no buy buttons.
 */
using System;
using System.IO;
using SVGImporter;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop's power-up packs bought with gold, unaffordable packs disabled, locked power-ups.</summary>
public class ShopTests : LoggedGameTest
{

    /// <summary>
    /// Kept by ShopScene so the tests reach the shop, alert, inventory and power-ups section button
    /// without searching.
    /// </summary>
    ShopPanel _shop;
    AlertPanel _alert;
    InventoryController _inventory;
    RectTransform _sectionBttn;
    //Each power-up's packs: (quantity, price)
    static readonly (int qnt, int price)[] Packs = { (3, 100), (8, 200) };

    /// <summary>The "Shop" scene: its power-up panels of packs, the confirm alert, the inventory row and money.</summary>
    void ShopScene()
    {
        GameManagerObject();
        var canvas = Obj("Canvas", null, typeof(RectTransform));
        _shop = Add<ShopPanel>("Shop Panel", canvas);
        _shop._powerUpPanel = Obj("PowerUps Section", _shop.gameObject, typeof(RectTransform));
        _shop._othersPanel = Obj("Others Section", _shop.gameObject, typeof(RectTransform));
        _shop._powerUpButton = Obj("PowerUps Bttn", canvas, typeof(RectTransform), typeof(Button)).AddComponent<Animator>();
        _shop._othersButton = Obj("Others Bttn", canvas, typeof(RectTransform), typeof(Button)).AddComponent<Animator>();
        _shop._powerUpButton.gameObject.AddComponent<ShopSectionBttn>();
        _shop._othersButton.gameObject.AddComponent<ShopSectionBttn>();
        _sectionBttn = (RectTransform)_shop._powerUpButton.transform;
        // The section button starts at 400 by 100, and the 0.5-aspect test expects the shop to
        // resize it to 470 by 120.
        _sectionBttn.sizeDelta = new Vector2(400, 100);
        for (int p = 1; p <= 3; p++)
        {
            // Panel(p) finds these panels through GameObject.Find by this exact name, misspelling
            // included, so the two must match.
            var panel = Obj("PuwerUp_0" + p + " Panel", _shop._powerUpPanel, typeof(RectTransform)).AddComponent<PowerupPanelShop>();
            panel._title = (RectTransform)Obj("Title", panel.gameObject, typeof(RectTransform)).transform;
            panel._title.localPosition = new Vector3(0, 40, 0);
            panel._lockMessage = TextObj("Lock Message", panel.gameObject);
            // The badge's SVGImage is the icon whose alpha the shop lowers to 0.7 on locked
            // panels.
            Add<SVGImage>("Icon", Add<ShopPwrpBadgeIcn>("Badge", panel.gameObject).gameObject);
            Obj("Locker", panel.gameObject).AddComponent<ShopPwrpLoker>();
            foreach (var (qnt, price) in Packs)
            {
                var b = Obj("Buy " + qnt, panel.gameObject, typeof(RectTransform), typeof(Button)).AddComponent<BuyButton>();
                b._powerUps = p;
                b._quantity = qnt;
                // Each power-up adds 20 to the pack prices: power-up 1 sells 3 for 100 and 8 for
                // 200, power-up 2 for 120 and 220, and power-up 3 for 140 and 240.
                b._price = price + 20 * (p - 1);
                TextObj("Price", b.gameObject);
            }
        }

        _alert = Obj("Alert Panel", canvas, typeof(RectTransform), typeof(Animator)).AddComponent<AlertPanel>();
        _alert._quantity = TextObj("Quantity", _alert.gameObject);
        _alert._cost = TextObj("Cost", _alert.gameObject);
        _alert._powerups = new GameObject[3];
        for (int i = 0; i < 3; i++) _alert._powerups[i] = Obj("PowerUp " + (i + 1), _alert.gameObject);
        _alert._yesBttn = Add<Button>("Yes", _alert.gameObject);
        _alert._noBttn = Add<Button>("No", _alert.gameObject);
        _alert._coverBttn = Add<Button>("Cover", _alert.gameObject);
        // The cover panel is looked up by name when a pack opens its alert, so it needs its own
        // Animator for the Appear trigger.
        Obj("Cover Panel", canvas, typeof(RectTransform), typeof(Animator), typeof(Button));

        _inventory = Add<InventoryController>("Inventory", canvas);
        _inventory._powerUps = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            _inventory._powerUps[i] = Obj("PowerUp " + (i + 1), _inventory.gameObject, typeof(RectTransform));
            TextObj("Number", _inventory._powerUps[i]);
            // Inventory entries start inactive, so the asserts can see which ones the shop turns
            // on.
            _inventory._powerUps[i].SetActive(false);
        }
        _inventory._money = Obj("Money", _inventory.gameObject, typeof(RectTransform));
        _inventory._money.AddComponent<Money>().moneyText = TextObj("Number", _inventory._money);
    }

    void LaunchShop(float aspect = 9f / 16f)
    {
        // The builder reacts only to the Shop scene and sets the main camera's aspect right after
        // building it. The default is 9:16.
        Host.SceneBuilder = scene => { if (scene == "Shop") { ShopScene(); Camera.main.aspect = aspect; } };
        Host.Launch("Shop");
        Host.Frame();
    }

    PowerupPanelShop Panel(int p) => GameObject.Find("PuwerUp_0" + p + " Panel").GetComponent<PowerupPanelShop>();
    /// <summary>
    /// Searches inactive buttons too. Array.Find gives null when no button on that panel has the
    /// quantity.
    /// </summary>
    BuyButton Buy(int p, int qnt) => Array.Find(Panel(p).GetComponentsInChildren<BuyButton>(true), b => b._quantity == qnt);

    [Fact]
    public void BuyingAPackSpendsGoldForPowerUps_LockedPowerUpsShowTheirLevel()
    {
        // A balance of 150 with one power-up unlocked: power-up 1's 3-pack at 100 is affordable,
        // its 8-pack at 200 is not, and power-ups 2 and 3 are locked.
        GameManager.userMoney = 150;
        GameManager._powerUpUnlocked = 1;
        LaunchShop();
        Animator alert = _alert.GetComponent<Animator>();

        Assert.False(Panel(1)._lockMessage.gameObject.activeSelf);
        Assert.False(Panel(1).GetComponentInChildren<ShopPwrpLoker>(true).gameObject.activeSelf);
        // An unlocked panel hides its locker and lock message and moves its title from y 40 to 0.
        Assert.Equal(Vector3.zero, Panel(1)._title.localPosition);
        Assert.Equal("Unlock at level 8 of world 1", Panel(2)._lockMessage.text);
        Assert.Equal("Unlock at level 14 of world 1", Panel(3)._lockMessage.text);
        for (int p = 2; p <= 3; p++)
        {
            Assert.True(Panel(p).GetComponentInChildren<ShopPwrpLoker>().gameObject.activeSelf);
            Assert.Empty(Panel(p).GetComponentsInChildren<BuyButton>());
            Assert.Equal(0.7f, Panel(p).GetComponentInChildren<SVGImage>().color.a, 3);
        }
        Assert.True(_inventory._powerUps[0].activeSelf);
        Assert.False(_inventory._powerUps[1].activeSelf);
        Assert.Equal("150", _inventory._money.GetComponentInChildren<Text>().text);

        // A pack above the balance is disabled from the start and opens no alert
        BuyButton big = Buy(1, 8);
        Assert.Equal("200", big.GetComponentInChildren<Text>().text);
        Assert.False(big.GetComponent<Button>().interactable);
        big.OpenAlert();
        Assert.False(alert.TriggerSet("Appear"));

        BuyButton pack = Buy(1, 3);
        Assert.True(pack.GetComponent<Button>().interactable);
        pack.OpenAlert();
        Assert.True(alert.ConsumeTrigger("Appear"));
        Assert.True(GameObject.Find("Cover Panel").GetComponent<Animator>().TriggerSet("Appear"));
        Assert.Equal("x3", _alert._quantity.text);
        Assert.Equal("100", _alert._cost.text);
        Assert.True(_alert._powerups[0].activeSelf);
        Assert.False(_alert._powerups[1].activeSelf);

        // Confirming takes 100 from 150, leaving 50, and adds 3. The count label updates at once,
        // but the money label is read only after 40 frames.
        _alert.Confirm();
        Assert.Equal(50, GameManager.userMoney);
        Assert.Equal(3, GameManager._powerUpsQnt[0]);
        Assert.Equal("3", _inventory._powerUps[0].GetComponentInChildren<Text>().text);
        Host.Frame(40);
        Assert.Equal("50", _inventory._money.GetComponentInChildren<Text>().text);
        UserData saved = Saved();
        Assert.Equal(50, saved._userMoney);
        Assert.Equal(new[] { 3, 0, 0 }, saved._powerUpsQnt);
        // With 50 left, even the cheapest pack at 100 is out of reach, so every buy button is
        // disabled.
        Assert.All(UnityEngine.Object.FindObjectsOfType<BuyButton>(), b => Assert.False(b.GetComponent<Button>().interactable));
        NoErrors();
    }

    [Fact]
    public void WithEveryPowerUpUnlockedAllPacksSell_UntilTheBalanceIsShort_OnATallScreen()
    {
        // 240 is exactly power-up 3's 8-pack price (200 + 20 × 2), so a price equal to the balance
        // must count as affordable.
        GameManager.userMoney = 240;
        GameManager._powerUpUnlocked = 3;
        LaunchShop(0.5f);
        Assert.Equal(new Vector2(470, 120), _sectionBttn.sizeDelta);

        for (int p = 1; p <= 3; p++)
        {
            Assert.False(Panel(p)._lockMessage.gameObject.activeSelf);
            Assert.Equal(2, Panel(p).GetComponentsInChildren<BuyButton>().Length);
            // With all three unlocked, every panel has both packs and every inventory entry is
            // shown.
            Assert.True(_inventory._powerUps[p - 1].activeSelf);
        }

        // A price equal to the balance is affordable; after a purchase what is left decides again
        BuyButton allIn = Buy(3, 8);
        Assert.Equal(240, allIn.Price);
        Assert.True(allIn.GetComponent<Button>().interactable);
        Buy(2, 8).OpenAlert();//220
        _alert.Confirm();
        // 240 - 220 leaves 20, below the cheapest pack at 100, so every button is disabled after
        // the purchase.
        Assert.Equal(20, GameManager.userMoney);
        Assert.Equal(new[] { 0, 8, 0 }, GameManager._powerUpsQnt);
        Assert.All(UnityEngine.Object.FindObjectsOfType<BuyButton>(), b => Assert.False(b.GetComponent<Button>().interactable));

        NoErrors();
    }
}
