using UnityEngine;

/// <summary>
/// Applies damage to this tank, spawns damage numbers and runs the death effects. The kind of death
/// effect depends on the source and size of the killing blow.
/// </summary>
public class Deaths : MonoBehaviour
{
    public float deathExtremeThreshold = 0.25f;

    public Material deadTexture;
    public GameObject damageNumber;

    private Initialization tank;
    private GameObject dmgNum;

    void Start()
    {
        tank = GetComponent<Initialization>();
    }

    /// <summary>
    /// This does nothing once the tank is dead. With armour, health loses damage * (1 - armorBlock)
    /// while armour loses the full amount, floored at 0. Example: armorBlock 0.4 and 50 damage take
    /// 30 health and 50 armour. A blue number shows the full 50 and a white number shows the 30
    /// taken.
    /// </summary>
    public void DamageTank(float damageDealt, bool dealtByTank = true, bool ignoreArmor = false)
    {
        if (!tank.isDead)
        {
            int damageTaken = 0;

            //blocking damage with armor
            if (tank.armorBlock > 0 && tank.armor > 0 && !ignoreArmor)
            {
                //damage calculations
                damageTaken = Mathf.RoundToInt(damageDealt * (1 - tank.armorBlock));

                //health applications
                tank.armor -= Mathf.RoundToInt(damageDealt);

                // Armour can go negative on a large hit, so it is floored here. The next hit then
                // skips the armour path.
                if (tank.armor < 0)
                    tank.armor = 0;

                //damage numbers
                //instantiate the damage but make it stay in one place, and in blue colors (to represent armored damage)
                dmgNum = Instantiate(damageNumber);
                dmgNum.GetComponent<TMPro.TextMeshPro>().color = Color.blue;
                dmgNum.transform.position = new Vector3(transform.position.x, transform.position.y + 2f, transform.position.z);
                dmgNum.SetActive(true);
                dmgNum.GetComponent<DamageNumber>().tank = tank;
                dmgNum.GetComponent<DamageNumber>().damage = Mathf.RoundToInt(damageDealt);
                dmgNum.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(Random.Range(-6, 2) + 2, Random.Range(2, 4), Random.Range(-6, 2) + 2), ForceMode.VelocityChange);
            }
            //not blocking damage because of no armor for overflow amount
            else
            {
                damageTaken = Mathf.RoundToInt(damageDealt);
            }

            //apply damage to tank: over the amounted damage taken the damage accordingly
            tank.healthCurrent -= damageTaken;
            //run the death check
            GetComponent<Deaths>().DeathCheck(damageTaken, dealtByTank);

            //damage numbers
            //instantiate the damage but make it stay in one place, and in white colors (to represent normal, non-armored damage)
            dmgNum = Instantiate(damageNumber);
            dmgNum.transform.position = new Vector3(transform.position.x, transform.position.y + 2f, transform.position.z);
            dmgNum.SetActive(true);
            dmgNum.GetComponent<DamageNumber>().tank = tank;
            dmgNum.GetComponent<DamageNumber>().damage = damageTaken;
            dmgNum.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(Random.Range(-6, 2) + 2, Random.Range(2, 4), Random.Range(-6, 2) + 2), ForceMode.VelocityChange);
        }
    }

    /// <summary>
    /// Also called from GameControl.DealDamage. The isDead check makes the death handling run only
    /// once per tank.
    /// </summary>
    public void DeathCheck(int damageDealt, bool dealtByTank = true)
    {
        //begin death procedures on tank death
        if (tank.healthCurrent <= 0 && !tank.isDead)
        {
            // The tank leaves tankList before any effects run, even when it is not the player.
            GameControl.tankList.Remove(GetComponent<Initialization>());

            //if they weren't killed by another tank, only light death
            if (!dealtByTank)
            {
                // Damage not dealt by a tank only swaps in the dead material; no parts come loose.
                DeathImpact();
            }
            else
            {
                //if their damage dealt was higher than X% health, blow apart
                if (damageDealt >= (tank.healthMax * deathExtremeThreshold))
                {
                    // The extreme death uses the damage actually taken, after armour. Example: 200
                    // max health and a threshold of 0.25 need a final hit of at least 50.
                    DeathExtreme();
                }
                //if their damage dealt was lower than X% health, kill normally
                else
                {
                    DeathKill();
                }
            }

            // The hull's mass is set to 750 whatever kind of death ran.
            GetComponent<Rigidbody>().mass = 750f;
            // isDead is set after the death effect is chosen. The effect methods do not read it.
            tank.isDead = true;

            //set rigidbodies and materials
            GetComponent<Movement>().DestoryWheels();

            //deactivate controls for tank movement
            GetComponent<Movement>().enabled = false;
            GetComponent<Shooting>().enabled = false;

            //when dead and deactivated stop aiming
            if (tank.isPlayer)
                GetComponent<CameraControl>().ScopeOut();
            else //remove the HUDs
            {
                // Only non-player tanks have these overhead bars removed. The username is lowered
                // into the space they leave.
                Destroy(tank.healthDisplayBorder);
                Destroy(tank.healthDisplayBackground);
                Destroy(tank.healthDisplayBar);
                Destroy(tank.healthDisplayText);

                Destroy(tank.armorDisplayBorder);
                Destroy(tank.armorDisplayBackground);
                Destroy(tank.armorDisplayBar);
                Destroy(tank.armorDisplayText);

                //move the username up
                tank.usernameDisplay.transform.localPosition = new Vector3(0, 1.75f, 0);
            }
        }
    }

    //runs on death, however only dissappear
    public void DeathImpact()
    {
        SetDeadMaterial();
    }

    //runs on death, however only runs when killed
    public void DeathKill()
    {
        SetDeadMaterial();

        //if you have no turret, the barrel is now a rigidbody
        if (tank.turret == Initialization.TurretParts.none)
        {
            //detatch barrel
            //add rigidbody, weight change, boost forward and off random axis
            tank.barrelObject.AddComponent<Rigidbody>();
            // The launch speed is an integer from 15 to 24.
            tank.barrelObject.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * Random.Range(15, 25), ForceMode.VelocityChange);
            tank.barrelObject.GetComponent<Rigidbody>().mass = 100f;
        }
        //if you have a turret, the turret rips off and spins
        else
        {
            //detatch turret
            //add rigidbody, random weight range, boost up and at random axis
            tank.turretObject.AddComponent<Rigidbody>();
            // The turret gets a small random tilt of -5 to 4 degrees per axis before it is
            // launched upward and spun.
            tank.turretObject.transform.localEulerAngles = new Vector3(Random.Range(-5, 5), Random.Range(-5, 5), Random.Range(-5, 5));
            tank.turretObject.GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * Random.Range(10, 20), ForceMode.VelocityChange);
            tank.turretObject.GetComponent<Rigidbody>().AddRelativeTorque(Vector3.up * Random.Range(-15, 15), ForceMode.VelocityChange);
            tank.turretObject.GetComponent<Rigidbody>().AddRelativeTorque(Vector3.right * Random.Range(-15, 15), ForceMode.VelocityChange);

            //heavier turret = 300/250
            if (tank.turret == Initialization.TurretParts.closed)
            {
                tank.turretObject.GetComponent<Rigidbody>().mass = 300f;
            }
            else
            {
                tank.turretObject.GetComponent<Rigidbody>().mass = 250f;
            }

        }
    }

    public void DeathExtreme()
    {
        //set the materials
        SetDeadMaterial();

        //for each part, add rigidbody, weights and play with positions
        foreach (GameObject obj in tank.partList)
        {
            if (obj != null)
            {
                //make the object explode in all directions (can deflect shells, etc)
                //set mass accordingly on types of part
                obj.tag = "Projectile";
                // Every non-null part must have a MeshCollider. Parts are retagged Projectile.
                obj.GetComponent<MeshCollider>().enabled = true; // enable all colliders

                obj.AddComponent<Rigidbody>();
                // Each part is pushed away from the tank centre with a random integer strength
                // from 10 to 24 and a radius of 3. Parts beyond that radius get no push.
                obj.GetComponent<Rigidbody>().AddExplosionForce(Random.Range(10, 25), tank.transform.position, 3f, 0f, ForceMode.VelocityChange);

                // Masses are chosen by exact object name. A part whose name matches none of these
                // keeps the new Rigidbody's default mass.
                if (obj.name == "Armor - Back")
                {
                    obj.GetComponent<Rigidbody>().mass = 75f;
                }
                else if (obj.name == "Armor - Front")
                {
                    obj.GetComponent<Rigidbody>().mass = 75f;
                }
                else if (obj.name == "Armor - Left")
                {
                    obj.GetComponent<Rigidbody>().mass = 25f;
                }
                else if (obj.name == "Armor - Right")
                {
                    obj.GetComponent<Rigidbody>().mass = 25f;
                }
                else if (obj.name == "Armor - Front Corner L")
                {
                    obj.GetComponent<Rigidbody>().mass = 20f;
                }
                else if (obj.name == "Armor - Front Corner R")
                {
                    obj.GetComponent<Rigidbody>().mass = 20f;
                }
                else if (obj.name == "Armor - Lower Glacis Back")
                {
                    obj.GetComponent<Rigidbody>().mass = 75f;
                }
                else if (obj.name == "Armor - Lower Glacis Front")
                {
                    obj.GetComponent<Rigidbody>().mass = 75f;
                }
                else if (obj.name == "Armor - Top B")
                {
                    obj.GetComponent<Rigidbody>().mass = 80f;
                }
                else if (obj.name == "Armor - Top F")
                {
                    obj.GetComponent<Rigidbody>().mass = 30f;
                }
                else if (obj.name == "Armor - Top Corner L")
                {
                    obj.GetComponent<Rigidbody>().mass = 25f;
                }
                else if (obj.name == "Armor - Top Corner R")
                {
                    obj.GetComponent<Rigidbody>().mass = 25f;
                }
                else if (obj.name == "Armor - Top Full")
                {
                    obj.GetComponent<Rigidbody>().mass = 150f;
                }
                else if (obj.name == "Barrel - Standard")
                {
                    obj.GetComponent<Rigidbody>().mass = 100f;
                }
                else if (obj.name == "Barrel - Suppressed")
                {
                    obj.GetComponent<Rigidbody>().mass = 100f;
                }
                else if (obj.name == "Girder - L" || obj.name == "Girder - R" || obj.name == "Girder - Side Skirt L" || obj.name == "Girder - Side Skirt R")
                {
                    obj.GetComponent<Rigidbody>().mass = 40f;
                }
                else if (obj.name == "Turret - Closed")
                {
                    obj.GetComponent<Rigidbody>().mass = 200f;
                }
                else if (obj.name == "Turret - None")
                {
                    obj.GetComponent<Rigidbody>().mass = 40f;
                }
                else if (obj.name == "Turret - Open")
                {
                    obj.GetComponent<Rigidbody>().mass = 150f;
                }
                else if (obj.name == "Wheels - Bare L1" || obj.name == "Wheels - Bare L2" || obj.name == "Wheels - Bare L3" || obj.name == "Wheels - Bare L4" || obj.name == "Wheels - Bare L5" ||
                         obj.name == "Wheels - Bare R1" || obj.name == "Wheels - Bare R2" || obj.name == "Wheels - Bare R3" || obj.name == "Wheels - Bare R4" || obj.name == "Wheels - Bare R5")
                {
                    obj.GetComponent<Rigidbody>().mass = 10f;
                }
                else if (obj.name == "Wheels - L1" || obj.name == "Wheels - L2" || obj.name == "Wheels - L3" || obj.name == "Wheels - L4" || obj.name == "Wheels - L5" || obj.name == "Wheels - LB" || obj.name == "Wheels - LF" ||
                         obj.name == "Wheels - R1" || obj.name == "Wheels - R2" || obj.name == "Wheels - R3" || obj.name == "Wheels - R4" || obj.name == "Wheels - R5" || obj.name == "Wheels - RB" || obj.name == "Wheels - RF")
                {
                    obj.GetComponent<Rigidbody>().mass = 5f;
                }
            }
        }
    }

    /// <summary>
    /// The hull and every non-null part must have a Renderer. All of them get the dead material.
    /// </summary>
    public void SetDeadMaterial()
    {
        transform.GetComponent<Renderer>().material = deadTexture;

        foreach (GameObject obj in tank.partList)
        {
            if (obj != null)
            {
                obj.GetComponent<Renderer>().material = deadTexture;
            }
        }
    }
}
