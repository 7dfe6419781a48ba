/*
 * Holds one room-list entry in public fields; mode and state are plain ints, unlike RoomData's
 * LOBGameMode-typed mode.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

public class RoomListData
{
    public string mRoomCode;
    public string mTitle;
    public int mPlayerCount;
    public int mMaxUserNum;
    public int mGameRound;
    public int mMode; // LOBGameMode 타입참조
    public int mLevel;
    public int mState; // RoomState 타입 참조
    public bool enterRoom;
}
