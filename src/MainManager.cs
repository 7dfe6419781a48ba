/*
 * Drives the main lobby screen. On start it fills the player's profile panel, then chains server
 * callbacks so the point-event check, notice data, ranking list, server connection and popup
 * notices are requested one after another, each step starting in the callback of the one before.
 * Update watches Escape for the quit popup, redraws the weekly countdown from the window computed
 * by SetAllTime, and re-requests the ranking every refreshTime seconds once a ranking has been
 * drawn. Button handlers switch ranking tabs, open the notice, chapter-select and fulfillment
 * lists, and load other scenes. Shared state lives in the static GameData, WBData and LOBData
 * holders, and GameManager's StartLoading and EndLoading bracket most server round trips.
 */
using UnityEngine;
using System;
using QuameNex;
using System.Collections.Generic;


/// <summary>
/// Awake resolves the sound, data and network managers by object name, and most methods call
/// mGameManager without checking it, so those objects must exist in the scene before this component
/// starts.
/// </summary>
public class MainManager : MonoBehaviour
{
    /// <summary>
    /// Seconds between automatic ranking requests; several handlers also write it into refreshTimer
    /// to push the next automatic refresh a full interval away.
    /// </summary>
    private const float refreshTime = 60.0f;

    private SoundManager mSoundManager = null;
    private GameManager mGameManager = null;
    private GamePhoton mPhotonNetwork = null;

    /// <summary>
    /// Child names looked up with FindChild on each ranking row and on the player's own row; the
    /// three sprite names are the medal icons for ranks 1 to 3.
    /// </summary>
    private string mRankObjName = "Label_Rank";
    private string mIDObjName = "ID";
    private string mPointObjName = "Point";
    private string mGoldName = "Sprite_rank_gold";
    private string mSilverName = "Sprite_rank_silver";
    private string mBronzName = "Sprite_rank_bronze";
    private string mRankStr = "Rank";
    private string mExpUnitStr = "Exp";

    /// <summary>
    /// Paths under mUserDataObj, some with a parent segment, where MyInfoViewProcess writes the
    /// profile values.
    /// </summary>
    private string mUserExpObjName = "Sprite_exp/UserExp";
    private string mUserImgObjName = "UserImg";
    private string mUserNameObjName = "UserName";
    private string mUserPointObjName = "Sprite_point/UserPoint";
    private string mUserTicketObjName = "Sprite_ticket/UserTicket";
    private string mUserVoucherObjName = "Sprite_voucher/UserVoucher";

    /// <summary>
    /// Profile sprite names: index 0 when m_Sex is 0, index 1 for any other value.
    /// </summary>
    private string[] mUserImgStr = new string[2] { "main_boy2", "main_girl2" };

    public UILabel mAppVersionLabel = null;

    /// <summary>
    /// Rows alternate between these prefabs by row index modulo 2, so the array needs at least two
    /// entries.
    /// </summary>
    public GameObject[] mRankingPrefabs = null;
    public GameObject mRankingParentObj = null;
    public UIScrollBar mRankingScrollBar = null;
    private RankingType mRankingType;
    
    public GameObject mUserDataObj = null;
    public GameObject mMyRankingObj = null;

    public GameObject mMainObj = null;

    //Chapter
    public GameObject mChapterSelectPopup = null;
    /// <summary>
    /// Chapter rows alternate between these prefabs by index modulo 2, so two entries are needed.
    /// </summary>
    public GameObject[] mChapterSelectPrefab = null;
    public GameObject mChapterSelectParent = null;
    /// <summary>
    /// Rows built by ChapterSelectViewSet; reallocated to the chapter count on each rebuild.
    /// </summary>
    private GameObject[] mChapterSelectObj = new GameObject[0];

    private string mBookStr = "Book";
    private string mChapterStr = "Chapter";
    private string mStateStr = "State";

    //Fulfillment
    [SerializeField]
    private GameObject mFulfillmentBook = null;
    [SerializeField]
    private GameObject mFulfillmentBookParent = null;

    public GameObject mWBPlayCountZeroPopup = null;
    public GameObject mWBBookListCountZeroPopup = null;

    public UILabel mRemainCountLabel = null;
    [SerializeField]
    private UILabel mChapterSelectTitle = null;


    /// <summary>
    /// Local copy of the chapter list keyed 0 to n-1, the same keys that ChapterSelectBtnClick
    /// parses back from row names.
    /// </summary>
    private Dictionary<int, ChapterData> chapterDataDic = new Dictionary<int, ChapterData>();

    /// <summary>
    /// Index 0 titles the chapter-select list, index 1 the fulfillment history list.
    /// </summary>
    private string[] titleStrings = { "Select Game", "수행 교재 이력" };
    private string chapterSelectTitleString = string.Empty;

    //Status
    public UILabel mNoticeCount = null;

    [SerializeField]
    private GameObject mNoticeCountObj = null;

    /// <summary>
    /// Notice rows alternate between these prefabs by index modulo 2.
    /// </summary>
    public GameObject[] mNoticeObj = null;
    public GameObject mNoticeParentObj = null;
    [SerializeField]
    private UIScrollView uiScrollViewNotice = null;
    private string mNoticeTitleRoute = "Label_title";
    private string mNoticeDateRoute = "Label_date";
    private string mNoticeButtonRoute = "Sprite_bg";
    /// <summary>
    /// PlayerPrefs key holding the local time the notice list was last opened; written by
    /// clickNoticeDateSave, read by NewNoticeCheck.
    /// </summary>
    private string mNoticeOpenDateKey = "NoticeOpen";

    public UILabel mRemainLabel = null;
    public UISlider mRemainSlider = null;
    /// <summary>
    /// Template for the countdown label; SetRemainTime replaces Value0, Value1 and Value2 with the
    /// remaining days, hours and minutes.
    /// </summary>
    private string mRemainStr = "남은 시간: Value0일 Value1시 Value2분";

