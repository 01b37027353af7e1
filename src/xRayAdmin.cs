/*
 * Adds only an empty public constructor to adminPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class xRayAdmin : adminPanel
{
    public xRayAdmin() { }
}
