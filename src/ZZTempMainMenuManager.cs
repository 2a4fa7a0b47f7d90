// TEMPORARY, delete when merging: issue 15's MainMenuManager.cs (download branch) is not in main yet, and the VR
// tour reads its selection statics. Not the class itself; remove this file once MainMenuManager.cs builds.
public class MainMenuManager : UnityEngine.MonoBehaviour
{
    public static int CurrentUnit;
    public static int CurrentChapter;
    public static int CurrentTrack;
}
