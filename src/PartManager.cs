using UnityEngine;

public class PartManager : MonoBehaviour
{
    public GameObject[] MyParts; 
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {
        // Runs on every enable; CurrentTrack must be a valid MyParts index.
        MyParts[MainMenuManager.CurrentTrack].SetActive(true);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
