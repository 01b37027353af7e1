using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the room UI managers: the controls wired by the scene, and toggle groups set by index.
/// </summary>
public class uiManager : MonoBehaviour
{
    [System.Serializable]
    public class toggleGroup
    {
        public Toggle[] toggles;
    }

    public Toggle[] toggles;
    public Dropdown[] dropDowns;
    public InputField[] inputs;
    public toggleGroup[] toggleGroups;

    /// <summary>
    /// Turns on toggle index of the group and the others off. Only a real change raises a toggle's
    /// event. An index outside the group changes nothing.
    /// </summary>
    public void setToggleGroup(int group, int index)
    {
        Toggle[] groupToggles = toggleGroups[group].toggles;
        if (index < 0 || index >= groupToggles.Length)
        {
            return;
        }
        // On first: with a ToggleGroup that switches the others off, and turning the on one off
        // first could be refused.
        uiUpdaters.updateToggle(groupToggles[index], true);
        for (int i = 0; i < groupToggles.Length; i++)
        {
            if (i != index)
            {
                uiUpdaters.updateToggle(groupToggles[i], false);
            }
        }
    }
}
