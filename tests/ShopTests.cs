using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    // A first start in CMCC mode up to the main menu; the welcome pack (8) opens there.
    static readonly string[] ToMenu = { "SDK SMSCard CMCC", "Openning EnterScene", "SelectRoleUIPanel SelectRoleMan 2",
        "SelectRoleUIPanel RandomTeamName", "SelectRoleUIPanel ConfirmRoleMan", "wait 3" };

    // The engine's reset leaves the phone answering unpaid; only paid runs make it answer paid.
    static string Play(bool paid, params string[] lines)
    {
        TestGame.Start();
        SDKConenction.isOpen = SDKConenction.onceOpen = false;
        AndroidJavaObject.PayAnswersPaid = paid;
        try
        {
            return TestGame.Run(ToMenu.Concat(lines).ToArray());
        }
        finally
        {
            AndroidJavaObject.PayAnswersPaid = false;
        }
    }

    static Achievement Achievement(int id)
    {
        return LocalDataService.GetAllAchievements()[id - 1];
    }

    // The shop sends Pay with the code of the SMS mode; the phone answers unpaid and nothing is credited.
    [Fact]
    public void AShopItemIsPaidByThePhoneAndAnUnpaidAnswerCreditsNothing()
    {
        string output = Play(false, "PurchaseBox Close", "MainMenuUIPanel OpenShopUI", "2DUI/ShopUI ChooseItem button2",
            "2DUI/ShopUI CostRMB shop_2");

        Assert.Contains("UI Root/2DUI/ShopUI/diamond: 20", output);
        Assert.Contains("phone: Pay 002", output);
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.Equal(20, player.diamond);
        Assert.Equal(0, Achievement(24).num);
        Assert.DoesNotContain("Exception: ", output);
    }

    // Paid: diamonds, money, props and stamina are credited and saved; stamina at 999 gives its message.
    [Fact]
    public void APaidAnswerCreditsTheItemAndSaves()
    {
        string output = Play(true, "PurchaseBox Close", "MainMenuUIPanel OpenShopUI", "2DUI/ShopUI CostRMB shop_1",
            "2DUI/ShopUI CostRMB shop_5", "2DUI/ShopUI CostRMB shop_9", "2DUI/ShopUI CostRMB shop_4", "2DUI/ShopUI CostRMB shop_4");
        System.IO.File.WriteAllText("/tmp/shop-out.txt", output);

        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.Equal(30, player.diamond);
        Assert.Equal(10000, player.money);
        Assert.Equal(12, player.nos);
        Assert.Equal(999, player.sp);
        Assert.Contains("UI Root/2DUI/ShopUI/vit: MAX", output);
        Assert.Contains("MessageBox/content: 您的体力已经达到MAX！", output);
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
            "MainMenuUIPanel OpenGift4Box", "PurchaseBox Buy", "MessageBox OnOk", "MessageBox OnOk",
            "MainMenuUIPanel OpenGift5Box", "PurchaseBox Buy", "MessageBox OnOk", "MessageBox OnOk");
        System.IO.File.WriteAllText("/tmp/shop-out.txt", output);

        Assert.Contains("MessageBox/content: 恭喜你，获得混沌！", output);
        Assert.NotNull(LocalDataService.GetDyCarInfoByStId(15));
        Assert.NotNull(LocalDataService.GetDyCarInfoByStId(16));
        Assert.NotNull(LocalDataService.GetDyCarInfoByStId(5));
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.True(player.isBuyGift1 && player.isBuyGift2);
        Assert.Equal(3000, player.money);
        Assert.Equal(70, player.diamond);
        Assert.True(Achievement(22).iscomplete);
        Assert.Equal(4, Achievement(23).num);
        Assert.DoesNotContain("Exception: ", output);
    }
}
