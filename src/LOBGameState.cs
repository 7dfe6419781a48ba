/// <summary>
/// Waiting is 0 and the default; None is 99.
/// </summary>
public enum LOBGameState
{
    /// <summary>
    /// 待機中
    /// </summary>
    Waiting,
    /// <summary>
    /// プレイ中
    /// </summary>
    Playing,
    /// <summary>
    /// リザルト
    /// </summary>
    Result,
    /// <summary>
    /// 未定
    /// </summary>
    None = 99,
}
