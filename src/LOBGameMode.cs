/// <summary>
/// LOB用
/// 早押しか先押しかを決めている
/// GameInfo.LOBGameMode。
/// </summary>
public enum LOBGameMode {
	/// <summary>
	/// 早押し
	/// </summary>
	TurnByTurn,
	/// <summary>
	/// 先押し
	/// </summary>
	Simultaneous,
    /// <summary>
    /// なにもなし(ゲーム開始前)
    /// </summary>
    None = 99,
}
