/*
 * Rebuilds the range for each test and aims damage at the display tank. It checks how a hit splits
 * between armour and health, the floating numbers a hit raises, death effects chosen by the last
 * hit's source and size, burn trackers, and the DealDamage flag. Numbers lists every TextMeshPro
 * in the scene as text and colour, so it also shows how many numbers are present.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static Commands;

public class DamageTests
{
    readonly Initialization display;

    public DamageTests()
    {
        Program.BuildRange();
        display = Program.tanks[0];
    }

    static (string, Color)[] Numbers() => Object.FindObjectsOfType<TextMeshPro>().Select(t => (t.text, t.color)).ToArray();

    [Fact]
    public void ArmourTakesTheFullDamageAndHealthTheUnblockedShare()
    {
        // The display tank starts at 200 health and 100 armour. 50 damage removes 50 armour, shown
        // in blue, and 30 health, shown in white, and both numbers appear more than 2 above the
        // tank.
        Run("damage 0 50", "wait 0.1");
        Assert.Equal((170, 50), (display.healthCurrent, display.armor));
        Assert.Equal(new[] { ("50", Color.blue), ("30", Color.white) }, Numbers());
        Assert.All(Object.FindObjectsOfType<DamageNumber>(), n => Assert.True(n.transform.position.y > display.transform.position.y + 2f));

        // With both flags set, the full 50 reaches health and armour stays at 50. A tank marked
        // dead takes nothing.
        display.GetComponent<Deaths>().DamageTank(50, true, true);
        Assert.Equal((120, 50), (display.healthCurrent, display.armor));

        display.isDead = true;
        display.GetComponent<Deaths>().DamageTank(50);
        Assert.Equal((120, 50), (display.healthCurrent, display.armor));
    }

    [Fact]
    public void DeathsFollowTheSourceAndSizeOfTheLastHit()
    {
        Run("spawn", "spawn");
        Initialization player = Program.player, impact = Program.tanks[2], extreme = Program.tanks[3];
        Material dead = display.GetComponent<Deaths>().deadTexture;

        // a shell's small last hit: the turret is torn off
        display.healthCurrent = 5;
        // A tank's 20-damage shell against 5 health is the last hit. The tank leaves the tank
        // list, the turret and hull become heavy rigidbodies, driving and shooting stop, the last
        // part gets a rigidbody and the dead material, and the HUD comes down with the name
        // lowered to 1.75.
        Run("hit 0 20");
        Assert.True(display.isDead);
        Assert.DoesNotContain(display, GameControl.tankList);
        Assert.Equal(300f, display.turretObject.GetComponent<Rigidbody>().mass);
        Assert.Equal(750f, display.GetComponent<Rigidbody>().mass);
        Assert.False(display.GetComponent<Movement>().enabled || display.GetComponent<Shooting>().enabled);
        GameObject wheel = display.partList.Last();
        Assert.NotNull(wheel.GetComponent<Rigidbody>());
        Assert.Same(dead, wheel.GetComponent<Renderer>().material);
        Assert.True(display.healthDisplayBorder == null && display.armorDisplayText == null);
        Assert.Equal(new Vector3(0f, 1.75f, 0f), display.usernameDisplay.transform.localPosition);

        // damage not dealt by a tank: only the dead material
        impact.healthCurrent = 10;
        Run("damage 2 20");
        Assert.True(impact.isDead);
        Assert.Same(dead, impact.turretObject.GetComponent<Renderer>().material);
        Assert.Null(impact.turretObject.GetComponent<Rigidbody>());

        // a last hit of a quarter of max health or more: every part flies off, pushed outward
        Run("hit 3 600");
        // 600 is far past a quarter of the 200 starting health, so each of the five parts gets a
        // rigidbody, with masses from 200 down to 5.
        Assert.Equal(new[] { 200f, 100f, 75f, 5f, 5f }, extreme.partList.Select(p => p.GetComponent<Rigidbody>().mass));
        Assert.All(extreme.partList, p => Assert.True(p.tag == "Projectile" && p.GetComponent<MeshCollider>().enabled));
        Assert.All(extreme.partList, p => Assert.True(Vector3.Dot(p.GetComponent<Rigidbody>().velocity, p.transform.position - extreme.transform.position) > 0f));

        // the scoped player without a turret: the barrel is launched and the view scopes out
        player.turret = Initialization.TurretParts.none;
        player.healthCurrent = 5;
        Run("right", "hit 1 20");
        Assert.Equal(100f, player.barrelObject.GetComponent<Rigidbody>().mass);
        Assert.False(player.GetComponent<CameraControl>().isAiming);
        // Even after this death, the player's health bar is still there.
        Assert.True(player.healthDisplayBar != null);
    }

    [Fact]
    public void DamageNumberSizesByShareSwitchesItsColliderOnAndGoes()
    {
        display.armor = 0;
        // With no armour, all 30 goes to health. 30 damage sizes the number at 15 and 4 damage at
        // 5, and the number faces along the camera's view, away from the camera.
        Run("damage 0 30", "wait 0.15");
        DamageNumber number = Object.FindObjectOfType<DamageNumber>();
        Assert.Equal(new[] { ("30", Color.white) }, Numbers());
        Assert.Equal(15f, number.GetComponent<TextMeshPro>().fontSize, 4);
        Vector3 toCamera = (Camera.main.transform.position - number.transform.position).normalized;
        Assert.True(Vector3.Dot(number.transform.forward, toCamera) < -0.999f);

        // Timeline: the collider is off at 0.15 s and on by 0.25 s, and the number still exists at
        // 1.65 s but is gone by 1.75 s.
        Assert.False(number.GetComponent<SphereCollider>().enabled);
        Run("wait 0.1");
        Assert.True(number.GetComponent<SphereCollider>().enabled);
        Run("wait 1.4");
        Assert.True(number != null);
        Run("wait 0.1");
        Assert.True(number == null);

        Run("damage 0 4", "wait 0.1");
        number = Object.FindObjectOfType<DamageNumber>();
        Assert.Equal(5f, number.GetComponent<TextMeshPro>().fontSize);
        // Moved to y = -101, the number is removed on the next frame.
        number.transform.position = new Vector3(0f, -101f, 0f);
        Run("wait 0.1");
        Assert.True(number == null);
    }

    [Fact]
    public void BurnHitsDelayHitsTimesDamageDelayApartThenGoes()
    {
        // The burn deals three hits of 10, one second apart. Each hit costs 6 health and 10
        // armour: the first lands at once, health reaches 188 after one second and 182 after two,
        // and then the tracker is gone.
        Run("burn 0 3 10 1");
        Assert.Equal((194, 90), (display.healthCurrent, display.armor));
        Run("wait 0.9");
        Assert.Equal(194, display.healthCurrent);
        Run("wait 0.2");
        Assert.Equal(188, display.healthCurrent);
        Run("wait 1", "wait 1");
        Assert.Equal(182, display.healthCurrent);
        Assert.Empty(Object.FindObjectsOfType<DamageOverTimeTracker>());

        GameObject fire = new GameObject("Burn");
        fire.transform.parent = display.transform;
        DamageOverTimeTracker flat = fire.AddComponent<DamageOverTimeTracker>();
        (flat.delayHits, flat.damageRate, flat.damageRange, flat.ignoreArmor) = (1, 10, 5, true);
        // Here the tank already has a tracker set to one armour-ignoring hit of 10. After the new
        // burn and one frame, health drops by exactly 10 from 182, armour stays at 70, and no
        // tracker remains.
        Run("burn 0 0 10 1", "wait 0.1");
        Assert.Equal((172, 70), (display.healthCurrent, display.armor));
        Assert.Empty(Object.FindObjectsOfType<DamageOverTimeTracker>());
    }

    [Fact]
    public void DamageFlagDealsOnceOnTheNextFrame()
    {
        DealDamage flag = display.GetComponent<DealDamage>();
        flag.damageToDeal = 50;
        // The flag deals 50 on the next frame, split as usual so health loses 30, and is then
        // cleared.
        flag.dealDamage = true;
        Assert.Equal(200, display.healthCurrent);
        Run("wait 0.1");
        Assert.False(flag.dealDamage);
        Assert.Equal(170, display.healthCurrent);
    }
}
