/*
 * Runs the waiting-room screen: it fills player and observer slots from the shared LOBData lists,
 * sets which controls the room master and the guests can use, and runs the start countdown that
 * loads the game-loading level. Awake finds the sound, data and GamePhoton managers by object
 * name, and Start uses them at once to request user and observer lists and to signal that this
 * client is ready. Most public methods either refresh the view from LOBData or forward a button
 * press to GamePhoton. The static flags GameData.isUseBackKey and isLoading decide whether Escape
 * may open the quit popup, and the popups here turn isUseBackKey off and on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QuameNex;

public class WattingRoomManager : MonoBehaviour {

	private SoundManager mSoundManager;
	private GameManager mGameManager;
	private GamePhoton mPhotonNetwork;

	public GameObject[] mUserViewerObj;
	public GameObject mStartBtn;
	public GameObject mLeaveBtn;
	public GameObject mInvitationBtn;
	public GameObject mRandomGuestBtn;
	public GameObject mGameReadyAlertObj;
	public GameObject[] mObserverViewerObj;
	public GameObject goPopupReadyToGo;

	/// <summary>
	/// Names of child objects looked up under each player slot in ConnectedUserViewerSet; renaming
	/// a child in the scene breaks that lookup.
	/// </summary>
	private string mBlockStr = "Blocked";
	private string mEnableInvitation = "Label_enable_invitation";

	private string UserImgStr = "Player/UserImg";
	private string UserNameStr = "Player/UserName";
	private string UserPointStr = "Player/UserPoint";
	private string UserOpenBtnStr = "Player/UserOpenBtn";
	private string UserHighlightStr = "Player/Sprite_highlight";

	/// <summary>
	/// Countdown state read by Update and StartTimer: the flag starts the countdown, and
	/// mStartCount counts down whole ticks of about one second each, tracked by mOneSecond.
	/// </summary>
	private bool mStartCountTimerBool;
	private int mStartCount = 4;
	private float mOneSecond = 1.0f;

	public GameObject mClickObj;
	public GameObject[] mCountNumObj;

	public GameObject mHelpEndObj;
	public UIPlayTween mHelpTweenPlayer;
	public GameObject[] mHelpObj;

	public UIPlayTween mQuitTweenPlayer;
	public GameObject mQuitObj;
	public GameObject mQuitBlind;

	public GameObject mPublicRoomPopup;

	[SerializeField] private GameObject mGameStartErrorPopup;
	[SerializeField] private GameObject goDestoryRoomPopup;

	public GameObject[] mInvitationObj;
	public GameObject mInvitationParentObj;
	public GameObject mSearchListParentObj;

	public GameObject mInvivationLimiteAlert;
	public GameObject mInvitationQuestion;
	public GameObject mInvitationSuccess;
	public GameObject mInvitationSerchStrAlert;

	public UILabel mAgencySearchLabel;

	private string mInvivationNameStr = "Label_name";
	private string mInvivationAreaStr = "Label_region";
	private string mInvivationSchoolStr = "Label_school";
	private string mInvivationGradeStr = "Label_class";

	public GameObject[] mAgencyObj;
	public GameObject mAgencyParentObj;
	public GameObject mAgencySearchPopup;

	private string mAgencyCenterStr = "Label_center_name";
	private string mAgencyRegionStr = "Label_region";
	private string mAgencySelectStr = "Button_select";

	public UISprite mRoomTypeSprite;
	/// <summary>
	/// Indexed by the game mode cast to int in Start, so mode value 0 picks the first sprite and 1
	/// picks the second.
	/// </summary>
	private string[] mRoomTypeStr = {"waiting-room_turn-by-turn", "waiting-room_simultaneous"};

	[SerializeField]
	private BoxCollider boxColliderRoomTitle;
	
	[SerializeField]
	private UILabel uiLabelRoomTitle;
	
	void Awake()
	{
		// The lookups run in Awake so the references are set before Start and any later callback
		// uses them.
		mSoundManager = ComponentUtility.Find<SoundManager> (ObjectNames.m_SoundManager);
		mGameManager = ComponentUtility.Find<GameManager> (ObjectNames.m_DataManager);
		mPhotonNetwork = ComponentUtility.Find<GamePhoton> (ObjectNames.m_PhotonNetwork);
	}

	// Use this for initialization
	void Start () {
		GameData.isLoading = false;

		if ( null != mPhotonNetwork ) {
			mPhotonNetwork.UserListRequest("WattingRoom");
			mPhotonNetwork.ObserverListRequest();
		}

		mAgencySearchLabel.text = GameData.mPlayerData.m_Area;

		ConnectedUserViewerSet ();
		ResetObserverViewer ();
		mPhotonNetwork.ObserverListRequest ();

		// The room-type sprite reflects the mode of the room that was joined.
		mRoomTypeSprite.spriteName = mRoomTypeStr[(int)LOBData.mGameMode];

		SetRoomTitle ();

		// Only the master can click the room title to edit it; guests see the ready alert instead.
		if ( LOBData.mRoomMarster ) {
			mGameReadyAlertObj.SetActive (false);
			boxColliderRoomTitle.enabled = true;
		}
		else{
			mGameReadyAlertObj.SetActive (true);
			boxColliderRoomTitle.enabled = false;
		}

		//randomRoom OFF 일시 
		if ( !LOBData.mConnectRoom.mPrivateRoom ) {
			// In a non-private room the random-guest button starts disabled.
			RandomGuestBtnActivity(false);
		}

		//게임스타트준비
		mPhotonNetwork.UserGameReady();

		GameData.isUseBackKey = true;
	}

	/// <summary>
	/// While the countdown runs, Escape is not checked. Otherwise Escape opens the quit popup only
	/// if the back key is allowed and nothing is loading. QuitPlay then clears isUseBackKey, so
	/// holding Escape does not reopen the popup.
	/// </summary>
	void Update() {
		if (mStartCountTimerBool)
		{
			//Start카운트 진행
			StartTimer();
		}else if (Input.anyKey) 
		{
			if (GameData.isUseBackKey && !GameData.isLoading && Input.GetKey(KeyCode.Escape))
			{
				QuitPlay();
			}
		}
	}

	public void EnterUserAlert()
	{
		mSoundManager.EffectSoundPlay(SoundData.mWattingRoomEnterStr);
	}

	//CS_클라이언트접속
	public void ConnectedUserViewerSet()
	{

		// Each slot index falls into one of three bands. Example: 2 users, a room of 4 and 6 slots
		// give user slots 0–1, empty open slots 2–3, and slots 4–5 beyond capacity.
		int userCount = LOBData.mConnectedUserDic.Count;
		int maxUserCount = LOBData.mConnectRoom.mMaxUser;

		Debug.Log(userCount + " : " + maxUserCount);

		for (int i = 0; i < mUserViewerObj.Length; i++)
		{
			//접속자 보여주기
			GameObject mUserBlock = mUserViewerObj[i].transform.FindChild (mBlockStr).gameObject;
			GameObject mInvitationBoolObj = mUserViewerObj [i].transform.FindChild (mEnableInvitation).gameObject;
			// The invitation label is hidden in every slot on each refresh.
			mInvitationBoolObj.gameObject.SetActive(false);

			GameObject mUserImgObj =  mUserViewerObj[i].transform.FindChild (UserImgStr).gameObject;
			UISprite mUserImg = mUserImgObj.GetComponent<UISprite>();

			GameObject mUserNameObj = mUserViewerObj[i].transform.FindChild (UserNameStr).gameObject;
			UILabel mUserName = mUserNameObj.GetComponent<UILabel>();

			GameObject mUserPointObj = mUserViewerObj[i].transform.FindChild (UserPointStr).gameObject;
			UILabel mUserPoint = mUserPointObj.GetComponent<UILabel>();

			GameObject mUserOpenBtn = mUserViewerObj[i].transform.FindChild (UserOpenBtnStr).gameObject;
			GameObject mUserHighlightObj = mUserViewerObj[i].transform.FindChild (UserHighlightStr).gameObject;

			if (i < userCount)
			{
				mUserImgObj.SetActive(true);
				mUserNameObj.SetActive(true);

				// Entries are looked up with the slot index as key. The local player's name is
				// shown as is, and other names go through NameCoded.
				string mNameStr = LOBData.mConnectedUserDic[i].mName;
				string mNameCordedStr = string.Empty;
				if(LOBData.mConnectedUserDic[i].mID == GameData.mPlayerData.m_ID)
				{
					mNameCordedStr = LOBData.mConnectedUserDic [i].mName;
				}else{
					mNameCordedStr = GameManager.instant.NameCoded(LOBData.mConnectedUserDic [i].mName);
				}
				mUserName.text = mNameCordedStr;

				if(LOBData.mConnectedUserDic[i].mID == GameData.mPlayerData.m_ID)
				{
					mUserHighlightObj.SetActive(true);
				}else{
					mUserHighlightObj.SetActive(false);
				}

				// A sex value of 0 picks the first man image; any other value picks the first
				// woman image.
				if(LOBData.mConnectedUserDic[i].mSex == 0)
				{
					mUserImg.spriteName = LOBData.mManUserImgStr[0];
				}else{
					mUserImg.spriteName = LOBData.mWomanUserImgStr[0];
				}

				// The point label is the point unit prefix followed by the user's points.
				mUserPoint.text = GameOption.mPointUnit + LOBData.mConnectedUserDic [i].mPoint;
				mUserOpenBtn.SetActive (false);
				mUserBlock.SetActive (false);

			}else if(userCount <= i && i < maxUserCount){
				mUserOpenBtn.SetActive (false);
				mUserBlock.SetActive (false);
				mUserImgObj.SetActive(false);
				mUserNameObj.SetActive(false);
				mUserOpenBtn.SetActive(false);
				mUserHighlightObj.SetActive(false);
			}else{
				mUserImgObj.SetActive(false);
				mUserNameObj.SetActive(false);
				mUserOpenBtn.SetActive(false);
				mUserHighlightObj.SetActive(false);
				//접속자 외 나머지
				if (LOBData.mRoomMarster)
				{
				    mUserOpenBtn.SetActive (true);
				    mUserBlock.SetActive (false);
				}
				else if (LOBData.mRoomMarster == false)
				{
				    mUserOpenBtn.SetActive (false);
					mUserBlock.SetActive (true);
				}
			}
		}
	}

	/// <summary>
	/// Blanks every observer label so names from an earlier list do not remain.
	/// </summary>
	private void ResetObserverViewer(){
		for( int i = 0; i < mObserverViewerObj.Length; i++ ){
			UILabel mObserverLabel = mObserverViewerObj[i].GetComponent<UILabel>();
			mObserverLabel.text = string.Empty;
		}
	}

	//Observer 보여주기
	public void ObserverViewerSet()
	{
		ResetObserverViewer ();

		// Observers fill labels in order; any labels past the observer count stay empty.
		int userCount = LOBData.mObserverUserDic.Count;
		
		for (int i = 0; i < mObserverViewerObj.Length; i++)
		{
			UILabel mObserverLabel = mObserverViewerObj[i].GetComponent<UILabel>();
			if (i < userCount)
			{
				string mNameCordedStr = string.Empty;
				if(LOBData.mObserverUserDic[i].mID == GameData.mPlayerData.m_ID)
				{
					mNameCordedStr = LOBData.mObserverUserDic [i].mName;
				}else{
					mNameCordedStr = GameManager.instant.NameCoded(LOBData.mObserverUserDic [i].mName);
				}
				mObserverLabel.text = mNameCordedStr;
			}else{
				mObserverLabel.text = string.Empty;
			}
		}
	}

	//CS_플레이어 상태 변경
	public void RoomUserAdd()
	{
		// Only forwards to GamePhoton.MaxUserChange; the slot view changes when
		// ConnectedUserViewerSet is called again.
		mPhotonNetwork.MaxUserChange ();
	}

	//CS_플레이어 상태 변경
	public void MasterControlBtnSet()
	{
		// Called when the master role may have changed: the master gets start, invite,
		// random-guest and title editing, while a guest gets the ready alert.
		if (LOBData.mRoomMarster)
		{
			StartBtnActivity(true);
			InvitationBtnActivity(true);
			RandomGuestBtnActivity (true);
			mGameReadyAlertObj.SetActive (false);
			boxColliderRoomTitle.enabled = true;
		}
		else
		{
			StartBtnActivity(false);
			InvitationBtnActivity(false);
			RandomGuestBtnActivity(false);
			mGameReadyAlertObj.SetActive (true);
			boxColliderRoomTitle.enabled = false;
		}
	}

	/// <summary>
	/// Unlike MasterControlBtnSet, this also toggles the leave button.
	/// </summary>
	public void AllControlBtnSet(bool Value)
	{
		StartBtnActivity(Value);
		InvitationBtnActivity(Value);
		RandomGuestBtnActivity(Value);
		LeaveBtnActivity(Value);
	}

	private void StartBtnActivity(bool value)
	{
		UIButton mStartButton = mStartBtn.GetComponent<UIButton>();
		if (value)
		{
			mStartButton.isEnabled = true;
		}else if(!value){
			mStartButton.isEnabled = false;
		}
	}

	private void LeaveBtnActivity(bool value)
	{
		UIButton mLeaveButton = mLeaveBtn.GetComponent<UIButton>();
		if (value)
		{
			mLeaveButton.isEnabled = true;
		}else if(!value){
			mLeaveButton.isEnabled = false;
		}
	}

	private void InvitationBtnActivity(bool value)
	{
		UIButton mInvitationButton = mInvitationBtn.GetComponent<UIButton>();
		mInvitationButton.isEnabled = value;
	}

	/// <summary>
	/// Passing true enables the button only in a private room; in a public room it leaves the
	/// button as it is. Passing false always disables it.
	/// </summary>
	private void RandomGuestBtnActivity(bool value)
	{
		UIButton mRandomGuestButton = mRandomGuestBtn.GetComponent<UIButton>();
		if(value){
			if(LOBData.mConnectRoom.mPrivateRoom){
				mRandomGuestButton.isEnabled = true;
			}
		}else if(!value){
			mRandomGuestButton.isEnabled = false;
		}
	}

	//마스터의 게임스타트 버튼
	public void StartBtnClick()
	{
		// Clicks from a player who is not the master are ignored.
		if (LOBData.mRoomMarster)
		{
			mPhotonNetwork.GameStartReady();
		}
	}

	/// <summary>
	/// Sets the flag that Update reads each frame to run StartTimer.
	/// </summary>
	public void StartCountStart()
	{
		mStartCountTimerBool = true;
		mClickObj.SetActive(true);
	}

	private void StartTimer()
	{
		// mOneSecond is lowered by frame time until it reaches zero, then on the next frame it
		// resets and one tick is counted. With the starting value of 4, the fourth tick, after
		// roughly four seconds, moves to the loading page and stops the countdown.
		if (mOneSecond > 0.0f) {
			mOneSecond -= Time.deltaTime;
		} else if (mOneSecond <= 0.0f) {
			mOneSecond = 1.0f;
			mStartCount--;
			if( mStartCount == 0 ){
				GameLodingPageMove();
				mStartCountTimerBool = false;
			}
		}
	}
	
	public void GoLobby()
	{
		Debug.Log ("GoLobby");
		// Loading starts, room data is cleared and the step is set to Lobby before the lobby level
		// loads.
		mGameManager.StartLoading ();
		DataClear();
		LOBData.mGameStep = LOBGameStep.Lobby;
		Application.LoadLevel(LevelNames.m_LOB_Lobby);
	}

	public void RandomGuestBtnOff()
	{
		PublicRoomPopSet();
		mGameManager.EndLoading ();
		RandomGuestBtnActivity (false);
	}

	public void GameStartFail()
	{
		// The master gets every control back plus an error popup, with Escape blocked until
		// OnClickPopupOK; a guest only gets the leave button back.
		if (LOBData.mRoomMarster) {
			AllControlBtnSet(true);
			GameData.isUseBackKey = false;
			mGameStartErrorPopup.SetActive(true);
		}else{
			LeaveBtnActivity(true);
		}
	}

	public void OnClickPopupOK() {
		GameData.isUseBackKey = true;
	}

	//로딩페이지 이동
	public void GameLodingPageMove()
	{
		// Buttons are disabled so nothing can be pressed while the loading level loads.
		AllControlBtnSet (false);
		Application.LoadLevel (LevelNames.m_LOB_GameLoding);
	}

	private void PublicRoomPopSet()
	{
		mPublicRoomPopup.SetActive (true);
	}

	public void DestoryRoomPopup() {
		NGUITools.SetActive(goDestoryRoomPopup, true);
	}

	public void HelpPlay()
	{
		// Only the master can open help; Escape stays blocked until HelpReversePlay.
		if (LOBData.mRoomMarster) {
			GameData.isUseBackKey = false;
			mHelpEndObj.SetActive (true);
			StartCoroutine(HelpContentOrderPlayer(true));
		}
	}

	/// <summary>
	/// A single tween player is retargeted at each help object in turn, 0.2 s apart, so five
	/// objects start over 0.8 s. Reverse play walks the array in the same order.
	/// </summary>
	IEnumerator HelpContentOrderPlayer(bool forward) {
		int i = 0;
		
		while (i < mHelpObj.Length) {
			mHelpTweenPlayer.tweenTarget = mHelpObj[i];
			mHelpTweenPlayer.Play(forward);
			yield return new WaitForSeconds(0.2f);
			i++;
		}
	}
	
	public void HelpReversePlay()
	{
		mHelpEndObj.SetActive (false);
		StartCoroutine(HelpContentOrderPlayer(false));
		GameData.isUseBackKey = true;
	}
	
	public void QuitPlay()
	{
		// The real OK button is shown and FakeOkBtn is hidden each time the popup opens, and the
		// blind blocks input behind it.
		GameData.isUseBackKey = false;
		mQuitObj.transform.FindChild("OkBtn").gameObject.SetActive(true);
		mQuitObj.transform.FindChild("FakeOkBtn").gameObject.SetActive(false);
		mQuitBlind.SetActive(true);
		mQuitTweenPlayer.tweenTarget = mQuitObj;
		mQuitTweenPlayer.Play(true);
	}
	
	public void QuitReversePlay()
	{
		// Undoes QuitPlay: it hides the blind, plays the tween backward and allows Escape again.
		mQuitBlind.SetActive(false);
		mQuitTweenPlayer.tweenTarget = mQuitObj;
		mQuitTweenPlayer.Play(false);
		GameData.isUseBackKey = true;
	}
	
	public void QuitProcess()
	{
		// Leaving goes through GamePhoton.GoLobby after the loading screen starts.
		mGameManager.StartLoading();
		mPhotonNetwork.GoLobby();
	}

	public void RandomGuestBtnClick()
	{
		mGameManager.StartLoading();
		mPhotonNetwork.RandomGuestOn();
	}

	private void DataClear()
	{
		// Resets the shared room state so the next room starts with an empty user list and a fresh
		// RoomData.
		LOBData.mConnectedUserDic.Clear();
		LOBData.mConnectRoom = new RoomData();
	}
	
	void OnEndCountdown()
	{
		Debug.Log ("OnEndCountdown");
	}

	public void OnEndReadyToGoCountdown()
	{
		Debug.Log ("OnEndReadyToGoCountdown");
	}

	public void SetRoomTitle()
	{
		string roomCode = LOBData.mConnectRoom.mRoomCode;
		string lastCode = string.Empty;
		
		// Only the last four characters of a code longer than 3 are kept, so code "AB12345" with
		// title "Fun" shows "[2345]Fun". A code of 3 or fewer characters is shown whole.
		if(roomCode.Length > 3) {
			lastCode = roomCode.Substring(roomCode.Length - 4);
		} else {
			lastCode = roomCode;
		}

		uiLabelRoomTitle.text = "[" + lastCode + "]" + LOBData.mConnectRoom.mRoomTitle;
	}

	public void OnButtonclickRoomTitleSubmit() {
		
		// An empty label is not sent; otherwise loading starts and the label's current text goes
		// to ChangeRoomTitle.
		if(uiLabelRoomTitle.text.Length == 0) {
			return;
		}
		
		mGameManager.StartLoading();
		mPhotonNetwork.ChangeRoomTitle(uiLabelRoomTitle.text);
	}

}
