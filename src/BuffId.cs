/// <summary>
/// Buff ids of the BuffVaule table.
/// </summary>
public enum BuffId
{
    /// <summary> The buff a link-game win grants (id 4, AddBuff(4) in LinkGameManager.OnWin). </summary>
    打包时间次数 = 4,
}
