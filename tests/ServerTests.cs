using System.Linq;
using UnityEngine;
using Xunit;

// The jobs that talk to the game server stand-in (GAME_SERVER_URL, started with GIFT15=15 GIFT16=16):
// registration, the daily sign-in and gift codes, each from a first start.
public class ServerTests
{
    static readonly string[] ToMainMenu = { "Openning EnterScene", "SelectRoleUIPanel SelectRoleMan 2",
        "SelectRoleUIPanel RandomTeamName", "SelectRoleUIPanel ConfirmRoleMan", "wait 3" };

    static string Play(params string[] lines)
    {
        return TestGame.Run(ToMainMenu.Concat(lines).ToArray());
    }

    // Closing the first pack opens the day's sign-in (registering first); day 1 is claimed and saved,
    // a second claim the same day gets the server's refusal and saves nothing.
    [Fact]
    public void SignInRegistersAndClaimsTodaysRewardOnce()
    {
        TestGame.Start();
        TestGame.UseServer();
        int money = LocalDataService.GetPlayerInfo().money;
        string output = Play("PurchaseBox Close", "SignUpChild GainReward", "MessageBox OnOk", "SignUpChild GainReward");

        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.False(string.IsNullOrEmpty(player.userid));
        Assert.Contains("SignUpPanel/rewardgrid/SignUpChild/confirmTitle: 领取", output);
        Assert.Contains("MessageBox/content: 你获得了1000金币！", output);
        Assert.Contains("MessageBox/content: 今天已经签到过了！", output);
        Assert.Equal(money + 1000, player.money);
        Assert.Null(GameObject.Find("NetworkRequestMask(Clone)"));
        Assert.DoesNotContain("Exception: ", output);
    }

    // A sign-in car is saved once; claimed again when owned it gives 50 diamonds; a diamond gift adds its diamonds.
    [Fact]
    public void SignInCarIsSavedOnceThenGivesDiamonds()
    {
        TestGame.Start();
        Play();
        SignUpManager.signUpDay = new[] { "0", "0" };
        GameObject grid = UIManager.instance.ui;
        SignUpChild car = SignUpChild.OpenSignUpChild(grid, new Gift { id = "7", name = "", equipmentId = "15", num = "1", gold = "0", masonry = "0", type = "1" }).GetComponent<SignUpChild>();
        SignUpChild diamonds = SignUpChild.OpenSignUpChild(grid, new Gift { id = "2", name = "", equipmentId = "0", num = "1", gold = "0", masonry = "10", type = "3" }).GetComponent<SignUpChild>();
        int diamond = LocalDataService.GetPlayerInfo().diamond;

        car.OnGainReward();
        Assert.NotNull(LocalDataService.GetDyCarInfoByStId(15));
        Assert.Equal(diamond, LocalDataService.GetPlayerInfo().diamond);
        car.OnGainReward();
        diamonds.OnGainReward();
        Assert.Equal(diamond + 60, LocalDataService.GetPlayerInfo().diamond);
        Assert.Equal(2, LocalDataService.GetAllDyCarInfo().Length);
    }

    // From the shop's exchange box: GIFT15 grants car 15, GIFT16 for an owned car 16 gives 50 diamonds.
    // The box's input field exists once the box has read it (CopyCDKey, its change event), then takes the code.
    [Fact]
    public void GiftCodeFromTheShopGrantsTheCarOrDiamondsWhenOwned()
    {
        TestGame.Start();
        TestGame.UseServer();
        LocalDataService.InsertDyCarInfo(new DyCarInfo { st_id = 16 });
        int diamond = LocalDataService.GetPlayerInfo().diamond;
        string output = Play("MainMenuUIPanel OpenShopUI", "ShopUI OpenExchangeBox", "InputBox CopyCDKey",
            "input set_value GIFT15", "InputBox CopyCDKey", "InputBox Exchange", "MessageBox OnOk",
            "ShopUI OpenExchangeBox", "InputBox CopyCDKey", "input set_value GIFT16", "InputBox CopyCDKey", "InputBox Exchange");

        Assert.Contains("MessageBox/content: 恭喜你，获得混沌！", output);
        Assert.NotNull(LocalDataService.GetDyCarInfoByStId(15));
        Assert.Contains("MessageBox/content: 你已经拥有该车辆，所得车辆自动转化为50钻石！", output);
        Assert.Equal(diamond + 50, LocalDataService.GetPlayerInfo().diamond);
        Assert.Null(GameObject.Find("InputBox"));
        Assert.DoesNotContain("Exception: ", output);
    }

    // An empty code gives the prompt without an exchange request; an unknown code gives the server's message.
    [Fact]
    public void EmptyOrUnknownGiftCodeGivesItsMessage()
    {
        TestGame.Start();
        TestGame.UseServer();
        string output = Play("ShopUI OpenExchangeBox", "InputBox Exchange", "MessageBox OnOk", "InputBox CopyCDKey",
            "input set_value NOSUCHCODE", "InputBox CopyCDKey", "InputBox Exchange");

        Assert.Contains("MessageBox/content: 请输入兑换码！", output);
        Assert.Contains("MessageBox/content: 兑换码无效！", output);
        Assert.Equal(1, LocalDataService.GetAllDyCarInfo().Length);
        Assert.NotNull(GameObject.Find("InputBox"));
    }

    // With no server listening, the sign-in tap shows the transport error and removes the network mask.
    // A registration the server refuses (no device id) shows its message and removes the mask.
    [Fact]
    public void ARefusedRegistrationShowsItsMessageAndRemovesTheMask()
    {
        TestGame.Start();
        TestGame.UseServer();
        string output = TestGame.Run(ToMainMenu, (System.Action)(() =>
        {
            WebService.macAddress = "";
            UIManager.instance.StartCoroutine(WebService.FastRegister());
        }), "wait 1");

        Assert.Contains("MessageBox/content: 缺少设备号！", output);
        Assert.Null(GameObject.Find("NetworkRequestMask(Clone)"));
        Assert.DoesNotContain("Exception: ", output);
    }

    [Fact]
    public void ServerDownShowsTheErrorAndRemovesTheMask()
    {
        TestGame.Start();
        Program.PointServer("http://127.0.0.1:1");
        string output = Play("MainMenuUIPanel OpenSignUpUI");

        Assert.Contains("MessageBox/content: Connection refused", output);
        Assert.Null(GameObject.Find("NetworkRequestMask(Clone)"));
        Assert.Null(GameObject.Find("SignUpPanel"));
        Assert.True(string.IsNullOrEmpty(LocalDataService.GetPlayerInfo().userid));
    }
}
