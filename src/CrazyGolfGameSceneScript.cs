using UnityEngine;

/// <summary>
/// The quiz game's main manager as the crazy golf scene holds it, reached through MyGamevars.
/// </summary>
public class CrazyGolfGameSceneScript : MainManager
{
    public static CrazyGolfGameSceneScript MyGamevars;

    void Awake()
    {
        MyGamevars = this;
    }
}
