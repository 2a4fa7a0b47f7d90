using UnityEngine;

public class DontDestroyThis : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Carries this object into every scene loaded after Start runs.
        DontDestroyOnLoad(this.gameObject);

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
