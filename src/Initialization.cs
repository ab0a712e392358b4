using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a tank's set-up: its parts, cameras, HUD objects, state flags and stats. The other scripts
/// read and write these fields. A tank joins GameControl.tankList when it wakes.
/// </summary>
public class Initialization : MonoBehaviour
{
    public enum TurretParts { closed, open, none }
    public enum TrackParts { metal, rubber, wheels }
    public enum GirderParts { girder, sideSkirts, none }
    public enum ArmorParts { light, medium, heavy }
    public enum BarrelParts { rifled, smooth, suppressed }

    //parts
    public TurretParts turret;
    public TrackParts tracks;
    public GirderParts girders;
    public ArmorParts armorLevel;
    public BarrelParts barrel;
    public GameObject turretObject;
    public GameObject barrelObject;
    public List<GameObject> partList = new List<GameObject>();

    //cameras
    public GameObject cameraThirdPerson;
    public GameObject cameraAim;

    //aiming HUD
    public GameObject aimCornerTL, aimCornerTR, aimCornerBL, aimCornerBR;
    public GameObject aimWallT, aimWallB, aimWallL, aimWallR;
    public GameObject aimGuidelineL, aimGuidelineR;
    public GameObject aimPowerHUD, aimPowerBar, aimReloadHUD, aimReloadBar;
    public GameObject aimDot, aimChasseDirection, aimTurretDirection, aimCameraDirection;

    //general HUD
    public GameObject healthHUD, healthBar, healthText;
    public GameObject armorHUD, armorBar, armorText;
    public GameObject powerHUD, powerBar;
    public GameObject weaponName, weaponImage;
    public GameObject speedHUD, speedText, speedometerHUD, speedometerBar, speedometerLimit;
    public GameObject reloadHUD, reloadBar;

    //overhead bars and name
    public GameObject healthDisplayBorder, healthDisplayBackground, healthDisplayBar, healthDisplayText;
    public GameObject armorDisplayBorder, armorDisplayBackground, armorDisplayBar, armorDisplayText;
    public GameObject usernameDisplay;

    //state
    public bool isPlayer;
    public bool isFriendly;
    public bool isDead;
    public bool paused;
    public bool inventoryOpen;

    //aiming
    public float sensitivity;
    public float sensitivityScoped;
    public float sensitivityCurrent;
    public float turretRotationRate;

    //health and armor
    public int healthMax;
    public int healthCurrent;
    public int armor;
    public float armorBlock;

    private void Awake()
    {
        //add to the list of tanks spawned in
        GameControl.tankList.Add(this);
    }
}
