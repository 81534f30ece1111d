/*
 * Shows the player level through TextConfig, set in Awake and refreshed on each level update
 * event.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelView : GameBehaviour
{
    public Text text;

    [Inject]
    private StateModel stateModel { get; set; }

    protected override void Awake()
    {
        base.Awake();
        OnLevelUpdate();
    }

    [ListenEventType(GameStateEvent.OnLevelUpdate)]
    void OnLevelUpdate()
    {
        BaseScriptConfig<TextConfig>.Instance.SetLevelText(text, (int)stateModel.Level);
    }
}
