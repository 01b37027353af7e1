/*
 * Holds CT settings in one scene component: dose and timing, table angle, direction and distance,
 * the topogram range, and a list of per-scan parameters. Instance() finds the component lazily.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ctSettings : MonoBehaviour {

    #region settings
    public List<ctScan> ctScans;

    public bool doseLoaded;
	public float duration;
	public float correctTime; //the time to check if its real work, this is just a hack to deal with geting the initial time incorrect

	public float dose = 20;
    public float doseRate = 1;

    public bool tableAngle;
    public bool tableDir; //true down towards skull
    public int tableDist;

    public float topoSliceStart;
    public float topoSliceEnd;
    public int topoMaxImages;
    public bool topoLat;

    /// <summary>
    /// Serializable, so ctScans entries can be edited in the Inspector and are saved with the
    /// scene.
    /// </summary>
    [System.Serializable]
    public class ctScan
    {
        public int sliceThickness;
        public int sliceInterval;
        public int kvp;
        public int ma;
        public bool doseMod;
        public bool tableOut;
        public Vector2 startPos;
        public Vector2 endPos;
        public float sliceStart;
        public float sliceEnd;
        public int maxImages;
        public bool reverseImages;

        public int instructions;
        public string comments;
    }
    #endregion
	
    private static ctSettings CTSettings;
    
    /// <summary>
    /// Caches the ctSettings that FindObjectOfType returns. If none exists, it logs an error and
    /// returns null, and the search runs again on the next call.
    /// </summary>
    public static ctSettings Instance()
    {
        if(!CTSettings)
        {
	        CTSettings = FindObjectOfType(typeof(ctSettings)) as ctSettings;
            if(!CTSettings)
            {
                Debug.LogError("There needs to be one active ctSettings script on a GameObject in your scene.");

            }
        }
        return CTSettings;
    }

}
