/*
 * Deletes every stored PlayerPrefs key and value when the application quits.
 */
using UnityEngine;

public class clearPrefsOnExit : MonoBehaviour
{
    private void OnApplicationQuit()
    {
        PlayerPrefs.DeleteAll();
    }
}
