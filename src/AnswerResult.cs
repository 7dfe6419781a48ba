/// <summary>
/// Values follow declaration order from 0, so reordering changes them.
/// </summary>
public enum AnswerResult
{
    /// <summary>
    /// 正解
    /// </summary>
    Correct,
    /// <summary>
    /// 不正解
    /// </summary>
    Incorrect,
    /// <summary>
    /// パス
    /// </summary>
    Pass
}
