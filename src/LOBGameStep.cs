using UnityEngine;


/// <summary>
/// リーグオブビフ
/// </summary>
public enum LOBGameStep {
    StageSelect,
    Market,
    /// <summary>
    /// ラウンド前のマイページ画面
    /// </summary>
    Lobby,
    /// <summary>
    /// ルーム選択画面
    /// </summary>
    RoomCreate,
    /// <summary>
    /// ルーム画面
    /// </summary>
    GameRoom,
    /// <summary>
    /// StageSelect is 0 and the default; None is 99.
    /// </summary>
    None = 99,
}
