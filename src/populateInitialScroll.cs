/*
 * Fills the scroll list with one item per patientPosition component on the initialPositions
 * object, in component order, named after each position.
 */
using UnityEngine;

public class populateInitialScroll : MonoBehaviour
{
    public scrollList scroller;
    public GameObject initialPositions; //list of GameObjects with patientPosition.cs components on them

    void Start()
    {
        updateInitialPositions();
    }

    public void updateInitialPositions()
    {
        patientPosition[] positions = initialPositions.GetComponents<patientPosition>();
        // Clearing first lets this method be called again without duplicating entries.
        scroller.itemsList.Clear();

        foreach (patientPosition P in positions)
        {
            item newItem = new item(P.name);
            scroller.itemsList.Add(newItem);
        }
    }
}
