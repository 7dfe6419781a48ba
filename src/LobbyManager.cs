/*
 * Runs the lobby screen: waiting-user list, room creation, quick entry, room list and the help and
 * quit popups. Start fetches user info to show the ticket count, builds the waiting list, and arms
 * a 30-second auto-refresh. It also picks default room settings and hands RoomListManager its
 * delegates. The chosen list filter (mWattingType) decides which list code, 0, 1 or 2, the timer
 * and the refresh button send to Photon. Creating or quick-entering a room first checks the ticket
 * count, then sends mRoomData to Photon as a Hashtable. GameData.isUseBackKey is switched off
 * while a popup is open and back on when it closes, which gates the Escape handling in Update.
 */
using UnityEngine;
using System;
using System.Collections;
using QuameNex;

public class LobbyManager : MonoBehaviour {
	private SoundManager mSoundManager;
	private GameManager mGameManager;
	private GamePhoton mPhotonNetwork;
	
	/// <summary>
	/// Two row prefabs, alternated by row index for a striped list.
	/// </summary>
	public GameObject[] mWattingPrefab;
	private GameObject[] mWattingObj = new GameObject[0];
	public GameObject mWattingParentObj;
	public UIScrollBar mWattingScrollBar;
	
	private string mIDNameObjName = "ID&Name";
	private string mSchoolObjName = "School";
	private string mWattingListStr = "WL";
	
	/// <summary>
	/// Enum order matches the list codes passed to WattingListCall: All 0, MySchool 1, MyCenter 2.
	/// </summary>
	private enum WattingType
	{
		All
	,	MySchool
	,	MyCenter
	}
	
	/// <summary>
	/// In seconds; counted down with Time.deltaTime.
	/// </summary>
	const float refreshTime = 30;
	
	WattingType mWattingType;
		
	public UIPlayTween mPopupTweenPlayer;
	public GameObject mMaxUserPopupObj;
	
	public GameObject mAlertPopup;
	public UILabel mAlertLabel;
	
	[SerializeField]
	private GameObject roomJoinFailPopup;
	[SerializeField]
	private GameObject roomJoinFail_MaxUserAndPlayingPopup;
	
	public UILabel mTicketCountLabel;
	
	/// <summary>
	/// Indexed by the round tab's object name: "0" gives 5 rounds and "1" gives 10.
	/// </summary>
	private int[] mRoundNum = {5, 10};
	/// <summary>
	/// Rows of {min, max} users chosen by the max-user button name. Row 0 stands for "random", and
	/// one of rows 1 to 4 is picked in its place.
	/// </summary>
	private int[,] mMaxUserNum = {{0,0},{2,2}, {3,4}, {5,6}, {7,8}};
	
	private string mTicketCountZeroStr = "티켓이 없어서 게임방에 입장 할 수 없습니다.";
	private string mCreateRoomFailStr = "게임방 생성에 실패 하였습니다.";
	
	/// <summary>
	/// Both are reused for every create or enter request; RoomHashDataSet clears the table before
	/// refilling it.
	/// </summary>
	private RoomData mRoomData = new RoomData();
	private Hashtable mRoomDataHash = new Hashtable();
	
	public GameObject mHelpEndObj;
	public UIPlayTween mHelpTweenPlayer;
	public GameObject[] mHelpObj;
	
	public UIPlayTween mQuitTweenPlayer;
	public GameObject mQuitObj;
	public GameObject mQuitBlind;
	
	private float refreshTimer;
	private bool refreshTimerBool;
	
	[SerializeField]
	private RoomListManager roomListManager;
	
	[SerializeField]
	private string[] listRoomTitle = {
		"재미있는 League of WELVEZA!"
	,	"한판 재미있게 할 사람 여기로~"
	,	"어서와~"
	};
	
	[SerializeField]
	private UILabel uiLabelConnectServer;

