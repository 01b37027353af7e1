/*
 * Holds one CT technical standard as scalar fields and per-scan arrays, and moves it between the
 * live ctSettings/ctSettingsManager state and an ES2 file. Saving starts at saveStandard, which
 * requires both a topogram and a scan; save then copies the live state through fillSaveData and
 * writes each value under its own tag of standardsManager.standardFile. LoadData reads the same
 * tags back into the fields and rebuilds the manager's loaded data set from stored slice bytes,
 * but only when the file differs from the one loaded last. Slice textures travel as raw byte
 * arrays that are emptied after every save or load.
 */
using UnityEngine;

public class ctStandard : technicalStandard
{

    [HideInInspector]
    public ctSettings settings;

    [HideInInspector]
    public bool doseLoaded = false;
    [HideInInspector]
    public float dose;
    [HideInInspector]
    public float doseRate;
    [HideInInspector]
    public float correctTime = 0;

    [HideInInspector]
    public bool tableAngle = false;
    [HideInInspector]
    public bool tableDir = false;
    [HideInInspector]
    public int tableDist;

    [HideInInspector]
    public float topoSliceStart = 0;
    [HideInInspector]
    public float topoSliceEnd = 0;
    [HideInInspector]
    public int topoMaxImages;
    [HideInInspector]
    public bool topoLat = false;

    /// <summary>
    /// Parallel per-scan arrays: index i of each describes the same scan. After fillSaveData they
    /// all have the length of settings.ctScans; after a load their lengths come from the file.
    /// </summary>
    [HideInInspector]
    public int[] sliceThickness;
    [HideInInspector]
    public int[] sliceInterval;
    [HideInInspector]
    public int[] kvp;
    [HideInInspector]
    public int[] ma;
    [HideInInspector]
    public bool[] doseMod;
    [HideInInspector]
    public bool[] tableOut;
    [HideInInspector]
    public Vector2[] startPos;
    [HideInInspector]
    public Vector2[] endPos;
    [HideInInspector]
    public float[] sliceStart;
    [HideInInspector]
    public float[] sliceEnd;
    [HideInInspector]
    public int[] maxImages;
    [HideInInspector]
    public bool[] reverseImages;
    [HideInInspector]
    public int[] instructions;
    [HideInInspector]
    public string[] comments;

    /// <summary>
    /// Raw pixel bytes of each data-set slice, one array per slice. They are filled only while a
    /// save or load runs and replaced by an empty array afterwards.
    /// </summary>
    [HideInInspector]
    public byte[][] dataSliceTextures;
    [HideInInspector]
    public int dataNumSlices = 0;
    [HideInInspector]
    public float dataWidthMulti = 0;
    [HideInInspector]
    public bool dataUseTopo = false;
    [HideInInspector]
    public float dataStart = 0;
    [HideInInspector]
    public float dataEnd = 0;

    /// <summary>
    /// Singletons cached in Start. save, fillSaveData and LoadData read both, so none of them may
    /// run before Start.
    /// </summary>
    private ctSettingsManager manager;
    public ctDataManager dataManager;

    private void Start()
    {
        settings = ctSettings.Instance();
        manager = ctSettingsManager.Instance();
    }

    /// <summary>
    /// Refuses with a modal message unless the manager reports both a topogram and a scan taken;
    /// otherwise it saves.
    /// </summary>
    public void saveStandard()
    {
        if (manager.scanTaken && manager.topogramTaken)
        {
            save();
        }
        else
        {
            ModalPanel.Instance().Choice("Incomplete Standard", "Please take a valid topogram and CT scan before saving", null);
        }
    }

