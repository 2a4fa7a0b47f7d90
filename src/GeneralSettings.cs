using UnityEngine;

/// <summary>
/// Exposes the latest active instance through the static MyVars.
/// </summary>
public class GeneralSettings : MonoBehaviour
{
    public static GeneralSettings MyVars;
    // Start is called before the first frame update
    void Start()
    {
        
        
    }

    // Update is called once per frame
    void Update()
    {
        // MyVars is set only from Update, so it stays null until this object's first frame.
        MyVars = this;  
        
    }

    void Awake()
    {


    }



}
