/*
 * Runs the play screen of a networked spelling match. It fills the player panels from LOBData,
 * takes each word through an announcement, a countdown, the word audio and an answer timer, reacts
 * to submitted, timed-out, passed and refused answers, and ends with a result list before asking
 * for the final result. Unity's Start and Update are empty here, so every Timer method and
 * QuestionAudioPlayProcess advances only when something else calls it once per frame; each
 * subtracts Time.deltaTime from its own countdown. The public Bool flags, mRoundStep and
 * mQuestionStep are public, and the methods here move them between values. Server-bound steps go
 * out through mPhotonNetwork.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LOBGameProcess : MonoBehaviour
{
	public SoundManager mSoundManager;
	public GameManager mGameManager;
	public GamePhoton mPhotonNetwork;
	
	/// <summary>
	/// Panels for the other connected players, filled in entry order by ConnectedUserViewerSet. The
	/// local player's entry, or entry 0 for an observer, is kept out because it goes to the main
	/// panel.
	/// </summary>
	public GameObject[] mUserViewerObj;
	public UISprite mUserImgSprite;
	public UILabel mUserNameLabel;
	public UILabel mUserPointLabel;
	/// <summary>
	/// Sprite list indexed by the local player's rank as stored in the connected-user entry.
	/// </summary>
	public KJComponentSpriteList mUserRank;
	public UIPlayTween mUserController;
	public UISprite mTeacherImgSprite;
	public UILabel mContentLabel;
	[SerializeField] private UILabel uiLabelSpecialLetters;
	[SerializeField] public GameObject mDieUserScreen;
	[SerializeField] private GameObject goObserverScreen;
	
	/// <summary>
	/// Length in seconds of the countdown before a word. QuestionAudioPlayProcess sets it to 5 for
	/// the first word and 3 for later ones, and the value is also written into the announcement
	/// text.
	/// </summary>
	private int mQuestionAudioPlayGapTime = 3;
	public GameObject mHintParentObj;
	
	public bool mGameStartBool = false;
	private const float mGameStartGapTime = 1.5f;
	private bool _isFirstStart = false;
	
	/// <summary>
	/// Per-word state. FirstStart or Start announce the word, Count runs the countdown, Play plays
	/// the word audio and opens the keyboard, and End runs the answer timer.
	/// </summary>
	public QuestionStep mQuestionStep = QuestionStep.FirstStart;
	/// <summary>
	/// Countdown messages still to show for the current word; QuestionCount shows the value and
	/// then decrements it once per second.
	/// </summary>
	private int mQuestionCountRepeat;
	/// <summary>
	/// Sub-second part of the word countdown. QuestionCount sets it to 1 after each tick and it is
	/// not decremented outside Count, so a later word's first tick comes one second after entering
	/// Count.
	/// </summary>
	private float mQuestionCountTimer = 0;
	
	private float mGameStartTimer;
	private float mRoundResultTimer;
	private const float mRoundResultTime = 3;
	
	public bool mAddRoundWattingBool = false;
	private float mAddRoundWattingTimer;
	private const float mAddRoundWattingTime = 2;
	
	public bool mGameResultViewStartBool = false;
	private float mGameResultViewStarTimer;
	private const float mGameResultViewTime = 1;
	
	public bool mGameResultListViewStartBool = false;
	private float mGameResultListViewStartTimer;
	private const float mGameResultListViewTime = 3;
	
	/// <summary>
	/// Outcome of the last answer, sent by NextStepTimer to mPhotonNetwork.NextStep.
	/// </summary>
	private bool mCorrectAnswerBool = false;
	
	public UILabel mTotalRoundLabel;
	
	/// <summary>
	/// Set by GameResultListView; while it is true, MoveResultSceneTimer counts mTimer down from 30
	/// seconds before requesting the result.
	/// </summary>
	public bool mMoveResultSceneBool = false;
	private float mTimer = 0;
	private const float mMoveResultSceneTime = 30;
	
	public GameObject mResultViewObj;
	public GameObject[] mResultObj;
	public GameObject mResultParent;
	public UIScrollBar mResultScrollBar;
	public UILabel mTimerLabel;
	public UISprite mTimerBGSprite;
	
	/// <summary>
	/// Whole seconds left to answer, shown in mTimerLabel; AnswerLimitTimerReset loads it from
	/// GameOption.mLOB_AnswerInputTimer.
	/// </summary>
	private int mAnswerLimitRepeat = 0;
	/// <summary>
	/// Part of the current answer second still to run; each time it reaches zero, one second is
	/// taken from mAnswerLimitRepeat.
	/// </summary>
	private float mAnswerLimitTimer = 1;
	
	public UserImgState mUserImgState = UserImgState.None;
	/// <summary>
	/// Child object names under each mUserViewerObj slot, looked up with FindChild, so renaming a
	/// child in the scene breaks the lookup.
	/// </summary>
	private string mUserImgStr = "UserImg";
	private string mUserRankStr = "Label_rank";
	private string mUserBGStr = "Sprite_highlight";
	private string mUserNameStr = "UserName";
	private string mUserPointStr = "UserPoint";
	/// <summary>
	/// Rank labels indexed by mMyRank: 0 to 7 give place names, and 8 gives a red X in NGUI color
	/// markup.
	/// </summary>
	private string[] mUserRankNumStr = {"1st", "2nd", "3rd", "4th", "5th", "6th", "7th", "8th", "[FF0000]X[-]"};


	public GameObject mGetPointEffect;
	public GameObject mCorrectEffect;
	public GameObject mIncoreectEffect;
	public UIPlayTween mAnswerEffectPlayer;
	public UIPlayTween mGetEffectPlayer;
	public GameObject mSpeechEffect;
	public UILabel mSpeechEffectLabel;
	
	public GameObject mHelpEndObj;
	public UIPlayTween mHelpTweenPlayer;
	public GameObject[] mHelpObj;
	
	public UIPlayTween mQuitTweenPlayer;
	public GameObject mQuitObj;
	public GameObject mQuitBlind;
	public UILabel mQuitLabel;
	
	public UIPlayTween mPopupPlayer;
	[SerializeField] private UIPlayTween mReanswerPopupPlayer;
	
	public GameObject mReanswerPopup;
	public UILabel mReanswerLabel;
	
	[SerializeField] private GameObject mLowerReanswerPointPopup;
	[SerializeField] private UILabel mLowerReanswerPointLabel;
	public GameObject mLowerPointPopup;
	public UILabel mLowerPointLabel;


	[SerializeField]
	private GameObject goDestoryRoomPopup;

	public KeyboardManager keyboardManager;
	
	public RoundStep mRoundStep = RoundStep.None;
	/// <summary>
	/// Child names inside a result row prefab, read by GameResultListView.
	/// </summary>
	private string mR_RoundStr = "Label_round";
	private string mR_CorrectAnswerStr = "Label_word";
	private string mR_UserAnswerStr = "Label_answer";
	private string mR_ResultStr = "Label_result";
	private string mR_WrongStr = "Label_wrong";
	/// <summary>
	/// Result rows created by GameResultListView, keyed by row index.
	/// </summary>
	private Dictionary<int, GameObject> mResultObjDic = new Dictionary<int, GameObject>();
	
	/// <summary>
	/// Message templates. The words mUser, mTime, mInputStr and mAnswer inside them are
	/// placeholders swapped with string.Replace before display, and [RRGGBB]...[-] is NGUI color
	/// markup.
	/// </summary>
	private string mIntroductionStr = "Welcome to the League of BEFL.\nPrize per Round ";
	private string mFirstWordStartStr0 = "Get ready for the first word.\nCurrent player is mUser.\nThe first word in mTime seconds";
	private string mFirstWordStartStr1 = "Get ready for the first word.\nThe first word in mTime seconds.";
	private string mNextWordStartStr0 = "Get ready for the next word.\nCurrent player is mUser\nThe next word in mTime seconds.";
	private string mNextWordStartStr1 = "Get ready for the next word.\nThe next word in mTime seconds.";
	private string mMyIncorrectStr = "You spelled it mInputStr,\nthe correct spelling is [FF0000]mAnswer[-].\nOpportunity lost";
	private string mOtherIncorrectStr = "mUser spelled it mInputStr,\nthe correct spelling is [FF0000]mAnswer[-].\nOpportunity lost";
	private string mPassUseStr = "PASS. The correct spelling is mAnswer";
	private string mTimeOverStr = "Time is up, the correct spelling is [FF0000]mAnswer[-].\nOpportunity lost";
	private string mAddGameStr = "The scores are tied.\nAn extra round will be played to determine the winner.\nThis round will be a speed game.";
	private string mGameEndStr = "The game is up.";
	private string mChampionStr = "You are the Champion!";
	private string mAllRoundClearStr = "All Rounds Cleared!";
	private string mLoserStr = "You failed to win the championship.";
	
	/// <summary>
	/// Flash colors for the timer background. AnswerLimitTimer picks one by tenths of the current
	/// second, so the background alternates white and red every 0.2 seconds.
	/// </summary>
	private Color[] mTimerBGColor = {Color.white, Color.white, Color.red, Color.red};
	
	private int mMinute = 60;

	/// <summary>
	/// Speech bubble texts indexed by SpeechEffectPlay's argument: 0 for the definition request and
	/// 1 for the repeat request.
	/// </summary>
	private string[] mSpeechEffectStr = {"Can I have the definition please?", "Can you repeat the word?"};

	/// <summary>
	/// Quit dialog text in NGUI color markup.
	/// </summary>
	private string mQuitStr0 = "[000000]종료하고 로비 화면으로 이동하시겠습니까?[-]";
	private string mQuitStr1 = "\n[888888](마지막 라운드가 종료되야 보상을 받게 됩니다.)[-]";

	/// <summary>
	/// Popup templates filled with string.Format, where {0} takes the point cost.
	/// </summary>
	private string mReanswerStr = "재기회를 사용하겠습니까?\n(소모 포인트: {0})";
	private string mLowerPointStr = "포인트가 부족합니다.\n(소모 포인트: {0})";
	
	private void Start()
	{
	}
	
	private void Update()
	{
	}
	
	/// <summary>
	/// Resets the view for a new game. It loads the answer timer label from the option, blinds the
	/// keyboard, hides the dead-user screen, matches the observer overlay to LOBData.mObserver,
	/// clears the special letters and empties the saved round results.
	/// </summary>
	public void initData()
	{
		Debug.Log("initData");
		mResultViewObj.SetActive(false);
		mAnswerLimitRepeat = (int)GameOption.mLOB_AnswerInputTimer;
		mTimerLabel.text = ChangeOfTimeForm(mAnswerLimitRepeat);
		mUserImgState = UserImgState.Nomal;

		keyboardManager.KeyboardBlindControl(true);

		mDieUserScreen.SetActive(false);
		
		SetObserverScreen();

		uiLabelSpecialLetters.text = string.Empty;

		DataReset();
	}
	
	/// <summary>
	/// Loads every countdown with its full length. FirstStartSet calls it before raising
	/// mGameStartBool, and after that each timer method reloads its own value when it fires.
	/// </summary>
	private void TimerTimeSet()
	{
		mGameStartTimer = mGameStartGapTime;
		mQuestionCountRepeat = mQuestionAudioPlayGapTime;
		mRoundResultTimer = mRoundResultTime;
		mAddRoundWattingTimer = mAddRoundWattingTime;
		mGameResultViewStarTimer = mGameResultViewTime;
		mGameResultListViewStartTimer = mGameResultListViewTime;
	}
	
	private void DataReset()
	{
		LOBData.mRoundResultDic.Clear();
	}

	/// <summary>
	/// Shows the observer overlay only when LOBData.mObserver is true.
	/// </summary>
	private void SetObserverScreen()
	{
		if (LOBData.mObserver == true)
		{
			NGUITools.SetActive(goObserverScreen, true);
		}
		else 
		{
			NGUITools.SetActive(goObserverScreen, false);
		}
	}
	
	/// <summary>
	/// Entry point for a new match. LOBDataSet runs first, then the panels, round label and hint
	/// buttons are filled from LOBData. The local avatar, name and points are set only for a
	/// player, because an observer's main panel is filled from entry 0 by ConnectedUserViewerSet.
	/// Raising mGameStartBool near the end lets GameStartTimer start its 1.5 second wait.
	/// </summary>
	public void FirstStartSet()
	{
		mGameManager.LOBDataSet();
		initData();
		ConnectedUserViewerSet();
		RoundViewerSet();
		HintUseCheck();
		mRoundStep = RoundStep.Ready;
		TeacherImgSet(0);
		if(!LOBData.mObserver)
		{
			UserImgSet((int)mUserImgState);
			UserNameSet();
			UserPointSet(0);
		}
		TimerTimeSet();
		mGameStartBool = true;
		ContentAddProcess(mIntroductionStr + GameOption.mLOB_OneWordPassPoint + GameOption.mPointUnit);
		mSoundManager.EffectSoundPlay(SoundData.mGameEnterStr);
	}
	
	/// <summary>
	/// Picks the avatar sprite for the given state by sex, where 0 uses the man list and any other
	/// value the woman list. A player's sprite comes from the local profile and an observer's from
	/// connected entry 0; an observer with no entry 0 keeps the current sprite.
	/// </summary>
	private void UserImgSet(int state)
	{
		if(!LOBData.mObserver)
		{
			if(GameData.mPlayerData.m_Sex == 0)
			{
				mUserImgSprite.spriteName = GameData.ManUserImgStr[state];	
			}
			else
			{
				mUserImgSprite.spriteName = GameData.WomanUserImgStr[state];
			}
		}
		else
		{
			if(LOBData.mConnectedUserDic.ContainsKey(0))
			{
				if(LOBData.mConnectedUserDic[0].mSex == 0)
				{
					mUserImgSprite.spriteName = GameData.ManUserImgStr[state];
				}
				else
				{
					mUserImgSprite.spriteName = GameData.WomanUserImgStr[state];
				}
			}
		}
	}

	private void UserNameSet()
	{
		mUserNameLabel.text = GameData.mPlayerData.m_Name;
	}

	private void UserPointSet(float point)
	{
		mUserPointLabel.text = point.ToString();
	}

	private void UserRankSet(int num)
	{
		mUserRank.SetSpriteAt(num);
	}

	/// <summary>
	/// Plays tween group num on the avatar controller; the code uses 0 after a correct answer, 1
	/// after a wrong one and 2 on each late clock tick.
	/// </summary>
	private void UserActionStart(int num)
	{
		mUserController.tweenGroup = num;
		mUserController.Play(true);
	}

	private void TeacherImgSet(int state)
	{
		mTeacherImgSprite.spriteName = GameData.mTeacherImgStr[state];	
	}

	/// <summary>
	/// Fills the main panel from connected entry 0, which is how an observer sees the first listed
	/// player.
	/// </summary>
	private void ObserverUserSet(int state)
	{
		UserImgSet(state);
		mUserNameLabel.text = LOBData.mConnectedUserDic[0].mName;
		mUserPointLabel.text = LOBData.mConnectedUserDic[0].mPoint.ToString();
		UserRankSet(LOBData.mConnectedUserDic[0].mMyRank);
	}
	
	/// <summary>
	/// Lays out up to eight connected entries. For a player, the entry whose mID matches the local
	/// ID goes to the main panel (points, rank, and a keyboard blind if dead), and the others fill
	/// mUserViewerObj in order. For an observer, entry 0 fills the main panel and entry i fills
	/// slot i-1. Unused slots are hidden and dimmed. Example: three entries with the local player
	/// at index 1 put entry 0 in slot 0 and entry 2 in slot 1, and hide slots 2 to 6.
	/// </summary>
	public void ConnectedUserViewerSet()
	{
		bool mMyUserFoundBool = false;
		if(!LOBData.mObserver)
		{
			for(int im = 0; im < 8 ; im++)
			{
				if(im < LOBData.mConnectedUserDic.Count)
				{
					if(LOBData.mConnectedUserDic[im].mID == GameData.mPlayerData.m_ID)
					{
						Debug.Log("MyRank : " +  LOBData.mConnectedUserDic[im].mMyRank)	;
						mMyUserFoundBool = true;
						LOBData.mGetPointFloat = LOBData.mConnectedUserDic[im].mPoint;
						UserPointSet(LOBData.mGetPointFloat);
						UserRankSet(LOBData.mConnectedUserDic[im].mMyRank);
						
						KeyboardBlindProcess(LOBData.mConnectedUserDic[im].mAlive);
					}
					else
					{
						// Before the local entry has been seen, entry im maps to slot im; after
						// it, to im-1, so no slot is left empty.
						int userViewerNum;
						if(!mMyUserFoundBool)
						{
							userViewerNum = im;
						}
						else
						{
							userViewerNum = im-1;
						}
						mUserViewerObj[userViewerNum].transform.FindChild(mUserImgStr).gameObject.SetActive(true);
						mUserViewerObj[userViewerNum].transform.FindChild(mUserNameStr).gameObject.SetActive(true);
						mUserViewerObj[userViewerNum].transform.FindChild(mUserPointStr).gameObject.SetActive(true);
						mUserViewerObj[userViewerNum].transform.FindChild(mUserRankStr).gameObject.SetActive(true);
						
						UISprite userImgSprite = mUserViewerObj[userViewerNum].transform.FindChild(mUserImgStr).gameObject.GetComponent<UISprite>();
						UISprite userBGSprite = mUserViewerObj[userViewerNum].transform.FindChild(mUserBGStr).GetComponent<UISprite>();
						
						if(LOBData.mConnectedUserDic[im].mSex == 0)
						{
							userImgSprite.spriteName = LOBData.mManUserImgStr[(int)LOBData.mConnectedUserDic[im].mState];
						}
						else
						{
							userImgSprite.spriteName = LOBData.mWomanUserImgStr[(int)LOBData.mConnectedUserDic[im].mState];
						}
						
						// Dead players are drawn dark grey, living ones at full color.
						if(!LOBData.mConnectedUserDic[im].mAlive)
						{
							userImgSprite.color = new Color(0.3f, 0.3f, 0.3f);
						}
						else
						{
							userImgSprite.color = new Color(1, 1, 1);
						}
						
						// Only the player whose turn it is gets a bright background.
						if(LOBData.mConnectedUserDic[im].mMyTurn)
						{
							userBGSprite.color = new Color(1, 1, 1);
						}
						else 
						{
							userBGSprite.color = new Color(0.6f, 0.6f, 0.6f);
						}

						// Names other than the local player's are passed through
						// GameManager.instant.NameCoded before display.
						string namestr = string.Empty;
						if (LOBData.mConnectedUserDic[im].mID == GameData.mPlayerData.m_ID)
						{
							namestr = LOBData.mConnectedUserDic[im].mName;
						}
						else 
						{
							namestr = GameManager.instant.NameCoded(LOBData.mConnectedUserDic[im].mName);
						}
						
						mUserViewerObj[userViewerNum].transform.FindChild(mUserNameStr).gameObject.GetComponent<UILabel>().text = namestr;
						mUserViewerObj[userViewerNum].transform.FindChild(mUserPointStr).gameObject.GetComponent<UILabel>().text = LOBData.mConnectedUserDic[im].mPoint + GameOption.mPointUnit;
						mUserViewerObj[userViewerNum].transform.FindChild(mUserRankStr).gameObject.GetComponent<UILabel>().text = mUserRankNumStr[LOBData.mConnectedUserDic[im].mMyRank];
					}
				}
				else
				{
					// Indexes past the entry count hide slot im-1, the slot that entry would have
					// used after the local entry shifted it.
					mUserViewerObj[im-1].transform.FindChild(mUserImgStr).gameObject.SetActive(false);
					mUserViewerObj[im-1].transform.FindChild(mUserNameStr).gameObject.SetActive(false);
					mUserViewerObj[im-1].transform.FindChild(mUserPointStr).gameObject.SetActive(false);
					mUserViewerObj[im-1].transform.FindChild(mUserRankStr).gameObject.SetActive(false);
					mUserViewerObj[im-1].transform.FindChild(mUserBGStr).GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f);
				}
			}
		}
		else if (LOBData.mObserver)
		{
			for(int im = 0; im < 8 ; im++)
			{
				if(im < LOBData.mConnectedUserDic.Count)
				{
					if(im == 0)
					{
						ObserverUserSet((int)LOBData.mConnectedUserDic[im].mState);
					}
					else if (im > 0)
					{
						int userViewerNum = im-1;
						mUserViewerObj[userViewerNum].transform.FindChild(mUserImgStr).gameObject.SetActive(true);
						mUserViewerObj[userViewerNum].transform.FindChild(mUserNameStr).gameObject.SetActive(true);
						mUserViewerObj[userViewerNum].transform.FindChild(mUserPointStr).gameObject.SetActive(true);
						mUserViewerObj[userViewerNum].transform.FindChild(mUserRankStr).gameObject.SetActive(true);
						
						UISprite userImgSprite = mUserViewerObj[userViewerNum].transform.FindChild(mUserImgStr).gameObject.GetComponent<UISprite>();
						UISprite userBGSprite = mUserViewerObj[userViewerNum].transform.FindChild(mUserBGStr).GetComponent<UISprite>();
						
						if(LOBData.mConnectedUserDic[im].mSex == 0)
						{
							// The sprite is reassigned only when it differs from the current one.
							if (userImgSprite.spriteName != LOBData.mManUserImgStr[(int)LOBData.mConnectedUserDic[im].mState])
							{
								userImgSprite.spriteName = LOBData.mManUserImgStr[(int)LOBData.mConnectedUserDic[im].mState];
							}
						}
						else
						{
							if (userImgSprite.spriteName != LOBData.mWomanUserImgStr[(int)LOBData.mConnectedUserDic[im].mState])
							{
								userImgSprite.spriteName = LOBData.mWomanUserImgStr[(int)LOBData.mConnectedUserDic[im].mState];
							}
						}
						
						if(!LOBData.mConnectedUserDic[im].mAlive)
						{
							userImgSprite.color = new Color(0.3f, 0.3f, 0.3f);
						}
						else
						{
							userImgSprite.color = new Color(1, 1, 1);
						}
						
						if(LOBData.mConnectedUserDic[im].mMyTurn)
						{
							userBGSprite.color = new Color(1, 1, 1);
						}
						else 
						{
							userBGSprite.color = new Color(0.6f, 0.6f, 0.6f);
						}

						string namestr = string.Empty;
						if (LOBData.mConnectedUserDic[im].mID == GameData.mPlayerData.m_ID)
						{
							namestr = LOBData.mConnectedUserDic[im].mName;
						}
						else 
						{
							namestr = GameManager.instant.NameCoded(LOBData.mConnectedUserDic[im].mName);
						}
						
						mUserViewerObj[userViewerNum].transform.FindChild(mUserNameStr).gameObject.GetComponent<UILabel>().text = namestr;
						mUserViewerObj[userViewerNum].transform.FindChild(mUserPointStr).gameObject.GetComponent<UILabel>().text = LOBData.mConnectedUserDic[im].mPoint + GameOption.mPointUnit;
						mUserViewerObj[userViewerNum].transform.FindChild(mUserRankStr).gameObject.GetComponent<UILabel>().text = mUserRankNumStr[LOBData.mConnectedUserDic[im].mMyRank];
					}
				}
				else
				{
					int userViewerNum = im-1;
					mUserViewerObj[userViewerNum].transform.FindChild(mUserImgStr).gameObject.SetActive(false);
					mUserViewerObj[userViewerNum].transform.FindChild(mUserNameStr).gameObject.SetActive(false);
					mUserViewerObj[userViewerNum].transform.FindChild(mUserPointStr).gameObject.SetActive(false);
					mUserViewerObj[userViewerNum].transform.FindChild(mUserRankStr).gameObject.SetActive(false);
					mUserViewerObj[userViewerNum].transform.FindChild(mUserBGStr).GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f);
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the 0-based LOBData.mCurrentRound as 1-based; for example, current 2 of max 10 reads
	/// "Round 3/10".
	/// </summary>
	public void RoundViewerSet()
	{
		int totalRound = LOBData.mMaxRound;
		int currentRound = LOBData.mCurrentRound;
		mTotalRoundLabel.text = "Round " + (currentRound+1) + "/" + totalRound;
	}
	
	/// <summary>
	/// Starts the first word. It resets the panels to normal and sets mQuestionStep to FirstStart,
	/// so QuestionAudioPlayProcess announces it as the first word.
	/// </summary>
	public void FirstRoundProcess()
	{
		RoundViewerSet();
		mUserImgState = UserImgState.Nomal;
		UserImgSet((int)mUserImgState);
		TeacherImgSet(0);
		mRoundStep = RoundStep.Play;
		mQuestionStep = QuestionStep.FirstStart;
		AnswerLimitTimerReset();
	}
	
	/// <summary>
	/// Same as FirstRoundProcess, but it leaves mQuestionStep as the caller set it; NextRoundStart
	/// sets Start before calling it.
	/// </summary>
	public void CurrentRoundProcess()
	{
		RoundViewerSet();
		mUserImgState = UserImgState.Nomal;
		UserImgSet((int)mUserImgState);
		TeacherImgSet(0);
		mRoundStep = RoundStep.Play;
		AnswerLimitTimerReset();
	}
	
	/// <summary>
	/// Waits mGameStartGapTime (1.5 s) after FirstStartSet, then starts the first round, drops
	/// mGameStartBool and sets _isFirstStart so the countdown uses the first-word text.
	/// </summary>
	public void GameStartTimer()
	{
		if(mGameStartTimer > 0)
		{
			mGameStartTimer = mGameStartTimer - Time.deltaTime;
		}
		else if(mGameStartTimer <= 0)
		{
			mGameStartTimer = mGameStartGapTime;
			FirstRoundProcess();
			mGameStartBool = false;
			_isFirstStart = true;
		}
	}
	
	/// <summary>
	/// Echoes another player's typing by playing the sound for the last character and showing the
	/// whole string. str needs at least one character, since Substring(Length-1, 1) reads it.
	/// </summary>
	public void InputProcess(string str)
	{
		if(!LOBData.mMyTurn)
		{
			int mStrNum = str.Length-1;
			string mStr = str.Substring(mStrNum, 1);
			mSoundManager.AlphabetSoundPlay(mStr);
			ContentAddProcess(str);
		}
	}
	
	/// <summary>
	/// Opens the re-answer popup; isPointLow then decides whether OK accepts or shows the
	/// not-enough-points popup instead.
	/// </summary>
	public void ReanswerChanceAsk()
	{
		StartReanswerPopup();
		isPointLow = false;
	}
	
	public void ReanswerChanceAskButPointLow()
	{
		StartReanswerPopup();
		isPointLow = true;
	}

	/// <summary>
	/// Only ever blinds the keyboard; a living player is left as is.
	/// </summary>
	public void KeyboardBlindProcess(bool isAlive)
	{
		if(!isAlive)
		{
			keyboardManager.KeyboardBlindControl(true);
			mDieUserScreen.SetActive(true);
		}
	}
	
	/// <summary>
	/// Handles the verdict, passed as a string parsed by bool.Parse, so it must read True or False
	/// in any case or parsing throws. Both outcomes blind the keyboard, set Result so NextStepTimer
	/// can move on, and store the outcome in mCorrectAnswerBool. The avatar and teacher react when
	/// it is the local turn or, for an observer, when entry 0 is on turn.
	/// </summary>
	public void SubmitResultProcess(string result)
	{
		uiLabelSpecialLetters.text = string.Empty;
		keyboardManager.KeyboardBlindControl(true);
		Debug.Log("SubmitResultProcess");
		mRoundStep = RoundStep.Result;
		mTimerBGSprite.color = Color.white;
		bool mResultBool = bool.Parse(result);
		if(mResultBool)
		{
			CorrectEffectPlay();
			mCorrectAnswerBool = true;
			mSoundManager.EffectSoundPlay(SoundData.mCorrectSoundStr);
			ContentAddProcess("[00FF00]" + LOBData.mCurrentSubmitStr + "[-]");
			if(LOBData.mMyTurn || (LOBData.mConnectedUserDic[0].mMyTurn && LOBData.mObserver))
			{
				mUserImgState = UserImgState.Success;
				UserImgSet((int)mUserImgState);
				TeacherImgSet(1);
				UserActionStart(0);
				GetPointEffectPlay();
			}
		}
		else if(!mResultBool)
		{
			string mStr = string.Empty;
			if(LOBData.mMyTurn)
			{
				// Placeholders are replaced one by one: first the submitted text, then the correct
				// word from the question table for mCurrentQuestionNum.
				mStr = mMyIncorrectStr;
				mStr = mStr.Replace("mInputStr", LOBData.mCurrentSubmitStr);
				mStr = mStr.Replace("mAnswer", GameData.m_QuestionDic[LOBData.mCurrentQuestionNum].mQuestion);
			}
			else
			{
				mStr = mOtherIncorrectStr;
				mStr = mStr.Replace("mUser", LOBData.mCurrentPlayerName);
				mStr = mStr.Replace("mInputStr", LOBData.mCurrentSubmitStr);
				mStr = mStr.Replace("mAnswer", GameData.m_QuestionDic[LOBData.mCurrentQuestionNum].mQuestion);
			}
			mSoundManager.EffectSoundPlay(SoundData.mIncorrectSoundStr);
			ContentAddProcess(mStr);
			
			if(LOBData.mMyTurn || (LOBData.mConnectedUserDic[0].mMyTurn && LOBData.mObserver))
			{
				mUserImgState = UserImgState.Fail;
				UserImgSet((int)mUserImgState);
				TeacherImgSet(0);
				UserActionStart(1);
			}
			IncorrectEffectPlay();
			mCorrectAnswerBool = false;
		}
	}
	
	/// <summary>
	/// Shows the correct word after time ran out. The turn player goes to Result, so NextStepTimer
	/// reports false; everyone else goes to Watting.
	/// </summary>
	public void TimeOverProcess()
	{
		uiLabelSpecialLetters.text = string.Empty;
		string mStr = string.Empty;
		mStr = mTimeOverStr;
		mStr = mStr.Replace("mAnswer", GameData.m_QuestionDic[LOBData.mCurrentQuestionNum].mQuestion);
		ContentAddProcess(mStr);
		IncorrectEffectPlay();

		mTimerBGSprite.color = Color.white;
		if(LOBData.mMyTurn)
		{
			mRoundStep = RoundStep.Result;
		}
		else
		{
			mRoundStep = RoundStep.Watting;
		}
		mCorrectAnswerBool = false;
	}
	
	/// <summary>
	/// Tie-breaker. It announces the extra round, takes the pass hint away, sets the round to the
	/// last one (so the label reads max/max) and raises mAddRoundWattingBool for
	/// AddGameWattingTimer.
	/// </summary>
	public void AddGameProcess()
	{
		ContentAddProcess(mAddGameStr);
		LOBData.mMyHint.mPass = false;
		HintUseCheck();
		mAddRoundWattingBool = true;
		LOBData.mCurrentRound = LOBData.mMaxRound-1;
	}
	
	/// <summary>
	/// After mAddRoundWattingTime (2 s), clears the flag and puts the round back to Ready through
	/// NextRoundReady.
	/// </summary>
	public void AddGameWattingTimer()
	{
		if(mAddRoundWattingTimer > 0)
		{
			mAddRoundWattingTimer = mAddRoundWattingTimer - Time.deltaTime;
		}
		else if(mAddRoundWattingTimer <= 0)
		{
			mAddRoundWattingTimer = mAddRoundWattingTime;
			mRoundStep = RoundStep.Watting;
			mAddRoundWattingBool = false;
			
			NextRoundReady();
		}
	}
	
	/// <summary>
	/// Announces the end and sets Finish, which also makes QuitPlay do nothing. It raises
	/// mGameResultListViewStartBool directly, so GameResultListViewTimer can open the list 3
	/// seconds later.
	/// </summary>
	public void GameResultViewProcess()
	{
		mSoundManager.EffectSoundPlay(SoundData.mGameUpStr);
		ContentAddProcess(mGameEndStr);
		mRoundStep = RoundStep.Finish;

		mGameResultListViewStartBool = true;
	}

	/// <summary>
	/// After one second, clears mGameResultViewStartBool, raises the list flag and shows the
	/// champion or loser text.
	/// </summary>
	public void GameResultViewTimer()
	{
		if(mGameResultViewStarTimer > 0)
		{
			mGameResultViewStarTimer = mGameResultViewStarTimer - Time.deltaTime;
		}
		else if(mGameResultViewStarTimer <= 0)
		{
			mGameResultViewStarTimer = mGameResultViewTime;
			mGameResultViewStartBool = false;
			mGameResultListViewStartBool = true;

			ContentAddProcess(GameResultStr());
			
		}
	}


	/// <summary>
	/// Returns the champion text when mAliveUser is true, with an extra all-rounds line when mRound
	/// is at most mLastRound; otherwise it returns the loser text.
	/// </summary>
	private string GameResultStr()
	{
		string mStr = string.Empty;
		if(LOBData.mGameResultData.mAliveUser)
		{
			mStr = mChampionStr;
			if(LOBData.mGameResultData.mRound <= LOBData.mGameResultData.mLastRound)
			{
				mStr = mStr + "\n" + mAllRoundClearStr;
			}
		}
		else
		{
			mStr = mLoserStr;
		}
		return mStr;
	}
	
	/// <summary>
	/// After 3 seconds, clears its flag and builds the result list once.
	/// </summary>
	public void GameResultListViewTimer()
	{
		if(mGameResultListViewStartTimer > 0)
		{
			mGameResultListViewStartTimer = mGameResultListViewStartTimer - Time.deltaTime;
		}
		else if(mGameResultListViewStartTimer <= 0)
		{
			mGameResultListViewStartTimer = mGameResultListViewTime;
			mGameResultListViewStartBool = false;
			GameResultListView();
		}
	}
	
	/// <summary>
	/// Runs only for the turn player; other clients return at once. Three seconds after a result it
	/// sets Watting and reports mCorrectAnswerBool through NextStep.
	/// </summary>
	public void NextStepTimer()
	{
		if (!LOBData.mMyTurn) return;

		if(mRoundResultTimer > 0)
		{
			mRoundResultTimer = mRoundResultTimer - Time.deltaTime;
		}
		else if(mRoundResultTimer <= 0)
		{
			mRoundResultTimer = mRoundResultTime;
			mRoundStep = RoundStep.Watting;
			if(mCorrectAnswerBool)
			{
				mPhotonNetwork.NextStep(true);
			}
			else if(!mCorrectAnswerBool)
			{
				mPhotonNetwork.NextStep(false);
			}
		}
	}
	
	public void NextRoundReady()
	{
		mRoundStep = RoundStep.Ready;
	}
	
	/// <summary>
	/// Starts a following word with mQuestionStep at Start, which uses the next-word texts and a 3
	/// second countdown.
	/// </summary>
	public void NextRoundStart()
	{
		mRoundStep = RoundStep.Play;
		mQuestionStep = QuestionStep.Start;
		CurrentRoundProcess();
	}


	/// <summary>
	/// Shows the prize label with LOBData.mGetPoint and plays it forward. The onFinished handler
	/// plays it back once and unregisters itself, so each call gives one show and one hide.
	/// </summary>
	public void GetPointEffectPlay()
	{
		mGetEffectPlayer.tweenTarget = mGetPointEffect;
		mGetEffectPlayer.Play(true);

		mGetPointEffect.GetComponent<UILabel>().text = string.Format("[0096ff]{0}P[-]\n[ffB038]PRIZE[-]", LOBData.mGetPoint);

		EventDelegate.Add(mGetEffectPlayer.onFinished, GetPointEffectReversPlay);
	}
	
	public void GetPointEffectReversPlay()
	{
		mGetEffectPlayer.tweenTarget = mGetPointEffect;
		mGetEffectPlayer.Play(false);
		EventDelegate.Remove(mGetEffectPlayer.onFinished, GetPointEffectReversPlay);
	}
	
	/// <summary>
	/// Same one-shot forward-then-reverse pattern on mAnswerEffectPlayer. That player is shared
	/// with the incorrect effect, which is why tweenTarget is set on every call.
	/// </summary>
	public void CorrectEffectPlay()
	{
		mAnswerEffectPlayer.tweenTarget = mCorrectEffect;
		mAnswerEffectPlayer.Play(true);
		EventDelegate.Add(mAnswerEffectPlayer.onFinished, CorrectEffectReversPlay);
	}
	
	public void CorrectEffectReversPlay()
	{
		mAnswerEffectPlayer.tweenTarget = mCorrectEffect;
		mAnswerEffectPlayer.Play(false);
		EventDelegate.Remove(mAnswerEffectPlayer.onFinished, CorrectEffectReversPlay);
	}
	
	public void IncorrectEffectPlay()
	{
		mAnswerEffectPlayer.tweenTarget = mIncoreectEffect;
		mAnswerEffectPlayer.Play(true);
		EventDelegate.Add(mAnswerEffectPlayer.onFinished, IncorrectEffectReversPlay);
	}
	
	public void IncorrectEffectReversPlay()
	{
		mAnswerEffectPlayer.tweenTarget = mIncoreectEffect;
		mAnswerEffectPlayer.Play(false);
		EventDelegate.Remove(mAnswerEffectPlayer.onFinished, IncorrectEffectReversPlay);
	}
	
	/// <summary>
	/// True while the speech bubble is shown; it blocks a second bubble until
	/// SpeechEffectReversPlay clears it.
	/// </summary>
	private bool speechEffectStart = false;
	
	/// <summary>
	/// Uses mGetEffectPlayer, the same tween player as the point effect.
	/// </summary>
	public void SpeechEffectPlay(int num)
	{
		if(!speechEffectStart)
		{
			mSpeechEffectLabel.text = mSpeechEffectStr[num];
			
			mGetEffectPlayer.tweenTarget = mSpeechEffect;
			mGetEffectPlayer.Play(true);
			EventDelegate.Add(mGetEffectPlayer.onFinished, SpeechEffectReversPlay);
			speechEffectStart = true;
		}
	}
	
	public void SpeechEffectReversPlay()
	{
		mGetEffectPlayer.tweenTarget = mSpeechEffect;
		mGetEffectPlayer.Play(false);
		speechEffectStart = false;
		
		EventDelegate.Remove(mGetEffectPlayer.onFinished, SpeechEffectReversPlay);
	}

	public void DestoryRoomPopup()
	{
		NGUITools.SetActive(goDestoryRoomPopup, true);
	}
	
	/// <summary>
	/// Opens the point-shortage popup with the given cost; the back key stays disabled until
	/// EndLowerPointPopup.
	/// </summary>
	public void StartLowerPointPopup(float num)
	{
		GameData.isUseBackKey = false;
		string s = string.Format(mLowerPointStr, num.ToString());
		mLowerPointLabel.text = s;
		
		mPopupPlayer.tweenTarget = mLowerPointPopup;
		mPopupPlayer.Play(true);
	}
	
	public void EndLowerPointPopup()
	{
		mPopupPlayer.tweenTarget = mLowerPointPopup;
		mPopupPlayer.Play(false);

		GameData.isUseBackKey = true;
	}
	
	/// <summary>
	/// Shows the re-answer question with GameOption.mLOB_ReAnswerPoint as the cost and puts the
	/// round back into Play.
	/// </summary>
	private void StartReanswerPopup()
	{
		GameData.isUseBackKey = false;

		mRoundStep = RoundStep.Play;
		string str = string.Format(mReanswerStr, GameOption.mLOB_ReAnswerPoint);
		mReanswerLabel.text = str;
		mPopupPlayer.tweenTarget = mReanswerPopup;
		mPopupPlayer.Play(true);
	}
	
	public void StartLowerReanswerPointPopup()
	{
		GameData.isUseBackKey = false;

		string s = string.Format(mLowerPointStr, GameOption.mLOB_ReAnswerPoint.ToString());
		mLowerReanswerPointLabel.text = s;
		
		mPopupPlayer.tweenTarget = mLowerReanswerPointPopup;
		mPopupPlayer.Play(true);
	}
	
	/// <summary>
	/// Closing the shortage popup counts as declining the re-answer.
	/// </summary>
	public void EndLowerReanswerPointPopup()
	{
		mPopupPlayer.tweenTarget = mLowerReanswerPointPopup;
		mPopupPlayer.Play(false);

		GameData.isUseBackKey = true;

		ReanswerNoBtnClick();
	}


	/// <summary>
	/// Set to false by ReanswerChanceAsk and to true by ReanswerChanceAskButPointLow; read by
	/// ReanswerOkProcess.
	/// </summary>
	private bool isPointLow = false;

	/// <summary>
	/// With enough points, it accepts the re-answer through mPhotonNetwork, clears the message,
	/// shows the word's special letters and closes the popup. Otherwise it only opens the shortage
	/// popup, whose close sends a refusal.
	/// </summary>
	public void ReanswerOkProcess()
	{
		if(!isPointLow)
		{
			mPhotonNetwork.ReanswerChanceAskReuslt(true);

			ContentAddProcess(string.Empty);

			SetUseSpecialLetters();
			
			mReanswerPopupPlayer.tweenTarget = mReanswerPopup;
			mReanswerPopupPlayer.Play(false);

			GameData.isUseBackKey = true;
		}
		else
		{
			//포인트 부족 알림
			StartLowerReanswerPointPopup();
		}
	}
	
	/// <summary>
	/// Sends the refusal; the popup itself is closed by ReanswerNoProcess.
	/// </summary>
	public void ReanswerNoBtnClick()
	{
		mPhotonNetwork.ReanswerChanceAskReuslt(false);

		GameData.isUseBackKey = true;
	}
	
	/// <summary>
	/// Applies a refused re-answer. It shows the wrong-answer text, sets the fail avatar for the
	/// turn player, blinds the keyboard, closes the popup and sets Result so NextStepTimer reports
	/// false.
	/// </summary>
	public void ReanswerNoProcess()
	{
		ReanswerNoStrSet();
		if(LOBData.mMyTurn)
		{
			mUserImgState = UserImgState.Fail;
			UserImgSet((int)mUserImgState);
			TeacherImgSet(0);
		}
		mCorrectAnswerBool = false;
		keyboardManager.KeyboardBlindControl(true);
		mReanswerPopupPlayer.tweenTarget = mReanswerPopup;
		mReanswerPopupPlayer.Play(false);
		mRoundStep = RoundStep.Result;
	}
	
	public void ReanswerNoStrSet()
	{
		uiLabelSpecialLetters.text = string.Empty;

		string mStr = string.Empty;
		if(LOBData.mMyTurn)
		{
			mStr = mMyIncorrectStr;
			mStr = mStr.Replace("mInputStr", LOBData.mCurrentSubmitStr);
			mStr = mStr.Replace("mAnswer", GameData.m_QuestionDic[LOBData.mCurrentQuestionNum].mQuestion);
		}
		else
		{
			mStr = mOtherIncorrectStr;
			mStr = mStr.Replace("mUser", LOBData.mCurrentPlayerName);
			mStr = mStr.Replace("mInputStr", LOBData.mCurrentSubmitStr);
			mStr = mStr.Replace("mAnswer", GameData.m_QuestionDic[LOBData.mCurrentQuestionNum].mQuestion);
		}
		ContentAddProcess(mStr);
	}
	
	/// <summary>
	/// Replays the word audio for the turn player or an observer only.
	/// </summary>
	public void RepeatWord()
	{
		Debug.Log("RepeatWord");
		if(LOBData.mMyTurn || LOBData.mObserver)
		{
			int mNum = LOBData.mCurrentQuestionNum;
			mSoundManager.QuestionSoundPlay(mNum);
		}
	}
	
	/// <summary>
	/// Shows the current word's meaning for the turn player or an observer; a question number
	/// missing from the table is ignored.
	/// </summary>
	public void DefinitionView()
	{
		Debug.Log("DefinitionView");
		if(LOBData.mMyTurn || LOBData.mObserver)
		{
			int mKey = LOBData.mCurrentQuestionNum;
			if(GameData.m_QuestionDic.ContainsKey(mKey))
			{
				ContentAddProcess(GameData.m_QuestionDic[mKey].mMeaning);
			}
		}
	}
	
	/// <summary>
	/// Per-frame step of the word state machine. FirstStart and Start blind the keyboard, play the
	/// turn sound for the turn player, show the announcement and go to Count. Count runs
	/// QuestionCount until it moves to Play. Play opens the keyboard for the turn player, plays the
	/// word once and goes to End. End runs the answer timer.
	/// </summary>
	public void QuestionAudioPlayProcess()
	{
		switch(mQuestionStep)
		{
			case QuestionStep.FirstStart:
				keyboardManager.KeyboardBlindControl(true);
				if(LOBData.mMyTurn)
				{
					mSoundManager.EffectSoundPlay(SoundData.mMyTurnStr);
				}

				if(LOBData.mConnectRoom.mGameMode == LOBGameMode.TurnByTurn)
				{
					// The announcement uses the gap value current at this point; only afterwards
					// is it set to 5 for the countdown itself.
					string mStr = mFirstWordStartStr0;
					mStr = mStr.Replace("mUser", LOBData.mCurrentPlayerName);
					mStr = mStr.Replace("mTime", mQuestionAudioPlayGapTime.ToString());
					ContentAddProcess(mStr);
				}
				else if(LOBData.mConnectRoom.mGameMode == LOBGameMode.Simultaneous)
				{
					string mStr = mFirstWordStartStr1;
					mStr = mStr.Replace("mTime", mQuestionAudioPlayGapTime.ToString());
					ContentAddProcess(mStr);
				}

				mQuestionAudioPlayGapTime = 5;
				mQuestionCountRepeat = mQuestionAudioPlayGapTime;

				mQuestionStep = QuestionStep.Count;
				break;
			case QuestionStep.Start:
				keyboardManager.KeyboardBlindControl(true);
				mQuestionAudioPlayGapTime = 3;

				if(LOBData.mMyTurn)
				{
					mSoundManager.EffectSoundPlay(SoundData.mMyTurnStr);
				}

				if(LOBData.mConnectRoom.mGameMode == LOBGameMode.TurnByTurn)
				{
					string mStr = mNextWordStartStr0;
					mStr = mStr.Replace("mUser", LOBData.mCurrentPlayerName);
					mStr = mStr.Replace("mTime", mQuestionAudioPlayGapTime.ToString());
					ContentAddProcess(mStr);
				}
				else if(LOBData.mConnectRoom.mGameMode == LOBGameMode.Simultaneous)
				{
					// In simultaneous mode, a player not on turn sees the word itself instead of
					// the countdown text.
					if(!LOBData.mMyTurn && !LOBData.mObserver)
					{
						ContentAddProcess(GameData.m_QuestionDic[LOBData.mCurrentQuestionNum].mQuestion);
					}
					else
					{
						string mStr = mNextWordStartStr1;
						mStr = mStr.Replace("mTime", mQuestionAudioPlayGapTime.ToString());
						ContentAddProcess(mStr);
					}
				}
				mQuestionCountRepeat = mQuestionAudioPlayGapTime;
				mQuestionStep = QuestionStep.Count;
				NextWordSoundPlay();
				break;
			case QuestionStep.Count:
				QuestionCount();
				break;
			case QuestionStep.Play:
				if(LOBData.mMyTurn)
				{
					keyboardManager.KeyboardBlindControl(false);
				}
				mSoundManager.QuestionSoundPlay(LOBData.mCurrentQuestionNum);
				mQuestionStep = QuestionStep.End;
				break;
			case QuestionStep.End:
				AnswerLimitTimer();
				break;
		}
	}
	
	private void NextWordSoundPlay()
	{
		mSoundManager.EffectSoundPlay(SoundData.mNextWordStr);
	}
	
	/// <summary>
	/// Ticks once per second. Each tick while mQuestionCountRepeat is above zero shows the
	/// countdown text with that number and decrements it. The tick that finds it at zero clears the
	/// text, shows the special letters, ends the first-start phase and moves to Play. Example with
	/// a gap of 3 and the timer already at zero: "3" at once, "2" and "1" a second apart, then Play
	/// one second later.
	/// </summary>
	private void QuestionCount()
	{
		if(mQuestionCountTimer > 0)
		{
			mQuestionCountTimer = mQuestionCountTimer - Time.deltaTime;
		}
		else if(mQuestionCountTimer <= 0)
		{
			if(mQuestionCountRepeat > 0)
			{
				if(_isFirstStart)
				{
					if(LOBData.mConnectRoom.mGameMode == LOBGameMode.TurnByTurn)
					{
						string mStr = mFirstWordStartStr0;
						mStr = mStr.Replace("mUser", LOBData.mCurrentPlayerName);
						mStr = mStr.Replace("mTime", mQuestionCountRepeat.ToString());
						ContentAddProcess(mStr);
					}
					else if(LOBData.mConnectRoom.mGameMode == LOBGameMode.Simultaneous)
					{
						// In simultaneous mode, only the turn player or an observer gets the
						// countdown text.
						if(LOBData.mMyTurn || LOBData.mObserver)
						{
							string mStr = mFirstWordStartStr1;
							mStr = mStr.Replace("mTime", mQuestionCountRepeat.ToString());
							ContentAddProcess(mStr);
						}
					}
				}
				else
				{
					if(LOBData.mConnectRoom.mGameMode == LOBGameMode.TurnByTurn)
					{
						string mStr = mNextWordStartStr0;
						mStr = mStr.Replace("mUser", LOBData.mCurrentPlayerName);
						mStr = mStr.Replace("mTime", mQuestionCountRepeat.ToString());
						ContentAddProcess(mStr);
					}
					else if(LOBData.mConnectRoom.mGameMode == LOBGameMode.Simultaneous)
					{
						if(LOBData.mMyTurn || LOBData.mObserver)
						{
							string mStr = mNextWordStartStr1;
							mStr = mStr.Replace("mTime", mQuestionCountRepeat.ToString());
							ContentAddProcess(mStr);
						}
					}

				}
				mQuestionCountRepeat--;
			}
			else
			{
				// In turn mode everyone's message is cleared; in simultaneous mode only the turn
				// player's and observers' are, so other players keep the word shown at Start.
				if(LOBData.mConnectRoom.mGameMode == LOBGameMode.TurnByTurn)
				{
					ContentAddProcess(string.Empty);

					SetUseSpecialLetters();
				}
				else if(LOBData.mConnectRoom.mGameMode == LOBGameMode.Simultaneous)
				{
					if(LOBData.mMyTurn || LOBData.mObserver)
					{
						ContentAddProcess(string.Empty);

						SetUseSpecialLetters();
					}
				}
				_isFirstStart = false;
				mQuestionStep = QuestionStep.Play;
				// Reloaded so the next word starts from the full count.
				mQuestionCountRepeat = mQuestionAudioPlayGapTime;
			}
			mQuestionCountTimer = 1;
		}
	}
	
	public void ContentAddProcess(string strValue)
	{
		mContentLabel.text = strValue;	
	}
	
	/// <summary>
	/// Counts the answer time in whole seconds. Each time the fraction runs out, one second is
	/// taken off and the label updates. With 10 or fewer seconds left, the clock sound and tween
	/// group 2 play each second and the background flashes. Example with the option at 15: the
	/// label steps from 15 to 0 over 15 seconds, and one second later the time-over branch runs,
	/// about 16 seconds in all.
	/// </summary>
	private void AnswerLimitTimer()
	{
		if(mAnswerLimitRepeat >= 0)
		{
			if(mAnswerLimitTimer > 0)
			{
				mAnswerLimitTimer = mAnswerLimitTimer - Time.deltaTime;
				if(mAnswerLimitRepeat < 11)
				{
					// (int)(fraction*10)%4 gives index 0 or 1 for white and 2 or 3 for red. For
					// example, 0.75 gives 7%4=3 (red), and 0.45 gives 4%4=0 (white).
					mTimerBGSprite.color = mTimerBGColor[(int)(mAnswerLimitTimer*10)%4];
				}
			}
			else if(mAnswerLimitRepeat == 0)
			{
				// At zero, only the turn player reports the timeout. The counters stay at zero
				// until AnswerLimitTimerReset.
				mRoundStep = RoundStep.Watting;
				mSoundManager.EffectSoundPlay(SoundData.mTimeOverStr);
				if(LOBData.mMyTurn)
				{
					mPhotonNetwork.TimeOver();
				}
			}
			else
			{
				if(mAnswerLimitRepeat < 11)
				{
					mSoundManager.EffectSoundPlay(SoundData.mClockStr);
					UserActionStart(2);
				}
				mAnswerLimitTimer = 1;
				mAnswerLimitRepeat--;
				mTimerLabel.text = ChangeOfTimeForm(mAnswerLimitRepeat);
			}
		}
	}
	
	/// <summary>
	/// Returns the plain number of seconds.
	/// </summary>
	public string ChangeOfTimeForm(int time)
	{
		return time.ToString();
	}
	
	private void AnswerLimitTimerReset()
	{
		mAnswerLimitRepeat = (int)GameOption.mLOB_AnswerInputTimer;
		mAnswerLimitTimer = 1;
		mTimerLabel.text = ChangeOfTimeForm(mAnswerLimitRepeat);
	}

	/// <summary>
	/// Appends one round result under the next free key, the current count, so keys run 0, 1, 2 in
	/// saving order; GameResultListView reads them by that key.
	/// </summary>
	private void RoundResultDataSave(string answerword, int result)
	{
		RoundResultData mResult = new RoundResultData();
		mResult.mRound = LOBData.mCurrentRound;
		mResult.mCorrectWord = GameData.m_QuestionDic[LOBData.mCurrentRound].mQuestion;
		mResult.mAnswerWord = answerword;
		mResult.mAnswerResult = (AnswerResult)result;
		
		int mNumber = LOBData.mRoundResultDic.Count;
		LOBData.mRoundResultDic.Add(mNumber, mResult);
		
		Debug.Log(LOBData.mRoundResultDic[mNumber].mRound + " : " + LOBData.mRoundResultDic[mNumber].mCorrectWord + " : " + LOBData.mRoundResultDic[mNumber].mAnswerWord + " : " + LOBData.mRoundResultDic[mNumber].mAnswerResult);
	}
	
	/// <summary>
	/// Counts down the 30 seconds set by GameResultListView, then clears its flag and requests the
	/// game result.
	/// </summary>
	public void MoveResultSceneTimer()
	{
		if(mTimer > 0)
		{
			mTimer = mTimer - Time.deltaTime;
		}
		else if(mTimer <= 0)
		{
			mMoveResultSceneBool = false;
			GameResultRequest();
		}
	}
	
	/// <summary>
	/// Builds one row per round, using mMaxRound or the number of saved results if that is larger,
	/// and alternates rows between the two prefabs. Saved rows show the 1-based round, correct
	/// word, answer and result; rows with no saved result show only the wrong label. The grid is
	/// repositioned and the scroll bar set to 0 once all rows exist.
	/// </summary>
	public void GameResultListView()
	{
		GameData.isUseBackKey = false;
		Debug.Log("GameResultListView");
		mMoveResultSceneBool = true;
		mTimer = mMoveResultSceneTime;
		int mCount = 0;
		if(LOBData.mMaxRound >= LOBData.mRoundResultDic.Count)
		{
			mCount = LOBData.mMaxRound;
		}
		else
		{
			mCount = LOBData.mRoundResultDic.Count;
		}

		mResultViewObj.SetActive(true);
		mResultObjDic.Clear();
		GameObject rObj;
		
		for(int i = 0; i < mCount; i++)
		{
			rObj = Instantiate(mResultObj[i%2])as GameObject;
			rObj.name = i.ToString();
			rObj.transform.parent = mResultParent.transform;
			rObj.transform.localScale = new Vector3(1, 1, 1);
			
			if(LOBData.mRoundResultDic.ContainsKey(i))
			{
				rObj.transform.FindChild(mR_RoundStr).GetComponent<UILabel>().text = (LOBData.mRoundResultDic[i].mRound + 1).ToString();
				rObj.transform.FindChild(mR_CorrectAnswerStr).GetComponent<UILabel>().text = LOBData.mRoundResultDic[i].mCorrectWord;
				rObj.transform.FindChild(mR_UserAnswerStr).GetComponent<UILabel>().text = LOBData.mRoundResultDic[i].mAnswerWord;
				rObj.transform.FindChild(mR_ResultStr).GetComponent<UILabel>().text = LOBData.mRoundResultDic[i].mAnswerResult.ToString();
				rObj.transform.FindChild(mR_WrongStr).gameObject.SetActive(false);
			}
			else
			{
				rObj.transform.FindChild(mR_RoundStr).gameObject.SetActive(false);
				rObj.transform.FindChild(mR_CorrectAnswerStr).gameObject.SetActive(false);
				rObj.transform.FindChild(mR_UserAnswerStr).gameObject.SetActive(false);
				rObj.transform.FindChild(mR_ResultStr).gameObject.SetActive(false);
				rObj.transform.FindChild(mR_WrongStr).gameObject.SetActive(true);
			}
			
			mResultObjDic.Add(i, rObj);
		}

		mResultParent.GetComponent<UIGrid>().Reposition();

		mResultScrollBar.value = 0.0f;
	}
	
	/// <summary>
	/// Button names under mHintParentObj; HintUseCheck matches them by these exact strings.
	/// </summary>
	private string[] mHintStr = {"Button_pass", "Button_unique", "Button_first_letters", "Consonant", "Vowel"};
	
	/// <summary>
	/// Pass hint. It blinds the keyboard, shows the answer, spends the pass hint, plays the point
	/// effect and sets Result so the turn ends.
	/// </summary>
	private void PassHintUse()
	{
		mSoundManager.EffectSoundPlay(SoundData.mPassUseStr);
		keyboardManager.KeyboardBlindControl(true);
		PassHintUseStrPlay();
		LOBData.mMyHint.mPass = false;
		HintUseCheck();
		GetPointEffectPlay();
		mRoundStep = RoundStep.Result;
	}
	
	public void PassHintUseStrPlay()
	{
		string mStr = string.Empty;
		mStr = mPassUseStr;
		mStr = mStr.Replace("mAnswer", "[FF0000]" + GameData.m_QuestionDic[LOBData.mCurrentQuestionNum].mQuestion + "[-]");
		ContentAddProcess(mStr);
		uiLabelSpecialLetters.text = string.Empty;
	}
	
	/// <summary>
	/// Each hint use spends its flag, refreshes the buttons, plays the point effect and shows the
	/// given result text.
	/// </summary>
	private void UniqueHintUse(string result)
	{
		LOBData.mMyHint.mUnique = false;
		HintUseCheck();
		GetPointEffectPlay();
		ContentAddProcess(result);
	}
	
	private void FirstLettersHintUse(string result)
	{
		LOBData.mMyHint.mFirstLetters = false;
		HintUseCheck();
		GetPointEffectPlay();
		ContentAddProcess(result);
	}
	
	private void ConsonantHintUse(string result)
	{
		LOBData.mMyHint.mConsonant = false;
		HintUseCheck();
		GetPointEffectPlay();
		ContentAddProcess(result);
	}
	
	private void VowelHintUse(string result)
	{
		LOBData.mMyHint.mVowel = false;
		HintUseCheck();
		GetPointEffectPlay();
		ContentAddProcess(result);
	}
	
	/// <summary>
	/// Enables each hint button only when its LOBData.mMyHint flag is true; with no hint data,
	/// every button is disabled.
	/// </summary>
	private void HintUseCheck()
	{
		if(LOBData.mMyHint != null)
		{
			for(int i = 0; i < mHintStr.Length; i++)
			{
				string objStr = mHintStr[i];
				UIButton bt = mHintParentObj.transform.FindChild(objStr).GetComponent<UIButton>();
				switch(objStr)
				{
					case "Button_pass":
						if(LOBData.mMyHint.mPass)
						{
							bt.isEnabled = true;
						}
						else
						{
							bt.isEnabled = false;
						}
						break;
					case "Button_unique":
						if(LOBData.mMyHint.mUnique)
						{
							bt.isEnabled = true;
						}
						else
						{
							bt.isEnabled = false;
						}
						break;
					case "Button_first_letters":
						if(LOBData.mMyHint.mFirstLetters)
						{
							bt.isEnabled = true;
						}
						else
						{
							bt.isEnabled = false;
						}
						break;
					case "Consonant":
						if(LOBData.mMyHint.mConsonant)
						{
							bt.isEnabled = true;
						}
						else
						{
							bt.isEnabled = false;
						}
						break;
					case "Vowel":
						if(LOBData.mMyHint.mVowel)
						{
							bt.isEnabled = true;
						}
						else
						{
							bt.isEnabled = false;
						}
						break;
				}
			}
		}
		else
		{
			for(int i = 0; i < mHintStr.Length; i++)
			{
				string objStr = mHintStr[i];
				UIButton bt = mHintParentObj.transform.FindChild(objStr).GetComponent<UIButton>();
				bt.isEnabled = false;
			}
		}
	}
	
	public void HelpPlay()
	{
		GameData.isUseBackKey = false;
		mHelpEndObj.SetActive(true);

		StartCoroutine(HelpContentOrderPlayer(true));
	}

	/// <summary>
	/// Plays each help panel's tween in order, 0.2 s apart, forward to open or backward to close.
	/// </summary>
	private IEnumerator HelpContentOrderPlayer(bool forward)
	{
		for (int i = 0; i < mHelpObj.Length; i++)
		{
			mHelpTweenPlayer.tweenTarget = mHelpObj[i];
			mHelpTweenPlayer.Play(forward);
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// The back key is re-enabled at once, while the reverse coroutine is still running.
	/// </summary>
	public void HelpReversePlay()
	{
		mHelpEndObj.SetActive(false);
		
		StartCoroutine(HelpContentOrderPlayer(false));


		GameData.isUseBackKey = true;
	}
	
	/// <summary>
	/// Ignored once the game is Finished. Otherwise it shows the quit dialog with the real OK
	/// button visible and the fake one hidden.
	/// </summary>
	public void QuitPlay()
	{
		if(mRoundStep == RoundStep.Finish)
		{
			return;
		}
		
		GameData.isUseBackKey = false;
		string mStr = string.Empty;
		if(LOBData.mObserver)
		{
			mStr = mQuitStr0;
		}
		else
		{
			mStr = mQuitStr0;
		}

		mQuitObj.transform.FindChild("OkBtn").gameObject.SetActive(true);
		mQuitObj.transform.FindChild("FakeOkBtn").gameObject.SetActive(false);

		mQuitLabel.text = mStr;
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
		mPhotonNetwork.GoLobby();
	}
	
	/// <summary>
	/// Shows loading and asks mPhotonNetwork for the game result.
	/// </summary>
	public void GameResultRequest()
	{
		mGameManager.StartLoading();
		mPhotonNetwork.GameReuslt();
	}
	
	public void GoGameResult()
	{
		Application.LoadLevel(LevelNames.m_LOB_GameResult);
	}
	
	/// <summary>
	/// An observer returns to the lobby with LOBData.mGameStep set to Lobby; a player goes to the
	/// private result scene.
	/// </summary>
	public void GoLobby()
	{
		if(LOBData.mObserver)
		{
			LOBData.mGameStep = LOBGameStep.Lobby;
			Application.LoadLevel(LevelNames.m_LOB_Lobby);		
		}
		else
		{
			Application.LoadLevel(LevelNames.m_LOB_GamePrivateResult);
		}
	}

	/// <summary>
	/// Lists the current word's special letters after a fixed heading, or clears the label when the
	/// word has none.
	/// </summary>
	private void SetUseSpecialLetters()
	{
		if (GameData.m_QuestionDic[LOBData.mCurrentQuestionNum].listUseSpeciallLetters.Count > 0)
		{
			string mStr = "입력할 특수 문자 : ";
			for(int i = 0; i < GameData.m_QuestionDic[LOBData.mCurrentQuestionNum].listUseSpeciallLetters.Count; i++)
			{
				mStr = mStr + " " + GameData.m_QuestionDic[LOBData.mCurrentQuestionNum].listUseSpeciallLetters[i];
			}
			
			uiLabelSpecialLetters.text = mStr;	
		}
		else
		{
			uiLabelSpecialLetters.text = string.Empty;
		}
	}
}
