/*
 * Holds the player's ammo count and mirrors it in a UI text. Awake sets the static MyVars, and
 * each enable reloads the count saved in SaveMyData.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCollectablesInventory : MonoBehaviour
{
    public static PlayerCollectablesInventory MyVars;
    public int AmmoCollectable;
    public Text MyAmmoUI;
    void Start()
    {

    }

    void Update()
    {

    }

    void Awake() {
        MyVars = this;
    }


    void OnEnable()
    {
        UpdateUIAmmo(SaveMyData.MyVars.MySaveAmmo);
    }

    public void UpdateUIAmmo(int MyAmmo)
    {
        AmmoCollectable = MyAmmo;
        MyAmmoUI.text = AmmoCollectable.ToString();
        print("Updated AQmmo");
    }
}
