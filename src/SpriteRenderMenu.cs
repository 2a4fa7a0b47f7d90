using UnityEngine;
using UnityEngine.UI;

public class SpriteRenderMenu : MonoBehaviour
{
    public static SpriteRenderMenu MyVars;

    public GameObject MenUtestItem;
    public GameObject MyMenuContainer;

    // Start is called before the first frame update
    void Start()
    {
     
    }

    private void Awake()
    {
        MyVars = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnMenuBtnClick()
    {
        // Deactivating this object also stops its Update. Only another object can show it again.
        gameObject.SetActive(false);
    }
    public void OnMenuBtnClick1()
    {

    }

}
