using System;
using UnityEngine;
using Xunit;

// Touch in the main menu, from the start's typed touch lines.
public class TouchTests
{
    // A drag from the grade button onto A shows that grade's car; a tap on the car enters the 3D view,
    // where, once the CAM1 clip ends (InitTarget), a drag turns the camera round the shown car; the
    // way back stops the orbit and puts the camera at its menu pose.
    [Fact]
    public void DragPicksAGradeAndATapEntersThe3DView()
    {
        TestGame.Start();
        Transform camera = null;
        Quaternion before = Quaternion.identity;
        string output = TestGame.Run("Openning EnterScene", "SelectRoleUIPanel RandomTeamName", "SelectRoleUIPanel ConfirmRoleMan", "wait 3",
            "touch began MainMenuUIPanel/btn_C 100 100", "touch moved MainMenuUIPanel/btn_A 100 200", "touch ended MainMenuUIPanel/btn_A 100 200",
            "touch began MainMenuUIPanel/carBoxCollider 640 360", "touch ended MainMenuUIPanel/carBoxCollider 645 362",
            (Action)(() =>
            {
                Assert.True(MainMenuUICtrl.instance.isEnter3D);
                Assert.False(MainMenuUICtrl.instance.isMainMenuOn);
                camera = MainMenu3DUICtrl.instance["Camera3D"].target.transform;
                before = camera.rotation;
            }),
            "Camera3D InitTarget", "touch began MainMenuUIPanel/carBoxCollider 640 360", "touch moved MainMenuUIPanel/carBoxCollider 700 360",
            (Action)(() =>
            {
                Assert.True(camera.GetComponent<RotateTarget>().enabled);
                Assert.Same(MainMenuUICtrl.instance.curCar.transform, camera.GetComponent<RotateTarget>().rotTarget);
                Assert.NotEqual(before, camera.rotation);
            }),
            // A short drag up brings the pitch to its lower limit; a drag down and right raises it.
            "touch moved MainMenuUIPanel/carBoxCollider 700 363", "touch moved MainMenuUIPanel/carBoxCollider 760 300",
            (Action)(() => Assert.InRange(camera.localEulerAngles.x, 20f, 90f)),
            "touch ended MainMenuUIPanel/carBoxCollider 700 360", "MainMenuUIPanel OpenMainMenuUI",
            (Action)(() =>
            {
                Assert.False(camera.GetComponent<RotateTarget>().enabled);
                Assert.Equal(MainMenuUICtrl.instance.lastPos, camera.localPosition);
                Assert.Equal(Quaternion.Euler(MainMenuUICtrl.instance.lastRot), camera.localRotation);
            }));

        Assert.Contains("MainMenuUIPanel/btn_C: A", output);
        Assert.Contains("MainMenuUIPanel/carname: 赤焰", output);
        Assert.Equal("A", LocalDataService.GetStCarInfoById(MainMenuUICtrl.instance.carId).quality);
        Assert.DoesNotContain("has no receiver", output);
        Assert.DoesNotContain("Exception: ", output);
    }
}
