/// <summary>
/// ポイントの獲得方法による
/// スマートビフリーアップでは お気に入りランキングに影響なしなので何もしない
/// </summary>
public enum PointGainMethod
{
    /// <summary>
    /// スマートビフリーアップで獲得するポイントの場合
    /// </summary>
	SmartBefly,
    /// <summary>
    /// ワードバスターで獲得するポイントの場合
    /// </summary>
	WordBuster,
    /// <summary>
    /// リーグオブビフで獲得するポイントの場合
    /// </summary>
	LeagueOfBefl,
    /// <summary>
    /// 使われる場面はない(エラーです)
    /// </summary>
	none = 99,
}