	void Awake ()
	{
		mSoundManager = ComponentUtility.Find<SoundManager>(ObjectNames.m_SoundManager);
		mGameManager = ComponentUtility.Find<GameManager>(ObjectNames.m_DataManager);
		
		mPhotonNetwork = ComponentUtility.Find<GamePhoton>(ObjectNames.m_PhotonNetwork);
	}
	
	void Start ()
	{
		GameData.isLoading = false;

		mGameManager.StartLoading();
		
		mGameManager.RequestUserInfoAPI(TicketCountSet);
		
		mGameManager.InvitationPopupStateSet( 1 );
		
		WattingListViewProcess();
		
		AutoWattingListRefreshStart();
		
		RoomDataSet();
		
		registeRoomListManagerDel();
		
		uiLabelConnectServer.text = GameData.connectServerStr;
		
		GameData.isUseBackKey = true;
	}
	
	void Update()
	{	
		if(Input.anyKey && GameData.isUseBackKey && !GameData.isLoading)
		{
			if (Input.GetKey(KeyCode.Escape))
			{
				QuitPlay();
			}
		}
		
		AutoWattingListRefresh();
	}
	
	public void AutoWattingListRefreshStart()
	{
		refreshTimerBool = true;
		refreshTimer = refreshTime;
	}
	public void AutoWattingListRefreshEnd()
	{
		refreshTimerBool = false;
		refreshTimer = refreshTime;
	}
	private void AutoWattingListRefresh()
	{
		if(refreshTimerBool)
		{
			// Counts down each frame. Once the timer drops to 0 or below, it is reset and the list
			// for the current filter is requested, without starting the loading indicator as the
			// buttons do.
			if(refreshTimer > 0)
			{
				refreshTimer -= Time.deltaTime;
			}
			else
			{
				refreshTimer = refreshTime;
		
				if(mWattingType == WattingType.All)
				{
					mPhotonNetwork.WattingListCall(0);
				}
				else if(mWattingType == WattingType.MySchool)
				{
					mPhotonNetwork.WattingListCall(1);
				}
				else if(mWattingType == WattingType.MyCenter)
				{
					mPhotonNetwork.WattingListCall(2);
				}
			}
		}
	}
	
	void TicketCountSet( UserInfoResult i_reuslt )
	{
		mGameManager.UserInfoSet( i_reuslt );
		mTicketCountLabel.text = GameData.mPlayerData.m_AvailableTicketCount.ToString();
		mGameManager.EndLoading();
	}
	
	void RoomDataSet()
	{
		mRoomData.mGameMode = LOBGameMode.Simultaneous;
		mRoomData.mRound = 5;
		// Random.Range with ints excludes the upper bound, so any of the three titles can be
		// picked.
		mRoomData.mRoomTitle = listRoomTitle[UnityEngine.Random.Range(0, listRoomTitle.Length)];
		mRoomData.mMinUser = 2;
		mRoomData.mMaxUser = 2;
	}
	
