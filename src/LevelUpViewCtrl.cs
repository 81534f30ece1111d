/*
 * Opens the level-up window each time the level-update event fires.
 */
using GameConfig;
using UnityEngine;
public class LevelUpViewCtrl : UIController
{
    [ListenEventType(GameStateEvent.OnLevelUpdate)]
    public void OnLevelUp()
    {
        ShowWindow(WindowType.LevelUp);
    }
}
