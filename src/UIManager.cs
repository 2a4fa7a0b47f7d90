using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LowPolyWater;


public class UIManager : MonoBehaviour
{

    public static UIManager MyVar;
    public GameObject MyPauseUI, UMP_player, Camerapos, _root;
    public Vector3 SpawnPosition;
    int DistanceToCamera = 8;

    // Start is called before the first frame update
    void Start()
    {
    }
   
    // Update is called once per frame
    void Update()
    {

    }

    private void Awake()
    {
        MyVar = this;

    }


    public void BackToMainMenu()
    {
        // Single mode unloads the current scene. "main" must be in the build's scene list.
        SceneManager.LoadScene("main",LoadSceneMode.Single);
    }


    public void ResumeToMovie()
    {
        

    }

    public void LoadUI_()
    {

    }

    void OnDetectionMoveAndRotate()
    {
    }
}
