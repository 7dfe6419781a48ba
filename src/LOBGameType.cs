/// <summary>
/// LOB用 同時押し(先押し)
/// </summary>
public enum LOBGameType
{
    /// <summary>
    /// 通常
    /// </summary>
    Nomal,
    /// <summary>
    /// スピード
    /// </summary>
    Speed,
    /// <summary>
    /// 未定
    /// </summary>
    None = 99,
}
