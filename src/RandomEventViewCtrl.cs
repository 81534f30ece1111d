/*
 * Empty controller; all its behaviour comes from UIController.
 */
using Dorrimex.Analysis;
using GameConfig;
using UnityEngine;
using UnityEngine.UI;
using AnalysisManager = Dorrimex.Analysis.AnalysisManager;

public class RandomEventViewCtrl : UIController
{
}