    /// <summary>
    /// Start and end of the current weekly window, set once by SetAllTime; mTotalSecond is their
    /// length in seconds and serves as the slider's denominator.
    /// </summary>
    private DateTime mStartTime = new DateTime();
    private DateTime mEndTime = new DateTime();
    private int mTotalSecond = 0;
    private int mRemainDay = 0;
    private int mRemainHour = 0;
    private int mRemainMin = 0;
    private int mRemainSeocend = 0;
    /// <summary>
    /// Countdown in seconds to the next automatic ranking request; it only ticks while
    /// refreshTimerBool is true.
    /// </summary>
    private float refreshTimer = 0.0f;
    private bool refreshTimerBool = false;

    /// <summary>
    /// Day offsets indexed by DayOfWeek (0 is Sunday) that move today onto a Wednesday: the end
    /// table forward to the coming one, the start table back to the previous one. Friday gives +5
    /// and -2.
    /// </summary>
    private int[] _EndDayInt = new int[7] { 3, 2, 1, 0, 6, 5, 4, };
    private int[] _StartDayInt = new int[7] { -4, -5, -6, -7, -1, -2, -3 };
    /// <summary>
    /// Hour offsets indexed by the current hour that bring the clock to 19 (end table, 19 minus
    /// hour) or 20 (start table, 20 minus hour); hour 10 gives +9 and +10.
    /// </summary>
    private int[] _EndHourInt = new int[24] { 19, 18, 17, 16, 15, 14, 13, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1, 0, -1, -2, -3, -4 };
    private int[] _StartHourInt = new int[24] { 20, 19, 18, 17, 16, 15, 14, 13, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1, 0, -1, -2, -3 };

    //etc
    [SerializeField]
    private GameObject ConnectFailPopup = null;
    
    [SerializeField]
    private GameObject goQuitPopup = null;

    /// <summary>
    /// Row prefab for the fulfillment list; its Content0 to ContentN children are filled by
    /// ViewListFulfillmentBook.
    /// </summary>
    [SerializeField]
    private GameObject fb_item = null;
    private string fb_contentStr = "Content";
    private string fb_bookNameStr = "Label_BookName";
    private string fb_chapterStr = "Label_Chapter";
    private string fb_wbStr = "Label_WB";
    private string fb_sbStr = "Label_SB";

    [SerializeField]
    private UILabel uiLabelPointEvent = null;
    /// <summary>
    /// SetPointEventLabel puts the event multiplier in place of {0}, so a ratio of 2 shows 2 there.
    /// </summary>
    private string pointEventStr = "* LOB 포인트 {0}배 타임입니다.";

    /// <summary>
    /// Runs before Start, so the manager references are set by the time Start issues its first
    /// request.
    /// </summary>
    private void Awake()
    {
        mSoundManager = ComponentUtility.Find<SoundManager>(ObjectNames.m_SoundManager);
        mGameManager = ComponentUtility.Find<GameManager>(ObjectNames.m_DataManager);
        mPhotonNetwork = ComponentUtility.Find<GamePhoton>(ObjectNames.m_PhotonNetwork);
    }

    // Use this for initialization
    void Start()
    {
        // Clears the loading flag and defaults the ranking tab to Center before any request goes
        // out.
        GameData.isLoading = false;

        GameData.mRankingPage = RankingType.Center;

        AppVersionViewSet();

        mGameManager.InvitationPopupStateSet(1);

        // With background music on, the main track is only restarted when another track is
        // playing: volume drops to zero, the track switches and starts, then BGSoundVolumUp raises
        // it. If the main track is already playing, only its volume is raised.
        if (true == GameOption.mBackgroundSound && null != mSoundManager)
        {
            if (SoundData.mPlayBGMStr != SoundData.mMainBGStr)
            {
                mSoundManager.BGSOundVolumZero();
                SoundData.mPlayBGMStr = SoundData.mMainBGStr;
                mSoundManager.BGMStart(SoundData.mPlayBGMStr);
            }
            mSoundManager.BGSoundVolumUp();
        }
        else
        {
            // The settings popup restarts this track when music is switched on.
            SoundData.mPlayBGMStr = SoundData.mMainBGStr;
        }

        mChapterSelectPopup.SetActive(false);

        // Computes the weekly window once; SetRemainTime reads it every frame afterwards.
        SetAllTime();

        // Starts the request chain: user info, then point event, then notices, then ranking, then
        // server connection.
        UserInfoCall();

        // Escape is only honoured after setup; popups clear this flag while they are open.
        GameData.isUseBackKey = true;
    }

    void Update()
    {
        // anyKey gates the check to frames with a key held; the quit popup opens only when
        // back-key use is allowed and no loading is in progress.
        if (Input.anyKey)
        {
            if (GameData.isUseBackKey && !GameData.isLoading && Input.GetKey(KeyCode.Escape))
            {
                NGUITools.SetActive(goQuitPopup, true);
            }
        }

        // Both run every frame: the countdown label and slider are rewritten from the clock, and
        // the ranking timer ticks down.
        SetRemainTime();
        AutoRankingRefresh();
    }

    void AppVersionViewSet()
    {
        mAppVersionLabel.text = "v" + GameData.mAppVersion;
    }

    /// <summary>
    /// Only closes the loading indicator; the game-end result is not read.
    /// </summary>
    void RqeustWBEndProcess(WBGameEndResult i_data)
    {
        mGameManager.EndLoading();
    }

