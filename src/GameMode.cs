using UnityEngine;


/// <summary>
/// ゲームの種類
/// GameInfo.MyGameMode
/// </summary>
public enum GameMode
{
    /// <summary>
    /// ワードバスター
    /// </summary>
    WordBuster,
    /// <summary>
    /// リーグオブビフ
    /// </summary>
    LeagueOfBefl,
    /// <summary>
    /// なにもなし(ゲーム開始前)
    /// </summary>
    None = 99,
}
