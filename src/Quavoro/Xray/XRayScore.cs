/*
 * Measures how the simulated X-ray beam meets the patient's joints and scores that against a gold
 * measurement. GetStandard puts the scene into its gold state through the showGold and shutter
 * components, records goldParams with GetScanParams, then switches the gold display off.
 * GenerateList later records currentParams the same way and adds one weighted term per measurement
 * comparing it with goldParams, plus a joints-in-scan comparison. Between calls the only state
 * GetScanParams leaves behind is the visibility flags it writes onto each QuavoroJoint.
 */
using Quavoro;using Quavoro.Xray;using Quavoro.Score;using Quavoro.Patient;using UnityEngine;using System.Collections.Generic;

namespace Quavoro.Xray{
/// <summary>
/// Add the score for the XRay
/// </summary>
public class XRayScore:QuavoroScore{
    public XrayScoreParams goldParams;
    public XrayScoreParams currentParams;
    private void Update() {
    }
    public override void GetStandard() {
        base.GetStandard();

        // GoldOnInstant runs on every showGold first, and shutter Update is forced right after, so
        // the measurement below sees the gold configuration in the same frame. goldOff is called
        // only once goldParams has been taken.
        showGold[] sg= FindObjectsOfType<showGold>();
        foreach(showGold s in sg) s.GoldOnInstant();
        foreach(shutter s in FindObjectsOfType<shutter>()) s.Update();

        goldParams=GetScanParams();
        foreach(showGold s in sg) s.goldOff();
    }
    /// <summary>
    /// Get the current scan details
    /// </summary>
    /// <returns>Return a scan params file</returns>
    private XrayScoreParams GetScanParams() {
        XrayScoreParams currentParams=new XrayScoreParams();
        patient p=patientControl.Instance().currentPatient;
        // With no current patient the defaults come back: JointsInScan is still unassigned, the
        // closest distances are 9999 and the other fields are 0.
        if(!p) return currentParams;

        currentParams.JointsInScan=new List<QuavoroJoint>();

        takeXray tx=FindObjectOfType<takeXray>();

        //Find the closest joint to the x-ray
        List<QuavoroJoint> potentialJoints=new List<QuavoroJoint>();
        // The first pass keeps a joint when its pivot or end falls inside the X-ray camera's
        // viewport. It clears both visibility flags on every joint, so flags from an earlier call
        // do not survive.
        foreach(QuavoroJoint m in p.allJoints){
            m.pivotVisible=false;
            m.endVisible=false;

            bool pivVisible=pointVisible(tx.xRayCamera,m.pivot.position);
            bool endVisible=pointVisible(tx.xRayCamera,m.end.position);
            if(pivVisible|endVisible){
                m.pivotVisible=pivVisible;
                m.endVisible=endVisible;
                potentialJoints.Add(m);
            }
        }
        int bodyPartLayer=15;
        int machinePartLayer=31;
        // Pushes pending Transform changes into the physics scene, so the raycasts below hit
        // colliders where they are now.
        Physics.SyncTransforms();
        
        Vector3 normal=Vector3.up;
        // min starts at 9999 and max at -9999, so if no point is projected the spread between them
        // is large and gets zeroed by the >100 check below.
        Vector3 min=new Vector2(9999,9999);
        Vector3 max=new Vector2(-9999,-9999);
        Transform recTrans=null;
        
        RaycastHit hit;
        // One 10-unit ray along the camera's forward axis against layer 15 finds the surface the
        // beam lands on. Its normal, distance and transform drive the angle, receiverDist and the
        // local projection below. On a miss, receiverDist is 9999 and the normal stays Vector3.up.
        if(Physics.Raycast(new Ray(tx.xRayCamera.transform.position,tx.xRayCamera.transform.forward), out hit, 10,1<<bodyPartLayer)){
            normal=hit.normal;
            currentParams.receiverDist=hit.distance;
            recTrans=hit.collider.transform;
        }else{
            currentParams.receiverDist=9999;
        }

        // A beam meeting the surface square-on gives 0, and a surface tilted 15 degrees gives 15.
        currentParams.emitterVsReceiverAngle=Vector3.Angle(normal,-tx.xRayCamera.transform.forward);

        foreach(QuavoroJoint m in potentialJoints){
            Vector3 pivPos=Vector3.Normalize(m.pivot.position-tx.xRayCamera.transform.position);
            Vector3 endPos=Vector3.Normalize(m.end.position-tx.xRayCamera.transform.position);
            Ray pivRay=new Ray(tx.xRayCamera.transform.position,pivPos);
            Ray endRay=new Ray(tx.xRayCamera.transform.position,endPos);
            RaycastHit pivHit;
            RaycastHit endHit;
            int mask= (1<<bodyPartLayer) | (1<<machinePartLayer);
            // The second pass casts toward each endpoint, up to 2 units, against both layers, with
            // trigger colliders included in the hits.
            bool pivCast=Physics.Raycast(pivRay,out pivHit,2, mask,QueryTriggerInteraction.Collide);
            bool endCast=Physics.Raycast(endRay,out endHit,2, mask,QueryTriggerInteraction.Collide);
            if(pivCast|endCast){
                bool pivBodyPart=pivCast?pivHit.collider.gameObject.layer==bodyPartLayer:false;
                bool endBodyPart=endCast?endHit.collider.gameObject.layer==bodyPartLayer:false;
                // An endpoint counts only when the first hit is on layer 15 and lies beyond the
                // endpoint, so anything on either layer in front of it hides it. Example: a pivot
                // 1.2 from the camera with a hit at 1.5 is visible.
                bool pivVisible=pivBodyPart?pivHit.distance>Vector3.Distance(tx.xRayCamera.transform.position,m.pivot.position):false;
                bool endVisible=endBodyPart?endHit.distance>Vector3.Distance(tx.xRayCamera.transform.position,m.end.position):false;
                
                bool allpivDetails=pivBodyPart&pivVisible;
                bool allendDetails=endBodyPart&endVisible;

                // offset is reset for the end, so an end hit without an XrayReceiver has none.
                float offset=0;
                if(allpivDetails|allendDetails){
                    m.pivotVisible=allpivDetails;
                    m.endVisible=allendDetails;
                    currentParams.JointsInScan.Add(m);
                }
                if(allpivDetails){
                    if(pivHit.collider.gameObject.GetComponent<XrayReceiver>()){
                        offset=pivHit.collider.gameObject.GetComponent<XrayReceiver>().offset;
                    }
                    // This is the gap from the point to the hit surface, less the offset. A hit at
                    // 1.5, a point at 1.2 and an offset of 0.1 give 0.2 to the receiver, while the
                    // emitter distance becomes 1.2 + 0.1 = 1.3.
                    float dist=pivHit.distance-Vector3.Distance(tx.xRayCamera.transform.position,m.pivot.position)-offset;
                    currentParams.closestPointToReceiver=Mathf.Min(currentParams.closestPointToReceiver,dist);
                    // The furthest fields start at 0, so Mathf.Max never leaves them negative. The
                    // closest fields start at 9999, so the first measured value replaces them.
                    currentParams.furthestPointToReceiver=Mathf.Max(currentParams.furthestPointToReceiver,dist);

                    float distEmitter=Vector3.Distance(tx.xRayCamera.transform.position,m.pivot.position)+offset;
                    currentParams.closestPointToEmitter=Mathf.Min(currentParams.closestPointToEmitter,distEmitter);
                    currentParams.furthestPointToEmitter=Mathf.Max(currentParams.furthestPointToEmitter,distEmitter);
                    if(recTrans!=null){
                        Vector3 originalScale=recTrans.localScale;
                        // Scale is set to one only for InverseTransformPoint, so the local
                        // coordinates ignore the receiver's scale, and it is restored straight
                        // after. Local x and z grow the box held in min and max.
                        recTrans.localScale=Vector3.one;
                        Vector3 localPos=recTrans.InverseTransformPoint(m.pivot.position);
                        recTrans.localScale=originalScale;
                        min.x=Mathf.Min(min.x,localPos.x);
                        min.y=Mathf.Min(min.y,localPos.z);
                        max.x=Mathf.Max(max.x,localPos.x);
                        max.y=Mathf.Max(max.y,localPos.z);
                    }
                
                }
                if(allendDetails){
                    offset=0;
                    if(endHit.collider.gameObject.GetComponent<XrayReceiver>()){
                        offset=endHit.collider.gameObject.GetComponent<XrayReceiver>().offset;
                    }
                    float dist=endHit.distance-Vector3.Distance(tx.xRayCamera.transform.position,m.end.position)-offset;
                    currentParams.closestPointToReceiver=Mathf.Min(currentParams.closestPointToReceiver,dist);
                    currentParams.furthestPointToReceiver=Mathf.Max(currentParams.furthestPointToReceiver,dist);

                    float distEmitter=Vector3.Distance(tx.xRayCamera.transform.position,m.end.position)+offset;
                    currentParams.closestPointToEmitter=Mathf.Min(currentParams.closestPointToEmitter,distEmitter);
                    currentParams.furthestPointToEmitter=Mathf.Max(currentParams.furthestPointToEmitter,distEmitter);
                    if(recTrans!=null){
                        Vector3 originalScale=recTrans.localScale;
                        recTrans.localScale=Vector3.one;
                        Vector3 localPos=recTrans.InverseTransformPoint(m.end.position);
                        recTrans.localScale=originalScale;
                        min.x=Mathf.Min(min.x,localPos.x);
                        min.y=Mathf.Min(min.y,localPos.z);
                        max.x=Mathf.Max(max.x,localPos.x);
                        max.y=Mathf.Max(max.y,localPos.z);
                    }
                }
            }
        }
        // This is the diagonal of the box spanned by the projected endpoints on the receiver's x-z
        // plane. The conversion to Vector2 drops z, so only the x and y of min and max count.
        currentParams.XZspread=Vector2.Distance(min,max);
        if(currentParams.XZspread>100)currentParams.XZspread=0;
        // This is the depth range of the visible endpoints along the beam, taken from their
        // emitter distances.
        currentParams.Yspread=currentParams.furthestPointToEmitter-currentParams.closestPointToEmitter;
        if(currentParams.Yspread>100)currentParams.Yspread=0;
        return currentParams;
    }