    /// <summary>
    /// User info callback. GameManager receives the result first, and the labels below read
    /// GameData.mPlayerData rather than i_result, so they rely on UserInfoSet having filled it.
    /// </summary>
    public void MyInfoViewProcess(UserInfoResult i_result)
    {
        mGameManager.UserInfoSet(i_result);

        GameObject UserIMG = mUserDataObj.transform.FindChild(mUserImgObjName).gameObject;

        mUserDataObj.transform.FindChild(mUserExpObjName).GetComponent<UILabel>().text = GameData.mPlayerData.m_Exp.ToString();

        if (0 == GameData.mPlayerData.m_Sex)
        {
            UserIMG.GetComponent<UISprite>().spriteName = mUserImgStr[0];
        }
        else
        {
            UserIMG.GetComponent<UISprite>().spriteName = mUserImgStr[1];
        }
        UserIMG.SetActive(true);
        mUserDataObj.transform.FindChild(mUserNameObjName).GetComponent<UILabel>().text = GameData.mPlayerData.m_Name;
        mUserDataObj.transform.FindChild(mUserPointObjName).GetComponent<UILabel>().text = GameData.mPlayerData.m_Point.ToString();
        mUserDataObj.transform.FindChild(mUserTicketObjName).GetComponent<UILabel>().text = GameData.mPlayerData.m_AvailableTicketCount.ToString();
        mUserDataObj.transform.FindChild(mUserVoucherObjName).GetComponent<UILabel>().text = GameData.mPlayerData.m_Voucher.ToString();

        // Continues the startup chain; SetPointEventLabel in turn requests the notices.
        mGameManager.RequestPointEventCheck(SetPointEventLabel);
    }

    void ConnectServer()
    {
        // Only asks Photon for server info while LOBData.mServerState still holds its default
        // value, so later ranking redraws do not reconnect once the state has changed.
        if (default(ServerState) == LOBData.mServerState)
        {
            mPhotonNetwork.GetConnectServerInfo();
        }
    }

    /// <summary>
    /// Ranking callback used both by tab clicks and by the automatic refresh.
    /// </summary>
    public void RankingDataSet(GetRankginData i_data)
    {
        mGameManager.RankingDataSet(i_data);

        RankingViewProcess();
    }

    public void RankingViewProcess()
    {
        // Old rows are destroyed, and one row is created per entry of GameData.mRankginPageDic in
        // that dictionary's enumeration order.
        mGameManager.StartLoading();

        Debug.Log("RankingViewSet");
        GameObjectUtility.DestroyAllChildren(mRankingParentObj);

        int i = 0;
        GameObject tempObj;
        foreach (KeyValuePair<int, RankingPageData> p in GameData.mRankginPageDic)
        {
            // Rows alternate the two prefabs; names are the index padded to eight digits, such as
            // 00000012, so name order matches row order.
            tempObj = NGUITools.AddChild(mRankingParentObj, mRankingPrefabs[i % 2]);
            tempObj.name = ((i++).ToString("00000000"));

            // Each row first hides all medals and clears the rank text; then rank 1, 2 or 3 shows
            // the gold, silver or bronze sprite, and any other rank shows its number.
            NGUITools.SetActive(tempObj.transform.FindChild(mGoldName).gameObject, false);
            NGUITools.SetActive(tempObj.transform.FindChild(mSilverName).gameObject, false);
            NGUITools.SetActive(tempObj.transform.FindChild(mBronzName).gameObject, false);
            tempObj.transform.FindChild(mRankObjName).gameObject.GetComponentInChildren<UILabel>().text = string.Empty;
            if (1 == p.Value.mRanking)
            {
                NGUITools.SetActive(tempObj.transform.FindChild(mGoldName).gameObject, true);
            }
            else if (2 == p.Value.mRanking)
            {
                NGUITools.SetActive(tempObj.transform.FindChild(mSilverName).gameObject, true);
            }
            else if (3 == p.Value.mRanking)
            {
                NGUITools.SetActive(tempObj.transform.FindChild(mBronzName).gameObject, true);
            }
            else
            {
                tempObj.transform.FindChild(mRankObjName).gameObject.GetComponentInChildren<UILabel>().text = p.Value.mRanking.ToString();
            }

            tempObj.transform.FindChild(mIDObjName).gameObject.GetComponentInChildren<UILabel>().text = p.Value.mName;
            tempObj.transform.FindChild(mPointObjName).gameObject.GetComponentInChildren<UILabel>().text = p.Value.mExp.ToString();
        }

        // The player's own row shows m_ObtainPoint rather than m_Exp, and a rank of 0 is shown as
        // a dash.
        mMyRankingObj.transform.FindChild(mIDObjName).gameObject.GetComponentInChildren<UILabel>().text = GameData.mPlayerData.m_Name;
        mMyRankingObj.transform.FindChild(mPointObjName).gameObject.GetComponentInChildren<UILabel>().text = GameData.mPlayerData.m_ObtainPoint.ToString();
        string rankStr = string.Empty;
        if (0 == GameData.mPlayerData.m_Rank)
        {
            rankStr = "-";
        }
        else
        {
            rankStr = GameData.mPlayerData.m_Rank.ToString();
        }
        mMyRankingObj.transform.FindChild(mRankObjName).gameObject.GetComponentInChildren<UILabel>().text = rankStr;

        // Grid reposition and scroll reset bring the rebuilt list back to the top.
        mRankingParentObj.GetComponent<UIGrid>().repositionNow = true;
        mRankingParentObj.transform.parent.GetComponent<UIScrollView>().ResetPosition();

        mGameManager.EndLoading();

        // The auto-refresh timer only starts once a ranking has been drawn, and restarts at a full
        // interval after each redraw.
        AutoRankingRefreshStart();

        // The previous-ranking request goes out only while both GameManager flags are false; those
        // flags are kept in GameManager.
        if (!mGameManager._isClockViewSet && !mGameManager.isFirstPrevRankingCall)
        {
            mGameManager.StartLoading();
            mGameManager.RequestPrevRanking();
        }

        // A connection attempt follows every ranking draw; ConnectServer skips it unless the
        // server state is still default.
        ConnectServer();
    }

    public void TopBtnClick()
    {
        // Scroll value 0 is the top of the ranking list.
        mRankingScrollBar.value = 0.0f;
    }

    public void SolvidexTotalTapClick()
    {
        // The tab is stored in GameData.mRankingPage before RankingDataCall, since the request
        // call takes no tab argument; the other tab handlers follow the same pattern.
        GameData.mRankingPage = RankingType.Total;
        RankingDataCall();
    }