    public override void save()
    {
        base.save();

        // Every tag below goes into the current standard file, addressed as the file name followed
        // by "?tag=" and the tag name.
        file = standardsManager.standardFile;

        // Snapshots the live settings into these fields, so the file reflects the current screen
        // state rather than the values last loaded.
        fillSaveData();

        ES2.Save(doseLoaded, file + "?tag=doseLoaded");
        ES2.Save(dose, file + "?tag=dose");
        ES2.Save(doseRate, file + "?tag=doseRate");
        ES2.Save(correctTime, file + "?tag=correctTime");

        ES2.Save(tableAngle, file + "?tag=tableAngle");
        ES2.Save(tableDir, file + "?tag=tableDir");
        ES2.Save(tableDist, file + "?tag=tableDist");

        ES2.Save(topoMaxImages, file + "?tag=topoMaxImages");
        ES2.Save(topoSliceStart, file + "?tag=topoSliceStart");
        ES2.Save(topoSliceEnd, file + "?tag=topoSliceEnd");
        ES2.Save(topoLat, file + "?tag=topoLat");

        ES2.Save(sliceThickness, file + "?tag=sliceThickness");
        ES2.Save(sliceInterval, file + "?tag=sliceInterval");
        ES2.Save(kvp, file + "?tag=kvp");
        ES2.Save(ma, file + "?tag=ma");
        ES2.Save(doseMod, file + "?tag=doseMod");
        ES2.Save(tableOut, file + "?tag=tableOut");
        ES2.Save(startPos, file + "?tag=startPos");
        ES2.Save(endPos, file + "?tag=endPos");
        ES2.Save(sliceStart, file + "?tag=sliceStart");
        ES2.Save(sliceEnd, file + "?tag=sliceEnd");
        ES2.Save(maxImages, file + "?tag=maxImages");
        ES2.Save(reverseImages, file + "?tag=reverseImages");
        ES2.Save(instructions, file + "?tag=instructions");
        // Null entries become empty strings before the write, and the whole array is skipped when
        // null; on load, a missing comments tag is replaced by a new array.
        if (comments != null)
        {
            for (int i = 0; i < comments.Length; i++)
            {
                if (comments[i] == null) { comments[i] = ""; }
            }
            ES2.Save(comments, file + "?tag=comments");
        }

        ES2.Save(dataWidthMulti, file + "?tag=dataWidthMulti");
        ES2.Save(dataUseTopo, file + "?tag=dataUseTopo");
        ES2.Save(dataStart, file + "?tag=dataStart");
        ES2.Save(dataEnd, file + "?tag=dataEnd");

        // Old slice tags are deleted using the count stored by the previous save; e.g. a file that
        // held 10 slices and is now saved with 4 would otherwise keep dataSliceTexture4 to
        // dataSliceTexture9.
        int numSlicesInFile = 0;

        if (ES2.Exists(file + "?tag=dataNumSlices"))
        {
            numSlicesInFile = ES2.Load<int>(file + "?tag=dataNumSlices");
        }

        for (int i = 0; i < numSlicesInFile; i++)
        {
            if (ES2.Exists(file + "?tag=dataSliceTexture" + i))
            {
                ES2.Delete(file + "?tag=dataSliceTexture" + i);
            }
        }

        // Each slice is written under its own tag numbered from 0, matching the count saved just
        // before.
        ES2.Save(dataNumSlices, file + "?tag=dataNumSlices");
        for (int i = 0; i < dataNumSlices; i++)
        {
            ES2.Save(dataSliceTextures[i], file + "?tag=dataSliceTexture" + i);
        }
        // Only the byte copies are dropped here; the textures themselves stay in
        // manager.loadedSet.
        dataSliceTextures = new byte[0][];
    }

    /// <summary>
    /// File name read by the last LoadData call; a call with the same name skips all reading.
    /// </summary>
    string previousFile = "";

