/*
 * Drives a tank's aiming each frame for the local player: mouse movement accumulates into angles
 * that rotate phantomCamera, a raycast from the third-person camera points phantomTarget at
 * whatever it hits, and the turret and barrel then turn toward phantomTarget at a capped rate.
 * Right mouse toggles between the third-person camera with the general HUD and the aim camera with
 * the aim HUD. The scroll wheel steps the aim camera's field of view while lowering mouse
 * sensitivity. Parts, cameras, HUD objects and sensitivity values are all read from the
 * Initialization component on the same object.
 */
using TMPro;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    //scoping in/out
    public bool isAiming;
    //camera aiming
    public GameObject phantomTarget;
    /// <summary>
    /// Rotated directly from the accumulated mouse angles; phantomTarget copies its local rotation
    /// whenever the aim raycast misses.
    /// </summary>
    public GameObject phantomCamera;
    /// <summary>
    /// Counts scroll steps into the aim camera's zoom; each step adds 0.2 to the factor that blends
    /// sensitivity toward sensitivityScoped.
    /// </summary>
    public int zoomLevel = 1;
    /// <summary>
    /// Running total of scaled mouse deltas, so the view angle persists between frames; x becomes
    /// the negated yaw and y the pitch, in degrees.
    /// </summary>
    private Vector3 mouseRotation = new Vector3(0f, 0f, 0f);
    private Vector3 targetRotationClamped;

    /// <summary>
    /// Cached in Start; every method here reads tank parts, cameras, HUD objects and sensitivity
    /// from it.
    /// </summary>
    private Initialization tank;

    /// <summary>
    /// Filled by the aim raycast in Update; its point is where phantomTarget is turned to look.
    /// </summary>
    private RaycastHit aimInfo;

    private void Start()
    {
        tank = GetComponent<Initialization>();

        if(tank.turret == Initialization.TurretParts.none)
        {
            tank.barrelObject.GetComponent<UnityEngine.Animations.RotationConstraint>().rotationAxis = UnityEngine.Animations.Axis.Z;
        }

        // Tanks not controlled by the local player start with both HUD groups hidden, and Update
        // skips them entirely.
        if (!tank.isPlayer)
        {
            SetAimHUD(false);
            SetGeneralHUD(false);
        }
    }

    /// <summary>
    /// ScopeIn and ScopeOut call this with the opposite value to SetGeneralHUD, so only one HUD
    /// group shows at a time.
    /// </summary>
    public void SetAimHUD(bool isActive)
    {
        tank.aimCornerTL.SetActive(isActive);
        tank.aimCornerTR.SetActive(isActive);
        tank.aimCornerBL.SetActive(isActive);
        tank.aimCornerBR.SetActive(isActive);
        tank.aimWallT.SetActive(isActive);
        tank.aimWallB.SetActive(isActive);
        tank.aimWallL.SetActive(isActive);
        tank.aimWallR.SetActive(isActive);
        tank.aimGuidelineL.SetActive(isActive);
        tank.aimGuidelineR.SetActive(isActive);
        tank.aimPowerHUD.SetActive(isActive);
        tank.aimPowerBar.SetActive(isActive);
        tank.aimReloadHUD.SetActive(isActive);
        tank.aimReloadBar.SetActive(isActive);
        tank.aimDot.SetActive(isActive);
        tank.aimChasseDirection.SetActive(isActive);
        tank.aimTurretDirection.SetActive(isActive);
        tank.aimCameraDirection.SetActive(isActive);
    }

    public void SetGeneralHUD(bool isActive)
    {
        // Looks up Initialization again, so this works even if called before this component's
        // Start has cached tank.
        tank = GetComponent<Initialization>();

        tank.healthHUD.SetActive(isActive);
        tank.healthBar.SetActive(isActive);
        tank.healthText.SetActive(isActive);
        tank.armorHUD.SetActive(isActive);
        tank.armorBar.SetActive(isActive);
        tank.armorText.SetActive(isActive);
        tank.powerHUD.SetActive(isActive);
        tank.powerBar.SetActive(isActive);
        tank.weaponName.SetActive(isActive);
        tank.weaponImage.SetActive(isActive);
        tank.speedHUD.SetActive(isActive);
        tank.speedText.SetActive(isActive);
        tank.speedometerHUD.SetActive(isActive);
        tank.speedometerBar.SetActive(isActive);
        tank.speedometerLimit.SetActive(isActive);
        tank.reloadHUD.SetActive(isActive);
        tank.reloadBar.SetActive(isActive);
    }

    public void ScopeIn()
    {
        SetAimHUD(true);
        SetGeneralHUD(false);
        isAiming = true;
        tank.cameraThirdPerson.SetActive(false);
        // Sensitivity is then blended toward sensitivityScoped by 0.2 per zoomLevel; with
        // sensitivity 2, sensitivityScoped 1 and zoomLevel 1 it becomes 2 - 1 * 0.2 = 1.8.
        tank.cameraAim.SetActive(true);
        //set sensitivity
        tank.sensitivityCurrent = tank.sensitivity - (tank.sensitivity - tank.sensitivityScoped) * (0.2f * zoomLevel);
    }

    public void ScopeOut()
    {
        SetAimHUD(false);
        SetGeneralHUD(true);
        isAiming = false;
        tank.cameraThirdPerson.SetActive(true);
        // Sensitivity returns to the full value regardless of zoomLevel, while zoomLevel and the
        // aim camera's field of view are kept for the next ScopeIn.
        tank.cameraAim.SetActive(false);
        //set sensitivity
        tank.sensitivityCurrent = tank.sensitivity;
    }

    // Update is called once per frame
    void Update()
    {
        //control the phantom camera by moving the mouse
        //phantom camera moves its local rotation by mouse location

        if(tank.isPlayer)
        {
            // Mouse look freezes while paused or with the inventory open, but the raycast and
            // turret tracking below keep running.
            if (!tank.paused && !tank.inventoryOpen)
            {
                mouseRotation += new Vector3(Input.GetAxis("Mouse X") * tank.sensitivityCurrent, Input.GetAxis("Mouse Y") * tank.sensitivityCurrent, 0f);
                phantomCamera.transform.rotation = Quaternion.Euler(mouseRotation.y, -mouseRotation.x, 0);

                if(isAiming)
                {
                    // Each indicator's Z angle is the camera's yaw minus the turret's or the
                    // chassis root's yaw; with camera yaw 90 and turret yaw 60 the turret
                    // indicator turns to 30 degrees.
                    tank.aimTurretDirection.transform.eulerAngles = new Vector3(0f, 0f, phantomCamera.transform.eulerAngles.y - tank.turretObject.transform.eulerAngles.y);
                    tank.aimChasseDirection.transform.eulerAngles = new Vector3(0f, 0f, phantomCamera.transform.eulerAngles.y - transform.root.transform.eulerAngles.y);
                    tank.aimCameraDirection.transform.rotation = tank.aimChasseDirection.transform.rotation;
                    // Pitch is clamped only while aiming, and after this frame's rotation was
                    // already applied, so the limit shows from the next frame.
                    mouseRotation.y = Mathf.Clamp(mouseRotation.y, -45f, 25f);
                }
            }

            // Casts up to 1000 units from the third-person camera along its forward, hitting every
            // layer except Projectile; the transform is usable even while that camera object is
            // inactive.
            if (Physics.Raycast(tank.cameraThirdPerson.transform.position, tank.cameraThirdPerson.transform.forward, out aimInfo, 1000f, ~(1 << LayerMask.NameToLayer("Projectile"))))
            {
                // Debug rays appear only in the editor's Scene view; the camera ray is yellow on a
                // hit and red on a miss.
                Debug.DrawRay(Camera.main.transform.position, Camera.main.transform.forward * 1000, Color.yellow, Time.deltaTime);
                Debug.DrawRay(phantomTarget.transform.position, phantomTarget.transform.forward * 1000, Color.red, Time.deltaTime);
                Debug.DrawRay(tank.barrelObject.transform.position, tank.barrelObject.transform.forward * 1000, Color.green, Time.deltaTime);
                // Aiming at the hit point angles the barrel from its own position toward what the
                // camera sees, instead of parallel to the camera.
                phantomTarget.transform.LookAt(aimInfo.point);
            }
            else
            {
                Debug.DrawRay(Camera.main.transform.position, Camera.main.transform.forward * 1000, Color.red, Time.deltaTime);
                Debug.DrawRay(phantomTarget.transform.position, phantomTarget.transform.forward * 1000, Color.red, Time.deltaTime);
                Debug.DrawRay(tank.barrelObject.transform.position, tank.barrelObject.transform.forward * 1000, Color.green, Time.deltaTime);
                phantomTarget.transform.localRotation = phantomCamera.transform.localRotation;
            }

            if(!tank.isDead)
            {
                // phantomTarget's pitch is clamped first, then the turret turns toward its yaw and
                // the barrel toward its pitch, each by at most turretRotationRate degrees per
                // second through RotateTowards; the turret goes first so the barrel uses this
                // frame's turret yaw.
                if (tank.turret == Initialization.TurretParts.none)
                {
                    // Tanks without a turret get no turret or barrel tracking here and log this
                    // error every frame.
                    Debug.LogError("No turret rotation non-functional");
                }
                else
                {
                    //limit the phantom target's rotation
                    if (phantomTarget.transform.localEulerAngles.x < 180 && phantomTarget.transform.localEulerAngles.x >= 10f)
                    {
                        // localEulerAngles.x lies in [0, 360), so pitches in [10, 180) become 10
                        // and those in (180, 315] become 315, that is -45; 20 becomes 10 and 300
                        // becomes 315, keeping the target between 45 degrees up and 10 degrees
                        // down.
                        phantomTarget.transform.localRotation = Quaternion.Euler(10f, phantomTarget.transform.localEulerAngles.y, phantomTarget.transform.localEulerAngles.z);
                    }
                    else if (phantomTarget.transform.localEulerAngles.x > 180 && phantomTarget.transform.localEulerAngles.x <= 315f)
                    {
                        phantomTarget.transform.localRotation = Quaternion.Euler(315f, phantomTarget.transform.localEulerAngles.y, phantomTarget.transform.localEulerAngles.z);
                    }

                    //move the turret to face phantom camera direction
                    tank.turretObject.transform.rotation = Quaternion.RotateTowards(tank.turretObject.transform.rotation, Quaternion.Euler(transform.rotation.eulerAngles.x, phantomTarget.transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z), tank.turretRotationRate * Time.deltaTime);

                    //move the barrel to face the same direction
                    tank.barrelObject.transform.rotation = Quaternion.RotateTowards(tank.barrelObject.transform.rotation, Quaternion.Euler(phantomTarget.transform.rotation.eulerAngles.x, tank.turretObject.transform.rotation.eulerAngles.y, tank.turretObject.transform.rotation.eulerAngles.z), tank.turretRotationRate * Time.deltaTime);
                }
            }

            //scoping
            if (!tank.isDead && !tank.paused && !tank.inventoryOpen)
            {
                // GetMouseButtonDown is true only on the frame of the press, so holding the button
                // toggles once.
                if (Input.GetMouseButtonDown(1) && !isAiming)
                {
                    ScopeIn();
                }
                else if (Input.GetMouseButtonDown(1) && isAiming)
                {
                    ScopeOut();
                }

                //zoom
                if (Input.mouseScrollDelta.y < 0 && tank.cameraAim.GetComponent<Camera>().fieldOfView < 90f && isAiming)
                {
                    // Scrolling down widens the field of view by 15 while it is under 90 and
                    // recomputes sensitivity; if zoomLevel reaches 0, sensitivity equals the
                    // unscoped value.
                    tank.cameraAim.GetComponent<Camera>().fieldOfView += 15f;
                    zoomLevel--;
                    //set sensitivity
                    tank.sensitivityCurrent = tank.sensitivity - (tank.sensitivity - tank.sensitivityScoped) * (0.2f * zoomLevel);
                }
                else if (Input.mouseScrollDelta.y > 0 && tank.cameraAim.GetComponent<Camera>().fieldOfView > 15f && isAiming)
                {
                    // Scrolling up narrows the field of view by 15 while it is above 15; at
                    // zoomLevel 5 the blend factor is 1, so sensitivity equals sensitivityScoped.
                    tank.cameraAim.GetComponent<Camera>().fieldOfView -= 15f;
                    zoomLevel++;
                    //set sensitivity
                    tank.sensitivityCurrent = tank.sensitivity - (tank.sensitivity - tank.sensitivityScoped) * (0.2f * zoomLevel);
                }

                //if the player is dead: stop scoping
            }
            else
            {
                // While dead, paused or in the inventory, ScopeOut runs every frame, keeping the
                // third-person camera and general HUD shown and sensitivity unscoped.
                ScopeOut();
            }
        }
    }
}