	public void WattingListViewProcess()
	{
		mGameManager.EndLoading();
	
		// Rows are looked up by index, so each i from 0 to Count-1 must be a key in
		// mWaitingUserListDic.
		int dicCount = LOBData.mWaitingUserListDic.Count;
		
		// Old rows are destroyed before the array is replaced, so rows are not duplicated across
		// refreshes.
		if(mWattingObj.Length != 0)
		{
			for(int i = 0; i < mWattingObj.Length; ++i)
			{
				Destroy(mWattingObj[i]);
			}
		}
		
		mWattingObj = new GameObject[dicCount];

		GameObject mIDNameObj;
		GameObject mSchoolObj;
		
		// Builds rows from last to first. Each is named "WL" plus its index, parented to the grid
		// and reset to zero position and unit scale.
		for(int i = dicCount - 1; i > -1; --i)
		{
			mWattingObj[i] = Instantiate(mWattingPrefab[i % 2]) as GameObject;
			mWattingObj[i].transform.parent = mWattingParentObj.transform;
			mWattingObj[i].name = mWattingListStr + i ;
			mWattingObj[i].transform.localPosition = Vector3.zero;
			mWattingObj[i].transform.localScale = new Vector3(1,1,1);
			
			mIDNameObj = mWattingObj[i].transform.FindChild(mIDNameObjName).gameObject;
			mSchoolObj = mWattingObj[i].transform.FindChild(mSchoolObjName).gameObject;
			
			string mIDNameStr = string.Empty;
			
			// The player's own name is shown as stored; every other name passes through NameCoded.
			if(LOBData.mWaitingUserListDic[i].mID == GameData.mPlayerData.m_ID)
			{
				mIDNameStr = LOBData.mWaitingUserListDic[i].mName;
			}
			else
			{
				mIDNameStr = GameManager.instant.NameCoded(LOBData.mWaitingUserListDic[i].mName);
			}
			
			mIDNameObj.GetComponentInChildren<UILabel>().text = mIDNameStr;
			mSchoolObj.GetComponentInChildren<UILabel>().text = LOBData.mWaitingUserListDic[i].mSchool;
		}
		
		// The grid lays out the new rows, and the scroll view is reset to its start.
		mWattingParentObj.GetComponent<UIGrid>().repositionNow = true;
		
		mWattingParentObj.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}
	
	public void WattingListAllBtnClick()
	{
		mWattingType = WattingType.All;
		
		mGameManager.StartLoading();
		
		mPhotonNetwork.WattingListCall(0);
	}
	public void MySchoolListAllBtnClick()
	{
		mWattingType = WattingType.MySchool;
		
		mGameManager.StartLoading();
		
		mPhotonNetwork.WattingListCall(1);
	}
	public void MyCenterListAllBtnClick()
	{
		mWattingType = WattingType.MyCenter;
		
		mGameManager.StartLoading();
		
		mPhotonNetwork.WattingListCall(2);
	}
	public void WattingListRefreshBtnClick()
	{
		mGameManager.StartLoading();
		
		if(mWattingType == WattingType.All)
		{
			mPhotonNetwork.WattingListCall(0);
		}
		else if(mWattingType == WattingType.MySchool)
		{
			mPhotonNetwork.WattingListCall(1);
		}
		else if(mWattingType == WattingType.MyCenter)
		{
			mPhotonNetwork.WattingListCall(2);
		}
	}
	
	private bool CheckTicketCount()
	{
		// Returns false, and opens the alert, only when the count is exactly 0.
		bool mTicketChk = false;
		
		if(GameData.mPlayerData.m_AvailableTicketCount == 0)
		{
			TicketCountZeroPopupSet();
			mTicketChk = false;
		}
		else
		{
			mTicketChk = true;
		}
		
		return mTicketChk;
	}
	
	public void TicketCountZeroPopupSet()
	{
		mAlertLabel.text = mTicketCountZeroStr;
		AlertPopupTrue();
	}
	
	public void CreateRoomFailPopupSet()
	{
		mAlertLabel.text = mCreateRoomFailStr;
		AlertPopupTrue();
	}
	
	public void AlertPopupTrue()
	{
		// The back key stays off until AlertPopupFalse closes the alert.
		GameData.isUseBackKey = false;
		mAlertPopup.SetActive(true);
	}
	
	public void AlertPopupFalse()
	{
		mAlertPopup.SetActive(false);
		GameData.isUseBackKey = true;
	}
	
	public void QuickEntryBtnClick()
	{
		Debug.Log("QuickEntry");

		if (!CheckTicketCount())
		{
			return;
		}
		
		GameData.isUseBackKey = false;
		// Quick entry only opens the max-user popup. The room request is sent later, from
		// MaxUserTapBtnClick through EnterRoomProcess.
		mPopupTweenPlayer.tweenTarget = mMaxUserPopupObj;
		mPopupTweenPlayer.Play(true);
	}
	
