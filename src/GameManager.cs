/*
 * Keeps one persistent game controller alive across scene loads. It forwards server requests to
 * the API component, rebuilds the shared UI overlays (loading, network and data error popups,
 * clock, weekly ranking) under the "UI Root" object, and copies server results into the static
 * game data holders. Each physics step, CheckTimeProcess sets time-window flags. Those flags
 * decide whether FixedUpdate refreshes the on-screen clock, switches it to its closing text, or
 * starts the timed ranking requests. PrevRankingSet then shows the result and sets
 * _isPrevRankingViewSet, which keeps the closing window from triggering again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviour {
	private const int _StartDay = 3;
	/// <summary>
	/// The start window is read only through its hour and minute. CheckTimeProcess opens it on
	/// Wednesdays from 19:55 until the hour ends.
	/// </summary>
	private const int _StartHours = 19;
	private const int _StartMinutes = 55;
	
	private const int _LimitDay = 3;
	/// <summary>
	/// The closing window is the single minute 20:00 on Wednesdays. Ranking requests are only
	/// scheduled while that minute lasts.
	/// </summary>
	private const int _LimitHours = 20;
	private const int _LimitMinutes = 00;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other code reaching the manager through this field
	/// sees null once the object is gone.
	/// </summary>
	public static GameManager instant = null;
	/// <summary>
	/// Copied into GameData.m_TestMode in Awake. That value turns on the OnGUI debug overlay.
	/// </summary>
	public bool mTestMode = true;
	
	private DataDownloadManager mDataDownload;
	private APICallManager mAPICall;
	private AndroidManager mAndroid;
	private SoundManager mSound;
	
	public string mID = string.Empty;
	
	public GameObject mLoadingPrefab;
	/// <summary>
	/// Present only while a loading overlay is shown. StartLoading and EndLoading use its null
	/// state to keep at most one overlay.
	/// </summary>
	private GameObject mLoadingObj;
	private string mLoadingParentStr = "UI Root";
	
	public GameObject mNetworkPopup;
	private GameObject mNetworkObj;
	
	public GameObject _NetworkErrorPrefabs;
	private GameObject _NetworkErrorObj;
	
	public GameObject _DataErrorPrefabs;
	private GameObject _DataErrorObj;
	
	[SerializeField]
	GameObject prefabsWBQuestionCountZero;
	GameObject goWBQuestionCountZero;

    // Timer
	#region Timer

	[SerializeField]
	private GameObject mClockPrefab;
	private GameObject mClockObj;
	private string mClockRoute = "Timer";
	private UILabel mClockLabel;

	/// <summary>
	/// Recomputed on every CheckTimeProcess call. It is true only inside the Wednesday 19:55–19:59
	/// window.
	/// </summary>
	public bool _isClockViewSet = false;
	/// <summary>
	/// True only during the Wednesday 20:00 minute, and only while no ranking view has been shown.
	/// Because the hours differ, it is never true together with _isClockViewSet.
	/// </summary>
	public bool _isClockEndSet = false;

	public System.DateTime _CurrentTime;

	#endregion

    // Ranking
	#region Ranking
	
	private const int mPrevRankingNum = 5;
	/// <summary>
	/// Seconds between repeated ranking requests after the first one.
	/// </summary>
	private const float mPrevRakingCallDelay = 45f;
	
	[SerializeField]
	GameObject mRankingViewPrefab;
	private GameObject mRankingViewObj;
	
	private string mMainRankingRoute = "RankingViewBG/";
	
	private string mMyRankingIDRoute = "MyRanking/ID";
	private string mMyRankingRankRoute = "MyRanking/Label_Rank";
	private string mMyRankingPointRoute = "MyRanking/Point";
	
	private string mRankingListRoute = "RankingList/List/List";
	
	/// <summary>
	/// Countdown before the first ranking request. Once it drops below zero, PrevRankingCallProcess
	/// resets it to mPrevRakingCallDelay.
	/// </summary>
	private float mPrevRankingCallTimer = 3.0f;
	/// <summary>
	/// Upper bound on ranking requests. It is only decremented, and nothing in this class restores
	/// it.
	/// </summary>
	private int mPrevRankingCallRepeateCount = 5;
	
	private bool _isPrevRankingCall = false;
	/// <summary>
	/// Set once ranking data has been displayed. CheckTimeProcess then never raises the closing
	/// flags again.
	/// </summary>
	public bool _isPrevRankingViewSet = false;
	public bool isFirstPrevRankingCall = false;
	

	#endregion

	//=====================================================================
	#region MonoScripte
	//=====================================================================

	void Awake()
	{	
		instant = this;
		// The manager outlives scene changes. Scene-owned object references are therefore cleared
		// in OnLevelWasLoaded.
		DontDestroyOnLoad(this);

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// The sound manager is found by name here, so it must already exist in the first scene
		// when Awake runs.
		GetScriptes();

		CurrentBundleVersion mAppVersion = new CurrentBundleVersion();
		
		GameData.mAppVersion = mAppVersion.version;
		
		// Game Mode Test
		GameData.m_TestMode = mTestMode;

		// Runs once now so the time flags are correct before the first FixedUpdate reads them.
		CheckTimeProcess();
	}
	
	private void OnDestroy()
	{
		instant = null;
	}

	private void OnLevelWasLoaded(int i_level)
	{
		// Popups and overlays created under the previous scene's "UI Root" are destroyed with that
		// scene. Clearing these references lets the Set methods instantiate fresh copies.
		_NetworkErrorObj = null;
		mNetworkObj = null;
		
		mClockObj = null;
		mRankingViewObj = null;
		
		_DataErrorObj = null;
	}

	
	//=====================================================================
	void OptionDataSet()
	{
		// PlayerPrefs.GetString returns an empty string for a missing key, so unsaved options keep
		// their defaults. Stored values are parsed with bool.Parse, which accepts "True" or
		// "False".
		if(PlayerPrefs.GetString("BGOption") != string.Empty)
		{
			GameOption.mBackgroundSound = bool.Parse(PlayerPrefs.GetString("BGOption"));	
		}
		
		if(PlayerPrefs.GetString("ESOption") != string.Empty)
		{
			GameOption.mEffectSound = bool.Parse(PlayerPrefs.GetString("ESOption"));	
		}
		
		if(PlayerPrefs.GetString("AKOption") != string.Empty)
		{
			GameOption.isUseAndroidKeyboard = bool.Parse(PlayerPrefs.GetString("AKOption"));	
		}
	}

	/// <summary>
	/// Punctuation that getUseSpeciallLetters looks for. This array's order is the order of its
	/// result.
	/// </summary>
	private string[] speciallLetters = new string[]
	{
		"!",
		"@",
		"(",
		")",

		".",
		"-",
		"?",
		",",

		"'",
		"`",
	};

	private void GetScriptes()
	{
		// These three components are expected on the same GameObject as this manager.
		mDataDownload = gameObject.GetComponent<DataDownloadManager>();
		
		mAPICall = gameObject.GetComponent<APICallManager>();
		
		mAndroid = gameObject.GetComponent<AndroidManager>();
		
		mSound = GameObject.Find(ObjectNames.m_SoundManager).GetComponent<SoundManager>();
	}
	
	// Use this for initialization
	void Start () 
	{
        
		// Requests a fullscreen 1280x800 resolution before options are applied and login data is
		// requested.
		Screen.SetResolution(1280, 800, true);
		
		OptionDataSet();

		mAndroid.SBLoginDataGet();
	}
	
	void Update()
	{

	}
	
	void FixedUpdate()
	{
		// Time checks and clock or ranking work are skipped entirely while the game state is None.
		if(GameData.m_GameState != GameState.None)
		{	
            
            CheckTimeProcess();

			// The view flag is checked first. Since the two windows never overlap, at most one of
			// these runs per step.
			if(_isClockViewSet)
			{
				ClockTimeViewSet();
			}
			else if(_isClockEndSet)
			{
				ClockTimeEndSet();
			}
			
			// Ranking requests continue only while budget remains and the 20:00 minute is active.
			// Leaving that minute clears _isPrevRankingCall and stops the countdown.
			if(mPrevRankingCallRepeateCount > 0)
			{
				if(_isPrevRankingCall)
				{
                    PrevRankingCallProcess();
				}
			}
		}
	}
	
	void OnGUI()
	{
		// Debug overlay for test mode. It prints the current mode and, when present in
		// m_QuestionDic, the current question's answer and meaning.
		if(GameData.m_TestMode)
		{
			GUI.Label(new Rect(10, 10, 200, 30), GameData.m_GameMode.ToString());
			
			if(GameData.m_GameMode == GameMode.LeagueOfBefl)
			{
				GUI.Label(new Rect(10, 40, 200, 30), "Observer : " + LOBData.mObserver.ToString());
				GUI.Label(new Rect(10, 70, 200, 30), "RoomMarster : " + LOBData.mRoomMarster.ToString());
				GUI.Label(new Rect(10, 100, 200, 30), "MyTurn : " + LOBData.mMyTurn.ToString());
			
				// League mode keys the question dictionary by LOBData.mCurrentQuestionNum. Word
				// Buster mode below keys it by WBData.mCurrentRound.
				if(GameData.m_QuestionDic.ContainsKey(LOBData.mCurrentQuestionNum))
				{
					GUI.Label(new Rect(Screen.width - 150, 40, 150, 30), "Answer : " + GameData.m_QuestionDic[LOBData.mCurrentQuestionNum].mQuestion);
					GUI.Label(new Rect(Screen.width - 150, 70, 150, 30), "Meaning : " + GameData.m_QuestionDic[LOBData.mCurrentQuestionNum].mMeaning);
				}
			}
			else if(GameData.m_GameMode == GameMode.WordBuster)
			{
				if(GameData.m_QuestionDic.ContainsKey(WBData.mCurrentRound))
				{
					GUI.Label(new Rect(Screen.width/2 - 100, 40, 200, 30), "Answer : " + GameData.m_QuestionDic[WBData.mCurrentRound].mQuestion);
					GUI.Label(new Rect(Screen.width/2 - 100, 70, 200, 30), "Meaning : " + GameData.m_QuestionDic[WBData.mCurrentRound].mMeaning);
				}
			}
		}
	}
	
	void OnPauseGame()
	{
		Debug.Log("Pause");
	}

	void OnResumeGame()
	{
		Debug.Log("Resume");
	}

	void OnApplicationFocus(bool focusStatus)
	{
		Debug.Log("ApplicationFocus : " + focusStatus);
	}
	
	#endregion
	
	//=====================================================================
	#region APIScripte
	//=====================================================================
	
	public string GetAPICallIP()
    {
        return mAPICall.mAPIServerIP;
    }
    public string GetAPICallPort()
    {
        return mAPICall.mAPIServerPort;
    }




	public void RequestAppVersion(Action<AppVersionData> i_callback)
	{
		mAPICall.RequestAppVersion(i_callback);
	}

	public void UserResetAPI(string i_customerNO)
	{
		mAPICall.UserResetCall(i_customerNO);
	}

	public void RequestUserInfoAPI(Action<UserInfoResult> i_callback)
	{
		mAPICall.RequestUserInfoCall(i_callback);
	}
	public void GetWBGameOptionAPI()
	{
		mAPICall.WBGameOptionCall();
	}
	public void GetBookListAPI(string customerNO)
	{
		mAPICall.WBBookListCall(customerNO);
	}
	public void GetQuestionListAPI(string customerNO, int productNo, string studyUnitCode)
	{
		mAPICall.QuestionDataCall(customerNO, productNo, studyUnitCode);
	}
	public void RequestWBGameEndAPI(Action<WBGameEndResult> i_callback, int wbId, int totalQuestionCnt, int correctCnt)
	{
		mAPICall.RequestWBGameEndCall(i_callback, wbId,totalQuestionCnt, correctCnt);
	}
    public void RequestWBInfoUpdate(Action<ResultWBInfoUpdateData> i_callback, int i_id, int i_totalQuestionCnt, int i_correctCnt)
    {
        mAPICall.RequestWBInfoUpdate(i_callback, i_id, i_totalQuestionCnt, i_correctCnt);
    }

	public void RequestRankingDataGet(Action<GetRankginData> i_callback, int pageNum, int pageSize, string myRank)
	{
		mAPICall.RequestRankingCallAPI(i_callback, pageNum, pageSize, myRank);
	}
	
	public void RequestNoticDataCallAPI(Action<NoticePageData[]> i_callback, int pageNum, int pageSize)
	{
		mAPICall.RequestNoticDataCall(i_callback, pageNum, pageSize);
	}
    public void RequestPopupNoticeDataCallAPI(Action<PopupNoticeData[]> i_callback)
    {
        mAPICall.RequestPopupNoticeDataCall(i_callback);
    }
	
	public string GetWASAddress()
	{
		return mAPICall.mAPIServerIP + ":" + mAPICall.mAPIServerPort;
	}

	public void InvitationPopupStateSet(int state)
	{
		// The state is stored as its decimal string, and Save writes PlayerPrefs out immediately.
		PlayerPrefs.SetString("GCM_SHOW", state.ToString());
		PlayerPrefs.Save();
	}

	#endregion
	
	//=====================================================================
	#region Login & Lobby & InvitationList & Ranking
	//=====================================================================


	#region InvitationListScripte

	public void RequestInvitationUserList(Action<InvitationUserListData[]> i_callback, string i_agencyNo, string i_searchWord)
	{
		mAPICall.RequestInvitationUserList(i_callback, i_agencyNo, i_searchWord);
	}

	#endregion

	#region MyLeaguePageScripte

	public void RequestConnectServerInfo(Action<ConnectServerInfo> i_callback)
	{
		mAPICall.RequestConnectServerInfo(i_callback);
	}

	public void RequestConnectServerCheck(Action<ConnectServerCheck> i_callback, string i_ip, string i_port)
	{
		mAPICall.RequestConnectServerCheck(i_callback, i_ip, i_port);
	}

	#endregion
	
	#region DroppedGameScripte

	public void RequestDroppedGameResult(Action<DroppedGameResultData> i_callback, string i_roomCode)
	{
		mAPICall.RequestDroppedGameResult(i_callback, i_roomCode);
	}
	#endregion

	#region CenterInfo
	
	public void RequestCenterRegister(Action<CenterRegisterData> i_callback, string i_agencyNO)
	{
		mAPICall.RequestCenterRegister(i_callback, i_agencyNO);
	}

	#endregion

	#region SearchCenter

	public void RequestSearchCenter(Action<AgencyhData[]> i_callback, string i_searchWord)
	{
		mAPICall.RequestSearchCenter(i_callback, i_searchWord);
	}

	#endregion

	#region PointEvent
	
	public void RequestPointEventCheck(Action<PointEventData> i_callback)
	{
		mAPICall.RequestPointEventCheck(i_callback);
	}

	#endregion

	#region MyPageLeagueHistory

	public void RequestMyPageLeagueHistory(Action<MyPageLeagueHistoryData[]> i_callback)
	{
		mAPICall.RequestMyPageLeagueHistory(i_callback);
	}

	#endregion

	#region VoucherList
	
	public void RequestMyPageVoucher(Action<MyPageVoucherData[]> i_callback)
	{
		mAPICall.RequestMyPageVoucher(i_callback);
	}

	#endregion

	#region PointList

	public void RequestMyPagePoint(Action<MyPagePointData[]> i_callback)
	{
		mAPICall.RequestMyPagePoint(i_callback);
	}

	#endregion

	#region MyInfo

	public void RequestMyPageMyInfo(Action<MyPageMyInfoData> i_callback)
	{
		mAPICall.RequestMyPageMyInfo(i_callback);
	}

	#endregion

	#endregion
	
	
	
	//=====================================================================
	#region Other Scripte
	//=====================================================================

	#region Ranking

	public void RequestPrevRanking()
	{
		// PrevRankingSet receives the response and builds or fills the ranking view.
		mAPICall.RequestPrevRanking(PrevRankingSet);
	}
	
	public void PrevRankingOkBtnClick()
	{
		// Confirms the ranking view. PrevRankingEnd then removes it when the response arrives.
		mAPICall.RequestPrevRankingOk(PrevRankingEnd);
	}

	#endregion

	#region GeneralScripte
	
	public void AppQuit()
	{
		Application.Quit();
	}
	
	public void SendMessageProxy(string objName, string methodName)
    {
        // Does nothing if no active object has that name. Otherwise SendMessage calls the named
        // method on the object's components.
        GameObject temp = GameObject.Find(objName);
        if(temp != null)
            temp.SendMessage(methodName);
    }
    
    public void SendMessageProxy(string objName, string methodName, string value)
    {
        GameObject temp = GameObject.Find(objName);
        if(temp != null)
            temp.SendMessage(methodName, value);
    }
	
	/// <summary>
	/// The loading overlay is shown and background volume lowered before the state reset and scene
	/// load in ReturnToMainResult.
	/// </summary>
	public void ReturnToMain()
	{
		StartLoading();
		mSound.BGSoundVolumDown();
		ReturnToMainResult();
	}

	public void ReturnToMainResult()
	{
		// Game mode, both modes' steps and the overall state are reset before the main scene
		// loads. The next scene then starts from the main-menu state.
		GameData.m_GameMode = GameMode.None;
        WBData.mGameStep = WBGameStep.None;
        LOBData.mGameStep = LOBGameStep.None;
        GameData.m_GameState = GameState.GameMain;
		DataClear();
		Application.LoadLevel(LevelNames.m_Main);
	}



	/// <summary>
	/// Resets the league round counter and turns on every hint type for the player.
	/// </summary>
	public void LOBDataSet()
	{
		LOBData.mCurrentRound = 0;
		LOBData.mMyHint.mUnique = true;
		LOBData.mMyHint.mPass = true;
		LOBData.mMyHint.mWordChoice = true;
		LOBData.mMyHint.mFirstLetters = true;
		LOBData.mMyHint.mConsonant = true;
		LOBData.mMyHint.mVowel = true;
	}
	
	/// <summary>
	/// Resets Word Buster selection, round, reward and clear-progress fields to their empty values.
	/// WBData.mWBPlayCount is left unchanged.
	/// </summary>
	public void WBDataClear()
	{
		WBData.APIResultNum = 0;
		WBData.mSelectChpaterNum = 0;
		WBData.mSelectProductNO = 0;
		WBData.mSelectStudyUnitCode = string.Empty;
        WBData.mCurrentRound = 0;
		WBData.mLastRound = 0;
		WBData.mGetPoint = 0;
		WBData.mGetVoucher = 0;
		WBData.mWBClearStage = 0;
		WBData.mWBStageAllClear = false;
	}
	
	public void DataClear()
	{
		WBDataClear();
	}

	#endregion
	
	#region Loading UI
		
	public void StartLoading()
	{
		// Guards against stacking overlays. A second call while one is shown does nothing.
		if(mLoadingObj == null)
		{
			GameData.isLoading = true;
			mLoadingObj = Instantiate(mLoadingPrefab) as GameObject;
			// Parents the overlay under the NGUI root by name and resets its local transform, so
			// it sits centered at unit scale regardless of prefab values.
			mLoadingObj.transform.parent = GameObject.Find(mLoadingParentStr).transform;
			mLoadingObj.transform.localPosition = Vector3.zero;
			mLoadingObj.transform.localRotation = Quaternion.identity;
			mLoadingObj.transform.localScale = new Vector3(1, 1, 1);

			mLoadingObj.SetActive(true);
		}
	}

	public void EndLoading()
	{
		// Safe to call repeatedly. Many popup setters call it to hide any pending loading overlay.
		if(mLoadingObj != null)
		{
			GameData.isLoading = false;
			mLoadingObj.SetActive(false);
			Destroy(mLoadingObj);
			mLoadingObj = null;
		}
	}
	
	#endregion

	#region NetworkPopup

	public void NetworkPopupSet()
	{
		// The popup is created once per scene and reused afterwards. Activation and button wiring
		// still run on every call.
		if(mNetworkObj == null)
		{
			mNetworkObj = Instantiate(mNetworkPopup) as GameObject;
			mNetworkObj.transform.parent = GameObject.Find("UI Root").transform;
			mNetworkObj.transform.localPosition = Vector3.zero;
			mNetworkObj.transform.localRotation = Quaternion.identity;
			mNetworkObj.transform.localScale = new Vector3(1, 1, 1);	
		}
		mNetworkObj.SetActive(true);
		// OK returns to the main scene through ReturnToMain. End quits the application.
		EventDelegate.Add(mNetworkObj.transform.FindChild("Button_ok").GetComponent<UIButton>().onClick, NetworkPopupBtnOk);
		EventDelegate.Add(mNetworkObj.transform.FindChild("Button_end").GetComponent<UIButton>().onClick, AppQuit);
		EndLoading();
	}
	
	public void NetworkPopupBtnOk()
	{
		ReturnToMain();
	}
	
	
	#endregion

	#region NetworkErrorPopup
	
	public void NetworkErrorSet()
	{
		Debug.Log("NetworkErrorSet");
		if(_NetworkErrorObj == null)
		{
			_NetworkErrorObj = Instantiate(_NetworkErrorPrefabs) as GameObject;
			_NetworkErrorObj.transform.parent = GameObject.Find("UI Root").transform;
			_NetworkErrorObj.transform.localPosition = Vector3.zero;
			_NetworkErrorObj.transform.localRotation = Quaternion.identity;
			_NetworkErrorObj.transform.localScale = new Vector3(1, 1, 1);
		}
		_NetworkErrorObj.SetActive(true);
		// These buttons send their messages to this object. NetworkErrorBtnOk, NetworkErrorBtnWifi
		// and NetworkErrorBtnEnd handle them here.
		_NetworkErrorObj.transform.FindChild("Btns/Button_end").GetComponent<UIButtonMessage>().target = this.gameObject;
		_NetworkErrorObj.transform.FindChild("Btns/Button_ok").GetComponent<UIButtonMessage>().target = this.gameObject;
		_NetworkErrorObj.transform.FindChild("Btns/Button_wifi").GetComponent<UIButtonMessage>().target = this.gameObject;
		EndLoading();
	}
	
	public void NetworkErrorBtnOk()
	{
		Debug.Log("Retry");
		StartLoading();
		// A loading overlay is shown first. The API component then repeats its pending request.
		mAPICall.APIRetryProcess();
	}
	
	public void NetworkErrorBtnWifi()
	{
		Debug.Log("Wifi");
		mAndroid.OpenWifiSettings();
	}

	public void OpenNoticeWebView(string i_number, string i_url, bool i_isShowCheck)
	{
		Debug.Log("OpenNoticeWebView : " + i_number + " : "  + i_url);
		// The flag is passed as its string form ("True" or "False") to the Android side.
		mAndroid.OpenNoticeWebView(i_number, i_url, i_isShowCheck.ToString());
	}

	public void NetworkErrorBtnEnd()
	{
		Debug.Log("AppQuit");
		AppQuit();
	}
	
	#endregion
	
	#region DataErrorPopup
	
	public void DataErrorSet(string i_MethodName)
	{
		Debug.Log ("DataErrorSet");
		if(_DataErrorObj == null)
		{
			_DataErrorObj = Instantiate(_DataErrorPrefabs) as GameObject;
			_DataErrorObj.transform.parent = GameObject.Find("UI Root").transform;
			_DataErrorObj.transform.localPosition = Vector3.zero;
			_DataErrorObj.transform.localRotation = Quaternion.identity;
			_DataErrorObj.transform.localScale = new Vector3(1, 1, 1);
		}
		// The message tells the user that valid data was not received and to restart later. It
		// also shows the given method name as a code.
		_DataErrorObj.transform.FindChild("Label_message").GetComponent<UILabel>().text = string.Format("올바른 Data를 받지 못했습니다.\n잠시 후 다시 시작해주세요.\nCode : {0}", i_MethodName);
		_DataErrorObj.SetActive(true);
		_DataErrorObj.transform.FindChild("Btns/Button_end").GetComponent<UIButtonMessage>().target = this.gameObject;
		EndLoading();
	}
	
	#endregion
	
	#region WBQuestionCountZero

	public void WBQuestionCountZero()
	{
		EndLoading();
		// A new popup instance is added on each call. The OK handler destroys the last one stored
		// here and returns to main.
		goWBQuestionCountZero = NGUITools.AddChild(GameObject.Find("UI Root"), prefabsWBQuestionCountZero);
		EventDelegate.Add(goWBQuestionCountZero.transform.FindChild("Button_ok").GetComponent<UIButton>().onClick, OnClickButtonWBQuestionCOuntZeroOK);
	}
	public void OnClickButtonWBQuestionCOuntZeroOK()
	{
		if(goWBQuestionCountZero != null)
		{
			NGUITools.Destroy(goWBQuestionCountZero);
		}
		ReturnToMain();
	}

	#endregion

	#region Clock

	private string CurrentTimestamp()
	{
		int cur = 0;
		string newstr = string.Empty;
		
		// The text shows the current time: it takes the whole seconds elapsed since a fixed base
		// moment and adds them back to that base. Convert.ToInt32 rounds the seconds, and only
		// hours, minutes and seconds are formatted, for example 19:56:07.
		System.DateTime centuryBegin = System.DateTime.Parse("1970-01-01 09:00:00");
		System.DateTime currentDate = System.DateTime.Now;
		
		cur = Convert.ToInt32((currentDate - centuryBegin).TotalSeconds);
		newstr = string.Format("{0:HH:mm:ss}", centuryBegin.AddSeconds( cur ));
		
		return newstr;
	}
	
	private void ClockSet()
	{
		if(mClockObj == null)
		{
			mClockObj = Instantiate(mClockPrefab) as GameObject;
			mClockObj.transform.parent = GameObject.Find("UI Root").transform;
			// Places the clock at a fixed position near the top-left of the UI root, not centered
			// like the other popups.
			mClockObj.transform.localPosition = new Vector3(-540f, 350f, 0);
			mClockObj.transform.localRotation = Quaternion.identity;
			mClockObj.transform.localScale = new Vector3(1, 1, 1);
			// The label reference is cached. ClockTimeViewSet and ClockTimeEndSet update only the
			// text while it exists and create the clock when it does not.
			mClockLabel = mClockObj.transform.FindChild(mClockRoute).GetComponent<UILabel>();
			mClockLabel.text = CurrentTimestamp();
			mClockObj.SetActive(true);
		}
		
	}
	
	private void ClockTimeViewSet()
	{
		if(mClockLabel != null)
		{
			mClockLabel.text = CurrentTimestamp();
		}
		else
		{
			ClockSet();
		}
	}

	private void ClockTimeEndSet()
	{
		if(mClockLabel != null)
		{
			// Replaces the time with a fixed text saying results are being tallied, shown during
			// the 20:00 closing minute.
			mClockLabel.text = "집계중...";
		}
		else
		{
			ClockSet();
		}
	}

	#endregion
	
	#region Timer Process

	private void CheckTimeProcess()
	{
		// Uses the device's local time. Both windows also require the day to be Wednesday.
		_CurrentTime = System.DateTime.Now;
	
		// Clcok Start
		if(_CurrentTime.DayOfWeek == DayOfWeek.Wednesday 
		   && _CurrentTime.Hour == _StartHours
		   && _CurrentTime.Minute >= _StartMinutes)
		{
			_isClockViewSet = true;
		}
		else
		{
			_isClockViewSet = false;
		}
		// Clcok Stop
		if(_isPrevRankingViewSet == false
		   && _CurrentTime.DayOfWeek == DayOfWeek.Wednesday 
		   && _CurrentTime.Hour == _LimitHours 
		   && _CurrentTime.Minute == _LimitMinutes)
		{
			_isClockEndSet = true;
			_isPrevRankingCall = true;

			
		}
		else
		{
			_isClockEndSet = false;
			_isPrevRankingCall = false;
		}
	}

	private void PrevRankingCallProcess()
	{
		// FixedUpdate calls this, so Time.deltaTime here is the fixed step. With the 3-second
		// start and 45-second delay, requests go out about 3 and 48 seconds into the 20:00 minute.
		// That is two of the five allowed.
		if(mPrevRankingCallTimer >= 0f)
		{
			mPrevRankingCallTimer -= Time.deltaTime;
		}
		else
		{
			mPrevRankingCallTimer = mPrevRakingCallDelay;
			mPrevRankingCallRepeateCount--;
			RequestPrevRanking();
		}
	}

	private void PrevRankingSet(GetRankginData i_data)
	{
		isFirstPrevRankingCall = true;
		// An empty list leaves the call flags set, so the next scheduled request inside the
		// closing minute tries again.
		if(i_data.list.Length == 0)
		{
			Debug.LogWarning("Data Null");
			EndLoading();
			return;
		}
		
		// Success clears the closing flags and marks the view as shown. This stops further
		// requests and the closing text.
		_isClockEndSet = false;
		_isPrevRankingCall = false;
		_isPrevRankingViewSet = true;
		
		if(mClockObj != null)
		{
			Destroy(mClockObj);
		}
		
		if(mRankingViewObj == null)
		{
			mRankingViewObj = Instantiate(mRankingViewPrefab) as GameObject;
			mRankingViewObj.transform.parent = GameObject.Find("UI Root").transform;
			mRankingViewObj.transform.localPosition = Vector3.zero;
			mRankingViewObj.transform.localRotation = Quaternion.identity;
			mRankingViewObj.transform.localScale = new Vector3(1, 1, 1);
			// Routes the OK button's message to this object. The view is built inactive and shown
			// only after its labels are filled.
			mRankingViewObj.transform.FindChild(mMainRankingRoute + "OKBtn").GetComponent<UIButtonMessage>().target = this.gameObject;
			mRankingViewObj.SetActive(false);
		}
		
		if(mRankingViewObj != null)
		{
			if(i_data.myRank != null)
			{	
				mRankingViewObj.transform.FindChild(mMainRankingRoute+ mMyRankingRankRoute).GetComponent<UILabel>().text = i_data.myRank.rank.ToString();
				mRankingViewObj.transform.FindChild(mMainRankingRoute+ mMyRankingIDRoute).GetComponent<UILabel>().text = i_data.myRank.memberNm;
				mRankingViewObj.transform.FindChild(mMainRankingRoute+ mMyRankingPointRoute).GetComponent<UILabel>().text = i_data.myRank.obtainPoint.ToString();
			}
			else
			{
				mRankingViewObj.transform.FindChild(mMainRankingRoute + mMyRankingRankRoute).GetComponent<UILabel>().text = "-";
				mRankingViewObj.transform.FindChild(mMainRankingRoute + mMyRankingIDRoute).GetComponent<UILabel>().text = "-";
				mRankingViewObj.transform.FindChild(mMainRankingRoute + mMyRankingPointRoute).GetComponent<UILabel>().text = "-";
			}

			if(i_data.list.Length != 0)
			{
				int loopNum = i_data.list.Length;

				// Fills up to mPrevRankingNum rows and destroys the unused ones. With 3 entries,
				// rows 0–2 get name and points, and rows 3 and 4 are removed.
				for(int i = 0 ; i < mPrevRankingNum; i++)
				{
					if(i < loopNum)
					{
						mRankingViewObj.transform.FindChild(mMainRankingRoute + mRankingListRoute+ i +"/ID").GetComponent<UILabel>().text = i_data.list[i].memberNm;
						mRankingViewObj.transform.FindChild(mMainRankingRoute + mRankingListRoute+ i +"/Point").GetComponent<UILabel>().text = i_data.list[i].obtainPoint.ToString();
					}
					else
					{
						Destroy(mRankingViewObj.transform.FindChild(mMainRankingRoute + mRankingListRoute + i).gameObject);
					}
				}
			}
			
			mRankingViewObj.SetActive(true);
			EndLoading();
		}
	}

	public void PrevRankingEnd(NomalResult i_data)
	{
		if(mRankingViewObj != null)
		{
			Destroy(mRankingViewObj);
		}
	}

	#endregion

	public void UserInfoSet(UserInfoResult data)
	{
		// Copies the user-info response into the shared player data and the Word Buster play
		// count.
		GameData.mPlayerData.m_ID = data.memberNo;
		GameData.mPlayerData.m_IDNumber = data.memberId;
		GameData.mPlayerData.m_Name = data.memberNm;
		GameData.mPlayerData.m_Sex = data.sex;
		GameData.mPlayerData.m_Point = data.totalPoint;
		WBData.mWBPlayCount = data.wbTicket;
		GameData.mPlayerData.m_Area = data.agencyNm;
		GameData.mPlayerData.m_AreaNo = data.agencyNo.ToString();
		GameData.mPlayerData.m_School = data.school;
		GameData.mPlayerData.m_Grade = data.schoolYear;
		GameData.mPlayerData.m_schoolYearNm = data.schoolYearNm;

        GameData.mPlayerData.m_TeacherNO = data.teacherNo;

		// The teacher's name is stored masked by NameCoded, not as received.
		GameData.mPlayerData.m_TeacherName = NameCoded(data.teacherNm);
		
		GameData.mPlayerData.m_Exp = data.accurePoint;
		GameData.mPlayerData.m_Voucher = data.obtainVoucher;
		GameData.mPlayerData.m_AvailableTicketCount = data.leagueTicketCnt;
        // The server level is shifted down by two before it is cast to the enum. For example,
        // sbLvl 3 becomes LeagueLevel value 1.
        int temp = data.sbLvl - 2;
        GameData.mPlayerData.m_LeagueLevel = (LeagueLevel)temp;
        Debug.Log(GameData.mPlayerData.m_LeagueLevel);
	}

	public void RankingDataSet(GetRankginData i_data)
	{
		if(i_data.myRank != null)
		{
			GameData.mPlayerData.m_Rank = i_data.myRank.rank;
			// strdRankCode selects the rank field: 0 total, 1 league, 2 school, 3 center. Any
			// other code updates only m_Rank.
			if(i_data.myRank.strdRankCode == 0)
            {
                GameData.mPlayerData.m_TotalRank = i_data.myRank.rank;
            }
			else if(i_data.myRank.strdRankCode == 1)
            {
				GameData.mPlayerData.m_LeagueRank = i_data.myRank.rank;
			}
            else if(i_data.myRank.strdRankCode == 2)
            {
				GameData.mPlayerData.m_SchoolRank = i_data.myRank.rank;
			}
            else if(i_data.myRank.strdRankCode == 3)
            {
				GameData.mPlayerData.m_CenterRank = i_data.myRank.rank;
			}
			GameData.mPlayerData.m_ObtainPoint = i_data.myRank.obtainPoint;
		}
		
		// The page dictionary is rebuilt from scratch, so keys 0..n-1 stay unique and follow the
		// list order.
		GameData.mRankginPageDic.Clear();
		
		if(i_data.list.Length!= 0)
		{
			int count = 0;
			UserRankingData[] temp = new UserRankingData[i_data.list.Length];
			foreach(UserRankingData data in i_data.list)
			{
				temp[count] = data;
				count++;
			}
			
			for(int i = 0 ; i< temp.Length; i++)
			{
				RankingPageData rankData = new RankingPageData();
				// The player's own row uses the locally stored name instead of the name in the
				// list.
				if(GameData.mPlayerData.m_ID == temp[i].memberNo)
				{
					rankData.mName = GameData.mPlayerData.m_Name;
				}
				else
				{
					rankData.mName = temp[i].memberNm;
				}
				rankData.mID = temp[i].memberNo;
				rankData.mIDNumber = temp[i].memberId;
				rankData.mRanking = temp[i].rank;
				rankData.mExp = temp[i].obtainPoint;
                rankData.mArea = temp[i].agencyNm;
                rankData.mSchool = temp[i].school;
                rankData.mGrade = temp[i].schoolYear;
                rankData.mSchoolYearNm = temp[i].schoolYearNm;
				
				GameData.mRankginPageDic.Add(i, rankData);
			}
		}
	}
	
	/// <summary>
	/// Returns each listed punctuation mark that appears in the question, once, in array order. For
	/// example, "Hi, you?" gives ["?", ","], because "?" comes before "," in speciallLetters.
	/// </summary>
	public List<string> getUseSpeciallLetters(string i_question)
	{
		List<string> newUse = new List<string>();
	
		foreach(string letter in speciallLetters)
		{
			if(i_question.Contains(letter))
			{
				newUse.Add(letter);
			}
		}
		
		return newUse;
	}
	
	/// <summary>
	/// Masks a name, keeping the first character and, for lengths of three or more, the last. "AB"
	/// becomes "A*", "ABCD" becomes "A**D", one character stays as is, and an empty string returns
	/// empty. Expects a non-null string.
	/// </summary>
	public string NameCoded(string i_name)
	{
		string valueStr = string.Empty;
		
		// Three Setp
		// Two Langth
		// Three More Langth
		
		for(int i = 0 ; i < i_name.Length ; i++)
		{
			if(i_name.Length == 2)
			{
				if(i == 0)
				{
					valueStr += i_name[i];
				}
				else
				{
					valueStr += "*";
				}
			}
			else
			{
				if(i == 0 || i == i_name.Length - 1)
				{
					valueStr += i_name[i];
				}
				else
				{
					valueStr += "*";
				}
			}
		}

		return valueStr;
	}

	#endregion
	
}
