/*
 * Supplies the hint sentence shown for a score category. Hint maps a ScoreObjectType to one of the
 * static phrase arrays, and GetRandom picks one entry at random, so repeated calls for the same
 * category can return different wording. Limb and Patient share the patient phrases.
 */
using UnityEngine;namespace Quavoro.Score{public class Hints:MonoBehaviour{
    public static string Hint(QuavoroScore.ScoreObjectType type){
        // This stays empty only for a value outside the listed cases, because every named enum
        // member has a case below.
        string s="";
        switch (type){
            case QuavoroScore.ScoreObjectType.MachinePart : s=GetRandom(machinelist);
            break;
            case QuavoroScore.ScoreObjectType.MachineParam : s=GetRandom(paramlist);
            break;
            // Limb draws from the same list as Patient, so limb and patient problems get identical
            // wording.
            case QuavoroScore.ScoreObjectType.Limb : s=GetRandom(patientlist);
            break;
            case QuavoroScore.ScoreObjectType.Patient : s=GetRandom(patientlist);
            break;
            case QuavoroScore.ScoreObjectType.Markers : s=GetRandom(markerslist);
            break;
            case QuavoroScore.ScoreObjectType.Topogram : s=GetRandom(topogramlist);
            break;
            case QuavoroScore.ScoreObjectType.Slices : s=GetRandom(sliceslist);
            break;
            case QuavoroScore.ScoreObjectType.JointsInScan : s=GetRandom(jointsInScanList);
            break;
        }
        return s;
    }
    /// <summary>
    /// Each phrase list must stay non-empty, since GetRandom indexes it with no length check.
    /// </summary>
    static string[]machinelist=new string []{
        "Check the machine and table position",
        "The machine or table position may be wrong",
        "Have you double checked the position of the machine and table?",
        "Your machine or table position may need tweaking"
    };
    static string[]paramlist=new string []{
        "Check the machine settings",
        "Have you checked your machine settings?",
        "Have you checked the machine parameters?",
        "Your machine parameters may need checking"
    };
    static string[]patientlist=new string []{
        "Double check the position of the patient",
        "Is the patient in the correct position?",
        "You may need to check the patient position",
        "The patient position may need tweaking"
    };
    static string[]markerslist=new string []{
        "Double check marker placement",
        "Have you checked your markers?",
        "Your marker placement may need adjusting"
    };
    static string[]topogramlist=new string []{
        "Double check Topogram settings",
        "Your Topogram may need adjusting",
        "Have you revisited your Topogram settings?"
    };
    static string[]sliceslist=new string []{
        "Double check Scan settings",
        "Your Scan settings may need revisiting",
        "You may need to double check your Scan settings",
        "Your Scan parameters may need adjusting"
    };
    static string[]jointsInScanList=new string []{
        "Have you checked the joints that are in your ROI?",
        "Double check the joints in your ROI - the collimator light can help!",
        "Does your ROI contain too few or too many joints?",
        "Does your ROI contain the correct joints?"
    };
    static string GetRandom(string[]array){
        // The int overload of Random.Range excludes its upper bound, so for the four-entry
        // machinelist the index is 0 to 3, each equally likely. An empty array would give
        // Range(0,0), which returns 0, and indexing then throws IndexOutOfRangeException.
        return array[UnityEngine.Random.Range(0,array.Length)];
    }
}
}
