using UnityEngine;

public class modes : MonoBehaviour
{


    /*
    This class holds the current mode of the game (0 regular, 1 gold, 2 admin), readable by every other class.
    This class also allows for admin tools to be seen/hidden based upon the current mode of the game.
    */

    public static int mode; //index of the current mode, regular by default
    public GameObject adminDropDown;

    //Shows the admin drop down only while the game is in admin mode.
    void Update()
    {
        if (mode == 2) //admin
        {
            adminDropDown.SetActive(true);
        }
        else
        {
            adminDropDown.SetActive(false);
        }
    }

}