	public void QuickEntryQuitBtnClick()
	{
		mPopupTweenPlayer.tweenTarget = mMaxUserPopupObj;
		mPopupTweenPlayer.Play(false);
		GameData.isUseBackKey = true;
	}
	
	private void EnterRoomProcess()
	{
		mGameManager.StartLoading();

		mPopupTweenPlayer.tweenTarget = mMaxUserPopupObj;
		mPopupTweenPlayer.Play(false);
		
		mPhotonNetwork.RoomEnter(RoomHashDataSet());
	}
	
	public void CreateRoomBtnClick()
	{
		Debug.Log("CreateRoom");
		
		if (!CheckTicketCount())
		{
			return;
		}
		
		Debug.Log(mRoomData.mGameMode + " : "
								+ mRoomData.mMaxUser + " : "
								+ mRoomData.mMinUser + " : "
								+ mRoomData.mRound);
		
		mGameManager.StartLoading();

		mPhotonNetwork.RoomCreate(RoomHashDataSet());
	}
	
	public void GoTotheMain()
	{
		mGameManager.StartLoading();
		
		mPhotonNetwork.StageLeave();
		
		mGameManager.ReturnToMain();
	}
	
	public void GoWattingRoom()
	{
		LOBData.mGameStep = LOBGameStep.GameRoom;
		Application.LoadLevel( LevelNames.m_LOB_WattingRoom );
	}
	
	private Hashtable RoomHashDataSet()
	{
		mRoomDataHash.Clear();
		
		// Photon receives these five keys; the mode is sent as its int value.
		mRoomDataHash.Add("Mode", (int)mRoomData.mGameMode);
		mRoomDataHash.Add("Title", mRoomData.mRoomTitle);
		mRoomDataHash.Add("Round", mRoomData.mRound);
		mRoomDataHash.Add("MinUser", mRoomData.mMinUser);
		mRoomDataHash.Add("MaxUser", mRoomData.mMaxUser);
		
		return mRoomDataHash;
	}
	public void GameTypeTapBtnClick( GameObject mine )
	{
		// The button's object name must parse as an int; it is cast straight to the game mode.
		int num = int.Parse(mine.name);
			
		mRoomData.mGameMode = (LOBGameMode)num;
		
		Debug.Log(mRoomData.mGameMode);
	}
	public void RoundTapBtnClick( GameObject mine )
	{
		int num = int.Parse(mine.name);
		
		mRoomData.mRound = mRoundNum[num];
		Debug.Log(mRoomData.mRound);
	}
	public void MaxUserTapBtnClick( GameObject mine )
	{
		int num = int.Parse(mine.name);

		int minNum = mMaxUserNum[num, 0];
		int maxNum = mMaxUserNum[num, 1];
				
		// For button 0, RandomNumGet(1, 5) uses Length / 2 = 5 rows and yields 1 to 4. For
		// example, 3 gives min 5 and max 6.
		if(num == 0)
		{
			int randomNum = RandomNumGet(1, mMaxUserNum.Length / 2);
			mRoomData.mMinUser = mMaxUserNum[randomNum, 0];
			mRoomData.mMaxUser = mMaxUserNum[randomNum, 1];
		}
		else
		{
			mRoomData.mMinUser = minNum;
			mRoomData.mMaxUser = maxNum;
		}
		
		EnterRoomProcess();
	}
	
	private int RandomNumGet(int min, int max)
	{
		return UnityEngine.Random.Range(min,max);
	}
	