    public void LeagueTapClick()
    {
        GameData.mRankingPage = RankingType.League;
        RankingDataCall();
    }

    public void SchoolTapClick()
    {
        GameData.mRankingPage = RankingType.School;
        RankingDataCall();
    }

    public void CenterTapClick()
    {
        GameData.mRankingPage = RankingType.Center;
        RankingDataCall();
    }

    void RankingDataCall()
    {
        // The timer resets before the null check, so a click postpones the automatic refresh even
        // when no request is sent. The request asks for page 1 with 50 entries.
        refreshTimer = refreshTime;

        if (null == mGameManager)
        {
            return;
        }

        mGameManager.StartLoading();
        mGameManager.RequestRankingDataGet(RankingDataSet, 1, 50, "N");
    }

    /// <summary>
    /// Arms the automatic refresh with a full refreshTime countdown.
    /// </summary>
    public void AutoRankingRefreshStart()
    {
        refreshTimerBool = true;
        refreshTimer = refreshTime;
    }

    /// <summary>
    /// Stops the automatic refresh and resets the countdown so a later start begins at a full
    /// interval.
    /// </summary>
    public void AutoRankingRefreshEnd()
    {
        refreshTimerBool = false;
        refreshTimer = refreshTime;
    }

    /// <summary>
    /// Counts down by frame time. At zero or below, it resets to refreshTime and requests page 1
    /// with 50 entries, without calling StartLoading first; RankingViewProcess then restarts the
    /// countdown.
    /// </summary>
    void AutoRankingRefresh()
    {
        if (refreshTimerBool)
        {
            if (refreshTimer > 0.0f)
            {
                refreshTimer -= Time.deltaTime;
            }
            else
            {
                refreshTimer = refreshTime;
                mGameManager.RequestRankingDataGet(RankingDataSet, 1, 50, "N");
            }
        }
    }

    public void RefreshBtnClick()
    {
        RankingDataCall();
    }

    public void MoreBtnClick()
    {
        refreshTimer = refreshTime;
        MoveMyPage();
    }


    public void OnButtonClickPopupQuitOK()
    {
        mGameManager.AppQuit();
    }

    /// <summary>
    /// Path for an empty book list: the loading indicator closes and the empty-list popup opens.
    /// </summary>
    public void WBBookListCountZeroProcess()
    {
        mGameManager.EndLoading();
        WBBookListCountZeroView();
    }

    /// <summary>
    /// While this popup is open, Escape cannot open the quit popup; WBBookListCountZeroInvisible
    /// re-enables it.
    /// </summary>
    public void WBBookListCountZeroView()
    {
        GameData.isUseBackKey = false;
        mWBBookListCountZeroPopup.SetActive(true);
    }

    public void WBBookListCountZeroInvisible()
    {
        mWBBookListCountZeroPopup.SetActive(false);
        GameData.isUseBackKey = true;
    }

    /// <summary>
    /// Shown when no plays remain; the back key stays disabled until WBPlayerCountZeroInvisible
    /// hides the popup.
    /// </summary>
    public void WBPlayerCountZeroView()
    {
        mGameManager.EndLoading();
        GameData.isUseBackKey = false;
        mWBPlayCountZeroPopup.SetActive(true);
    }

    public void WBPlayerCountZeroInvisible()
    {
        mWBPlayCountZeroPopup.SetActive(false);
        GameData.isUseBackKey = true;
    }

    /// <summary>
    /// Requests the Word Buster book list for the player's ID behind the loading indicator; the
    /// result returns through GameManager.
    /// </summary>
    public void MoveWordBuster()
    {
        refreshTimer = refreshTime;
        mGameManager.StartLoading();
        mGameManager.GetBookListAPI(GameData.mPlayerData.m_ID);
    }

    /// <summary>
    /// Builds the chapter-select popup from WBData.mChapterDataDic under the chapter-select title.
    /// </summary>
    public void SetChapterList()
    {
        chapterSelectTitleString = titleStrings[0];
        ChaterDataSet(WBData.mChapterDataDic);
        ChapterSelectViewSet();
    }

    /// <summary>
    /// Lowers the music, sets the game state, mode and stage-select step for League of Word, and
    /// loads that scene.
    /// </summary>
    public void MoveLeagueOfWord()
    {
        refreshTimer = refreshTime;

        mGameManager.StartLoading();
        mSoundManager.BGSoundVolumDown();
        GameData.m_GameState = GameState.Game;
        GameData.m_GameMode = GameMode.LeagueOfBefl;
        
        LOBData.mGameStep = LOBGameStep.StageSelect;
        Application.LoadLevel(LevelNames.m_LOB_StageSelect);
    }

    /// <summary>
    /// Scene switches set GameData.m_GameState before loading the level.
    /// </summary>
    public void MoveMyPage()
    {
        mGameManager.StartLoading();
        refreshTimer = refreshTime;
        GameData.m_GameState = GameState.MyPage;
        Application.LoadLevel(LevelNames.m_MyPage);
    }

    public void MoveHelpPage()
    {
        mGameManager.StartLoading();
        refreshTimer = refreshTime;
        GameData.m_GameState = GameState.HelpPage;
        Application.LoadLevel(LevelNames.m_Help);
    }

    /// <summary>
    /// First request of the startup chain; its callback is MyInfoViewProcess.
    /// </summary>
    void UserInfoCall()
    {
        mGameManager.StartLoading();
        mGameManager.RequestUserInfoAPI(MyInfoViewProcess);
    }

    /// <summary>
    /// Notice button handler: page 1 with 50 items; OpenNoticeProcess draws the list.
    /// </summary>
    public void OpenNotic()
    {
        NotciDataCall(true, 1, 50);
    }

    /// <summary>
    /// The open flag only chooses the callback: true draws the notice list, false only updates the
    /// new-notice badge and continues to the ranking request.
    /// </summary>
    void NotciDataCall(bool open, int pageNum, int pageSize)
    {
        mGameManager.StartLoading();
        if (open)
        {
            mGameManager.RequestNoticDataCallAPI(OpenNoticeProcess, pageNum, pageSize);
        }
        else
        {
            mGameManager.RequestNoticDataCallAPI(StartNoticeProcess, pageNum, pageSize);
        }
    }

