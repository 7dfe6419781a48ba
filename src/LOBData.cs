/*
 * Holds lobby and match state as static fields that outlive scene loads. The invitation code
 * writes mGameStep and mServerState, and keeps listSendInvitation as the pending outgoing invite
 * selections. The small classes below are plain data records for the waiting list, connected
 * players and observers, hint use, dropped-game results and agency search.
 */
using UnityEngine;
using System.Collections.Generic;

public static class LOBData{
	public static UserState m_UserState = UserState.None;
	public static LoginUserPosition m_UserPosition = LoginUserPosition.None;
	
	public static string connectServerIP = string.Empty;
	public static string connectServerPort = string.Empty;

	/// <summary>
	/// Set to DisConnected before leaving for an invited server, and to Connecting when joining it.
	/// </summary>
	public static ServerState mServerState = ServerState.DisConnected;
	/// <summary>
	/// Invitations are accepted only while this is None or Lobby, or on the main screen. Entering
	/// an invited room sets it to GameRoom.
	/// </summary>
	public static LOBGameStep mGameStep = LOBGameStep.None;
	public static LOBGameStep mPrevGameStep = LOBGameStep.None;
	public static LeagueLevel mLeagueLevel = LeagueLevel.None;
	public static LOBGameMode mGameMode = LOBGameMode.None;
	public static LOBGameType mGameType = LOBGameType.None;
	public static LOBGameState mGameState = LOBGameState.None;
	public static LOBGameResult mGameResult = LOBGameResult.None;
	public static Dictionary<int, AgencyhData> mAgencySerchDic = new Dictionary<int, AgencyhData>();
	/// <summary>
	/// Shared by every invite row. Each user appears at most once, matched by mID, and the rows cap
	/// the list at 10 entries.
	/// </summary>
	public static List<SendInvitationData> listSendInvitation = new List<SendInvitationData>();

	public static List<RoomListData> listRoomListData = new List<RoomListData>();
	public static Dictionary<int, WaitingUserListData> mWaitingUserListDic = new Dictionary<int, WaitingUserListData>();
	public static Dictionary<int, RoundResultData> mRoundResultDic = new Dictionary<int, RoundResultData>();
	public static GameResultData mGameResultData = new GameResultData();
	public static DropGameReusltData dropGameResultData = new DropGameReusltData();
	
	public static bool mRoomMarster = false;
	public static RoomData mConnectRoom = new RoomData();
	public static Dictionary<int, ConnectedUserData> mConnectedUserDic = new Dictionary<int, ConnectedUserData>();
	public static Dictionary<int, ConnectedObserverData> mObserverUserDic = new Dictionary<int, ConnectedObserverData>();
	public static bool mObserver = false;
	public static bool mMyTurn = false;
	public static int mMyNumber = 0;
	public static string mCurrentPlayerID = string.Empty;
	public static string mCurrentPlayerName = string.Empty;
	public static string mCurrentSubmitStr = string.Empty;
	public static int mCurrentQuestionNum = 0;
	public static int mCurrentRound = 0;
	public static int mMaxRound = 0;
	public static UseHintData mMyHint = new UseHintData();

	public static float mGetPointFloat = 0f;
	public static string mGetPoint = string.Empty;

	public static int mLOBClearStage = 0;

	/// <summary>
	/// Sprite names for male and female player images, three each, in the same order in both
	/// arrays.
	/// </summary>
	public static string[] mManUserImgStr = new string[]{"small-player_boy", "small-player_happy-boy", "small-player_sad_boy"};
	public static string[] mWomanUserImgStr = new string[]{"small-player_girl", "small-player_happy-girl", "small-player_sad-girl"};
}

/// <summary>
/// Row data for a user in the waiting list; every field is a string, including mIDNum.
/// </summary>
public class WaitingUserListData
{
	public string mID;
	public string mIDNum;
	public string mName;
	public string mSchool;
}

public class ConnectedUserData
{
	public string mName;
	public string mID;
	public int mSex = 0;
	public float mPoint = 0;
	public UserImgState mState;
	public bool mMaster = false;
	public bool mMyTurn = false;
	public int mMyRank = 0;
	public int mMyRound = 0;

	public bool mReady = false;
	public bool mAlive;
}

public class ConnectedObserverData
{
	public string mName;
	public string mID;
}

/// <summary>
/// One flag per hint type, recording whether the player has used that hint.
/// </summary>
public class UseHintData
{
	public bool mUnique = false;
	public bool mPass = false;
	public bool mWordChoice = false;
	public bool mFirstLetters = false;
	public bool mConsonant = false;
	public bool mVowel = false;
}

public class DropGameReusltData
{
	public float mOneWordPassPoint = 0;
	public int mLastRound = 0;
	public string mWordReward;
	public string mUsePoint;
	public string mTotalObtainPoint;
}

public class AgencyhData
{
	public int agencyNo = 0;
	public string agencyName;
	public string sido;
	public string businessOfficeNo;
	public string businessOfficeNm;
}
