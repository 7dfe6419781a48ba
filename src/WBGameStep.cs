/// <summary>
/// WBのゲーム進行
/// </summary>
public enum WBGameStep
{
	None,
	GameLoding,
	GamePlay,
	GameResult,
}
