/*
 * Saves and loads a technical standard through ES2 in the file named by
 * standardsManager.standardFile, with each value under its own tag. A standard holds the exposure
 * settings, marker placement and two dial readings. save first copies these values from the live
 * xRaySettings and dials into this component's fields, then writes them. LoadData reads the file
 * back into the fields and nothing else.
 */
using UnityEngine;
using SimpleJSON;

public class xRayStandard : technicalStandard
{
    public xRaySettings settings;
    [HideInInspector]
    public float kvp;
    [HideInInspector]
    public float mas;
    [HideInInspector]
    public int mode;
    public Vector2[] markerPositions;
    public int[] markerIDs;
    public float[] markerRotations;
    public controllerDial dial1;
    public controllerDial dial2;
    public float dialValue1;
    public float dialValue2;

    public override void save()
    {
        base.save();

        file = standardsManager.standardFile;
        Debug.Log(file);
        // This copy must come before the writes below; without it the fields would still hold
        // whatever was last loaded or set.
        fillSaveData();

        ES2.Save<float>(kvp, file + "?tag=kvp");
        ES2.Save<float>(mas, file + "?tag=mas");
        ES2.Save<int>(mode, file + "?tag=mode");
        // Array overloads take the element type as the generic argument.
        ES2.Save<Vector2>(markerPositions, file + "?tag=markerPositions");
        ES2.Save<int>(markerIDs, file + "?tag=markerIDs");
        ES2.Save<float>(markerRotations, file + "?tag=markerRotations");
        ES2.Save<float>(dialValue1, file + "?tag=dialValue1");
        ES2.Save<float>(dialValue2, file + "?tag=dialValue2");
    }

    protected override void LoadData()
    {
        base.LoadData();
        file = standardsManager.standardFile;
        // Each key here must match the tag used in save, or the load reads the wrong entry.
        kvp = ES2.Load<float>(file + "?tag=kvp");
        mas = ES2.Load<float>(file + "?tag=mas");
        mode = ES2.Load<int>(file + "?tag=mode");
        markerPositions = ES2.LoadArray<Vector2>(file + "?tag=markerPositions");
        markerIDs = ES2.LoadArray<int>(file + "?tag=markerIDs");
        markerRotations = ES2.LoadArray<float>(file + "?tag=markerRotations");
        dialValue1 = ES2.Load<float>(file + "?tag=dialValue1");
        dialValue2 = ES2.Load<float>(file + "?tag=dialValue2");
    }


    private void fillSaveData()
    {
        kvp = settings.kvp;
        mas = settings.mas;
        mode = settings.mode;
        // Array assignment copies references, so these fields share the arrays held by settings
        // rather than snapshot them.
        markerPositions = settings.markerPositions;
        markerIDs = settings.markerIDs;
        markerRotations = settings.markerRotations;
        dialValue1 = dial1.outValue;
        dialValue2 = dial2.outValue;
    }


}
