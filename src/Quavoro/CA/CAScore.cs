/*
 * CAScore builds the C-arm scoring list by comparing each setting in the standard's settings with
 * the standard's own expected value. Each comparison is added to the shared scoreObjects list with
 * its own weight. Scoring and hints are left to the base class.
 */
using UnityEngine;
using UnityEngine.UI;
using Quavoro.Score;
namespace Quavoro.CA
{
public class CAScore : QuavoroScore
{
    void Update()
    {
    }

    /// <summary>
    /// Keeps whatever the base list builds, then adds machine parts and ten C-arm parameters. When
    /// there is no standard, it stops after the base list.
    /// </summary>
    public override void GenerateList()
    {
        base.GenerateList();
        if (!standard)
        {
            return;
        }
        // This cast throws InvalidCastException if the standard is not a cArmStandard.
        cArmStandard medStandard = (cArmStandard)standard;
        AddMachineParts(10f, 0.2f);
        scoreObjects.Add(new ScoreObjectValue("kvp", 1f, ScoreObjectType.MachineParam, medStandard.settings.kvp, medStandard.kvp));
        scoreObjects.Add(new ScoreObjectValue("mas", 1f, ScoreObjectType.MachineParam, medStandard.settings.mas, medStandard.mas));
        // Zoom is the only entry here that uses ScoreObjectValueRightWrong. The other numeric
        // settings use ScoreObjectValue.
        scoreObjects.Add(new ScoreObjectValueRightWrong("zoom", 1f, ScoreObjectType.MachineParam, medStandard.settings.zoom, medStandard.zoom));
        scoreObjects.Add(new ScoreObjectValue("shutterPos", 1f, ScoreObjectType.MachineParam, medStandard.settings.shutterPos, medStandard.shutterPos));
        scoreObjects.Add(new ScoreObjectValue("shutterRot", 1f, ScoreObjectType.MachineParam, medStandard.settings.shutterRot, medStandard.shutterRot));
        scoreObjects.Add(new ScoreObjectValue("iris", 1f, ScoreObjectType.MachineParam, medStandard.settings.iris, medStandard.iris));
        // The image flips have weight 6, the largest here. imageRot has the smallest weight, 0.3.
        scoreObjects.Add(new ScoreObjectBool("imageFlipH", 6f, ScoreObjectType.MachineParam, medStandard.settings.imageFlipH, medStandard.imageFlipH));
        scoreObjects.Add(new ScoreObjectBool("imageFlipV", 6f, ScoreObjectType.MachineParam, medStandard.settings.imageFlipV, medStandard.imageFlipV));
        scoreObjects.Add(new ScoreObjectValue("imageRot", 0.3f, ScoreObjectType.MachineParam, medStandard.settings.imageRot, medStandard.imageRot));
        scoreObjects.Add(new ScoreObjectValue("imageBrightness", 1f, ScoreObjectType.MachineParam, medStandard.settings.imageBrightness, medStandard.imageBrightness));
    }

    /// <summary>
    /// A base result of -1 is returned unchanged. The score display treats -1 as no score gained
    /// and shows nothing.
    /// </summary>
    public override float CalculateScore()
    {
        float calculatedScore = base.CalculateScore();
        if (calculatedScore == -1)
        {
            return -1;
        }

        return calculatedScore;
    }
    public override void GenerateHint()
    {
        base.GenerateHint();
    }
}
}
