/*
 * Drives the player tank's view through command lines and checks what CameraControl does with
 * them: scoping that swaps the third-person camera and health HUD for the aim camera and dot,
 * scroll zoom and its sensitivity, mouse aim of a phantom camera and target that the turret and
 * barrel follow, and scope-out forced by pause or inventory. The constructor rebuilds the shared
 * range for each test, so every test starts unscoped from the same scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Animations;
using Xunit;
using static Commands;

public class CameraControlTests
{
    readonly Initialization player;
    readonly CameraControl view;

    public CameraControlTests()
    {
        Program.BuildRange();
        player = Program.player;
        view = player.GetComponent<CameraControl>();
    }

    [Fact]
    public void RightClickScopesInThenOut()
    {
        Run("right");
        Assert.True(view.isAiming);
        Assert.True(player.aimDot.activeSelf && player.cameraAim.activeSelf);
        Assert.False(player.healthHUD.activeSelf || player.cameraThirdPerson.activeSelf);
        // Scoping in starts at zoom level 1, which takes sensitivity from 10 down to 9.
        Assert.Equal(9f, player.sensitivityCurrent, 4);

        Run("right");
        Assert.False(view.isAiming);
        Assert.False(player.aimDot.activeSelf || player.cameraAim.activeSelf);
        Assert.True(player.healthHUD.activeSelf && player.cameraThirdPerson.activeSelf);
        Assert.Equal(10f, player.sensitivityCurrent);
    }

    [Fact]
    public void ScrollZoomsOnlyWhileScopedAndStaysWithin15And90()
    {
        Camera aim = player.cameraAim.GetComponent<Camera>();
        // Unscoped, the scroll leaves the aim camera at 75 degrees, the field of view that zoom
        // level 1 gives.
        Run("scroll 1");
        Assert.Equal(75f, aim.fieldOfView);

        Run("right", "scroll 1");
        Assert.Equal((60f, 2), (aim.fieldOfView, view.zoomLevel));
        Assert.Equal(8f, player.sensitivityCurrent, 4);
        Run("scroll -1");
        Assert.Equal((75f, 1), (aim.fieldOfView, view.zoomLevel));
        Assert.Equal(9f, player.sensitivityCurrent, 4);

        // Each level takes 15 degrees and one sensitivity point. From level 1, five steps up stop
        // at level 5 with 90 - 5 * 15 = 15 degrees and sensitivity 5, and six steps down stop at
        // level 0 with 90 degrees.
        Run(Enumerable.Repeat("scroll 1", 5).ToArray());
        Assert.Equal((15f, 5), (aim.fieldOfView, view.zoomLevel));
        Assert.Equal(5f, player.sensitivityCurrent, 4);
        Run(Enumerable.Repeat("scroll -1", 6).ToArray());
        Assert.Equal((90f, 0), (aim.fieldOfView, view.zoomLevel));
    }

    [Fact]
    public void MouseAimsThePhantomTargetAndTheTurretFollowsAtItsRate()
    {
        Transform camera = view.phantomCamera.transform, target = view.phantomTarget.transform, turret = player.turretObject.transform;

        // level, toward open ground: the ray hits nothing and the target copies the camera
        Run("mouse -9 0");
        Assert.Equal(90f, camera.eulerAngles.y, 3);
        Assert.Equal(camera.localRotation, target.localRotation);
        // After one step the turret has started to turn, but by no more than 30/60 of a degree,
        // far short of the camera's 90.
        Assert.InRange(turret.eulerAngles.y, 0.1f, 30f / 60f + 0.001f);

        // 10 degrees down: the ray meets the terrain and the target looks at that point
        Run("mouse 0 1");
        Vector3 eye = player.cameraThirdPerson.transform.position, look = player.cameraThirdPerson.transform.forward;
        // The expected point is where the third-person camera's forward ray crosses the plane y =
        // 0.
        Vector3 hit = eye + look * (-eye.y / look.y);
        Assert.True((target.forward - (hit - target.position).normalized).magnitude < 0.001f);

        // Four seconds are enough for the turret to close the whole 90 degrees, and the barrel
        // then matches the target's pitch.
        Run("wait 4");
        Assert.Equal(90f, turret.eulerAngles.y, 2);
        Assert.Equal(target.eulerAngles.x, player.barrelObject.transform.eulerAngles.x, 2);

        // the target's pitch stays between 10 down and 45 up
        Run("mouse 0 3");
        // Another 30 degrees down would make 40, so the pitch stops at 10. Ten steps up stop at 45
        // up, which reads back as 360 - 45 = 315.
        Assert.Equal(10f, target.localEulerAngles.x, 2);
        Run("mouse 0 -10");
        Assert.Equal(315f, target.localEulerAngles.x, 2);
    }

    [Fact]
    public void TanksNobodyPlaysHideTheirHudAndTurretlessOnesDoNotTrack()
    {
        foreach (Initialization tank in new[] { Program.tanks[0], player })
            Assert.Equal(tank.isPlayer, tank.healthHUD.activeSelf && tank.reloadBar.activeSelf);
        Assert.False(Program.tanks[0].aimDot.activeSelf);

        GameControl.gc.SpawnTonk();
        Initialization tonk = GameControl.tankList.Last();
        // The turret is cleared before the frame runs, so the new tank's first update sees no
        // turret: its HUD and aim corner stay hidden and its barrel constraint keeps only the Z
        // axis.
        tonk.turret = Initialization.TurretParts.none;
        Run("wait 0.1");
        Assert.False(tonk.healthHUD.activeSelf || tonk.aimCornerTL.activeSelf);
        Assert.Equal(Axis.Z, tonk.barrelObject.GetComponent<RotationConstraint>().rotationAxis);
        Assert.Equal(Axis.X | Axis.Y | Axis.Z, player.barrelObject.GetComponent<RotationConstraint>().rotationAxis);

        player.turret = Initialization.TurretParts.none;
        Run("mouse -9 0", "wait 0.1");
        // Without a turret, a 90-degree mouse turn leaves the player's turret unrotated.
        Assert.Equal(Quaternion.identity, player.turretObject.transform.rotation);
    }

    [Fact]
    public void PauseAndInventoryForceTheScopeOut()
    {
        // Pausing while scoped drops the scope and brings back the HUD, and a right click during
        // the pause does not scope in. The second pause resumes.
        Run("right", "pause");
        Assert.False(view.isAiming);
        Assert.True(player.healthHUD.activeSelf);
        Run("right");
        Assert.False(view.isAiming);

        Run("pause", "right");
        Assert.True(view.isAiming);
        player.inventoryOpen = true;
        Run("wait 0.1");
        // Opening the inventory forces the scope out on the next frame.
        Assert.False(view.isAiming);
    }
}