    //add our extra metrics
    public override void GenerateList(){
        base.GenerateList();
        // Without a standard, only the cleared base list remains. The cast throws
        // InvalidCastException if the standard is not an xRayStandard.
        if(!standard)return;
        xRayStandard xs=(xRayStandard)standard;

        //generic xray
        scoreObjects.Add(new ScoreObjectValue("kvp",1,ScoreObjectType.MachineParam,xs.settings.kvp,xs.kvp));
        scoreObjects.Add(new ScoreObjectValue("mas",1,ScoreObjectType.MachineParam,xs.settings.mas,xs.mas));
        scoreObjects.Add(new ScoreObjectValue("dial1",5,ScoreObjectType.MachineParam,xs.dial1.outValue,xs.dialValue1));
        scoreObjects.Add(new ScoreObjectValue("dial2",5,ScoreObjectType.MachineParam,xs.dial2.outValue,xs.dialValue2));


        //custom
        currentParams=GetScanParams();
        scoreObjects.Add(new ScoreObjectValue("receiver dist",50,ScoreObjectType.MachinePart,currentParams.receiverDist,goldParams.receiverDist));
        scoreObjects.Add(new ScoreObjectValue("joint XZ spread",70,ScoreObjectType.Limb,currentParams.XZspread,goldParams.XZspread));
        scoreObjects.Add(new ScoreObjectValue("joint Y spread",100,ScoreObjectType.Limb,currentParams.Yspread,goldParams.Yspread));
        // Weighted per degree: 10 degrees off gold adds 15.
        scoreObjects.Add(new ScoreObjectValue("emitter vs receiver angle",1.5f,ScoreObjectType.MachinePart,currentParams.emitterVsReceiverAngle,goldParams.emitterVsReceiverAngle));
        
        scoreObjects.Add(new ScoreObjectValue("closest point to emitter",100,ScoreObjectType.Limb,currentParams.closestPointToEmitter,goldParams.closestPointToEmitter));
        scoreObjects.Add(new ScoreObjectValue("furthest point from emitter",100,ScoreObjectType.Limb,currentParams.furthestPointToEmitter,goldParams.furthestPointToEmitter));

        scoreObjects.Add(new ScoreObjectValue("closest point to receiver",100,ScoreObjectType.Limb,currentParams.closestPointToReceiver,goldParams.closestPointToReceiver));
        scoreObjects.Add(new ScoreObjectValue("furthest point from receiver",100,ScoreObjectType.Limb,currentParams.furthestPointToReceiver,goldParams.furthestPointToReceiver));
        
        //joints
        scoreObjects.Add(new ScoreObjectJointsInScan("joint comparison",6,ScoreObjectType.JointsInScan,currentParams.JointsInScan,goldParams.JointsInScan));
    }

    public override float CalculateScore(){
        float s=base.CalculateScore();
        // −1 from the base means nothing could be scored, and it is passed on unchanged. Any other
        // total is returned as is.
        if(s==-1)return -1;
        return s;
    }
    public override void GenerateHint(){
        base.GenerateHint();
    }

    [System.Serializable]
    public class XrayScoreParams{
        public List<QuavoroJoint> JointsInScan;
        public float furthestPointToReceiver;
        public float furthestPointToEmitter;
        public float Yspread;
        public float XZspread;
        public float receiverDist;
        public float emitterVsReceiverAngle;
        public float closestPointToReceiver=9999.0f;
        public float closestPointToEmitter=9999.0f;
    }
}
/// <summary>
/// Its offset is subtracted from the receiver distance and added to the emitter distance of any
/// endpoint whose ray hit this object's collider.
/// </summary>
public class XrayReceiver:MonoBehaviour{
    public float offset;
}
}
