/*
 * CTScore builds the CT scoring list. It covers machine and dose settings, topogram settings, one
 * group per saved scan and the patient. Each saved scan is scored against every expected scan, and
 * only its lowest-total match is kept. If the number of saved scans differs from the number of
 * expected scans, one scan-count entry replaces the per-scan groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Quavoro.Score;
namespace Quavoro.CT
{
public class CTScore : QuavoroScore
{
    void Update()
    {
    }

    /// <summary>
    /// Entries go into scoreObjects in this order: base entries, machine parts, dose, topogram,
    /// scans, then patient.
    /// </summary>
    public override void GenerateList()
    {
        base.GenerateList();
        if (!standard)
        {
            return;
        }
        ctStandard medStandard = (ctStandard)standard;
        AddMachineParts(30f,0.2f);
        scoreObjects.Add(new ScoreObjectBool("doseLoaded", 6f, ScoreObjectType.MachineParam, medStandard.settings.doseLoaded, medStandard.doseLoaded));
        scoreObjects.Add(new ScoreObjectValue("dose", 0.2f, ScoreObjectType.MachineParam, medStandard.settings.dose, medStandard.dose));
        scoreObjects.Add(new ScoreObjectValue("doseRate", 20f, ScoreObjectType.MachineParam, medStandard.settings.doseRate, medStandard.doseRate));
        // These four settings are tagged Topogram, not MachineParam.
        scoreObjects.Add(new ScoreObjectBool("tableAngle", 10f, ScoreObjectType.Topogram, medStandard.settings.tableAngle, medStandard.tableAngle));
        scoreObjects.Add(new ScoreObjectBool("tableDir", 10f, ScoreObjectType.Topogram, medStandard.settings.tableDir, medStandard.tableDir));
        scoreObjects.Add(new ScoreObjectValue("tableDist", 5f, ScoreObjectType.Topogram, medStandard.settings.tableDist, medStandard.tableDist));
        scoreObjects.Add(new ScoreObjectBool("topoLat", 10f, ScoreObjectType.Topogram, medStandard.settings.topoLat, medStandard.topoLat));

        // sliceThickness.Length is used as the count of expected scans. The other per-scan arrays
        // are read at the same index i, so each must be at least that long.
        if(medStandard.settings.ctScans.Count  == medStandard.sliceThickness.Length)
        {
            // Each saved scan j is matched independently of the others. Two saved scans can
            // therefore both pick the same expected scan i.
            for (int j = 0; j < medStandard.settings.ctScans.Count; j++)
            {
                // Because the comparison is strict, a candidate whose total is 999999 or more is
                // never kept. If every total is that high, scan j adds nothing.
                float minScore = 999999;

                List<ScoreObject> minList = new List<ScoreObject>();

                // Arbitrary number of previous saves
                for (int i = 0; i < medStandard.sliceThickness.Length; i++)
                {
                    // A fresh list is built for each expected scan i, holding ten weighted
                    // comparisons of saved scan j against index i.
                    List<ScoreObject> tempScoreList = new List<ScoreObject>();

                    tempScoreList.Add(new ScoreObjectValue("sliceThickness", 5f, ScoreObjectType.Slices, medStandard.settings.ctScans[j].sliceThickness, medStandard.sliceThickness[i]));
                    tempScoreList.Add(new ScoreObjectValue("sliceInterval",  5f,  ScoreObjectType.Slices, medStandard.settings.ctScans[j].sliceInterval, medStandard.sliceInterval[i]));
                    tempScoreList.Add(new ScoreObjectValue("kvp",  5f, ScoreObjectType.Slices, medStandard.settings.ctScans[j].kvp, medStandard.kvp[i]));
                    tempScoreList.Add(new ScoreObjectValue("ma", 5f, ScoreObjectType.Slices, medStandard.settings.ctScans[j].ma, medStandard.ma[i]));
                    tempScoreList.Add(new ScoreObjectBool("doseMod", 5f, ScoreObjectType.Slices, medStandard.settings.ctScans[j].doseMod, medStandard.doseMod[i]));
                    tempScoreList.Add(new ScoreObjectBool("tableOut", 5f, ScoreObjectType.Slices, medStandard.settings.ctScans[j].tableOut, medStandard.tableOut[i]));
                    tempScoreList.Add(new ScoreObjectVector2("startPos", 10f, ScoreObjectType.Slices, medStandard.settings.ctScans[j].startPos, medStandard.startPos[i]));
                    tempScoreList.Add(new ScoreObjectVector2("endPos", 10f, ScoreObjectType.Slices, medStandard.settings.ctScans[j].endPos, medStandard.endPos[i]));
                    tempScoreList.Add(new ScoreObjectBool("reverseImages", 5f, ScoreObjectType.Slices, medStandard.settings.ctScans[j].reverseImages, medStandard.reverseImages[i]));
                    tempScoreList.Add(new ScoreObjectValue("instructions", 5f, ScoreObjectType.Slices, medStandard.settings.ctScans[j].instructions, medStandard.instructions[i]));

                    // The candidate's total is the sum of Score() over its ten entries.
                    float tempScore = 0f;
                    for(int x = 0; x < tempScoreList.Count; x++)
                    {
                        tempScore += tempScoreList[x].Score();
                    }

                    // The comparison is strict, so on a tie the earlier index wins. Example:
                    // totals 12, 8 and 8 for i = 0, 1 and 2 keep i = 1.
                    if (tempScore < minScore)
                    {
                        minScore = tempScore;
                        minList.Clear();
                        minList = tempScoreList.ToList();
                    }
                }

                // Only the winning candidate's ten entries reach scoreObjects. The other
                // candidates are dropped.
                scoreObjects.AddRange(minList);
            }
        }
        else
        {
            // This is compared as right or wrong: saved scan count against expected count.
            // Example: 2 saved and 3 expected gives a single wrong entry with weight 10.
            scoreObjects.Add(new ScoreObjectValueRightWrong("wrongnumscans", 10f, ScoreObjectType.Slices, medStandard.settings.ctScans.Count, medStandard.sliceThickness.Length));
        }
        // The patient entries are added in both branches, after the scans.
        AddPatient();
    }

    /// <summary>
    /// A base result of -1 is passed on as -1. Any other value is returned as the base computed it.
    /// </summary>
    public override float CalculateScore()
    {
        float calculatedScore = base.CalculateScore();
        if (calculatedScore == -1)
        {
            return -1;
        }
        ctStandard medStandard = (ctStandard)standard;

        return calculatedScore;
    }
    public override void GenerateHint()
    {
        base.GenerateHint();
    }
}
}
