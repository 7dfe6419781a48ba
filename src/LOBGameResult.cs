/// <summary>
/// LOB用
/// クオリファイアー戦(予選)で
/// 勝ち上がるかどうかの結果
/// GameInfo.LOBGameResult
/// </summary>
public enum LOBGameResult
{
    /// <summary>
    /// 落ち
    /// </summary>
	DropOut,
    /// <summary>
    /// 次へ進む
    /// </summary>
	Winner,
    /// <summary>
    /// なにもなし(ゲーム開始前)
    /// </summary>
    None = 99,
}
