// The start: does Unity's part for the scripts in src/. It builds the firing range in code on the
// stand-in engine in stubs/, then reads one command a line from standard input, runs the frames
// the command needs and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Animations;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Every command but wait advances one frame of this length.
    /// </summary>
    const float FrameTime = 1f / 60f;
    /// <summary>
    /// N indexes tanks: 0 the display tank, 1 the player, spawned tanks after.
    /// </summary>
    const string Usage = "usage: mouse X Y | right | scroll Y | wait S | pause | spawn | damage N D | hit N D | burn N H R S";

    // Every tank in the order the scene made it: the display tank, the player, then those spawned.
    public static List<Initialization> tanks = new List<Initialization>();
    public static Initialization player;

    /// <summary>
    /// State prints once before input, then after each accepted line; a rejected line prints the
    /// usage instead.
    /// </summary>
    public static void Main()
    {
        BuildRange();
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Run(line))
                Print();
            else
                Console.WriteLine(Usage);
        }
    }

    public static void BuildRange()
    {
        Engine.Reset();
        // Engine.Reset leaves this static list alone, so it is emptied here.
        GameControl.tankList.Clear();
        tanks.Clear();

        new GameObject("Terrain").AddComponent<TerrainCollider>();
        Initialization display = BuildTank();

        // blank placeholder weapons, as the Resources folder would hold them
        foreach (string weapon in new[] { "Shell", "Armor Piercing", "Mortar" })
        {
            GameObject prefab = new GameObject(weapon);
            // Inactive before the script goes on, so it never wakes and Frame and
            // FindObjectsOfType skip it.
            prefab.SetActive(false);
            prefab.AddComponent<WeaponBasic>().weaponName = weapon;
            Resources.Place("Weapons", prefab);
        }

        // fields are set before Awake, as when Unity loads a scene
        GameObject control = new GameObject("Game Control");
        // AddComponent wakes scripts on an active object at once, so the object stays off until
        // displayTonk is set.
        control.SetActive(false);
        control.AddComponent<GameControl>().displayTonk = display.gameObject;
        control.SetActive(true);

        // The copy's Initialization wakes and joins tankList second, with its fields pointing at
        // its own copied parts.
        player = Object.Instantiate(display);
        player.isPlayer = true;
        player.name = "Player";
        player.transform.position = new Vector3(0f, 0.5f, 0f);
        player.cameraThirdPerson.SetActive(true);

        tanks.AddRange(GameControl.tankList);
        // One frame so every script gets Start before the first Print.
        Engine.Frame(FrameTime);
    }

    // The display tank, in front of where the player stands.
    static Initialization BuildTank()
    {
        GameObject hull = new GameObject("Display Tonk");
        hull.transform.position = new Vector3(0f, 0.5f, 20f);
        // The hull is active, so Awake runs here and lists the display tank before any of its
        // fields are set.
        Initialization tank = hull.AddComponent<Initialization>();
        Deaths deaths = hull.AddComponent<Deaths>();
        CameraControl view = hull.AddComponent<CameraControl>();
        hull.AddComponent<DealDamage>();
        hull.AddComponent<Movement>();
        hull.AddComponent<Shooting>();
        hull.AddComponent<Rigidbody>().isKinematic = true;
        hull.AddComponent<MeshCollider>();
        hull.AddComponent<Renderer>();

        // Turret yaw carries the barrel with it; Part lists each piece in partList, where wheels
        // are found by their Wheels - prefix.
        tank.turretObject = Part("Turret - Closed", hull.transform, new Vector3(0f, 0.75f, 0f), tank);
        tank.barrelObject = Part("Barrel - Standard", tank.turretObject.transform, new Vector3(0f, 0f, 1f), tank);
        tank.barrelObject.AddComponent<RotationConstraint>();
        Part("Armor - Front", hull.transform, new Vector3(0f, 0f, 1.5f), tank);
        Part("Wheels - L1", hull.transform, new Vector3(-1f, -0.25f, 0f), tank);
        Part("Wheels - R1", hull.transform, new Vector3(1f, -0.25f, 0f), tank);

        view.phantomCamera = Child("Phantom Camera", hull.transform, new Vector3(0f, 1.25f, 0f));
        view.phantomTarget = Child("Phantom Target", hull.transform, new Vector3(0f, 1.25f, 0f));
        tank.cameraThirdPerson = Child("Third Person Camera", view.phantomCamera.transform, new Vector3(0f, 3f, -8f));
        tank.cameraAim = Child("Aim Camera", view.phantomCamera.transform, new Vector3(0f, 0f, 0f));
        // both are tagged MainCamera, so Camera.main is whichever of them is switched on
        foreach (GameObject camera in new[] { tank.cameraThirdPerson, tank.cameraAim })
        {
            camera.AddComponent<Camera>();
            camera.tag = "MainCamera";
            camera.SetActive(false);
        }
        tank.cameraAim.GetComponent<Camera>().fieldOfView = 75f;

        // one object for every HUD element and overhead bar; the aim HUD starts hidden
        foreach (FieldInfo field in typeof(Initialization).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.GetValue(tank) == null))
        {
            GameObject element = Child(field.Name, hull.transform, new Vector3(0f, 2.5f, 0f));
            element.SetActive(!field.Name.StartsWith("aim"));
            field.SetValue(tank, element);
        }

        tank.healthMax = 200;
        tank.healthCurrent = 200;
        tank.armor = 100;
        tank.armorBlock = 0.4f;
        tank.sensitivity = 10f;
        tank.sensitivityScoped = 5f;
        tank.sensitivityCurrent = 10f;
        tank.turretRotationRate = 30f;

        deaths.deadTexture = new Material();
        // The template stays inactive, so its scripts never run and Print's search skips it.
        deaths.damageNumber = new GameObject("Damage Number");
        deaths.damageNumber.SetActive(false);
        deaths.damageNumber.AddComponent<TMPro.TextMeshPro>();
        deaths.damageNumber.AddComponent<DamageNumber>();
        deaths.damageNumber.AddComponent<Rigidbody>();
        deaths.damageNumber.AddComponent<SphereCollider>().enabled = false;
        return tank;
    }

    static GameObject Child(string name, Transform parent, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        // Parent first, since the parent setter keeps the world position; set the other way round,
        // the offset would be taken from the world origin.
        child.transform.parent = parent;
        child.transform.localPosition = localPosition;
        return child;
    }

    static GameObject Part(string name, Transform parent, Vector3 localPosition, Initialization tank)
    {
        GameObject part = Child(name, parent, localPosition);
        part.AddComponent<MeshCollider>();
        part.AddComponent<Renderer>();
        tank.partList.Add(part);
        return part;
    }

    // One command: the host's action, then the frames it needs. False for a wrong line.
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A word that is not an invariant-culture number becomes NaN and the line is rejected:
        // damage 1 x gives false.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        if (words.Length == 0 || numbers.Any(float.IsNaN))
            return false;
        // With three tanks, 2 picks the first spawned one; 1.5 or 3 give null, and the when
        // clauses then send the line to default.
        Initialization tank = numbers.Length > 0 && numbers[0] >= 0 && numbers[0] < tanks.Count && numbers[0] == (int)numbers[0] ? tanks[(int)numbers[0]] : null;

        // Command plus argument count: mouse 3 4 matches mouse 2, and a wrong count falls to
        // default.
        switch (words[0] + " " + numbers.Length)
        {
            case "mouse 2":
                // Input holds these only for the frame below; Engine.Frame clears them at its end.
                Input.SetAxis("Mouse X", numbers[0]);
                Input.SetAxis("Mouse Y", numbers[1]);
                break;
            case "right 0":
                Input.SetMouseButtonDown(1);
                break;
            case "scroll 1":
                Input.mouseScrollDelta = new Vector2(0f, numbers[0]);
                break;
            case "wait 1":
                // At 60 frames a second, wait 1 runs 60 frames, wait 0.01 rounds 0.6 up to one,
                // and wait 0 runs none; no extra frame follows.
                for (int i = 0; i < Math.Round(numbers[0] / FrameTime); i++)
                    Engine.Frame(FrameTime);
                return true;
            case "pause 0":
                player.paused = !player.paused;
                break;
            case "spawn 0":
                // The new tank is taken as the last of tankList, so its index is the old tank
                // count.
                GameControl.gc.SpawnTonk();
                tanks.Add(GameControl.tankList.Last());
                break;
            case "damage 2" when tank != null:
                // damage only sets fields on the tank's DealDamage before the frame below; hit
                // calls GameControl.DealDamage at once.
                tank.GetComponent<DealDamage>().damageToDeal = numbers[1];
                tank.GetComponent<DealDamage>().dealDamage = true;
                break;
            case "hit 2" when tank != null:
                GameControl.DealDamage(tank.gameObject, numbers[1]);
                break;
            case "burn 4" when tank != null:
                GameObject fire = new GameObject("Burn");
                fire.transform.parent = tank.transform;
                // The tracker wakes inside AddComponent, before these fields are set, so only what
                // runs from the frame below on sees them. The casts truncate, so 3.9 gives 3.
                DamageOverTimeTracker burn = fire.AddComponent<DamageOverTimeTracker>();
                burn.delayHits = (int)numbers[1];
                burn.damageRate = (int)numbers[2];
                burn.damageDelay = numbers[3];
                break;
            default:
                return false;
        }
        Engine.Frame(FrameTime);
        return true;
    }

    static void Print()
    {
        CameraControl view = player.GetComponent<CameraControl>();
        // eulerAngles gives 0..360, so pitches above 180 print negative: 350 prints -10.0.
        float pitch = player.barrelObject.transform.eulerAngles.x;
        Console.WriteLine($"player: {(view.isAiming ? "scoped" : "not scoped")}, zoom {view.zoomLevel}, field of view {player.cameraAim.GetComponent<Camera>().fieldOfView}, sensitivity {player.sensitivityCurrent}, "
            + $"turret yaw {player.turretObject.transform.eulerAngles.y:F1}, barrel pitch {(pitch > 180f ? pitch - 360f : pitch):F1}, {(player.aimDot.activeSelf ? "aim" : "general")} HUD{(player.paused ? ", paused" : "")}");
        for (int i = 0; i < tanks.Count; i++)
            Console.WriteLine($"tank {i}: {tanks[i].name}, health {tanks[i].healthCurrent}, armor {tanks[i].armor}, {(tanks[i].isDead ? "dead" : "alive")}");
        // Only active objects are searched, so the template never prints; a red channel of zero
        // shows as blue, any other as white.
        foreach (DamageNumber number in Object.FindObjectsOfType<DamageNumber>())
            Console.WriteLine($"damage number {number.damage} ({(number.GetComponent<TMPro.TextMeshPro>().color.r == 0f ? "blue" : "white")})");
    }
}
