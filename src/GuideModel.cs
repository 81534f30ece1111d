/*
 * Tracks tutorial guides. StartGuide refuses any step already in the persisted finished list;
 * otherwise it makes the step current and raises OnGuideStart. SetCurrentIndex reports progress
 * within that step. FinishGuide records the step, clears the current state and raises OnGuideEnd.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class GuideModel : Module
{
    public GuideStep CurrentGuide { get; private set; } = GuideStep.None;
    [Serialize("finished")]
    public List<string> finished = new List<string>();

    public int CurrentIndex { get; private set; } = -1;

    public GuideModel(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public GuideModel()
    {
    }

    public bool IsGuiding { get; private set; }

    public void FinishGuide(GuideStep guideStep)
    {
        if (!finished.Contains(guideStep.ToString()))
        {
            // Steps are stored by their enum name, so a saved step counts as unfinished if its
            // enum member is renamed.
            finished.Add(guideStep.ToString());
        }
        CurrentGuide = GuideStep.None;
        CurrentIndex = -1;
        IsGuiding = false;
        Dispatch(GuideEvent.OnGuideEnd, guideStep);
    }

    public bool IsFinished(GuideStep guideStep)
    {
        return finished.Contains(guideStep.ToString());
    }

    public bool StartGuide(GuideStep guideStep)
    {
        if (IsFinished(guideStep))
        {
            return false;
        }
        CurrentGuide = guideStep;
        IsGuiding = true;
        Dispatch(GuideEvent.OnGuideStart, guideStep);
        return true;
    }

    public void SetCurrentIndex(int index)
    {
        CurrentIndex = index;
        Dispatch(GuideEvent.OnGuideNext, CurrentGuide, index);
    }
}