	public void HelpPlay()
	{
		GameData.isUseBackKey = false;
		
		mHelpEndObj.SetActive(true);
		StartCoroutine(HelpContentOrderPlayer(true));
	}
	/// <summary>
	/// Plays each help item's tween 0.2 seconds after the previous one, forward to open and in
	/// reverse to close.
	/// </summary>
	IEnumerator HelpContentOrderPlayer(bool forward)
	{
		for(int i = 0; i < mHelpObj.Length; i++)
		{
			mHelpTweenPlayer.tweenTarget = mHelpObj[i];
			mHelpTweenPlayer.Play(forward);
			
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	public void HelpReversePlay()
	{
		mHelpEndObj.SetActive(false);
		StartCoroutine(HelpContentOrderPlayer(false));
		
		GameData.isUseBackKey = true;
	}
	
	public void QuitPlay()
	{
		GameData.isUseBackKey = false;
		
		mQuitBlind.SetActive(true);
		
		mQuitTweenPlayer.tweenTarget = mQuitObj;
		mQuitTweenPlayer.Play(true);
	}
	
	public void QuitReversePlay()
	{
		mQuitBlind.SetActive(false);
		
		mQuitTweenPlayer.tweenTarget = mQuitObj;
		mQuitTweenPlayer.Play(false);
		
		GameData.isUseBackKey = true;
	}
	
	public void QuitProcess()
	{
		GoTotheMain();
	}
	
	public void OnClickButtonRoomList()
	{
		SendRoomListRequest();
	}
	
	private void SendRoomListRequest()
	{
		mGameManager.StartLoading();
		// Pauses the auto-refresh while the room list is open; RoomListEnd turns it back on.
		refreshTimerBool = false;
		mPhotonNetwork.RoomListRequest();
	}
	
	private void RoomListEnd()
	{
		GameData.isUseBackKey = true;
		refreshTimerBool = true;
		mGameManager.StartLoading();
		// Requests list code 0 whatever mWattingType is set to.
		mPhotonNetwork.WattingListCall(0);
	}
	
	private void RoomJoin(string i_roomCode)
	{
		mGameManager.StartLoading();
		mPhotonNetwork.RoomCodeUseJoinRoom(i_roomCode);
	}
	
	private void registeRoomListManagerDel()
	{
		// RoomListManager calls back into this class through these delegates for list requests,
		// closing, joining and the no-ticket alert.
		roomListManager.callerRoomListRequest = new RoomListRequest(SendRoomListRequest);
		roomListManager.callbackRoomListEnd = new RoomListEnd(this.RoomListEnd);
		roomListManager.callerRoomJoin = new RoomJoin(this.RoomJoin);
		roomListManager.callTicketCountZeroPopup = new TicketCountZeroPopup(TicketCountZeroPopupSet);
	}
	
	public void SetRoomList()
	{
		mGameManager.EndLoading();
		
		GameData.isUseBackKey = false;
		NGUITools.SetActive(roomListManager.gameObject, true);
		roomListManager.ViewRoomList(LOBData.listRoomListData);
	}
	
	public void RoomListNull()
	{
		mGameManager.EndLoading();
		
		GameData.isUseBackKey = false;
		NGUITools.SetActive(roomListManager.gameObject, true);
		roomListManager.RoomListNull();
	}
	
	public void RoomJoinFail()
	{
		GameData.isUseBackKey = false;
		NGUITools.SetActive(roomJoinFailPopup, true);
		
		// If the room list is open, it is reloaded after a failed join.
		if(NGUITools.GetActive(roomListManager.gameObject))
			roomListManager.CallRoomList();
	}
	
	public void RoomJoinFailMandP()
	{
		GameData.isUseBackKey = false;
		NGUITools.SetActive(roomJoinFail_MaxUserAndPlayingPopup, true);
		
		if(NGUITools.GetActive(roomListManager.gameObject))
			roomListManager.CallRoomList();
	}
	
	public void OnButtonClickRoomJoinFail()
	{
		GameData.isUseBackKey = true;
	}
}

public class RoomFilterOption
{
	public bool isUseRound;
	public int round;
	
	public bool isUsePlayerCount;
	/// <summary>
	/// Created along with the option, so playerCount is non-null on a new instance.
	/// </summary>
	public PlayerCount playerCount = new PlayerCount();
	
	public bool isUseGameMode;
	public LOBGameMode gameMode;
}
