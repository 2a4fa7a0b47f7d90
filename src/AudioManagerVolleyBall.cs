/*
 * Plays volleyball sound effects through one shared AudioSource and reloads the current scene on
 * request. Each *_Play method puts one clip set in the Inspector onto Audio_Enviroment and calls
 * Play, so a new call cuts off whatever clip was sounding. Update republishes this instance to the
 * static MyVars every frame, so callers going through MyVars find it only after its first Update.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;

public class AudioManagerVolleyBall: MonoBehaviour {
    /// <summary>
    /// Global access point; null until this component's first Update runs, and with several
    /// instances the last one updated in a frame wins.
    /// </summary>
    public static AudioManagerVolleyBall MyVars;

    /// <summary>
    /// The single source every clip shares; assigning a new clip and calling Play restarts it, so
    /// two effects never overlap.
    /// </summary>
    public AudioSource Audio_Enviroment;

    public AudioClip Ball_sand;

    public AudioClip Catapelt_throw;

    public AudioClip Catapelt_hit;

    public AudioClip Daxtila_hit;

    public AudioClip Manseta;

    public AudioClip Net;

    public AudioClip Tzitzikia;

    public AudioClip Win;

    public AudioClip Lose;

    /// <summary>
    /// Numbered win and lose variants each have their own Play method; nothing here picks one by
    /// index.
    /// </summary>
    public AudioClip Win_0;
    public AudioClip Win_1;
    public AudioClip Win_2;
    public AudioClip Win_3;
    public AudioClip Win_4;

    public AudioClip Lose_0;
    public AudioClip Lose_1;
    public AudioClip Lose_2;
    public AudioClip Lose_3;
    public AudioClip Lose_4;

    void Update()
    {
        // Set every frame rather than once, which is what keeps MyVars pointing at a live
        // instance.
        MyVars = this;
    }

    public void Ball_sand_Play()
    {
        Audio_Enviroment.clip = Ball_sand;
        Audio_Enviroment.Play();
    }

    public void Catapelt_throw_Play()
    {
        Audio_Enviroment.clip = Catapelt_throw;
        Audio_Enviroment.Play();
    }

    public void Catapelt_hit_Play()
    {
        Audio_Enviroment.clip = Catapelt_hit;
        Audio_Enviroment.Play();
    }

    public void Daxtila_hit_Play()
    {
        Audio_Enviroment.clip = Daxtila_hit;
        Audio_Enviroment.Play();
    }

    public void Manseta_Play()
    {
        Audio_Enviroment.clip = Manseta;
        Audio_Enviroment.Play();
    }

    public void Net_Play()
    {
        Audio_Enviroment.clip = Net;
        Audio_Enviroment.Play();
    }

    public void Tzitzikia_Play()
    {
        Audio_Enviroment.clip = Tzitzikia;
        Audio_Enviroment.Play();
    }


    public void Win_Play()
    {
        Audio_Enviroment.clip = Win;
        Audio_Enviroment.Play();
    }

    public void Lose_Play()
    {
        Audio_Enviroment.clip = Lose;
        Audio_Enviroment.Play();
    }

    public void Win_0_Play()
    {
        Audio_Enviroment.clip = Win_0;
        Audio_Enviroment.Play();
    }

    public void Win_1_Play()
    {
        Audio_Enviroment.clip = Win_1;
        Audio_Enviroment.Play();
    }

    public void Win_2_Play()
    {
        Audio_Enviroment.clip = Win_2;
        Audio_Enviroment.Play();
    }

    public void Win_3_Play()
    {
        Audio_Enviroment.clip = Win_3;
        Audio_Enviroment.Play();
    }

    public void Win_4_Play()
    {
        Audio_Enviroment.clip = Win_4;
        Audio_Enviroment.Play();
    }

    public void Lose_0_Play()
    {
        Audio_Enviroment.clip = Lose_0;
        Audio_Enviroment.Play();
    }

    public void Lose_1_Play()
    {
        Audio_Enviroment.clip = Lose_1;
        Audio_Enviroment.Play();
    }

    public void Lose_2_Play()
    {
        Audio_Enviroment.clip = Lose_2;
        Audio_Enviroment.Play();
    }

    public void Lose_3_Play()
    {
        Audio_Enviroment.clip = Lose_3;
        Audio_Enviroment.Play();
    }

    public void Lose_4_Play()
    {
        Audio_Enviroment.clip = Lose_4;
        Audio_Enviroment.Play();
    }

    public void ReStart()
    {
        // Started by string name, so renaming GoToStart breaks this call without any build error.
        StartCoroutine("GoToStart");
    }

    /// <summary>
    /// Reloads whichever scene is active at call time by its name, restarting the game from its
    /// initial state.
    /// </summary>
    IEnumerator GoToStart()
    {
        // Loads the active scene, the volleyball game, again by name.
        yield return SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
        Debug.Log("Loading complete");
    }
}
