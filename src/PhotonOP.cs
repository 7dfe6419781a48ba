/// <summary>
/// オペレーションコード
/// </summary>
public static class PhotonOP
{
	public const byte OP_ZERO = 0;
	public const byte OP_LOBBY_REQUEST = 1;
	public const byte OP_LOBBY_WAITING_LIST_CALL = 2;
	public const byte OP_ROOM_CREATE = 3;
	public const byte OP_ROOM_ENTER = 4;
	public const byte OP_RANDOM_GUEST_GIVE_UP = 5;
	public const byte OP_KEYBOARD_EVENT = 6;
	public const byte OP_REANSWER_CHANCE = 7;
	public const byte OP_REANSWER_CHANCE_USE_DEFAULT = 8;
	public const byte OP_REANSWER_CHANCE_NO = 9;
	public const byte OP_HINT_USE = 10;
	public const byte OP_TIME_OVER = 11;
	public const byte OP_GAME_RESULT = 12;
	public const byte OP_GO_LOBBY = 13;
	public const byte OP_GO_WATTING_ROOM = 14;
	public const byte OP_ROOM_LIST_RQUEST = 15;
	public const byte OP_BEFORE_ROOM_NULL = 16;
	public const byte OP_OVERLAP_USER_CONNECT = 17;
	public const byte OP_DROP_GAME_RESULT = 18;
	public const byte OP_INVITATION_RECEIVE = 19;
}
