/// <summary>
/// 回答の違いによって処理を分ける
/// QuestionManager.cs
/// </summary>
public enum QuestionStep
{
    /// <summary>
    /// 最初の問題がスタートする場合
    /// 背景画像が1回目と2回目の問題で異なる
    /// </summary>
    FirstStart,
    /// <summary>
    /// Values run from FirstStart 0 to End 4; the default is FirstStart.
    /// </summary>
    Start,
    /// <summary>
    /// 問題文のみ読み上げ
    /// </summary>
    Count,
    /// <summary>
    /// 選択肢の読み上げ
    /// </summary>
    Play,
    /// <summary>
    /// 問題終了し答えの表示
    /// </summary>
    End,
}
