/*
 * Runs one spelling game session as a per-frame state machine. FirstStartSet resets the shared
 * WBData and the UI. After that, the timer methods that subtract Time.deltaTime (GameStartTimer,
 * NextStepTimer, FinishedTimer, FinishedStrViewTimer, and QuestionAudioPlayProcess through its
 * QuestionStep switch) have to be ticked every frame by the caller while their flags or steps are
 * set. Each round counts down, plays the word, then waits for AnswerCheck or the answer time
 * limit; a correct answer with a further question arms NextStepTimer, while a last correct word, a
 * wrong answer with no retries left, or a timeout arms FinishedTimer. Both timers end in
 * WBInfoUpdate, whose server callback either starts the next round or shows the closing text and
 * then the result list.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using QuameNex;

public class WBGameProcess : MonoBehaviour
{
    #region 
    /// <summary>
    /// Seconds the three countdowns wait: from FirstStartSet to the first round, from a correct
    /// answer to the server update for the next round, and from the end of play to the final server
    /// update.
    /// </summary>
    const float mGameStartGapTime = 1.5f;
    const float mRoundResultTime = 3.0f;
    const float mFinishedTime = 3.0f;
    #endregion

    public SoundManager mSoundManager;
    public GameManager mGameManager;

    public GameObject mSubmitBtn;
    public UILabel mSubmitBtnLabel;
    public UIButton mSubmitBtnButton;

    public UISprite mUserImgSprite;
    public UILabel mUserNameLabel;
    public UILabel mUserPointLabel;
    public UILabel mUserCorrectLabel;
    public UIPlayTween mUserController;

    public UISprite mTeacherImgSprite;

    #region private variables
    /// <summary>
    /// True from initData until the first word's lead-in ends; it picks the first-word countdown
    /// text and stops CurrentRoundProcess from advancing the round on its first call, so play
    /// begins at mStartRound.
    /// </summary>
    private bool mFirstStartBool ;
    /// <summary>
    /// Retries left after a wrong answer. Only initData sets it, so the count is shared by all
    /// rounds of one game rather than restored each round.
    /// </summary>
    private int mReanswerCount;
    /// <summary>
    /// Countdown numbers still to show before the word is played.
    /// </summary>
    private int mQuestionCountRepeat;
    private int mStartRound;
    #endregion


    #region public variables
    
    public KeyboardManager keyboardManager;
    

    public GameObject mGetPointEffect;
    public GameObject mCorrectEffect;
    public GameObject mIncoreectEffect;
    public GameObject mSpeechEffect;

    public UIPlayTween mAnswerEffectPlayer;
    public UIPlayTween mGetEffectPlayer;

    public UILabel mGetPointLabel;
    public UILabel mSpeechEffectLabel;

    public UILabel mTotalRoundLabel;
    public GameObject[] mRoundObj;
    public UILabel mContentLabel;

    [SerializeField]
    private UILabel uiLabelSpecialLetters;

    public UILabel mTimerLabel;
    public UISlider mTimerSlider;
    
    /// <summary>
    /// Whole seconds left to answer, counting down from GameOption.mWB_AnswerInputTimer;
    /// mAnswerLimitTimer holds what is left of the current second.
    /// </summary>
    private int mAnswerLimitRepeat;
    private bool mMultipleChoiceBool;
    
    public bool mFinishedStrViewBool;

    public GameObject mResultViewObj;
    public GameObject mResultObj0;
    public GameObject mResultObj1;
    public GameObject mResultParent;

    public GameObject mHelpEndObj;
    public UIPlayTween mHelpTweenPlayer;
    public GameObject[] mHelpObj;

    public UIPlayTween mQuitTweenPlayer;
    public GameObject mQuitBlind;
    public GameObject mQuitObj;

    public GameObject mReanswerPopup;

    /// <summary>
    /// Flags that tell the frame loop which timer to tick: the game start gap, the wait before the
    /// next round, and the wait before the final update.
    /// </summary>
    public bool mGameStartBool;
    public bool mNextStartBool ;
    public bool mFinishedStartBool ;

    private float mGameStartTimer;
    private float mRoundResultTimer;
    private float mFinishedStarTimer;
    #endregion






    #region Enumeration
    //문제 진행 상태//////////////////////////////////////
    public QuestionStep mQuestionStep = QuestionStep.Start;
    public RoundStep mRoundStep = RoundStep.None;
    #endregion

    /// <summary>
    /// Reset to 1 after every tick that fires, so each countdown number stays up for about one
    /// second.
    /// </summary>
    private float mQuestionCountTimer = 1f;//문제 출제 인터벌

    #region

    /// <summary>
    /// Speech-bubble lines indexed by SpeechEffectPlay: 0 for DefinitionView, 1 for RepeatWord.
    /// </summary>
    private string[] mSpeechEffectStr = { "Can I have the definition please?",
                                          "Can you repeat the word?"
                                        };

    /// <summary>
    /// Joined with a two-digit round number to name the round sprites in RoundViewerSet, e.g.
    /// prefix plus "03" for the third round.
    /// </summary>
    [SerializeField]
    private string mRoundSpritePrefix = string.Empty;

    #endregion


    #region  문자열 정리

    #region 회차별 데이터 이미지
    public UserImgState mUserImgState = UserImgState.None;
     #endregion

    private float mAnswerLimitTimer = 1f;//문제 정답 제한 시간 인터벌
    /// <summary>
    /// Seconds per minute, used by ChangeOfTimeForm.
    /// </summary>
    private int mMinute = 60;
    #region 특수문자
    private string[] mAlphabet = new string[]
                 { "a","b","c","d","e","f","g","h","i","j","k","l","m","n","o","p","q","r","s","t","u","v","w","x","y","z"," "
                 };
    #endregion
    private float mFinishedStrViewTime = 1.0f;

    /// <summary>
    /// Names of the child objects looked up in each result row copy by GameResultListView.
    /// </summary>
    private string mR_WrongStr = "Label_wrong";
    private string mR_RoundStr = "Label_round";
    private string mR_CorrectAnswerStr = "Label_word";
    private string mR_UserAnswerStr = "Label_answer";
    private string mR_ResultStr = "Label_result";
    #endregion
    /// <summary>
    /// Result rows made by GameResultListView, keyed by row index.
    /// </summary>
    private Dictionary<int, GameObject> mResultObjDic = new Dictionary<int, GameObject>();

    #region 콘텐츠 문자열

    /// <summary>
    /// Placeholder words such as Value0, Value1 and mTime are swapped in with string.Replace before
    /// display; bracketed hex codes closed by [-] are NGUI label colour tags.
    /// </summary>
    private string mStartStr =
        "\n" +
        "Welcome to the Word Buster\n" +
        "Prize per Round Value0 voucher\n" +
        " ";

    private string mQuestionStartStr =
    "\n" +
    "Get ready for the first word\n" +
    "The first word in mTime seconds\n";

    private string mNextStageStartStr =
        "\n" +
        "Get ready for the next word\n" +
        "The next word in mTime seconds\n";

    private string mQuestionCorrectStr =
        "\n" +
        "[00FF00]Value0[-]\n";

    private string mQuestionWrongStr =
        "\n" +
        "You spelled it Value0,\n" +
        "the correct spelling is [FF0000]Value1[-]\n" +
        "Game over\n";

    private string mTimeOverStr =
        "\n" +
        "Time is up,\n" +
        "the correct spelling is [FF0000]Value0[-]\n";

    private string mFinishedStr =
        "\n" +
        "\n" +
        "The game is up.\n" +
        "\n";
    #endregion


    #region 문제 출제

    //////////////////////////////////////////////////////////////////////////////////////
    ////퀴즈 이후 그 다음 진행 경험). 매번 초기화가 필요한 부분
    //////////////////////////////////////////////////////////////////////////////////////
    public void FirstStartSet()
    {
        // initData sets mGameStartTimer, the round counters and the retry count that
        // GameStartTimer and CurrentRoundProcess read, so this must run before those timers are
        // ticked.
        mSoundManager.EffectSoundPlay(SoundData.mWBStartStr);

        //데이터 초기화
        initData();

        //유저 이미지 셋팅
        this.UserImgSet((int)mUserImgState);
        //선생님 이미지 셋팅
        this.TeacherImgSet(0);

        //유저이름 셋팅
        this.UserNameSet();
        //유저포인트 셋팅
        this.UserPointSet();
        //라운드 뷰어 처리
        this.RoundViewerSet();
        //유저가 맞춘 문제 수 셋팅
        this.UserCorrectSet("0");

        this.mResultViewObj.SetActive(false);
        this.mHelpEndObj.SetActive(false);

        //컨텐츠 처리
        string _infoStr = mStartStr.Replace("Value0", GameOption.mWB_OneWordPassVoucher.ToString());
        // The welcome text shows the per-round voucher amount from GameOption.
        this.ContentAddProcess(_infoStr);

        // Ready plus mGameStartBool lets GameStartTimer run; after mGameStartGapTime it calls
        // CurrentRoundProcess.
        this.mRoundStep = RoundStep.Ready;
        this.mGameStartBool = true;
    }

    void initData()
    {
        // Each call uses up one play from the count kept in WBData.
        WBData.mWBPlayCount--;
        

        // Round indexes run from 0 to mLastRound - 1 and are used as keys into
        // GameData.m_QuestionDic; a game may begin partway in, at the chapter's mStartRound.
        WBData.mLastRound = GameData.m_QuestionDic.Count;
        mStartRound = WBData.mChapterDataDic[WBData.mSelectChpaterNum].mStartRound;
        this.mGameStartTimer = mGameStartGapTime;

        WBData.mCurrentRound = mStartRound;

        // The time limit is truncated to whole seconds.
        this.mAnswerLimitRepeat = (int)GameOption.mWB_AnswerInputTimer;
        this.mTimerLabel.text = this.ChangeOfTimeForm(mAnswerLimitRepeat);

        this.mReanswerCount = GameOption.mWB_ReanswerCount;


        this.mUserImgState = UserImgState.Nomal;
        this.mFirstStartBool = true;

        // Records from an earlier game are cleared so result keys restart at 0.
        WBData.mRoundResultDic.Clear();
    }


    void UserImgSet(int state)
    {
        // m_Sex 0 picks the man image set and any other value picks the woman set; state indexes
        // that array, e.g. (int)UserImgState.Success.
        if(GameData.mPlayerData.m_Sex == 0)
        {
            this.mUserImgSprite.spriteName = GameData.ManUserImgStr[state];
        }
        else
        {
            this.mUserImgSprite.spriteName = GameData.WomanUserImgStr[state];
        }
    }

    void UserNameSet()
    {
        this.mUserNameLabel.text = GameData.mPlayerData.m_Name;
    }

    void UserPointSet()
    {
        this.mUserPointLabel.text = GameData.mPlayerData.m_Point.ToString();
    }


    void UserCorrectSet(string value)
    {
        this.mUserCorrectLabel.text = value;
    }

    void UserActionStart(int num)
    {
        // The tween group number selects which user animation plays: AnswerCheck uses 0 for
        // correct and 1 for wrong, and the answer timer uses 2 in its last ten seconds.
        this.mUserController.tweenGroup = num;
        this.mUserController.Play(true);
    }

    void TeacherImgSet(int state)
    {
        this.mTeacherImgSprite.spriteName = GameData.mTeacherImgStr[state];
    }



    public void NextRoundProcess()
    {
        // NextStepTimer waits mRoundResultTime seconds on this flag before asking the server to
        // move on.
        this.mNextStartBool = true;
        this.mRoundResultTimer = mRoundResultTime;

    }

    //다음 step으로 이동;
    public void NextStepTimer()
    {
        // Each call subtracts one frame's time. The action runs on the first call after the timer
        // reaches zero, and the timer is then reset for its next use.
        if (mRoundResultTimer > 0.0f)
        {
            this.mRoundResultTimer -= Time.deltaTime;
        }
        else if (mRoundResultTimer <= 0f)
        {
            mRoundResultTimer = mRoundResultTime;
            this.mRoundStep = RoundStep.Watting;
            this.mNextStartBool = false;

            
            // The next round starts only from NextRoundResultWBInfoUpdate, once the server
            // replies.
            WBInfoUpdate(false);
        }
    }


    public void CurrentRoundProcess()
    {
        mSoundManager.EffectSoundPlay(SoundData.mMyTurnStr);
        // The first call comes from GameStartTimer while mFirstStartBool is still true, so play
        // starts at mStartRound; later calls come after a correct answer and move to the next
        // round index.
        if (!this.mFirstStartBool)
        {
            WBData.mCurrentRound++;
        }
        this.mUserImgState = UserImgState.Nomal;
        this.UserImgSet((int)mUserImgState);
        this.TeacherImgSet(0);
        this.RoundViewerSet();
        // Play unlocks RepeatWord and DefinitionView, and QuestionStep.Start makes
        // QuestionAudioPlayProcess begin the lead-in countdown.
        this.mRoundStep = RoundStep.Play;
        this.mQuestionStep = QuestionStep.Start;
        // Each word gets the full answer time and a full progress bar.
        AnswerLimitTimerReset();
    }

    void FinishedProcess()
    {
        // FinishedTimer waits mFinishedTime seconds on this flag, so the result text stays visible
        // before the final server update.
        mFinishedStartBool = true;
        this.mFinishedStarTimer = mFinishedTime;
    }

    public void FinishedTimer()
    {
        if (mFinishedStarTimer > 0.0f)
        {
            this.mFinishedStarTimer -= Time.deltaTime;
        }
        else if (mFinishedStarTimer <= 0f)
        {
            mFinishedStarTimer = mFinishedTime;
            this.mFinishedStartBool = false;

            // Passing true routes the reply to FinishedResultWBInfoUpdate, which leads on to the
            // result list.
            WBInfoUpdate(true);

        }
    }

    //라운드 현황 셋팅 
    public void RoundViewerSet()
    {
        // Shows a window of round slots that ends with the first uncleared round. Slots fill from
        // the last array element backward with rising rounds; slots past mLastRound are hidden and
        // cleared rounds get a check mark. E.g. 5 slots, mWBClearStage 7 and mLastRound 10 give a
        // start value of 3, so slots 4 down to 0 show rounds 04 to 08, with 04 to 07 checked and
        // 08 unchecked.
        int _value = Mathf.Max(0, WBData.mWBClearStage - this.mRoundObj.Length + 1);
        for(int i = this.mRoundObj.Length - 1; i >= 0; --i)
        {
            if(_value >= WBData.mLastRound)
            {
                this.mRoundObj[i].SetActive(false);
            }
            else
            {
                this.mRoundObj[i].SetActive(true);
                UISprite _roundNum = ComponentUtility.Find<UISprite>(this.mRoundObj[i]);
                _roundNum.spriteName = string.Format("{0}{1:00}", mRoundSpritePrefix, _value + 1);
                Transform _checkTrans = this.mRoundObj[i].transform.FindChild("Sprite_check");
                _roundNum = ComponentUtility.Find<UISprite>(_checkTrans.gameObject);
                _roundNum.enabled = (_value < WBData.mWBClearStage ? true : false);
            }
            ++_value;
        }
        // mCurrentRound is zero-based, so round index 0 of 10 reads "ROUND 1/10".
        mTotalRoundLabel.text = "ROUND " + (WBData.mCurrentRound + 1) + "/" + WBData.mLastRound;
    }
    public void GameStartTimer()
    {
        if (mGameStartTimer > 0.0f)
        {
            mGameStartTimer -= Time.deltaTime;
        }
        else if (mGameStartTimer <= 0f)
        {
            mGameStartTimer = mGameStartGapTime;

            CurrentRoundProcess();
            mGameStartBool = false;
        }
    }

    public void QuestionAudioPlayProcess()
    {
        // Advances one step per call. Start shows the first countdown number, Count ticks the
        // countdown, Play plays the word once and opens the keyboard, and End runs the answer
        // timer on every call after that.
        switch (mQuestionStep)
        {
            case QuestionStep.Start:
                uiLabelSpecialLetters.text = string.Empty;

                // The keyboard stays blocked during the countdown, so no answer can be typed
                // before the word is heard.
                this.keyboardManager.KeyboardBlindControl(true);

                string _infoStr = string.Empty;

                //문제 시작일때
                if (mFirstStartBool)
                {
                    // The first word gets a 5-second lead-in and later words get 3. The full count
                    // shows here, then each QuestionCount tick shows the next lower one.
                    mQuestionCountRepeat = 5;
                    _infoStr = mQuestionStartStr;
                    _infoStr = _infoStr.Replace("mTime", (mQuestionCountRepeat--).ToString());
                    this.ContentAddProcess(_infoStr);
                }
                else
                {
                    // Later words use the shorter countdown and also play the next-word sound.
                    mQuestionCountRepeat = 3;
                    _infoStr = mNextStageStartStr;
                    _infoStr = _infoStr.Replace("mTime", (mQuestionCountRepeat--).ToString());
                    this.ContentAddProcess(_infoStr);
                    this.NextWordSoundPlay();
                }

                this.mQuestionStep = QuestionStep.Count;
                break;

            case QuestionStep.Count:
                this.QuestionCount();
                break;

            case QuestionStep.Play:
                // The special-letter hint for the word is shown just before it plays.
                SetUseSpecialLetters();

                this.keyboardManager.KeyboardBlindControl(false);
                this.mSoundManager.QuestionSoundPlay(WBData.mCurrentRound);//실제 문제 재생

                //문제가 출제되면 키보드 블라인드 해제
                this.mQuestionStep = QuestionStep.End;
                break;
            case QuestionStep.End:
                AnswerLimitTimer();
                break;
        }
    }

    void NextWordSoundPlay()
    {
        this.mSoundManager.EffectSoundPlay(SoundData.mNextWordStr);
    }
    //문제를 어느스트라이를 두고 출제 하는것
    void QuestionCount()
    {
        //인터벌 처리
        if (mQuestionCountTimer > 0)
        {
            mQuestionCountTimer -= Time.deltaTime;
        }
        else if (mQuestionCountTimer <= 0)
        {
            // With a first-word count of 5, the numbers 5, 4, 3, 2 and 1 each show for about a
            // second. When the count reaches 0, one more tick clears the text, ends the first-word
            // state and moves to Play.
            if (mQuestionCountRepeat > 0)
            {
                string _infoStr = string.Empty;
                //문제 시작일때
                if (mFirstStartBool)
                {
                    _infoStr = mQuestionStartStr;
                    _infoStr = _infoStr.Replace("mTime", mQuestionCountRepeat.ToString());
                    this.ContentAddProcess(_infoStr);
                }
                else
                {
                    _infoStr = mNextStageStartStr;
                    _infoStr = _infoStr.Replace("mTime", mQuestionCountRepeat.ToString());
                    this.ContentAddProcess(_infoStr);
                }
                mQuestionCountRepeat--;
            }
            else
            {
                // Clearing the flag here makes later rounds use the 3-second text and lets
                // CurrentRoundProcess advance the round.
                mFirstStartBool = false;
                this.ContentAddProcess(string.Empty);
                this.mQuestionStep = QuestionStep.Play;//문네가 출제됨.
            }
            // The interval is reset after every fire, including the last, so the next round's
            // countdown also starts with a full second.
            mQuestionCountTimer = 1f;
        }
    }
    #endregion
    #region 문제 출제 완료
    #region 버튼 클릭 처리

    public void RepeatWord()
    {
        // Works only while a word is in play, and replays the current word's sound.
        if (this.mRoundStep == RoundStep.Play)
        {
            this.SpeechEffectPlay(1);
            int _currentRound = WBData.mCurrentRound;
            this.mSoundManager.QuestionSoundPlay(_currentRound);
        }
    }

    public void DefinitionView()
    {
        if (this.mRoundStep == RoundStep.Play)
        {

            // Shows the definition bubble and plays a spoken request chosen by the player's sex
            // (index 0 for m_Sex 0, else 1). It then writes the current word's meaning into the
            // content label if that round has a question entry.
            this.SpeechEffectPlay(0);
            //혼잣말하기
            if(GameData.mPlayerData.m_Sex == 0)
            {
                this.mSoundManager.EffectSoundPlay(SoundData.mDefinitionStr[0]);
            }
            else
            {
                this.mSoundManager.EffectSoundPlay(SoundData.mDefinitionStr[1]);
            }

            int _currentRound = WBData.mCurrentRound;
            if (GameData.m_QuestionDic.ContainsKey(_currentRound))
            {


                this.ContentAddProcess("\n" + GameData.m_QuestionDic[_currentRound].mMeaning + "\n");
            }
        }
    }


    #endregion
    #endregion


    #region 컨텐츠 초기화
    public void ContentAddProcess(string strValue)
    {
        // Replaces the whole content text rather than appending to it; an empty string clears it.
        this.mContentLabel.text = strValue;
    }
    #endregion


    #region 문제 정답 체크 하는 부분

    public void AnswerCheck(string value)
    {
        uiLabelSpecialLetters.text = string.Empty;
        // Result blocks the Play-only buttons while the answer is judged; the branches below set
        // the step that follows.
        this.mRoundStep = RoundStep.Result;
        string _questionStr = GameData.m_QuestionDic[WBData.mCurrentRound].mQuestion;

        Debug.Log(GameData.m_QuestionDic[WBData.mCurrentRound].mQuestion + " : " + _questionStr  + " : " + value);
        // Case-sensitive, culture-aware comparison, so "Apple" against "apple" counts as wrong.
        if (string.Compare(_questionStr, value, false) == 0)
        {
            Debug.Log("Correct");
            this.GetPointEffectPlay(1);
            this.CorrectEffectPlay();
            this.mSoundManager.EffectSoundPlay(SoundData.mCorrectSoundStr);
            //문제 정답 및 오답 처리
            this.AddVoucher(GameOption.mWB_OneWordPassVoucher);


            string _infoStr = mQuestionCorrectStr.Replace("Value0", _questionStr);
            this.ContentAddProcess(_infoStr);
            this.mUserImgState = UserImgState.Success;
            this.UserImgSet((int)mUserImgState);
            this.TeacherImgSet(1);
            this.UserActionStart(0);
            // The answer is recorded in green; the record key is the number of records already
            // saved.
            RoundResultDataSave("[47C83E]" + _questionStr + "[-]", (int)AnswerResult.Correct);
            // mWBClearStage becomes the count of rounds cleared so far, e.g. answering index 2
            // sets it to 3, and the next question key is tested with that same number.
            int _renewCorrect = WBData.mCurrentRound + 1;

            WBData.mWBClearStage = _renewCorrect;
            RoundViewerSet();
            //다음 문제 처리
            if (GameData.m_QuestionDic.ContainsKey(_renewCorrect))
            {
                // More questions remain, so the keyboard is blocked and the wait toward the next
                // round begins.
                this.keyboardManager.KeyboardBlindControl(true);
                this.mRoundStep = RoundStep.Ready;


                this.UserCorrectSet(WBData.mWBClearStage.ToString());
                this.NextRoundProcess();
            }
            else
            {
                // Last question cleared: the all-clear point bonus is added on top of the voucher
                // and the finish sequence starts.
                this.UserCorrectSet(WBData.mWBClearStage.ToString());
                this.mRoundStep = RoundStep.Finish;
                this.FinishedProcess();
                AddPoint(GameOption.mWB_AllRoundClearPoint);
                WBData.mWBStageAllClear = true;

            }
        }
        else
        {
            Debug.Log("Incorrect");
            this.mSoundManager.EffectSoundPlay(SoundData.mIncorrectSoundStr);
            this.IncorrectEffectPlay();
            
            this.mUserImgState = UserImgState.Fail;
            UserImgSet((int)mUserImgState);
            this.TeacherImgSet(0);
            this.UserActionStart(1);
            
            // A retry keeps the step at Play with the same word, and the answer timer is not
            // reset; the user image returns to normal after two seconds.
            if (mReanswerCount > 0)
            {
                mReanswerCount--;
                mRoundStep = RoundStep.Play;
                this.ReanswerPopupSet();
                StartCoroutine(ReturnToNomal());
            }
            else
            {
                // With no retries left the game ends, showing the typed and the correct spelling;
                // the typed word is stored lowercased in the record.
                this.mRoundStep = RoundStep.Finish;
                string _infoStr = mQuestionWrongStr.Replace("Value0", value);
                _infoStr = _infoStr.Replace("Value1", _questionStr);
                this.ContentAddProcess(_infoStr);

                RoundResultDataSave("[FF5E00]" + value.ToLower() + "[-]", (int)AnswerResult.Incorrect);

                FinishedProcess();
            }
        }
    }
    IEnumerator ReturnToNomal()
    {
        // The two-second pause lets the fail image show before it returns to normal.
        yield return new WaitForSeconds(2f);

        this.mUserImgState = UserImgState.Nomal;
        UserImgSet((int)mUserImgState);
        this.TeacherImgSet(0);
    }

    #endregion
    #region 문제 답을 입력하는 제한시간
    void AnswerLimitTimer()
    {
        // Each call runs down mAnswerLimitTimer. When that reaches zero, the whole-second count
        // drops by one and the label updates, with a clock sound and animation when fewer than 11
        // seconds remained. E.g. with a limit of 30 the label goes 00:30, 00:29 … 00:00, and the
        // time-over branch runs once mAnswerLimitRepeat is 0 and the last second has also run out.
        if (mAnswerLimitRepeat >= 0f)
        {
            if (mAnswerLimitTimer > 0f)
            {
                mAnswerLimitTimer -= Time.deltaTime;
                this.TimerProgressBarSet(mAnswerLimitRepeat, mAnswerLimitTimer);
            }
            else if (mAnswerLimitRepeat == 0f)
            {
                this.mSoundManager.EffectSoundPlay(SoundData.mTimeOverStr);
                // Time over counts as an incorrect answer and ends the game whatever retries are
                // left.
                this.mRoundStep = RoundStep.Finish;
                string _infoStr = mTimeOverStr.Replace("Value0", GameData.m_QuestionDic[WBData.mCurrentRound].mQuestion);
                this.ContentAddProcess(_infoStr);

                //결과 데이터 쌓기
                RoundResultDataSave("[FF0000]Time Over[-]", (int)AnswerResult.Incorrect);

                FinishedProcess();
            }
            else
            {
                if(mAnswerLimitRepeat < 11)
                {
                    this.mSoundManager.EffectSoundPlay(SoundData.mClockStr);
                    UserActionStart(2);
                }

                mAnswerLimitTimer = 1F;
                mAnswerLimitRepeat--;
                this.mTimerLabel.text = this.ChangeOfTimeForm(mAnswerLimitRepeat);
            }
        }
    }

    public void TimerProgressBarSet(int value, float second)
    {
        float _progresValue = 0f;
        // Fraction of the limit still left, counting the partial second: e.g. limit 30, value 30
        // and 0.5 s left gives (30 - 1 + 0.5) / 30 ≈ 0.98.
        float _value = (float)value - 1 + second;
        _progresValue = (_value / GameOption.mWB_AnswerInputTimer);

        mTimerSlider.value = _progresValue;
    }

    public string ChangeOfTimeForm(int time)
    {
        string _value = string.Empty;
        string _minute = string.Empty;
        string _second = string.Empty;

        // Splits whole seconds into two-digit minutes and seconds, e.g. 75 gives "01:15".
        _minute = (time / mMinute).ToString("00");
        _second = (time % mMinute).ToString("00");

        _value = _minute.ToString() + ":" + _second.ToString();
        return _value;

    }

    //timer 초기화
    void AnswerLimitTimerReset()
    {
        // The bar is set full: (limit - 1 + 1) / limit = 1.
        this.mAnswerLimitRepeat = (int)GameOption.mWB_AnswerInputTimer;
        this.mAnswerLimitTimer = 1f;
        this.mTimerLabel.text = this.ChangeOfTimeForm(this.mAnswerLimitRepeat);
        TimerProgressBarSet(this.mAnswerLimitRepeat, mAnswerLimitTimer);
    }
    #endregion

    #region 이팩트 처리

    public void GetPointEffectPlay(int value)
    {
        // mGetEffectPlayer is shared with the speech bubble, so each call first points it at its
        // own target.
        this.mGetEffectPlayer.tweenTarget = this.mGetPointEffect;

        this.mGetEffectPlayer.Play(true);
        // The label shows the per-word voucher amount from GameOption.
        mGetPointLabel.text = "[01D9FF]+" + GameOption.mWB_OneWordPassVoucher + "[-]\n[FFF043]VOUCHER[-]";
        // When the forward tween finishes, the reverse handler plays it back and removes itself,
        // so each forward play runs the reverse only once and handlers do not pile up.
        EventDelegate.Add(this.mGetEffectPlayer.onFinished, GetPointEffectReversPlay);

    }

    public void GetPointEffectReversPlay()
    {
        this.mGetEffectPlayer.tweenTarget = this.mGetPointEffect;
        this.mGetEffectPlayer.Play(false);
        EventDelegate.Remove(this.mGetEffectPlayer.onFinished, GetPointEffectReversPlay);
    }

    public void CorrectEffectPlay()
    {
        // mAnswerEffectPlayer is shared by the correct and incorrect effects, so the target is set
        // again before each play.
        this.mAnswerEffectPlayer.tweenTarget = this.mCorrectEffect;
        this.mAnswerEffectPlayer.Play(true);
        EventDelegate.Add(this.mAnswerEffectPlayer.onFinished, CorrectEffectReversPlay);
    }

    public void CorrectEffectReversPlay()
    {
        this.mAnswerEffectPlayer.tweenTarget = this.mCorrectEffect;
        this.mAnswerEffectPlayer.Play(false);

        EventDelegate.Remove(this.mAnswerEffectPlayer.onFinished, CorrectEffectReversPlay);
    }

    public void IncorrectEffectPlay()
    {
        this.mAnswerEffectPlayer.tweenTarget = this.mIncoreectEffect;

        this.mAnswerEffectPlayer.Play(true);

        EventDelegate.Add(this.mAnswerEffectPlayer.onFinished, IncorrectEffectReversPlay);
    }

    public void IncorrectEffectReversPlay()
    {
        this.mAnswerEffectPlayer.tweenTarget = this.mIncoreectEffect;
        this.mAnswerEffectPlayer.Play(false);

        EventDelegate.Remove(this.mAnswerEffectPlayer.onFinished, IncorrectEffectReversPlay);
    }

    private bool speechEffectStart = false;
    public void SpeechEffectPlay(int num)
    {
        // The guard stops repeated button presses from restarting the bubble or adding a second
        // finish handler while it is showing; SpeechEffectReversPlay clears it.
        if(!speechEffectStart)
        {
            this.mSpeechEffectLabel.text = this.mSpeechEffectStr[num];
            this.mGetEffectPlayer.tweenTarget = this.mSpeechEffect;

            this.mGetEffectPlayer.Play(true);

            EventDelegate.Add(this.mGetEffectPlayer.onFinished, SpeechEffectReversPlay);
            speechEffectStart = true;
        }
        
    }


    public void SpeechEffectReversPlay()
    {
        this.mGetEffectPlayer.tweenTarget = this.mSpeechEffect;
        this.mGetEffectPlayer.Play(false);
        speechEffectStart = false;
        EventDelegate.Remove(this.mGetEffectPlayer.onFinished, SpeechEffectReversPlay);
    }


    public void ReanswerPopupSet()
    {
        // Back key handling is switched off while the retry popup is open; UseBackKey switches it
        // back on.
        GameData.isUseBackKey = false;
        mReanswerPopup.SetActive(true);
    }


    #endregion
    #region 포인트 및 바우처 계산 저장
    public void AddVoucher(float value)
    {
        // Rewards accumulate in WBData over the whole game.
        WBData.mGetVoucher += value;
    }

    public void AddPoint(float value)
    {
        WBData.mGetPoint += value;
    }

    #endregion
    private void RoundResultDataSave(string answerword, int result)
    {
        RoundResultData _roundResult = new RoundResultData();
        _roundResult.mRound = WBData.mCurrentRound;
        _roundResult.mCorrectWord = GameData.m_QuestionDic[WBData.mCurrentRound].mQuestion;
        _roundResult.mAnswerWord = answerword;
        _roundResult.mAnswerResult = (AnswerResult)result;
        // Keys are 0, 1, 2 … in the order results are saved, not round numbers; GameResultListView
        // reads them back in that order.
        int _length = WBData.mRoundResultDic.Count;
        WBData.mRoundResultDic.Add(_length, _roundResult);

        Debug.Log(WBData.mRoundResultDic[_length].mRound + " : " + WBData.mRoundResultDic[_length].mCorrectWord + " : " + WBData.mRoundResultDic[_length].mAnswerWord + " : "
             + WBData.mRoundResultDic[_length].mAnswerResult);
    }

    //결과 리스트 보기전 마지막 느낌의 최후의 안정기
    #region 결과 리스트 보기전 마지막 느낌의 최후의 안정기
    public void FinishedStrViewStart()
    {
        // Starts the one-second pause, run by FinishedStrViewTimer, between the closing text and
        // the result list.
        this.mSoundManager.EffectSoundPlay(SoundData.mGameUpStr);
        this.ContentAddProcess(mFinishedStr);
        this.mFinishedStrViewBool = true;
    }

    public void FinishedStrViewTimer()
    {
        // Decrements each frame. Once the pause is over it resets to 1 s for the next game and
        // builds the result list.
        if (mFinishedStrViewTime > 0)
        {
            mFinishedStrViewTime -= Time.deltaTime;
        }
        else if (mFinishedStrViewTime <= 0)
        {
            mFinishedStrViewTime = 1.0f;
            this.mFinishedStrViewBool = false;
            this.GameResultListView();

        }
    }
    #endregion
    #region 결과리스트 처리
    public void GameResultListView()
    {
        // The lookup map and the rows already under mResultParent are cleared before the rows are
        // made again.
        mResultObjDic.Clear();
        GameObjectUtility.DestroyAllChildren(mResultParent);
        // One row is made per round of the game, whether or not a result was saved for it.
        int _length = WBData.mLastRound;


        this.mResultViewObj.SetActive(true);


        for (int i = 0; i < _length; ++i)
        {
            GameObject _resultObj = null;
            // Even and odd rows use the two row prefabs in turn.
            if (i % 2 == 0)
            {
                _resultObj = this.mResultObj0;
            }
            else if ((i % 2 == 1))
            {
                _resultObj = this.mResultObj1;
            }



            GameObject _result = UnityEngine.Object.Instantiate(_resultObj) as GameObject;

            _result.name = i.ToString();
            // localScale is reset to 1 after parenting, since assigning transform.parent keeps the
            // world scale.
            _result.transform.parent = mResultParent.transform;
            _result.transform.localScale = new Vector3(1f, 1f, 1f);

            GameObject _roundLabel = _result.transform.FindChild(mR_RoundStr).gameObject;
            GameObject _correctLabel = _result.transform.FindChild(mR_CorrectAnswerStr).gameObject;

            GameObject _aswerLabel = _result.transform.FindChild(mR_UserAnswerStr).gameObject;
            GameObject _resultLabel = _result.transform.FindChild(mR_ResultStr).gameObject;

            GameObject _wrongStr = _result.transform.FindChild(mR_WrongStr).gameObject;

            // Row i shows the i-th saved record; rows with no record show only the number i + 1
            // and the wrong marker.
            if (WBData.mRoundResultDic.ContainsKey(i))
            {
                _roundLabel.GetComponent<UILabel>().text = (WBData.mRoundResultDic[i].mRound + 1).ToString();
                _correctLabel.GetComponent<UILabel>().text = WBData.mRoundResultDic[i].mCorrectWord;
                _aswerLabel.GetComponent<UILabel>().text = WBData.mRoundResultDic[i].mAnswerWord;
                _resultLabel.GetComponent<UILabel>().text = WBData.mRoundResultDic[i].mAnswerResult.ToString();

                _wrongStr.SetActive(false);
            }
            else
            {
                _roundLabel.GetComponent<UILabel>().text = (i + 1).ToString();
                _correctLabel.SetActive(false);
                _aswerLabel.SetActive(false);
                _resultLabel.SetActive(false);
                _wrongStr.SetActive(true);
            }

            this.mResultObjDic.Add(i, _result);
           
        }


        // Lays out the new rows in the grid once all of them are added.
        this.mResultParent.GetComponent<UIGrid>().Reposition();
    }
    #endregion

    #region 도움말 창 처리
    public void HelpPlay()
    {
        GameData.isUseBackKey = false;
        this.mHelpEndObj.SetActive(true);

        // Each help object is tweened in turn, 0.2 s apart, by retargeting one UIPlayTween.
        StartCoroutine(HelpContentOrderPlayer(true));
    }

    IEnumerator HelpContentOrderPlayer(bool forward)
    {
        for (int i = 0; i < mHelpObj.Length; ++i)
        {
            mHelpTweenPlayer.tweenTarget = mHelpObj[i];
            mHelpTweenPlayer.Play(forward);
            yield return new WaitForSeconds(0.2f);
        }

    }

    public void HelpReversePlay()
    {
        this.mHelpEndObj.SetActive(false);

        // Plays the same staggered sequence backward to hide the help objects.
        StartCoroutine(HelpContentOrderPlayer(false));
        GameData.isUseBackKey = true;
    }

    #endregion

    #region 게임 종료.
    public void QuitPlay()
    {
        GameData.isUseBackKey = false;
        // The blind is shown along with the quit dialog tween, and back key handling stays off
        // until QuitReversePlay.
        this.mQuitBlind.SetActive(true);
        this.mQuitTweenPlayer.tweenTarget = this.mQuitObj;
        this.mQuitTweenPlayer.Play(true);
    }


    public void QuitReversePlay()
    {
        this.mQuitBlind.SetActive(false);
        this.mQuitTweenPlayer.tweenTarget = this.mQuitObj;
        this.mQuitTweenPlayer.Play(false);
        GameData.isUseBackKey = true;
    }

    public void QuitProcess()
    {

        this.mGameManager.ReturnToMain();
    }

    #endregion
    #region 안드로이드 전용 키 조작
    public void UseBackKey()
    {
        GameData.isUseBackKey = true;
    }
    #endregion

    private void SetUseSpecialLetters()
    {
        // Builds a hint line from the fixed prefix followed by each special letter the word needs,
        // separated by spaces; words with none clear the label.
        if (GameData.m_QuestionDic[WBData.mCurrentRound].listUseSpeciallLetters.Count > 0)
        {
            string str = "입력할 특수 문자 : ";

            for (int i = 0; i < GameData.m_QuestionDic[WBData.mCurrentRound].listUseSpeciallLetters.Count; ++i)
            {
                str += " " + GameData.m_QuestionDic[WBData.mCurrentRound].listUseSpeciallLetters[i];
            }

            uiLabelSpecialLetters.text = str;
        }
        else
        {
            uiLabelSpecialLetters.text = string.Empty;
        }
    }

    #region Network
    void WBInfoUpdate(bool isFinished)
    {
        // Loading shows until the server replies; both callbacks end it before moving on.
        mGameManager.StartLoading();
        if (!isFinished)
        {
            // Sends the clear stage and round count; the callback chosen by isFinished decides
            // what runs next.
            mGameManager.RequestWBInfoUpdate(NextRoundResultWBInfoUpdate, WBData.APIResultNum, WBData.mLastRound, WBData.mWBClearStage);
        }
        else
        {
            mGameManager.RequestWBInfoUpdate(FinishedResultWBInfoUpdate, WBData.APIResultNum, WBData.mLastRound, WBData.mWBClearStage);
        }
    }

    void NextRoundResultWBInfoUpdate(ResultWBInfoUpdateData i_data)
    {
        mGameManager.EndLoading();
        Debug.Log("NextRoundResultWBInfoUpdate" + i_data.wbId + " : " + i_data.rewardPoint + " : " + i_data.obtainVoucher + " : " + i_data.message);
        // mFirstStartBool is false by now, so this advances mCurrentRound to the next word.
        CurrentRoundProcess();
    }

    void FinishedResultWBInfoUpdate(ResultWBInfoUpdateData i_data)
    {
        mGameManager.EndLoading();
        Debug.Log("FinishedResultWBInfoUpdate" + i_data.wbId + " : " + i_data.rewardPoint + " : " + i_data.obtainVoucher + " : " + i_data.message);
        // Shows the closing text; FinishedStrViewTimer then opens the result list.
        FinishedStrViewStart();
    }
    #endregion
}
