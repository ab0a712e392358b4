/*
 * Checks GameControl both alone and inside the built range. It covers key bindings and how
 * ApplyControls carries them to later instances, spawning an enemy tank, what Awake loads, and
 * shell damage through the static DealDamage. Each test starts by resetting the engine or
 * rebuilding the range.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Commands;

// The stand-in engine is one scene shared by every test, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameControlTests
{
    [Fact]
    public void BindingsAreTheDefaultsUntilApplyControlsSavesOthers()
    {
        // Starting from an empty scene, a new GameControl has the default bindings.
        Engine.Reset();
        GameControl first = new GameObject("Game Control").AddComponent<GameControl>();
        Assert.Equal(new[] { KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D, KeyCode.I, KeyCode.Space },
            new[] { first.forward, first.backward, first.left, first.right, first.inventory, first.handBrake });

        first.forward = KeyCode.UpArrow;
        first.handBrake = KeyCode.LeftShift;
        // After ApplyControls, a later GameControl takes the changed keys and keeps the defaults
        // for the rest, while the static gc stays the first instance.
        GameControl.ApplyControls();
        GameControl next = new GameObject("Game Control").AddComponent<GameControl>();
        Assert.Equal(KeyCode.UpArrow, next.forward);
        Assert.Equal(KeyCode.LeftShift, next.handBrake);
        Assert.Equal(KeyCode.S, next.backward);
        Assert.Same(first, GameControl.gc);
    }

    [Fact]
    public void SpawnTonkAddsAnEnemyCopyOfTheDisplayTankWithItsOwnParts()
    {
        Program.BuildRange();
        Assert.True(Program.Run("spawn"));
        Initialization tonk = GameControl.tankList.Last();
        // The display tank, the player and the new tank make three. The new tank lands within -90
        // to 89 on x and z, with its own turret, barrel, parts and HUD under it.
        Assert.Equal(3, GameControl.tankList.Count);
        Assert.NotSame(Program.tanks[0], tonk);
        Assert.False(tonk.isPlayer);
        Assert.False(tonk.isFriendly);
        Assert.Equal("Tonk", tonk.name);
        Assert.InRange(tonk.transform.position.x, -90f, 89f);
        Assert.InRange(tonk.transform.position.z, -90f, 89f);
        Assert.Same(tonk.transform, tonk.turretObject.transform.parent);
        Assert.Same(tonk.turretObject.transform, tonk.barrelObject.transform.parent);
        Assert.All(tonk.partList, part => Assert.Same(tonk.transform, part.transform.root));
        Assert.Same(tonk.transform, tonk.healthHUD.transform.parent);
    }

    [Fact]
    public void AwakeLoadsTheWeaponsByNameAndFindsTheTerrain()
    {
        Program.BuildRange();
        Assert.Equal(new[] { "Armor Piercing", "Mortar", "Shell" }, GameControl.WeaponList.Select(w => w.GetComponent<WeaponBasic>().weaponName));
        Assert.NotNull(GameControl.terrain);
        Assert.Same(Object.FindObjectOfType<TerrainCollider>(), GameControl.terrain);
        Assert.Equal(60, Application.targetFrameRate);
    }

    [Fact]
    public void ShellDamageTakesTheArmourAsDamageTankDoesButShowsNoNumbers()
    {
        Program.BuildRange();
        Initialization display = Program.tanks[0];
        Run("hit 0 50");
        Assert.Equal((170, 50), (display.healthCurrent, display.armor));
        Run("hit 0 100");
        // The split matches DamageTank: 100 damage against 50 armour takes all 50 armour and 60
        // health, and with no armour left the next 100 goes straight to health.
        Assert.Equal((110, 0), (display.healthCurrent, display.armor));
        Run("hit 0 100");
        Assert.Equal(10, display.healthCurrent);
        Assert.Empty(Object.FindObjectsOfType<DamageNumber>());

        Run("hit 0 100");
        // The fourth hit kills the tank and tags its turret as a projectile.
        Assert.True(display.isDead);
        Assert.Equal("Projectile", display.turretObject.tag);

        // The target has no tank components, and the test only needs this call not to throw.
        GameControl.DealDamage(new GameObject("Crate"), 50);
    }
}
