using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The machine's parts, in the order a standard saves them. A click on a part selects it; the
/// selected part's controller shows and the others hide.
/// </summary>
public class machineGeneral : MonoBehaviour
{
    public machinePart[] machineParts;
    // controllers[i] is the controller of machineParts[i] (null where a part has none)
    public controller[] controllers;

    public int selectedPart = -1;
    [HideInInspector]
    public bool mouseOverController;
    [HideInInspector]
    public bool clickingController;

    static machineGeneral instance;
    int shownPart = -1;

    public static machineGeneral Instance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(machineGeneral)) as machineGeneral;
            if (!instance)
                Debug.LogError("There needs to be one active machineGeneral script on a GameObject in your scene.");
        }
        return instance;
    }

    void Update()
    {
        controller shown = selectedPart >= 0 && selectedPart < controllers.Length ? controllers[selectedPart] : null;
        Transform over = shown && shown.controllerCamera ? pointed(shown.controllerCamera) : null;
        mouseOverController = over && over.GetComponentInParent<controller>() == shown;

        // a press that begins on the shown controller or on a part holds clickingController until release;
        // a press on the controller does not select the part behind it
        if (Input.GetMouseButtonDown(0) && !(EventSystem.current && EventSystem.current.IsPointerOverGameObject()))
        {
            Transform part = Camera.main ? pointed(Camera.main) : null;
            int index = part ? System.Array.IndexOf(machineParts, part.GetComponentInParent<machinePart>()) : -1;
            if (index >= 0 && !mouseOverController) selectedPart = index;
            clickingController = mouseOverController || index >= 0;
        }
        if (!Input.GetMouseButton(0)) clickingController = false;

        if (shownPart != selectedPart)
        {
            shownPart = selectedPart;
            for (int i = 0; i < controllers.Length; i++)
            {
                if (controllers[i])
                {
                    controllers[i].gameObject.SetActive(i == selectedPart);
                }
            }
        }
    }

    Transform pointed(Camera cam)
    {
        RaycastHit hit;
        return Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit) ? hit.transform : null;
    }
}
