/*
 * Holds one CT data set's name, id, locked flag and its list of slice groups.
 */
using System.Collections.Generic;
using UnityEngine;

public class ctDataParent : MonoBehaviour
{
    public string dataName;
    public string id;
    public bool locked;
    public List<ctDataSet> dataSets;
}
