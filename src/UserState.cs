/// <summary>
/// LOBのユーザー状態
/// </summary>
public enum UserState
{
	/// <summary>
	/// 通常
	/// </summary>
	None,
	/// <summary>
	/// 別の場所でゲーム中
	/// </summary>
	InGame,
}
