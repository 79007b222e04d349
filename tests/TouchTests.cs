using Xunit;

// Touch in the main menu, from the start's typed touch lines.
public class TouchTests
{
    // A drag from the grade button onto A shows that grade's car; a tap on the car enters the 3D view.
    [Fact]
    public void DragPicksAGradeAndATapEntersThe3DView()
    {
        TestGame.Start();
        string output = TestGame.Run("Openning EnterScene", "SelectRoleUIPanel RandomTeamName", "SelectRoleUIPanel ConfirmRoleMan", "wait 3",
            "touch began MainMenuUIPanel/btn_C 100 100", "touch moved MainMenuUIPanel/btn_A 100 200", "touch ended MainMenuUIPanel/btn_A 100 200",
            "touch began MainMenuUIPanel/carBoxCollider 640 360", "touch ended MainMenuUIPanel/carBoxCollider 645 362");

        Assert.Contains("MainMenuUIPanel/btn_C: A", output);
        Assert.Contains("MainMenuUIPanel/carname: 赤焰", output);
        Assert.Equal("A", LocalDataService.GetStCarInfoById(MainMenuUICtrl.instance.carId).quality);
        Assert.True(MainMenuUICtrl.instance.isEnter3D);
        Assert.False(MainMenuUICtrl.instance.isMainMenuOn);
        Assert.DoesNotContain("Exception: ", output);
    }
}