    protected override void LoadData()
    {
        base.LoadData();

        file = standardsManager.standardFile;

        // LoadAll reads the whole file once, so each tag below is looked up in memory.
        ES2Data data = ES2.LoadAll(file);

        // A repeat load of the same file keeps the current fields and the data set already built,
        // instead of rebuilding the textures.
        if (previousFile != file)
        {
            // Each tag is read only if present, so a file without it leaves the field at its
            // current value.
            if (data.TagExists("doseLoaded")) doseLoaded = data.Load<bool>("doseLoaded");
            if (data.TagExists("dose")) dose = data.Load<float>("dose");
            if (data.TagExists("doseRate")) doseRate = data.Load<float>("doseRate");
            if (data.TagExists("correctTime")) correctTime = data.Load<float>("correctTime");

            if (data.TagExists("tableAngle")) tableAngle = data.Load<bool>("tableAngle");
            if (data.TagExists("tableDir")) tableDir = data.Load<bool>("tableDir");
            if (data.TagExists("tableDist")) tableDist = data.Load<int>("tableDist");

            if (data.TagExists("topoSliceStart")) topoSliceStart = data.Load<float>("topoSliceStart");
            if (data.TagExists("topoSliceEnd")) topoSliceEnd = data.Load<float>("topoSliceEnd");
            if (data.TagExists("topoMaxImages")) topoMaxImages = data.Load<int>("topoMaxImages");

            if (data.TagExists("topoLat")) topoLat = data.Load<bool>("topoLat");

            if (data.TagExists("sliceThickness")) sliceThickness = data.LoadArray<int>("sliceThickness");
            if (data.TagExists("sliceInterval")) sliceInterval = data.LoadArray<int>("sliceInterval");
            if (data.TagExists("kvp")) kvp = data.LoadArray<int>("kvp");
            if (data.TagExists("ma")) ma = data.LoadArray<int>("ma");
            if (data.TagExists("doseMod")) doseMod = data.LoadArray<bool>("doseMod");
            if (data.TagExists("tableOut")) tableOut = data.LoadArray<bool>("tableOut");
            if (data.TagExists("startPos")) startPos = data.LoadArray<Vector2>("startPos");
            if (data.TagExists("endPos")) endPos = data.LoadArray<Vector2>("endPos");
            if (data.TagExists("sliceStart")) sliceStart = data.LoadArray<float>("sliceStart");
            if (data.TagExists("sliceEnd")) sliceEnd = data.LoadArray<float>("sliceEnd");
            if (data.TagExists("maxImages")) maxImages = data.LoadArray<int>("maxImages");
            // The fallbacks for reverseImages, instructions and comments are sized from maxImages,
            // so maxImages must already hold an array by this point.
            if (data.TagExists("reverseImages")) reverseImages = data.LoadArray<bool>("reverseImages");
            else reverseImages = new bool[maxImages.Length];
            if (data.TagExists("instructions")) instructions = data.LoadArray<int>("instructions");
            else instructions = new int[maxImages.Length];
            if (data.TagExists("comments")) comments = data.LoadArray<string>("comments");
            else comments = new string[maxImages.Length];

            // numSlices is reset to 0 before the data set is removed, so a file with no
            // dataNumSlices tag leaves zero slices and both loops below do nothing.
            manager.loadedSet.numSlices = 0;
            dataManager.removeDataSet();
            if (data.TagExists("dataNumSlices")) manager.loadedSet.numSlices = data.Load<int>("dataNumSlices");
            if (data.TagExists("dataWidthMulti")) manager.loadedSet.widthMulti = data.Load<float>("dataWidthMulti");
            if (data.TagExists("dataUseTopo")) manager.loadedSet.useInTopo = data.Load<bool>("dataUseTopo");
            if (data.TagExists("dataStart")) manager.loadedSet.startPos = data.Load<float>("dataStart");
            if (data.TagExists("dataEnd")) manager.loadedSet.endPos = data.Load<float>("dataEnd");
            // Bytes are gathered first for every slice index below numSlices, then turned into
            // textures.
            dataSliceTextures = new byte[manager.loadedSet.numSlices][];
            for (int i = 0; i < manager.loadedSet.numSlices; i++)
            {
                if (data.TagExists("dataSliceTexture" + i)) dataSliceTextures[i] = data.LoadArray<byte>("dataSliceTexture" + i);
            }

            for (int i = 0; i < manager.loadedSet.numSlices; i++)
            {
                // Each slice is rebuilt as a 512x512 RGBA32 texture without mipmaps, so each byte
                // array must hold 512 * 512 * 4 = 1,048,576 bytes, the layout GetRawTextureData
                // returns for such a texture. Apply uploads the pixels.
                Texture2D texture = new Texture2D(512, 512, TextureFormat.RGBA32, false);
                texture.LoadRawTextureData(dataSliceTextures[i]);
                texture.Apply();
                manager.loadedSet.sliceTextures.Add(texture);
            }
            dataSliceTextures = new byte[0][];
        }

        // Recorded after the check, so only the next call with the same file is skipped.
        previousFile = file;
    }

