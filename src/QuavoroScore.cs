/*
 * Base scoring component. Subclasses fill scoreObjects in GenerateList with terms that each
 * compare a measured value against a gold value from technicalStandard and store a weighted
 * penalty in lastScore. CalculateScore rebuilds that list, sums the penalties into a raw total
 * where higher is worse, stores it in currentScore, calls GenerateHint and logs the breakdown.
 * ShowScore turns the raw total into a display score and colour for QuavoroScoreDisplay.
 * GenerateHint names the worst term's category through Hints, but only on every
 * numAttemptsToShowHint-th call.
 */
using System;using System.Collections;using System.Collections.Generic;

using UnityEngine;namespace Quavoro.Score{
/// <summary>
/// Main score behaviour
/// </summary>
public class QuavoroScore:MonoBehaviour{
    #region Main 
    public List<ScoreObject>scoreObjects;
    public technicalStandard standard;
    public float currentScore;
    /// <summary>
    /// The category picks the phrase list in Hints and is recorded as overallWorstType.
    /// </summary>
    public enum ScoreObjectType{MachinePart,Limb,Patient,MachineParam,Markers,Topogram,Slices,JointsInScan};
    protected float overallWorstScore;
    protected ScoreObjectType overallWorstType;
    public string currentHint="";
    protected string overallWorstName="";
    /// <summary>
    /// With a value of 2, GenerateHint clears the hint on one call and computes it on the next,
    /// alternating.
    /// </summary>
    private int numAttemptsToShowHint=2;
    private int scoreCounter=0;

    public virtual void GetStandard(){

    }
    /// <summary>
    /// Returns true when the point projects inside the camera's 0–1 viewport and is not behind it.
    /// For example, viewport (0.5, 1.2, 3) is false because y is above 1.
    /// </summary>
    protected bool pointVisible(Camera cam, Vector3 point) {
        Vector3 viewportPos = cam.WorldToViewportPoint(point);
        if (viewportPos.z >= 0 && viewportPos.x >= 0 && viewportPos.x <= 1 && viewportPos.y >= 0 && viewportPos.y <= 1) {
            return true;
        }
        else {
            return false;
        }
    }
    #endregion
    #region Calculate score and show
    public virtual void ShowScore(){
        // Returns without calculating or displaying anything unless modes.mode is 0.
        if(modes.mode!=0)return;

        float s=CalculateScore();
        
        //clamp to 150, invert and remap between 0-100; -1 (nothing to score) passes through for the display
        if(s!=-1){
            // A raw 30 survives the clamp and inverts to 120 before remapping. A raw 200 clamps to
            // 150 and inverts to 0.
            s=Mathf.Clamp(s,0,150);
            s=(s*-1)+150;
            s=valueOperators.setRange(s,0,100,0,150);
        }

        Color c=Color.red;
        // The thresholds apply to the display score, so −1 from an unscorable state lands in the
        // red branch.
        if(s>90){
            c=new Color32(0,255,0,255);
        }else if(s>80){
            c=new Color32(160,255,0,255);
        }else if(s>50){
            c=new Color32(255,180,0,255);
        }else{
            c=new Color32(255,0,0,255);
        }


        if(QuavoroScoreDisplay.Instance)QuavoroScoreDisplay.Instance.DisplayScore(s,currentHint,c);
    }
    public virtual float CalculateScore(){
        string logString="";

        GenerateList();
        // GenerateList runs first so each subclass rebuilds its terms. −1 comes back when there is
        // no technicalStandard or no term.
        if(!technicalStandard.Instance||scoreObjects.Count<1){return -1;}
        float finalScore=0;
        logString="Individual scores - Higher is worse\n";
        foreach(ScoreObject s in scoreObjects){
            float tempScore=s.Score();
            finalScore+=tempScore;
            logString+= "\nName: "+s.name+ ", Type: "+s.objectType.ToString()+", Weight: "+s.weight.ToString()+", Score: "+s.lastScore.ToString()+"\n";
        }
        // GenerateHint reads the lastScore values set in the loop above and this total, so it must
        // come after them.
        currentScore=finalScore;
        GenerateHint();

        logString+= "\nRaw final score: "+finalScore.ToString() +" (higher is worse)";
        logString+="\n\nLimit score 0-150";
        logString+="\n\nInvert score (150-0)";
        logString+="\n\nClamp score 0-100 (100 perfect)";


        // This clamped and remapped copy only goes into the log. The caller gets the raw total,
        // and ShowScore repeats the same steps.
        float tempFinalScore=finalScore;
        
        tempFinalScore=Mathf.Clamp(tempFinalScore,0,150);
        tempFinalScore=(tempFinalScore*-1)+150;
        tempFinalScore=valueOperators.setRange(tempFinalScore,0,100,0,150);
        
        logString+="\n\nFinal score: "+tempFinalScore;



        if(Quavoro.Logging.Log.Instance)Quavoro.Logging.Log.Instance.LogText(logString);

        return finalScore;
    }
    public virtual void GenerateHint(){
        scoreCounter++;
        if(scoreCounter<numAttemptsToShowHint){
            currentHint="";
            return;
        }else{
            scoreCounter=0;
        }
        currentHint="";
        overallWorstScore=0;
        overallWorstName="";
        // The strict greater-than means ties keep the earlier term. With terms 3 and 4 (total 7)
        // the result is "Well done!", while a single term of 6 picks a hint for its type.
        foreach(ScoreObject s in scoreObjects){
            if(s.lastScore>overallWorstScore){
                overallWorstScore=s.lastScore;
                overallWorstType=s.objectType;
                overallWorstName=s.name;
            }
        }
        // A hint is given when any single term is above 5 or the raw total is above 15.
        if(overallWorstScore>5f||currentScore>15f){
            currentHint=Hints.Hint(overallWorstType);
        }else{
            currentHint="Well done!";
        }
    }

    public virtual void GenerateList(){
        // Without a technicalStandard, the previous list and standard are left untouched.
        if(!technicalStandard.Instance)return;
        standard=technicalStandard.Instance;
        // The list is created on first use and cleared on each call, so every scoring pass starts
        // from an empty list.
        if(scoreObjects==null)scoreObjects=new List<ScoreObject>();
        scoreObjects.Clear();
    }

    /// <summary>
    /// A term is added only for parts whose local position or rotation differs from the preset at
    /// the same index under Unity's approximate == comparison. For that reason, machineParts and
    /// the standard's arrays must line up.
    /// </summary>
    public void AddMachineParts(float posWeight=35,float rotWeight=0.2f){
        machineGeneral mg=machineGeneral.Instance();
        //compare machine preset (global) to current parts
        for (int i = 0; i < mg.machineParts.Length; i++) {
            if (standard.machinePos[i] != mg.machineParts[i].transform.localPosition || standard.machineRot[i] != mg.machineParts[i].transform.localRotation) {
                scoreObjects.Add(new ScoreObjectPositionRotation(mg.machineParts[i].gameObject.name,posWeight,ScoreObjectType.MachinePart,rotWeight,mg.machineParts[i].transform,standard.machinePos[i],standard.machineRot[i]));
            }
        }
    }
    public void AddPatient(){
        //position offset and rotation of patient
        if(standard.patientControl.initialPos==null){
            scoreObjects.Add(new ScoreObjectValue("patientMissing",1,ScoreObjectType.Patient,0,100));
            return;
        }
        // Weighted 5 per unit of distance, so an offset 0.2 off gold adds 1.
        scoreObjects.Add(new ScoreObjectVector3("patientOffset",5,ScoreObjectType.Patient,standard.patientControl.patientParent.patientOffset,standard.patientOffset));
        scoreObjects.Add(new ScoreObjectVector3("patientRotation",0.5f,ScoreObjectType.Patient,standard.patientControl.patientParent.rotation,standard.patientRotation));
        scoreObjects.Add(new ScoreObjectValue("patientZRotation",0.5f,ScoreObjectType.Patient,standard.patientControl.patientParent.patientRotation,standard.patientZRotation));

        //patient rotations
        for (int i = 0; i < standard.patientControl.currentPatient.limbs.Length; i++) {
            bodyPart bp = standard.patientControl.currentPatient.limbs[i].GetComponent<bodyPart>();
            if (Mathf.Abs(standard.patientControl.initialPos.bodyParts[i].zRotation - standard.bodyPartRot[i].w) >= 1 || Vector3.Distance(standard.patientControl.initialPos.bodyParts[i].eulerRotation, new Vector3(standard.bodyPartRot[i].x, standard.bodyPartRot[i].y, standard.bodyPartRot[i].z)) >= 1f) {
                //weight fingers less
                Vector4 bodyPartRot=new Vector4(bp.eulerRotation.x, bp.eulerRotation.y, bp.eulerRotation.z, bp.zRotation);
                bool fingers=false;
                // Names containing these finger substrings weigh 0.2 per degree instead of 0.4.
                if(bp.gameObject.name.Contains("middle")||bp.gameObject.name.Contains("index")||bp.gameObject.name.Contains("pink")||bp.gameObject.name.Contains("ring")||bp.gameObject.name.Contains("thumb")){
                    fingers=true;
                }
                scoreObjects.Add(new ScoreObjectVector4("bodyPart_" + bp.gameObject.name, fingers?0.2f:0.4f, ScoreObjectType.Limb, bodyPartRot, standard.bodyPartRot[i]));
            }
        }
    }
    #endregion

    #region helper functions
    /// <summary>
    /// Wraps across 0/360: 350 and 10 differ by 340, which becomes −20 and then 20.
    /// </summary>
    public static float CalculateRotationDifference(float value1,float value2){
        float difference = Mathf.Abs(value1 - value2);
        difference = difference > 180 ? difference - 360 : difference < -180 ? difference + 360 : difference;
        return Mathf.Abs(difference);
    }
    /// <summary>
    /// Sums the wrapped per-axis differences: (10, 350, 0) against (0, 10, 0) gives 10 + 20 + 0 =
    /// 30.
    /// </summary>
    public static float CalculateRotationDifference(Vector3 value1,Vector3 value2){
        Vector3 diff=new Vector3(CalculateRotationDifference(value1.x,value2.x),CalculateRotationDifference(value1.y,value2.y),CalculateRotationDifference(value1.z,value2.z));
        return diff.x+diff.y+diff.z;
    }
    private static QuavoroScore _mss;

    /// <summary>
    /// Finds the first QuavoroScore in the scene on first use and caches it. Unity's object boolean
    /// test treats a destroyed cached object as missing, so the scene is searched again.
    /// </summary>
    public static QuavoroScore Instance{
        get{
            if(!_mss){
                _mss= FindObjectOfType<QuavoroScore>();
            }
            return _mss;
        }
    }
    #endregion
}
/// <summary>
/// Generic score class
/// </summary>
[System.Serializable]
public class ScoreObject{
    public string name;
    public float lastScore;
    public QuavoroScore.ScoreObjectType objectType;
    public float weight=1f;
    public ScoreObject(string Name,float Weight,QuavoroScore.ScoreObjectType ObjectType){
        this.name=Name;
        this.weight=Weight;
        this.objectType=ObjectType;
    }
    public virtual float Score(){
        this.lastScore=(0)*this.weight;
        return this.lastScore;
    }
}
[System.Serializable]
public class ScoreObjectBool:ScoreObject{
    public bool state;
    public bool goldState;
    public ScoreObjectBool(string Name,float Weight,QuavoroScore.ScoreObjectType ObjectType, bool State,bool GoldState):base(Name,Weight,ObjectType){
        this.state=State;
        this.goldState=GoldState;
    }
    /// <summary>
    /// Costs the full weight when state differs from goldState, and 0 otherwise.
    /// </summary>
    public override float Score(){
        this.lastScore=(this.state==this.goldState?0:1)*this.weight;
        return this.lastScore;
    }
}
[System.Serializable]
public class ScoreObjectValue:ScoreObject{
    public float value;
    public float goldValue;
    public ScoreObjectValue(string Name,float Weight,QuavoroScore.ScoreObjectType ObjectType, float Value,float GoldValue):base(Name,Weight,ObjectType){
        this.value=Value;
        this.goldValue=GoldValue;
    }
    public override float Score(){
        this.lastScore=Mathf.Abs(this.value-this.goldValue)*this.weight;
        return this.lastScore;
    }
}
[System.Serializable]
public class ScoreObjectValueRightWrong:ScoreObjectValue{
    public ScoreObjectValueRightWrong(string Name,float Weight,QuavoroScore.ScoreObjectType ObjectType, float Value,float GoldValue):base(Name,Weight,ObjectType, Value,GoldValue){
        this.value=Value;
        this.goldValue=GoldValue;
    }
    /// <summary>
    /// Uses exact float equality, so any difference, however small, costs the full weight.
    /// </summary>
    public override float Score(){
        this.lastScore=((this.value==this.goldValue)?0:1)*this.weight;
        return this.lastScore;
    }
}
/*
value score
*/
[System.Serializable]
public class ScoreObjectVector2:ScoreObject{
    public Vector2 value;
    public Vector2 goldValue;
    public ScoreObjectVector2(string Name,float Weight,QuavoroScore.ScoreObjectType ObjectType, Vector2 Value,Vector2 GoldValue):base(Name,Weight,ObjectType){
        this.value=Value;
        this.goldValue=GoldValue;
    }
    public override float Score(){
        // The penalty grows with straight-line distance: (0,0) against (3,4) at weight 2 gives 10.
        this.lastScore=Vector2.Distance(this.value,this.goldValue)*this.weight;
        return this.lastScore;
    }
}
[System.Serializable]
public class ScoreObjectVector3:ScoreObject{
    public Vector3 value;
    public Vector3 goldValue;
    public ScoreObjectVector3(string Name,float Weight,QuavoroScore.ScoreObjectType ObjectType, Vector3 Value,Vector3 GoldValue):base(Name,Weight,ObjectType){
        this.value=Value;
        this.goldValue=GoldValue;
    }
    public override float Score(){
        this.lastScore=Vector3.Distance(this.value,this.goldValue)*this.weight;
        return this.lastScore;
    }
}
[System.Serializable]
public class ScoreObjectVector4:ScoreObject{
    public Vector4 value;
    public Vector4 goldValue;
    public ScoreObjectVector4(string Name,float Weight,QuavoroScore.ScoreObjectType ObjectType, Vector4 Value,Vector4 GoldValue):base(Name,Weight,ObjectType){
        this.value=Value;
        this.goldValue=GoldValue;
    }
    public override float Score(){
        // Example at weight 0.4: w off by 5 and x off by 10 give 15 × 0.4 = 6.
        Vector3 vTemp=new Vector3(value.x, value.y, value.z);
        Vector3 goldTemp=new Vector3(goldValue.x, goldValue.y, goldValue.z);

        // The penalty is the total of degrees off, times the weight.
        this.lastScore=(QuavoroScore.CalculateRotationDifference(value.w,goldValue.w)+QuavoroScore.CalculateRotationDifference(vTemp,goldTemp))*this.weight;
        return this.lastScore;
    }
}
[System.Serializable]
public class ScoreObjectPosition:ScoreObject{
    public Transform t;
    public Vector3 goldPosition;
    public ScoreObjectPosition(string Name,float Weight,QuavoroScore.ScoreObjectType ObjectType, Transform T,Vector3 GoldPosition):base(Name,Weight,ObjectType){
        this.goldPosition=GoldPosition;
        this.t=T;
    }
    public override float Score(){
        // Reads the transform's local position at scoring time, not when the term was built.
        this.lastScore=Vector3.Distance(this.t.localPosition,this.goldPosition)*this.weight;
        return this.lastScore;
    }
}
[System.Serializable]
public class ScoreObjectRotation:ScoreObject{
    public Transform t;
    public Quaternion goldRotation;
    public ScoreObjectRotation(string Name,float Weight,QuavoroScore.ScoreObjectType ObjectType, Transform T,Quaternion GoldRotation):base(Name,Weight,ObjectType){
        this.goldRotation=GoldRotation;
        this.t=T;
    }
    public override float Score(){
        // Both sides are converted to Euler angles and compared per axis in degrees.
        this.lastScore=(QuavoroScore.CalculateRotationDifference(this.t.localEulerAngles, this.goldRotation.eulerAngles))*this.weight;
        return this.lastScore;
    }
}
[System.Serializable]
public class ScoreObjectPositionRotation:ScoreObjectPosition{
    public Quaternion goldRotation;
    public float weightRot;
    public ScoreObjectPositionRotation(string Name,float Weight,QuavoroScore.ScoreObjectType ObjectType,float WeightRot, Transform T,Vector3 GoldPosition,Quaternion GoldRotation):base(Name,Weight,ObjectType,T,GoldPosition){
        this.goldPosition=GoldPosition;
        this.goldRotation=GoldRotation;
        this.weightRot=WeightRot;
    }
    public override float Score(){
        Vector4 currentEuler=new Vector4(t.localRotation.x, t.localRotation.y, t.localRotation.z, t.localRotation.w);
        Vector4 goldEuler=new Vector4(goldRotation.x, goldRotation.y, goldRotation.z, goldRotation.w);

        // Position and rotation are weighted separately. At the AddMachineParts defaults of 35 and
        // 0.2, a part 0.1 units and 10 degrees off gives 3.5 + 2 = 5.5.
        this.lastScore=(Vector3.Distance(this.goldPosition,this.t.localPosition))*this.weight+(QuavoroScore.CalculateRotationDifference(this.t.localEulerAngles, this.goldRotation.eulerAngles))*this.weightRot;
        return this.lastScore;
    }
}

[System.Serializable]
public class ScoreObjectJointsInScan:ScoreObject{

    public List<Quavoro.Patient.QuavoroJoint> currentJoints;
    public List<Quavoro.Patient.QuavoroJoint> goldJoints;
    public ScoreObjectJointsInScan(string Name,float Weight,QuavoroScore.ScoreObjectType ObjectType, List<Quavoro.Patient.QuavoroJoint> CurrentJoints,List<Quavoro.Patient.QuavoroJoint> GoldJoints):base(Name,Weight,ObjectType){
        this.currentJoints=CurrentJoints;
        this.goldJoints=GoldJoints;
    }
    /// <summary>
    /// No current joints scores a flat 100. Otherwise, each gold joint missing from the current
    /// list adds 2, each failed pivot or end check on a matched joint adds 1, and each extra
    /// current joint adds 2. For example, gold {A,B} against current {A,C} scores at least 4.
    /// </summary>
    public override float Score(){
        this.lastScore=100;
        if(currentJoints.Count<1)return this.lastScore;
        float tempScore=0;
        foreach(Quavoro.Patient.QuavoroJoint g in goldJoints){
            int index=currentJoints.IndexOf(g);
            if(index==-1){
                tempScore+=2;
            }else{
                if(currentJoints[index].pivotVisible!=(bool)g.pivot)tempScore+=1;
                if(currentJoints[index].endVisible!=(bool)g.end)tempScore+=1;
            }
        }
        foreach(Quavoro.Patient.QuavoroJoint j in currentJoints){
            if(!goldJoints.Contains(j))tempScore+=2f;
        } 
        this.lastScore=tempScore;
        return this.lastScore;
    }
}
}