    /// <summary>
    /// Startup path: stores the notices, updates the badge, then moves the chain on to the ranking.
    /// </summary>
    public void StartNoticeProcess(NoticePageData[] i_data)
    {
        SetNoticeData(i_data);
        NoticeCountProcess();

        RankingDataCall();
    }

    /// <summary>
    /// Only the notice at key 0 is checked for the badge; with no notices the badge keeps its
    /// current state.
    /// </summary>
    public void NoticeCountProcess()
    {
        int count = GameData.m_NoticeDic.Count;
        if (0 < count)
        {
            NewNoticeCheck(GameData.m_NoticeDic[0].regDate);
        }
    }

    /// <summary>
    /// Popup notice callback. It marks popup notices as handled so ConnectSuccecss will not request
    /// them again, then opens a web view for each notice that qualifies.
    /// </summary>
    void ViewPopupNotice(PopupNoticeData[] i_data)
    {
        GameData.isPopupNoticeView = true;
        //팝업 공지

        string curDate = System.DateTime.Now.ToString("yyyy-MM-dd");
        string popupNoticeNumber = string.Empty;
        // If the saved PopupNoticeDate equals today's yyyy-MM-dd string, the comma-separated
        // PopupNoticeNumber list is read, and any notice whose seq appears in it is skipped. With
        // a saved list 3,7 and notices 3, 7 and 9, only 9 opens. Any other saved date, or none,
        // opens every notice. These keys are only read here.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("PopupNoticeDate")) &&
        string.Compare(curDate, PlayerPrefs.GetString("PopupNoticeDate")) == 0)
        {
            popupNoticeNumber = PlayerPrefs.GetString("PopupNoticeNumber");

            Debug.Log("Numbers : " + popupNoticeNumber);
            string[] numberArray = popupNoticeNumber.Split(',');

            bool inNotVisited = true;
            Debug.Log(i_data.Length + " : " + numberArray.Length);
            for (int j = 0; j < i_data.Length; j++)
            {
                inNotVisited = true;
                for (int i = 0; i < numberArray.Length; i++)
                {
                    Debug.Log(numberArray[i] + " : " + i_data[j].seq + " : " + string.Compare(numberArray[i], i_data[j].seq.ToString()));
                    //이미 본 공시사항
                    if (string.Compare(numberArray[i], i_data[j].seq.ToString()) == 0)
                    {
                        inNotVisited = false;
                        break;
                    }
                }

                if (inNotVisited)
                {
                    //새로 본 공시사항
                    mGameManager.OpenNoticeWebView(i_data[j].seq.ToString(), "http://" + mGameManager.GetWASAddress() + i_data[j].popUrl, true);
                }
            }
        }
        else
        {
            //날짜가 다를경우 무조건 보여줌
            for (int i = 0; i < i_data.Length; i++)
            {
                mGameManager.OpenNoticeWebView(i_data[i].seq.ToString(), "http://" + mGameManager.GetWASAddress() + i_data[i].popUrl, true);
            }
        }

