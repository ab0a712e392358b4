/*
 * Holds scene-wide game state in static fields, loads settings and weapons when the scene starts,
 * and offers helpers to spawn a random enemy tank and to apply damage without damage numbers.
 * Awake registers the first instance as gc, reads six key bindings from PlayerPrefs, caches the
 * tank prefab and terrain collider, caps the frame rate and loads the weapon prefabs sorted by
 * name. ApplyControls writes the bindings back under the same keys. tankList is shared with
 * Deaths, which removes a tank from it when that tank dies.
 */
using Photon.Pun;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameControl : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake and not replaced by later ones; ApplyControls reads
    /// bindings through it.
    /// </summary>
    public static GameControl gc;

    //list of tanks spawned in
    public static List<Initialization> tankList = new List<Initialization>();

    //item gameobjects
    public GameObject displayTonk;

    //modes selected
    public static GameModes gameMode;

    //friendly fire
    //true: friendly fire, can damage player
    //false: friendly fire, can't damage player
    public static bool friendlyFire = false;

    //respawn
    public static bool respawning = false;
    public static float respawnTime = 10f;

    //lives
    //-1: infinite
    public static int lives = 1;

    //spawn
    public static GameObject Tonk;

    /// <summary>
    /// Every prefab under a Resources folder named Weapons, sorted by WeaponBasic.weaponName in
    /// Awake.
    /// </summary>
    public static GameObject[] WeaponList;
    /// <summary>
    /// First TerrainCollider found in the scene during Awake, or null if there is none.
    /// </summary>
    public static TerrainCollider terrain;

    public enum GameModes
    {
        FiringRange
    }
    public enum Buffs
    {
        Speed,
        Quickloading,
        Regeneration,
        Shield,
        Accuracy,
        Damageboost
    }
    public enum Debuffs
    {
        Slowness,
        Blindness,
        Stun,
        Inverted,
        Slowloading,
        Inaccuracy,
        Weaponloss,
        Damagedampen,
        Deafen
    }

    /// <summary>
    /// Instantiates the Tonk prefab as a hostile non-player tank, then picks tracks, girders,
    /// armour, turret and barrel independently; these fields are set after Instantiate, which has
    /// already run the new object's Awake but not its Start.
    /// </summary>
    public void SpawnTonk()
    {
        // The int overload of Random.Range excludes its maximum, so x and z are whole numbers from
        // -90 to 89 at height 1, and yaw runs from -180 to 179.
        Initialization descendingTonk = Instantiate(Tonk, new Vector3(UnityEngine.Random.Range(-90, 90), 1, UnityEngine.Random.Range(-90, 90)), Quaternion.Euler(0, UnityEngine.Random.Range(-180, 180), 0)).GetComponent<Initialization>();
        descendingTonk.isPlayer = false;
        descendingTonk.isFriendly = false;
        descendingTonk.name = "Tonk";

        // Random.Range(1, 4) yields 1, 2 or 3, giving each of the three options an equal chance;
        // every part below uses the same draw.
        int randPart = UnityEngine.Random.Range(1, 4);
        if (randPart == 1)
        {
            descendingTonk.tracks = Initialization.TrackParts.metal;
        }
        else if (randPart == 2)
        {
            descendingTonk.tracks = Initialization.TrackParts.rubber;
        }
        else
        {
            descendingTonk.tracks = Initialization.TrackParts.wheels;
        }

        randPart = UnityEngine.Random.Range(1, 4);
        if (randPart == 1)
        {
            descendingTonk.girders = Initialization.GirderParts.girder;
        }
        else if (randPart == 2)
        {
            descendingTonk.girders = Initialization.GirderParts.sideSkirts;
        }
        else
        {
            descendingTonk.girders = Initialization.GirderParts.none;
        }

        //armor randomly selected
        randPart = UnityEngine.Random.Range(1, 4);
        if (randPart == 1)
        {
            descendingTonk.armorLevel = Initialization.ArmorParts.light;
        }
        else if (randPart == 2)
        {
            descendingTonk.armorLevel = Initialization.ArmorParts.medium;
        }
        else
        {
            descendingTonk.armorLevel = Initialization.ArmorParts.heavy;
        }

        //turret randomly selected
        randPart = UnityEngine.Random.Range(1, 4);
        if (randPart == 1)
        {
            descendingTonk.turret = Initialization.TurretParts.closed;
        }
        else if (randPart == 2)
        {
            descendingTonk.turret = Initialization.TurretParts.open;
        }
        else
        {
            descendingTonk.turret = Initialization.TurretParts.none;
        }

        //barrel randomly selected
        randPart = UnityEngine.Random.Range(1, 4);
        if (randPart == 1)
        {
            descendingTonk.barrel = Initialization.BarrelParts.rifled;
        }
        else if (randPart == 2)
        {
            descendingTonk.barrel = Initialization.BarrelParts.smooth;
        }
        else
        {
            descendingTonk.barrel = Initialization.BarrelParts.suppressed;
        }
    }

    //keycode
    public KeyCode forward { get; set; }
    public KeyCode backward { get; set; }
    public KeyCode left { get; set; }
    public KeyCode right { get; set; }
    public KeyCode handBrake { get; set; }
    public KeyCode inventory { get; set; }

    private void Awake()
    {
        if (gc == null)
        {
            gc = this;
        }

        //grab controls if needed
        forward = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("forwardKey", "W"));
        backward = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("backwardKey", "S"));
        left = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("leftKey", "A"));
        right = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("rightKey", "D"));
        inventory = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("inventoryKey", "I"));
        handBrake = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("handBrakeKey", "Space"));
        //handbrake default is space

        //set Tonk values for spawning in
        Tonk = displayTonk;
        terrain = FindObjectOfType<TerrainCollider>();

        Application.targetFrameRate = 60;

        //load in all the weapons within the weapon list resource
        WeaponList = Resources.LoadAll<GameObject>("Weapons");

        // Each loaded prefab must carry a WeaponBasic component for this sort by weaponName.
        WeaponList = WeaponList.OrderBy(x => x.GetComponent<WeaponBasic>().weaponName).ToArray();
    }

    //damage other tanks
    public static void DealDamage(GameObject targetGameObject, float damageDealt, bool dealtByTank = true)
    {
        // Targets without Initialization are ignored, so callers can pass any object they hit.
        if (targetGameObject.GetComponent<Initialization>() == null)
        {
            return;
        }

        // As in Deaths.DamageTank, health loses damage * (1 - armorBlock), but no damage numbers
        // are spawned. Example: armorBlock 0.4 and 50 damage take 30 health and 50 armour, with
        // armour floored at 0.
        Initialization targetTank = targetGameObject.GetComponent<Initialization>();
        // This path has no armour bypass: any target with armorBlock above 0 and armour left has
        // its damage reduced.
        int damageTaken = 0;

        //blocking damage with armor
        if (targetTank.armorBlock > 0 && targetTank.armor > 0)
        {
            //damage calculations
            damageTaken = Mathf.RoundToInt(damageDealt * (1 - targetTank.armorBlock));

            //health applications
            targetTank.armor -= Mathf.RoundToInt(damageDealt);

            if (targetTank.armor < 0)
                targetTank.armor = 0;
        }
        //not blocking damage because of no armor for overflow amount
        else
        {
            // RoundToInt rounds halves to even, so 12.5 damage takes 12 health and 13.5 takes 14.
            damageTaken = Mathf.RoundToInt(damageDealt);
        }

        //apply damage to tank: over the amounted damage taken the damage accordingly
        targetTank.healthCurrent -= damageTaken;
        //run the death check
        targetTank.GetComponent<Deaths>().DeathCheck(damageTaken, dealtByTank);

    }

    /// <summary>
    /// Writes the current bindings under the keys Awake reads; it goes through gc, so a GameControl
    /// must have run Awake first.
    /// </summary>
    public static void ApplyControls()
    {
        PlayerPrefs.SetString("forwardKey", gc.forward.ToString());
        PlayerPrefs.SetString("backwardKey", gc.backward.ToString());
        PlayerPrefs.SetString("leftKey", gc.left.ToString());
        PlayerPrefs.SetString("rightKey", gc.right.ToString());
        PlayerPrefs.SetString("inventoryKey", gc.inventory.ToString());
        PlayerPrefs.SetString("handBrakeKey", gc.handBrake.ToString());
    }
}
