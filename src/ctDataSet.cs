/*
 * One group of CT slices. It holds its start and end range as fractions of the patient image, a
 * width multiplier, a topogram flag and the slice textures. Start can sort the textures by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class ctDataSet : MonoBehaviour
{
    public string dataName;
    public string id;

    public float startPos;
    public float endPos = 1;
    public float sliceThickness;
    public float widthMulti = 1;

    public bool useInTopo = true;

    public List<Texture2D> sliceTextures;

    public int numSlices;

    public bool reorderImagesByName = false;

    // Start is called before the first frame update
    void Start()
    {
        if (reorderImagesByName)
        {
            sliceTextures.Sort(SortByName);
        }
        
    }
    
    private static int SortByName(Texture2D t1, Texture2D t2)
    {
        // This is a text comparison of names, so "slice10" sorts before "slice2".
        return t1.name.CompareTo(t2.name);
    } 
}
