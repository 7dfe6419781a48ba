/// <summary>
/// Three callback signatures, of which only joining passes a room code string.
/// </summary>
public delegate void RoomListRequest(); // ルームリクエストデリゲート
public delegate void RoomListEnd(); // ルームリスト終了デリゲート
public delegate void RoomJoin(string i_roomCode); // ルーム参加デリゲート
