using Xunit;

public class StartTests
{
    // Logo, opening, role selection on a first run (confirming before a team name is drawn asks
    // for one and saves nothing), the loading tip, then the main menu from the database; a second
    // start in the same folder goes straight to the main menu.
    [Fact]
    public void FirstStartChoosesARoleAndTheNextStartOpensTheMainMenu()
    {
        TestGame.Start();
        string unnamed = TestGame.Run("Openning EnterScene", "SelectRoleUIPanel ConfirmRoleMan");
        Assert.Contains("MessageBox/content: 请先输入车队名称", unnamed);
        Assert.DoesNotContain("[scene] Loading", unnamed);
        Assert.Equal(-1, LocalDataService.GetPlayerInfo().roleid);

        TestGame.Restart();
        string first = TestGame.Run("Openning MusicControl false", "Openning EnterScene", "SelectRoleUIPanel ConfirmRoleMan", "MessageBox OnOk",
            "SelectRoleUIPanel SelectRoleMan 2", "SelectRoleUIPanel RandomTeamName", "SelectRoleUIPanel ConfirmRoleMan", "wait 3");

        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.False(player.music);
        Assert.Equal(3, player.roleid);
        Assert.Contains("SelectRoleUIPanel/teamname: " + player.teamname, first);
        Assert.Contains("Loading/tips: tips : ", first);
        Assert.Contains("MainMenuUIPanel/teamname: " + player.teamname, first);

        TestGame.Restart();
        string second = TestGame.Run("Openning EnterScene");
        Assert.DoesNotContain("SelectRoleUIPanel", second);
        Assert.Contains("MainMenuUIPanel/tmoney: " + player.money, second);
        Assert.Contains("MainMenuUIPanel/tdiamond: " + player.diamond, second);
        Assert.Contains("MainMenuUIPanel/vit: " + player.sp, second);
        Assert.Contains("MainMenuUIPanel/carname: " + LocalDataService.GetStCarInfoById(player.carid).name, second);
        Assert.DoesNotContain("Exception: ", first + second);
    }
}
