/*
 * Persists a snapshot of the C-arm settings as a technical standard. save copies every field from
 * the linked cArmSettings into this component, then writes each value with ES2 to the file named
 * by standardsManager.standardFile, one tag per field. LoadData reads the same tags back into
 * these fields. Save and load must use identical tag strings and types, so a new field has to be
 * added to all three methods.
 */
using UnityEngine;

/* Sets the standards from a specific room. Simple. */
public class cArmStandard : technicalStandard
{

    public cArmSettings settings;
    //cArm Standards================
    //kvp
    [HideInInspector]
    public float kvp;

    //mas
    [HideInInspector]
    public float mas;

    //mode
    public int mode;

    //surgeon position
    public float surgeonPosition;

    //zoom
    public int zoom;
    //shutter
    public float shutterPos;
    public float shutterRot;
    
    //iris
    public float iris;

    //image flip
    public bool imageFlipH;
    public bool imageFlipV;

    //image rotation
    public float imageRot;

    //image brightness
    public float imageBrightness;

    //input bits
    public bool headSection;
    public bool legSection;
    public bool footSection;
    
    /// <summary>
    /// Sets the room standards based on the room script before saving
    /// </summary>
    public override void save()
    {
        base.save();

        // The file name is read from standardsManager at call time, so the standard selected last
        // is the one written.
        file = standardsManager.standardFile;

        // Must run before the writes below, or they would store the values left over from the
        // previous save or load.
        fillSaveData();
        ES2.Save(kvp, file + "?tag=kvp");
        ES2.Save(mas, file + "?tag=mas");
        ES2.Save(mode, file + "?tag=mode");
        ES2.Save(this.surgeonPosition, file + "?tag=surgeonPosition");
        ES2.Save(zoom, file + "?tag=zoom");

        ES2.Save(shutterPos, file + "?tag=shutterPos");
        ES2.Save(shutterRot, file + "?tag=shutterRot");

        ES2.Save(iris, file + "?tag=iris");

        ES2.Save(imageFlipH, file + "?tag=imageFlipH");
        ES2.Save(imageFlipV, file + "?tag=imageFlipV");

        ES2.Save(imageRot, file + "?tag=imageRot");

        ES2.Save(imageBrightness, file + "?tag=imageBrightness");

        ES2.Save(headSection, file + "?tag=headSection");
        ES2.Save(legSection, file + "?tag=legSection");
        ES2.Save(footSection, file + "?tag=footSection");
    }

    /// <summary>
    /// Load all the settings from the file and applies them to the room script
    /// </summary>
    protected override void LoadData()
    {
        base.LoadData();
        file = standardsManager.standardFile;
        // Each load type matches the type written in save: float for kvp, mas, shutter, iris,
        // rotation and brightness; int for mode and zoom; bool for the flips and sections. Only
        // this component's fields change here.
        kvp = ES2.Load<float>(file + "?tag=kvp");
        mas = ES2.Load<float>(file + "?tag=mas");
        mode = ES2.Load<int>(file + "?tag=mode");
        surgeonPosition = ES2.Load<float>(file + "?tag=surgeonPosition");
        zoom = ES2.Load<int>(file + "?tag=zoom");

        shutterPos = ES2.Load<float>(file + "?tag=shutterPos");
        shutterRot = ES2.Load<float>(file + "?tag=shutterRot");

        iris = ES2.Load<float>(file + "?tag=iris");

        imageFlipH = ES2.Load<bool>(file + "?tag=imageFlipH");
        imageFlipV = ES2.Load<bool>(file + "?tag=imageFlipV");

        imageRot = ES2.Load<float>(file + "?tag=imageRot");

        imageBrightness = ES2.Load<float>(file + "?tag=imageBrightness");

        headSection = ES2.Load<bool>(file + "?tag=headSection");
        legSection = ES2.Load<bool>(file + "?tag=legSection");
        footSection = ES2.Load<bool>(file + "?tag=footSection");
    }

    /// <summary>
    /// Copies the live values field by field; any setting left out here would be saved with
    /// whatever value this component held before.
    /// </summary>
    void fillSaveData()
    {
        kvp = settings.kvp;
        mas = settings.mas;
        mode = settings.mode;
        surgeonPosition = settings.surgeonPosition;
        zoom = settings.zoom;
        shutterPos = settings.shutterPos;
        shutterRot = settings.shutterRot;

        iris = settings.iris;

        imageFlipH = settings.imageFlipH;
        imageFlipV = settings.imageFlipV;

        imageRot = settings.imageRot;

        imageBrightness = settings.imageBrightness;

        headSection = settings.headSection;
        legSection = settings.legSection;
        footSection = settings.footSection;
    }

}
