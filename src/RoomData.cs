/*
 * Holds one room's settings in public fields, with no logic or validation.
 */
using UnityEngine;

public class RoomData
{
	public string mRoomCode;
	public string mRoomTitle;
	public int mMaxUser;
	public int mMinUser;
	public LOBGameMode mGameMode;
	public int mRound;
	public bool mPrivateRoom;
}
