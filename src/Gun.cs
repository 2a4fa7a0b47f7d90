/*
 * Aims the cannon by dragging a touch and fires a bomb on a short tap. Update first advances the
 * fire cooldown and exits early while the info UI is open or uiEnabled is set; it also opens
 * reload once ammo is zero. A Began touch starts the tap timer and a Moved touch cancels the tap
 * and turns the cannon toward the ray. An Ended touch fires if every gate passes. Ammo is read and
 * spent through PlayerCollectablesInventory.MyVars. GameControllerShoot sets canShoot through
 * ChangeCanShoot and sets exEnded to freeze aiming when a round ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Numerics;
using Vector3 = UnityEngine.Vector3;
using Quaternion = UnityEngine.Quaternion;
using Vector2 = UnityEngine.Vector2;
using Ray = UnityEngine.Ray;

public class Gun : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance.
    /// </summary>
    public static Gun MyVars;

    [Range(10, 90)]
    public float limitsY = 30f;
    [Range(10, 90)]
    public float limitsX = 40f;

    public bool canShootMine = true;

    public GameObject bullet;
    public GameObject start;
    public Camera rayCamera;
    public LineRenderer traj;
    public float fireRate = 1f;
    public Animator anim;
    public bool exEnded;
    public ExZoomIn exZoomIn;
    public Text ammoUI;
    public GameObject infoUI;

    private float timeSinceFire;

    public bool canShoot;

    public bool uiEnabled;

    private int ammo;

    public Button Reload;
    public GameObject ReloadAnim;

    bool tapped;
    float timeSinceTouch;

    float velocity;

    bool AudioPlayOnce;

    Ray ray;

    public GameObject MyShootBtn;
    public bool tapedShoot = false;
    // Start is called before the first frame update
    void Start()
    {
        // The launch speed comes from the Trajectory component on traj.
        velocity = traj.GetComponent<Trajectory>().velocity;
        ammoUI.text = PlayerCollectablesInventory.MyVars.AmmoCollectable.ToString();
        exEnded = false;
        canShoot = false;
        // The cursor stays hidden during the round; WaitBeforeClose shows it again.
        Cursor.visible = false;

        // Starting at fireRate lets the first tap fire at once.
        timeSinceFire = fireRate;
    }

    public static bool IsPointerOverUIElement()
    {
        return IsPointerOverUIElement(GetEventSystemRaycastResults());
    }
    public static bool IsPointerOverUIElement(List<RaycastResult> eventSystemRaycastResults)
    {
        for (int index = 0; index < eventSystemRaycastResults.Count; index++)
        {
            // Any raycast hit on the layer named UI counts as a touch on the interface.
            if (eventSystemRaycastResults[index].gameObject.layer == LayerMask.NameToLayer("UI"))
                return true;
        }
        return false;
    }
    public static List<RaycastResult> GetEventSystemRaycastResults()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        // Needs at least one active touch; Update calls this only after touchCount is checked.
        eventData.position = Input.GetTouch(0).position;

        List<RaycastResult> raycastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, raycastResults);
        return raycastResults;
    }

    private void Awake()
    {
        MyVars = this;
    }
    void Update()
    {
        // Runs before the early returns, so the cooldown keeps counting while UI is open.
        timeSinceFire += Time.deltaTime;

        if (infoUI.activeInHierarchy)
            return;

        if (uiEnabled)
        {
            traj.gameObject.SetActive(false);
            return;
        }
        else
            traj.gameObject.SetActive(true);        
        
        // Reload becomes available as soon as ammo is zero, without waiting for a tap.
        if(PlayerCollectablesInventory.MyVars.AmmoCollectable <= 0 && !Reload.interactable)
        {
           
            Reload.interactable = true;
            ReloadAnim.SetActive(true);
        }

        // Measures the current touch; it is reset when a touch begins.
        timeSinceTouch += Time.deltaTime;

        if (Input.touchCount == 0)
            return;

        ray = rayCamera.ScreenPointToRay(Input.GetTouch(0).position);
        if (Input.GetTouch(0).phase == TouchPhase.Began)
        {
            timeSinceTouch = 0f;
            tapped = true;
        }
        // With two or more fingers, only the Began bookkeeping above runs.
        if(Input.touchCount > 1)
        {
            return;
        }

        // Only Moved frames reach the aiming code below; every other phase returns at the end of
        // the else branch.
        if (Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            ray = rayCamera.ScreenPointToRay(Input.GetTouch(0).position);
            tapped = false;
        }
        else
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // A tap is a touch that ends within 0.2 s of Began with no Moved frame in between
                // and is not over UI.
                if (!IsPointerOverUIElement() && timeSinceFire >= fireRate && tapped && timeSinceTouch <= .2f && canShoot)
                {
                    if (PlayerCollectablesInventory.MyVars.AmmoCollectable > 0)
                    {
                        GameObject bullets = Instantiate(bullet, start.transform.position, start.transform.rotation);
                        // VelocityChange gives the bomb the set speed along its forward axis
                        // regardless of its mass.
                        bullets.GetComponent<Rigidbody>().AddForce(bullets.transform.forward * velocity, ForceMode.VelocityChange);

                        anim.SetTrigger("shoot");
                        timeSinceFire = 0f;
                        PlayerCollectablesInventory.MyVars.AmmoCollectable -= 1;
                        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.CannonBomb);
                        ammoUI.text = PlayerCollectablesInventory.MyVars.AmmoCollectable.ToString();
                    }
                    else if(PlayerCollectablesInventory.MyVars.AmmoCollectable <= 0)
                    {
                        // Resetting here makes dry taps respect fireRate too.
                        timeSinceFire = 0f;
                        
                        if(!Reload.interactable)
                        {
                            Reload.interactable = true;
                            ReloadAnim.SetActive(true);
                        }

                        // The empty sound plays only while AudioPlayOnce is false.
                        if (!AudioPlayOnce)
                        {
                            AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.CannonEmpty);
                            AudioPlayOnce = true;
                        }
                    }
                }
            }
            return;
        }

        UnityEngine.Quaternion LookRotation = Quaternion.LookRotation(ray.direction, Vector3.up);

        // Splitting the look direction lets yaw and pitch be limited separately.
        UnityEngine.Quaternion yawRotation = UnityEngine.Quaternion.Euler(0f, LookRotation.eulerAngles.y, 0f);
        UnityEngine.Quaternion pitchRotation = UnityEngine.Quaternion.Euler(LookRotation.eulerAngles.x, 0f, 0f);

        UnityEngine.Quaternion tmpRotation = UnityEngine.Quaternion.Euler(0f, 0f, 0f);
        // Euler angles run 0..360, so -20 degrees reads as 340; with limitsY 30, 340 passes and
        // 200 keeps the current yaw.
        if (yawRotation.eulerAngles.y <= limitsY || yawRotation.eulerAngles.y >= 360 - limitsY)
            tmpRotation *= yawRotation;
        else 
            tmpRotation *= UnityEngine.Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f);

        // Positive x looks down, so downward pitch may reach 2 * limitsX; with limitsX 40, 70
        // passes and 300 keeps the current pitch.
        if (pitchRotation.eulerAngles.x <= 2 * limitsX || pitchRotation.eulerAngles.x >= 360 - limitsX)
            tmpRotation *= pitchRotation;
        else 
            tmpRotation *= UnityEngine.Quaternion.Euler(transform.rotation.eulerAngles.x, 0f, 0f);

        // After the round ends the cannon stops following touches.
        if (!exEnded)
            transform.rotation = tmpRotation;
    }

    public void ChangeCanShoot(bool val)
    {
        canShoot = val;
    }

    public void ChangeUIEnabled(bool val)
    {
        uiEnabled = val;
    }

    /// <summary>
    /// Updates the ammo display and plays the reload sound; it reads the ammo count and does not
    /// change it.
    /// </summary>
    public void UpdateBullets()
    {
        ammoUI.text = PlayerCollectablesInventory.MyVars.AmmoCollectable.ToString();
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.CannonReload);
    }
}