        // Closes the indicator started in ConnectSuccecss.
        mGameManager.EndLoading();
    }

    /// <summary>
    /// Rebuilds GameData.m_NoticeDic keyed by array position 0 to n-1; a null array leaves it
    /// empty.
    /// </summary>
    void SetNoticeData(NoticePageData[] i_data)
    {
        GameData.m_NoticeDic.Clear();

        if (null != i_data)
        {
            for (int i = 0; i < i_data.Length; i++)
            {
                GameData.m_NoticeDic.Add(i, i_data[i]);
            }
        }
    }

    /// <summary>
    /// Notice list callback: stores the notices and updates the badge, then rebuilds one row per
    /// notice.
    /// </summary>
    public void OpenNoticeProcess(NoticePageData[] i_data)
    {
        SetNoticeData(i_data);
        NoticeCountProcess();

        GameObjectUtility.DestroyAllChildren(mNoticeParentObj);

        string regDate = string.Empty;

        for (int i = 0; i < GameData.m_NoticeDic.Count; i++)
        {
            GameObject tempObj = NGUITools.AddChild(mNoticeParentObj, mNoticeObj[i % 2]);
            // Row names are the index padded to three digits, such as 007, which
            // OnClickButtonNoticeItem parses back into the dictionary key.
            tempObj.name = string.Format("{0:000}", i);

            tempObj.transform.FindChild(mNoticeTitleRoute).GetComponent<UILabel>().text = GameData.m_NoticeDic[i].title;
            // Dates that fail to parse are shown blank.
            tempObj.transform.FindChild(mNoticeDateRoute).GetComponent<UILabel>().text = ParseDateTime(GameData.m_NoticeDic[i].regDate, "yyyy-MM-dd");

            EventDelegate.Add(tempObj.transform.FindChild(mNoticeButtonRoute).GetComponent<UIButton>().onClick, OnClickButtonNoticeItem);

            // The first notice's date is kept for the badge check below.
            if (i == 0)
            {
                regDate = GameData.m_NoticeDic[i].regDate;
            }
        }

        uiScrollViewNotice.ResetPosition();
        mNoticeParentObj.GetComponent<UIGrid>().repositionNow = true;

        // The current time is saved as the open time before the check, so the badge clears unless
        // the first notice is dated after this moment.
        clickNoticeDateSave();
        NewNoticeCheck(regDate);

        mGameManager.EndLoading();

        // The back key is disabled while the notice list is shown.
        GameData.isUseBackKey = false;
    }

    /// <summary>
    /// The clicked button is the row's background child, so its parent's name carries the row
    /// index; a notice without a popUrl only logs.
    /// </summary>
    private void OnClickButtonNoticeItem()
    {
        string index = UIButton.current.transform.parent.name;
        int num = int.Parse(index);

        if (GameData.m_NoticeDic.ContainsKey(num))
        {
            if (!string.IsNullOrEmpty(GameData.m_NoticeDic[num].popUrl))
            {
                Debug.Log("OpenNoticeWebView : " + GameData.m_NoticeDic[num].seq + " : " + GameData.m_NoticeDic[num].popUrl + " : " + false);
                mGameManager.OpenNoticeWebView(GameData.m_NoticeDic[num].seq.ToString(), "http://" + mGameManager.GetWASAddress() + GameData.m_NoticeDic[num].popUrl, false);
            }
            else
            {
                Debug.Log("Url is Null");
            }
        }
        else
        {
            Debug.Log("No Data index? = " + num);
        }
    }

    /// <summary>
    /// Stores the current local time in DateTime's default string form; NewNoticeCheck reads it
    /// back with DateTime.Parse.
    /// </summary>
    private void clickNoticeDateSave()
    {
        Debug.Log(mNoticeOpenDateKey + " : " + System.DateTime.Now.ToString());
        PlayerPrefs.SetString(mNoticeOpenDateKey, System.DateTime.Now.ToString());
    }

    /// <summary>
    /// Shows the badge when the notice is dated after the saved open time, or when no open time has
    /// been saved; hides it when the notice is not newer or the date string is empty. Opened at
    /// 10:00 with a notice dated 10:05 gives -300 seconds, so the badge shows.
    /// </summary>
    private void NewNoticeCheck(string noticeDate)
    {
        if (noticeDate != string.Empty)
        {
            bool ret = false;
            string closeDate = PlayerPrefs.GetString(mNoticeOpenDateKey);
            Debug.Log(closeDate);
            
            if (!string.IsNullOrEmpty(closeDate))
            {
                //공지일 - 마지막 본 시간 = 얼마나 차이가 나는지?!
                string compareNoticeDate = ParseDateTime(noticeDate, "yyyy-MM-dd HH:mm:ss");

                // The difference is open time minus notice time, so a negative value means the
                // notice came after the last open.
                TimeSpan spanner = DateTime.Parse(closeDate) - DateTime.Parse(compareNoticeDate);
                int restSeconds = System.Convert.ToInt32(spanner.TotalSeconds);
                //차이가 -면 공지사항을 보지 않았다
                if (restSeconds < 0)
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            else
            {
                ret = true;
            }

            if (ret)
            {
                NGUITools.SetActive(mNoticeCountObj, true);
            }
            else
            {
                NGUITools.SetActive(mNoticeCountObj, false);
            }
        }
        else
        {
            NGUITools.SetActive(mNoticeCountObj, false);
        }
    }

    /// <summary>
    /// Returns the source date in the given format, or an empty string if DateTime.TryParse rejects
    /// it.
    /// </summary>
    private string ParseDateTime(string i_source, string i_format)
    {
        DateTime tempDate = new DateTime();
        if (!DateTime.TryParse(i_source, out tempDate))
        {
            return string.Empty;
        }

        return tempDate.ToString(i_format);
    }

    /// <summary>
    /// Opens the fulfillment popup and fills it; the title label is not changed here.
    /// </summary>
    public void OnClickButtonFulfillmentBook()
    {
        NGUITools.SetActive(mFulfillmentBook, true);
        ViewListFulfillmentBook();
    }

    public void OnChangeValueToggleChapterSelectView()
    {
        // Calls for a toggle being switched off are ignored, so each switch is handled once, by
        // the toggle that became active.
        if (!UIToggle.current.value)
        {
            return;
        }

        switch (UIToggle.current.name)
        {
            case "Toggle_Play":
                ChaterDataSet(WBData.mChapterDataDic);
                chapterSelectTitleString = titleStrings[0];
                ChapterSelectViewSet();
                break;
            case "Toggle_Clear":
                chapterSelectTitleString = titleStrings[1];
                mChapterSelectTitle.text = chapterSelectTitleString;
                ViewListFulfillmentBook();
                break;
        }

    }

    /// <summary>
    /// Copies entries by keys 0 to Count-1, so the source must use consecutive keys from 0; a gap
    /// makes the data[i] lookup throw.
    /// </summary>
    private void ChaterDataSet(Dictionary<int, ChapterData> data)
    {
        chapterDataDic.Clear();
        for (int i = 0; i < data.Count; i++)
        {
            chapterDataDic.Add(i, data[i]);
        }
    }

    /// <summary>
    /// Opens the popup, clears old rows and builds one row per chapter. With no chapters it only
    /// logs, leaving the popup empty, but it still closes the loading indicator.
    /// </summary>
    void ChapterSelectViewSet()
    {
        int viewCount = chapterDataDic.Count;
        mChapterSelectPopup.SetActive(true);
        GameObjectUtility.DestroyAllChildren(mChapterSelectParent);
        mChapterSelectTitle.text = chapterSelectTitleString;
        if (0 < viewCount)
        {
            mRemainCountLabel.text = WBData.mWBPlayCount.ToString();
            mChapterSelectObj = new GameObject[viewCount];
            string stateStr = string.Empty;
            Color colorTemp = new Color();
            for (int i = 0; i < viewCount; i++)
            {
                // Instantiated rows are parented by hand and have position, rotation and scale
                // reset, so each sits at the parent's origin at scale 1 before the grid lays them
                // out.
                mChapterSelectObj[i] = Instantiate(mChapterSelectPrefab[i % 2]) as GameObject;
                mChapterSelectObj[i].transform.parent = mChapterSelectParent.transform;
                // Names such as 004 are parsed back into chapterDataDic keys by
                // ChapterSelectBtnClick.
                mChapterSelectObj[i].name = string.Format("{0:000}", i);
                mChapterSelectObj[i].transform.localPosition = Vector3.zero;
                mChapterSelectObj[i].transform.localRotation = Quaternion.identity;
                mChapterSelectObj[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                GameObject bookObj = mChapterSelectObj[i].transform.FindChild(mBookStr).gameObject;
                GameObject chapterObj = mChapterSelectObj[i].transform.FindChild(mChapterStr).gameObject;
                GameObject stateObj = mChapterSelectObj[i].transform.FindChild(mStateStr).gameObject;

                EventDelegate.Add(mChapterSelectObj[i].GetComponent<UIButton>().onClick, ChapterSelectBtnClick);

                bookObj.GetComponent<UILabel>().text = chapterDataDic[i].mBook;
                chapterObj.GetComponent<UILabel>().text = chapterDataDic[i].mChapter;

                // Continue shows green text with a white outline; Clear shows orange Closed text
                // with a red outline. For None the text is empty and the outline keeps whatever
                // colour the previous row set.
                if (ChapterState.None == chapterDataDic[i].mState)
                {
                    stateStr = string.Empty;
                }
                else if (ChapterState.Continue == chapterDataDic[i].mState)
                {
                    stateStr = "[1DDB16]Continue[-]";
                    colorTemp = Color.white;
                }
                else if (ChapterState.Clear == chapterDataDic[i].mState)
                {
                    stateStr = "[FFBB00]Closed[-]";
                    colorTemp = Color.red;
                }

                stateObj.GetComponent<UILabel>().effectColor = colorTemp;
                stateObj.GetComponent<UILabel>().text = stateStr;
            }

            // Reposition is called directly as well as flagged, so the grid is laid out before the
            // scroll view resets.
            mChapterSelectParent.GetComponent<UIGrid>().repositionNow = true;
            mChapterSelectParent.GetComponent<UIGrid>().Reposition();
            mChapterSelectParent.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        }
        else
        {
            Debug.LogWarning("Chapter Null");
        }

        mGameManager.EndLoading();

        GameData.isUseBackKey = true;
    }

    /// <summary>
    /// Builds one row per fulfillment book. Each row has Content0 as a header and Content1 to
    /// ContentN below it, where N is WBData.maxFulfillmentBookItemCount.
    /// </summary>
    void ViewListFulfillmentBook()
    {
        GameObjectUtility.DestroyAllChildren(mFulfillmentBookParent);

        for (int i = 0; i < WBData.listFulfillmentBook.Count; i++)
        {
            GameObject tempObj = NGUITools.AddChild(mFulfillmentBookParent, fb_item);
            tempObj.transform.name = i.ToString("0000");

            for (int j = 0; j < WBData.maxFulfillmentBookItemCount + 1; j++)
            {
                if (j == 0)
                {
                    // The header shows the product name, Word Buster with a closed marker when the
                    // book is cleared, and Smart BEFLY.
                    tempObj.transform.FindChild(fb_contentStr + j + "/" + fb_bookNameStr).GetComponent<UILabel>().text = "[333333]" + WBData.listFulfillmentBook[i].mProductName + "[-]";
                    if (WBData.listFulfillmentBook[i].isClear)
                    {
                        tempObj.transform.FindChild(fb_contentStr + j + "/" + fb_wbStr).GetComponent<UILabel>().text = "[444444]Word Buster[1f8400](closed)[-]";
                    }
                    else
                    {
                        tempObj.transform.FindChild(fb_contentStr + j + "/" + fb_wbStr).GetComponent<UILabel>().text = "[444444]Word Buster[-]";
                    }
                    tempObj.transform.FindChild(fb_contentStr + j + "/" + fb_sbStr).GetComponent<UILabel>().text = "[444444]Smart BEFLY[-]";
                }
                else
                {
                    // Slot j shows study unit j-1 when the book has that many units; with 2 units
                    // and N of 4, Content3 and Content4 are blanked. Both count arrays are indexed
                    // like mStudyUnitCode.
                    if (WBData.listFulfillmentBook[i].mStudyUnitCode.Length > (j - 1))
                    {
                        tempObj.transform.FindChild(fb_contentStr + j + "/" + fb_chapterStr).GetComponent<UILabel>().text = "[444444]" + WBData.listFulfillmentBook[i].mStudyUnitCode[j - 1] + "[-]";
                        // A non-zero Word Buster count shows the 수행 mark. A zero count is blank
                        // when the Smart BEFLY count is also zero, and an orange X when Smart
                        // BEFLY has been done. The Smart BEFLY cell shows the mark only for a
                        // non-zero count.
                        if (0 == WBData.listFulfillmentBook[i].mSBCount[j - 1])
                        {
                            tempObj.transform.FindChild(fb_contentStr + j + "/" + fb_wbStr).GetComponent<UILabel>().text = WBData.listFulfillmentBook[i].mWBCount[j - 1] == 0 ? string.Empty : "[444444]수행[-]";
                        }
                        else
                        {
                            tempObj.transform.FindChild(fb_contentStr + j + "/" + fb_wbStr).GetComponent<UILabel>().text = WBData.listFulfillmentBook[i].mWBCount[j - 1] == 0 ? "[876000]X[-]" : "[444444]수행[-]";
                        }
                        tempObj.transform.FindChild(fb_contentStr + j + "/" + fb_sbStr).GetComponent<UILabel>().text = WBData.listFulfillmentBook[i].mSBCount[j - 1] == 0 ? string.Empty : "[444444]수행[-]";
                    }
                    else
                    {
                        tempObj.transform.FindChild(fb_contentStr + j + "/" + fb_chapterStr).GetComponent<UILabel>().text = string.Empty;
                        tempObj.transform.FindChild(fb_contentStr + j + "/" + fb_wbStr).GetComponent<UILabel>().text = string.Empty;
                        tempObj.transform.FindChild(fb_contentStr + j + "/" + fb_sbStr).GetComponent<UILabel>().text = string.Empty;
                    }
                }
            }
        }

        mFulfillmentBookParent.GetComponent<UIGrid>().repositionNow = true;
        mFulfillmentBookParent.GetComponent<UIGrid>().Reposition();
        mFulfillmentBookParent.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// The row name gives the chapter key, and cleared chapters ignore the click. Otherwise the
    /// selection is stored in WBData and the question list for it is requested.
    /// </summary>
    public void ChapterSelectBtnClick()
    {
        int index = int.Parse(UIButton.current.name);

        if (ChapterState.Clear == chapterDataDic[index].mState)
        {
            return;
        }

        WBData.mSelectChpaterNum = index;

        WBData.mSelectProductName = chapterDataDic[index].mBook;
        WBData.mSelectProductNO = chapterDataDic[index].mProductNO;
        WBData.mSelectStudyUnitCode = chapterDataDic[index].mChapter;

        Debug.Log(WBData.mSelectProductName + " : " + WBData.mSelectProductNO + " : " + WBData.mSelectStudyUnitCode);
        mGameManager.StartLoading();
        mGameManager.GetQuestionListAPI(GameData.mPlayerData.m_ID, WBData.mSelectProductNO, WBData.mSelectStudyUnitCode);
    }

    /// <summary>
    /// Loads the Word Buster loading scene with the game state, mode and step set for it.
    /// </summary>
    public void ChapterSelectResult()
    {
        GameData.m_GameState = GameState.Game;
        GameData.m_GameMode = GameMode.WordBuster;
        WBData.mGameStep = WBGameStep.GameLoding;
        Application.LoadLevel(LevelNames.m_WB_GameLoding);
    }

    /// <summary>
    /// Works out the current weekly window in local time, from Wednesday 20:00:00 to the next
    /// Wednesday 20:00:00; from Wednesday 20:00 onward the window rolls forward a week.
    /// </summary>
    void SetAllTime()
    {
        DateTime tempDate = new DateTime();
        DateTime nowDate = System.DateTime.Now;
        TimeSpan spanner;

        int dayOfWeek = (int)nowDate.DayOfWeek;
        int hour = nowDate.Hour;
        int min = nowDate.Minute;
        int sec = nowDate.Second;
        int tempChangeDate = 0;

        // On Wednesday at or after 20:00, both day offsets move a week later, so the window
        // starting today is chosen.
        tempChangeDate = (dayOfWeek == 3 && hour >= 20 ? 7 : 0);
        // Worked example, Friday 10:30:15: +5 days reaches Wednesday, +9 hours gives 19:30:15, +29
        // minutes 19:59:15, and +45 seconds 20:00:00. The Sunday special case uses the same value
        // as the table.
        tempDate = nowDate.AddDays(dayOfWeek == 0 ? 3 : _EndDayInt[dayOfWeek] + tempChangeDate);
        tempDate = tempDate.AddHours(_EndHourInt[hour]);
        tempDate = tempDate.AddMinutes(59 - min);
        mEndTime = tempDate.AddSeconds(60 - sec);

        // Same example: -2 days to Wednesday, +10 hours to 20:30:15, then -30 minutes and -15
        // seconds give 20:00:00. Sub-second parts of now stay in both ends and cancel in the
        // difference.
        tempDate = nowDate.AddDays(dayOfWeek == 0 ? -4 : _StartDayInt[dayOfWeek] + tempChangeDate);
        tempDate = tempDate.AddHours(hour == 0 ? 20 : _StartHourInt[hour]);
        tempDate = tempDate.AddMinutes(min == 0 ? 0 : (0 - min));
        mStartTime = tempDate.AddSeconds(sec == 0 ? 0 : (0 - sec));

        // For every weekday and hour the two ends come out seven days apart, so mTotalSecond is
        // 604800.
        spanner = mEndTime - mStartTime;
        mTotalSecond = System.Convert.ToInt32(spanner.TotalSeconds);
        Debug.Log(mStartTime + " : " + mEndTime + " : " + mTotalSecond);
    }

    void SetRemainTime()
    {
        DateTime nowDate = System.DateTime.Now;

        // Once the end time has passed, the method returns without updating, so the label and
        // slider keep their last values until SetAllTime runs again on the next Start.
        if (0 > System.DateTime.Compare(mEndTime, nowDate)) { return; }

        TimeSpan spanner = mEndTime.Subtract(nowDate);

        string remainStr = mRemainStr;
        remainStr = remainStr.Replace("Value0", spanner.Days.ToString());
        remainStr = remainStr.Replace("Value1", spanner.Hours.ToString());
        remainStr = remainStr.Replace("Value2", spanner.Minutes.ToString());

        mRemainLabel.text = remainStr;

        // The slider is remaining over total seconds, falling from 1 at the window start toward 0;
        // two days left gives 172800 / 604800, about 0.29.
        int restSeconds = System.Convert.ToInt32(spanner.TotalSeconds);

        mRemainSlider.value = (float)restSeconds / (float)mTotalSecond;
    }

    /// <summary>
    /// Called after a successful connection; popup notices are requested only while
    /// GameData.isPopupNoticeView is still false.
    /// </summary>
    public void ConnectSuccecss()
    {
        if (!GameData.isPopupNoticeView)
        {
            mGameManager.StartLoading();
            mGameManager.RequestPopupNoticeDataCallAPI(ViewPopupNotice);
        }
    }

    /// <summary>
    /// Disables the back key and shows the connection failure popup; its OK handler quits the
    /// application.
    /// </summary>
    public void ConnectFailPopupSet()
    {
        GameData.isUseBackKey = false;
        ConnectFailPopup.SetActive(true);
    }

    public void ConnectFailOk()
    {
        Application.Quit();
    }

    public void UseBackKeyFalse()
    {
        GameData.isUseBackKey = false;
    }

    public void UseBackKeyTrue()
    {
        GameData.isUseBackKey = true;
    }

    /// <summary>
    /// Shows the point-event label only for a non-zero ratio, then always continues the startup
    /// chain with the notice request.
    /// </summary>
    void SetPointEventLabel(PointEventData i_data)
    {
        if (0 != i_data.eventPointRatio)
        { 
            uiLabelPointEvent.text = string.Format(pointEventStr, i_data.eventPointRatio);
            NGUITools.SetActive(uiLabelPointEvent.gameObject, true);
        }

        NotciDataCall(false, 1, 50);
    }
}
