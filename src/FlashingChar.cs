/*
 * Turns a trigger volume into a damage zone for Target. Entering flags Target's CharacterHealth as
 * taking damage, plays a particle effect and starts a coroutine. That coroutine flashes the first
 * material of Target's child renderer between two reds and toggles the Animator's WasJustHit flag.
 * While Target stays inside, the flash restarts after each full run as long as health is above
 * zero; once health is not, the material is painted solid red. Leaving stops all of this
 * component's coroutines and restores white.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Platformer;

public class FlashingChar : MonoBehaviour
{
    private Color originalColor = Color.white;
    private Color flashColor_Red = Color.red;
    /// <summary>
    /// Halfway between red (1,0,0) and magenta (1,0,1), giving (1,0,0.5).
    /// </summary>
    private Color flashColor_Magenta = Color.Lerp(Color.red, Color.magenta, 0.5f);
    public float flashTime = 4f;
    public float flashSpeed = 0.2f;
    public bool DmgDeal = false;
    public GameObject DamageEffe;
    public string Direction;
    public HealthBar MyHPbar;
    public GameObject Target;
    public CharacterHealth HealthPlayerScript;
    /// <summary>
    /// Time counted by the flash loop; OnTriggerStay treats a value at or above flashTime as a
    /// finished run.
    /// </summary>
    public float flashingFor = 0f;

    // Start is called before the first frame update
    void Start()
    {
        HealthPlayerScript = Target.GetComponent<CharacterHealth>();
    }
    

    public Material[] MyMats;
    public bool DeathSend = false;

    /// <summary>
    /// Marks Target's motor as dead, waits three seconds, then resets the health bar and reloads
    /// the player at the death position.
    /// </summary>
    IEnumerator OnDeathPlayer()
    {
            Target.GetComponent<CharacterMotor>().IsAlive = false;
            yield return new WaitForSeconds(3f);
            HealthBar.MyVars.ResetHealthBar();
            PlayerManagerInGame.MyVars.ReloadDeathPos();
            print("ffff");
    }
    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerExit(Collider other)
    {
        StopAllCoroutines();
        DmgDeal = false;
        HealthPlayerScript.GettingDmg = false;
        MyMats[0].color = originalColor;
        Target.GetComponent<Animator>().SetBool("WasJustHit", false);
    }

    void OnTriggerStay(Collider other)
    {
        if (HealthPlayerScript.Health > 0f)
        {
            DmgDeal = true;
            // Once FlashObject has run its flashTime, it starts afresh (one run at a time) while the
            // player stays in the zone.
            if (flashingFor >= flashTime)
            {
                flashingFor = 0;
                StopAllCoroutines();
                StartCoroutine(FlashObject());
            }
        } else
        {
            DmgDeal = false;
            MyMats[0].color = flashColor_Red;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        HealthPlayerScript = Target.GetComponent<CharacterHealth>();
        HealthPlayerScript.GettingDmg = true;
        MyHPbar = GameObject.Find("HealthBar_").GetComponent<HealthBar>();
        DmgDeal = true;
        DamageEffe.GetComponent<ParticleSystem>().Play();
        MyMats = Target.GetComponentInChildren<Renderer>().materials;
        StartCoroutine(FlashObject());
    }
    IEnumerator FlashObject()
    {
        flashingFor = 0;
        Color newColor = flashColor_Red;
        // Each pass adds one frame's deltaTime plus flashSpeed. With flashTime 4 and flashSpeed
        // 0.2 at about 60 fps, a run lasts roughly 19 colour swaps (4 / 0.217).
        while (flashingFor < flashTime)
        {
            if (DmgDeal == true)
            {
                MyMats[0].color = newColor;
                flashingFor += Time.deltaTime;
                yield return new WaitForSeconds(flashSpeed);
                flashingFor += flashSpeed;
                if (newColor == flashColor_Red)
                {
                    //Set flashColor
                    newColor = flashColor_Magenta;
                    Target.GetComponent<Animator>().SetBool("WasJustHit", false);
                }
                else
                {
                    //Go back to originalColor
                    newColor = flashColor_Red;
                    Target.GetComponent<Animator>().SetBool("WasJustHit", true);
                }
            }
            else
            {
                // While DmgDeal is false the loop waits a frame without advancing flashingFor,
                // which pauses the run instead of ending it.
                yield return null;
            }
        }
    }
}
