/// <summary>
/// ラウンドのStep
/// </summary>
public enum RoundStep
{
    // 対戦相手検索中
    Ready,
    // 問題中
    Play,
    // リザルト表示中
    Result,
    // リザルトが終わった場合
    Finish,
    // 対戦相手待ち
    Watting,
    /// <summary>
    /// Watting is 4, after Finish; None is fixed at 99.
    /// </summary>
    None = 99,
}
