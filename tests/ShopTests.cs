using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    // A first start up to the main menu; the welcome pack (8) opens there.
    static readonly string[] ToMenu = { "Openning EnterScene", "SelectRoleUIPanel SelectRoleMan 2",
        "SelectRoleUIPanel RandomTeamName", "SelectRoleUIPanel ConfirmRoleMan", "wait 3" };

    static string Play(bool paid, params string[] lines)
    {
        return Play("CMCC", paid, lines);
    }

    // The phone sends the SMS mode first. The engine's reset leaves the phone answering unpaid;
    // only paid runs make it answer paid. The day's sign-in is done, so closing the welcome pack
    // opens nothing more.
    static string Play(string mode, bool paid, string[] lines)
    {
        TestGame.Start();
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        player.currentDay = DateTime.Now.Day;
        LocalDataService.UpdatePlayerInfo(player);
        SDKConenction.isOpen = SDKConenction.onceOpen = false;
        AndroidJavaObject.PayAnswersPaid = paid;
        try
        {
            return TestGame.Run(new[] { "SDK SMSCard " + mode }.Concat(ToMenu).Concat(lines).ToArray());
        }
        finally
        {
            AndroidJavaObject.PayAnswersPaid = false;
        }
    }

    static string[] Lines(string output, string part)
    {
        return output.Split('\n').Where(l => l.Contains(part)).ToArray();
    }

    static Achievement Achievement(int id)
    {
        return LocalDataService.GetAllAchievements()[id - 1];
    }

    // The shop selects the item tapped, sends Pay with the item's code for the SMS mode, and the
    // phone's unpaid answer credits nothing.
    [Fact]
    public void AShopItemIsPaidByThePhoneAndAnUnpaidAnswerCreditsNothing()
    {
        string output = Play(false, "PurchaseBox Close", "MainMenuUIPanel OpenShopUI", "2DUI/ShopUI ChooseItem button2",
            "2DUI/ShopUI BtnChooseItem +1", "2DUI/ShopUI CostRMB shop_2");

        Assert.Contains("UI Root/2DUI/ShopUI/diamond: 20", output);
        Assert.NotNull(GameObject.Find("ShopUI/item3"));
        Assert.Null(GameObject.Find("ShopUI/item2"));
        Assert.Equal(new[] { "phone: Pay 002" }, Lines(output, "phone: Pay"));
        Assert.Equal(20, LocalDataService.GetPlayerInfo().diamond);
        Assert.Equal(0, Achievement(24).num);
        Assert.DoesNotContain("Exception: ", output);
    }

    [Fact]
    public void TheCostCodeFollowsTheSmsMode()
    {
        string output = Play("TELECOM", false, new[] { "PurchaseBox Close", "MainMenuUIPanel OpenGift3Box", "PurchaseBox Buy" });

        Assert.Equal(new[] { "phone: Pay TOOL6" }, Lines(output, "phone: Pay"));
    }

    // Paid: diamonds, money, props and stamina are credited and saved; stamina at 999 gives its
    // message and no Pay.
    [Fact]
    public void APaidAnswerCreditsTheItemAndSaves()
    {
        string output = Play(true, "PurchaseBox Close", "MainMenuUIPanel OpenShopUI", "2DUI/ShopUI CostRMB shop_1",
            "2DUI/ShopUI CostRMB shop_5", "2DUI/ShopUI CostRMB shop_9", "2DUI/ShopUI CostRMB shop_4", "2DUI/ShopUI CostRMB shop_4");

        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.Equal(new[] { 30, 10000, 12, 12, 12, 999 }, new[] { player.diamond, player.money, player.nos, player.magnet, player.fix, player.sp });
        Assert.Contains("UI Root/2DUI/ShopUI/vit: MAX", output);
        Assert.Contains("MessageBox/content: 您的体力已经达到MAX！", output);
        Assert.Equal(4, Lines(output, "phone: Pay").Length);
        Assert.Equal(1, Achievement(24).num);
        Assert.Equal(21, Achievement(35).num);
        Assert.DoesNotContain("Exception: ", output);
    }

    // Paid cars: car 15 bought from the garage, pack 4 (car 5, props, coins), pack 5 (cars 15 and 16;
    // the one already owned turns into 50 diamonds).
    [Fact]
    public void PaidCarsAndCarPacksAddTheirCars()
    {
        string output = Play(true, "PurchaseBox Close", "MainMenuUIPanel JumpToCar15", "MainMenuUIPanel BuyCar", "MessageBox OnOk",
            "MainMenuUIPanel OpenGift4Box", "PurchaseBox Buy", "MessageBox OnOk",
            "MainMenuUIPanel OpenGift5Box", "PurchaseBox Buy", "MessageBox OnOk");

        Assert.Contains("MessageBox/content: 恭喜你，获得混沌！", output);
        Assert.Equal(new[] { 1, 15, 5, 16 }, LocalDataService.GetAllDyCarInfo().Select(c => c.st_id));
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.True(player.isBuyGift1 && player.isBuyGift2);
        Assert.Equal(new[] { 3000, 70, 7 }, new[] { player.money, player.diamond, player.nos });
        Assert.True(Achievement(22).iscomplete);
        Assert.Equal(4, Achievement(23).num);
        Assert.DoesNotContain("Exception: ", output);
    }

    // Packs 1 to 5 each show their gift and send Pay with their item's code; unpaid, nothing changes.
    [Fact]
    public void GiftPacksShowTheirGiftAndBuyThroughThePhone()
    {
        int[] packs = { 1, 2, 3, 4, 5 };
        string output = Play(false, new[] { "PurchaseBox Close" }
            .Concat(packs.SelectMany(n => new[] { "MainMenuUIPanel OpenGift" + n + "Box", "PurchaseBox Buy", "PurchaseBox Close" }))
            .Concat(packs.Select(n => "MainMenuUIPanel OpenGift" + n + "Box")).ToArray());

        Assert.Equal(new[] { "004", "003", "006", "011", "017" }.Select(c => "phone: Pay " + c), Lines(output, "phone: Pay"));
        Assert.All(packs, n => Assert.NotNull(GameObject.Find("PurchaseBox/gift" + n)));
        Assert.Null(GameObject.Find("PurchaseBox/gift8"));
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.Equal(new[] { 2000, 20, 30 }, new[] { player.money, player.diamond, player.sp });
        Assert.DoesNotContain("Exception: ", output);
    }

    // The welcome pack (8) on the first menu resets car 1, adds coins, diamonds and props, and its
    // Close runs the menu's onClose (the day's sign-in is due).
    [Fact]
    public void TheWelcomePackResetsCarOneAndAddsItsGifts()
    {
        TestGame.Start();
        DyCarInfo car = LocalDataService.GetDyCarInfoById(1);
        car.speed += 100;
        LocalDataService.UpdateDyCar(car);
        string output = TestGame.Run(ToMenu.Concat(new[] { "PurchaseBox Buy" }).ToArray());

        Assert.Equal(LocalDataService.GetStCarInfoById(1).speed, LocalDataService.GetDyCarInfoById(1).speed);
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.Equal(new[] { 7000, 120, 7, 7, 7 }, new[] { player.money, player.diamond, player.nos, player.magnet, player.fix });
        Assert.True(player.isFirstGame);
        Assert.Equal(DateTime.Now.Day, player.currentDay);
        Assert.DoesNotContain("Exception: ", output);
    }

    // The reader's messages go through SdkManager to SDKConenction: the reader state shows on the
    // menu, and the chip "66 66 66 00 " opens pack 7 for car 15, whose Buy makes it the current car.
    [Fact]
    public void AToyCarChipOpensPackSevenAndGrantsItsCar()
    {
        string output = Play(false, "PurchaseBox Close", "SdkManager onReaderStateChange 2", "SdkManager onRecvData 66 66 66 00 ",
            "PurchaseBox Buy", "SdkManager onReaderStateChange 3");

        Assert.Equal(new[] { "已连接", "" }.Select(s => "UI Root/2DUI/MainMenuUIPanel/deviceinfo: " + s), Lines(output, "deviceinfo"));
        Assert.Contains("PurchaseBox/gift7label: 你获得了混沌!", output);
        Assert.Contains("MainMenuUIPanel/carname: 混沌", output);
        Assert.NotNull(LocalDataService.GetDyCarInfoByStId(15));
        Assert.Equal(15, LocalDataService.GetPlayerInfo().carid);
        Assert.DoesNotContain("Exception: ", output);
    }

    // A read while pack 7 is open waits: after the chip is lifted ("0"), the next read opens the box
    // only once the first is closed.
    [Fact]
    public void ASecondReadWaitsUntilTheBoxIsClosed()
    {
        string output = Play(false, "PurchaseBox Close", "SDKConenction DataCallBack 88 88 88 00 ", "SDKConenction InputCallBack 0",
            "SDKConenction DataCallBack 66 66 66 00 ", "PurchaseBox Close", "SDKConenction DataCallBack 66 66 66 00 ");

        Assert.Equal(new[] { "传奇", "混沌" }.Select(s => "UI Root/2DUI/PurchaseBox/gift7label: 你获得了" + s + "!"), Lines(output, "gift7label"));
        Assert.Null(LocalDataService.GetDyCarInfoByStId(16));
        Assert.DoesNotContain("Exception: ", output);
    }

    // A chip whose car is owned gives its message, and so does a chip with other data.
    [Fact]
    public void AnOwnedCarOrUnknownChipGivesItsMessage()
    {
        string output = Play(false, "PurchaseBox Close", "SDKConenction DataCallBack 66 66 66 00 ", "PurchaseBox Buy",
            "SDKConenction InputCallBack 0", "SDKConenction DataCallBack 66 66 66 00 ", "MessageBox OnOk",
            "SDKConenction InputCallBack 0", "SDKConenction DataCallBack 12 34 56 00 ");

        Assert.Equal(new[] { "你已拥有该车辆!", "芯片数据错误!" }.Select(s => "UI Root/2DUI/MessageBox/content: " + s), Lines(output, "MessageBox/content"));
        Assert.Single(LocalDataService.GetAllDyCarInfo(), c => c.st_id == 15);
        Assert.DoesNotContain("Exception: ", output);
    }
}