    /// <summary>
    /// Copies the scalar settings and flattens settings.ctScans into the parallel arrays, one slot
    /// per scan; e.g. three scans give every array length 3, with kvp[1] taken from ctScans[1].kvp.
    /// It then copies the loaded data set's fields and pixel bytes.
    /// </summary>
    private void fillSaveData()
    {
        doseLoaded = settings.doseLoaded;
        dose = settings.dose;
        doseRate = settings.doseRate;
        correctTime = settings.correctTime;
        tableAngle = settings.tableAngle;
        tableDir = settings.tableDir;
        tableDist = settings.tableDist;
        topoSliceStart = settings.topoSliceStart;
        topoSliceEnd = settings.topoSliceEnd;
        topoMaxImages = settings.topoMaxImages;
        topoLat = settings.topoLat;
        int settingsScans = settings.ctScans.Count;
        sliceThickness = new int[settingsScans];
        sliceInterval = new int[settingsScans];
        kvp = new int[settingsScans];
        ma = new int[settingsScans];
        doseMod = new bool[settingsScans];
        tableOut = new bool[settingsScans];
        startPos = new Vector2[settingsScans];
        endPos = new Vector2[settingsScans];
        sliceStart = new float[settingsScans];
        sliceEnd = new float[settingsScans];
        maxImages = new int[settingsScans];
        reverseImages = new bool[settingsScans];
        instructions = new int[settingsScans];
        comments = new string[settingsScans];
        for (int i = 0; i < settings.ctScans.Count; i++)
        {
            sliceThickness[i] = settings.ctScans[i].sliceThickness;
            sliceInterval[i] = settings.ctScans[i].sliceInterval;
            kvp[i] = settings.ctScans[i].kvp;
            ma[i] = settings.ctScans[i].ma;
            doseMod[i] = settings.ctScans[i].doseMod;
            tableOut[i] = settings.ctScans[i].tableOut;
            startPos[i] = settings.ctScans[i].startPos;
            endPos[i] = settings.ctScans[i].endPos;
            sliceStart[i] = settings.ctScans[i].sliceStart;
            sliceEnd[i] = settings.ctScans[i].sliceEnd;
            maxImages[i] = settings.ctScans[i].maxImages;
            reverseImages[i] = settings.ctScans[i].reverseImages;
            instructions[i] = settings.ctScans[i].instructions;
            comments[i] = settings.ctScans[i].comments;
        }

        dataUseTopo = manager.loadedSet.useInTopo;
        dataNumSlices = manager.loadedSet.numSlices;
        dataWidthMulti = manager.loadedSet.widthMulti;
        dataStart = manager.loadedSet.startPos;
        dataEnd = manager.loadedSet.endPos;
        dataSliceTextures = new byte[dataNumSlices][];
        for (int i = 0; i < dataNumSlices; i++)
        {
            // GetRawTextureData returns the texture's pixel bytes as an array that ES2 can write.
            dataSliceTextures[i] = manager.loadedSet.sliceTextures[i].GetRawTextureData();
        }
    }
}
