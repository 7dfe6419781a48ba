/*
 * Runs the play scene of the WB game on top of WBGameProcess, whose flags, round step and timers
 * Update polls every frame. Keyboard callbacks type letters into m_OutputLabel, and Submit hands
 * the text to AnswerCheck. Two end paths send the same game-end request: OK stores the voucher and
 * point rewards and opens the result scene, while Quit passes to QuitProcess.
 */
using QuameNex;
using UnityEngine;

public class WBGamePlayManager : WBGameProcess
{
    #region Object, Variabled
    public UILabel m_OutputLabel;
    #endregion

    private void Awake()
    {
        mSoundManager = ComponentUtility.Find<SoundManager>(ObjectNames.m_SoundManager);
        mGameManager = ComponentUtility.Find<GameManager>(ObjectNames.m_DataManager);
    }

    // Use this for initialization
    private void Start()
    {
        GameData.isLoading = false;

        // Turns the background music down only when it is enabled and still audible, so the
        // question audio is easier to hear.
        if (GameOption.mBackgroundSound)
        {
            if (mSoundManager.BGSoundVolumValue() > 0)
            {
                mSoundManager.BGSoundVolumDown();
            }
        }

        // Game state is set up before the keyboard callbacks are wired, so key presses find it
        // ready.
        FirstStartSet();

        KeyboardProcessAdd();

        GameData.isUseBackKey = true;
    }

    // Update is called once per frame
    private void Update()
    {
        // Each flag is checked separately, so several timers can advance in the same frame.
        if (mGameStartBool)
        {
            GameStartTimer();
        }

        if (mNextStartBool)
        {
            NextStepTimer();
        }

        if (mFinishedStartBool)
        {
            FinishedTimer();
        }

        // Question audio is handled every frame while the round is in the Play step.
        if (mRoundStep == RoundStep.Play)
        {
            QuestionAudioPlayProcess();
        }

        if (mFinishedStrViewBool)
        {
            FinishedStrViewTimer();
        }

        if( Input.anyKey && GameData.isUseBackKey )
        {
            if (!GameData.isLoading)
            {
                if (Input.GetKey(KeyCode.Escape))
                {
                    QuitBtnClick();
                }
            }
        }


    }

    #region  Process Method
    private void SubmitProcess()
    {
        // A submit is ignored until the question step reaches End, so an answer cannot be sent
        // while the question is still being presented.
        if (mQuestionStep == QuestionStep.End)
        {
            Debug.Log(m_OutputLabel.text + " : " + m_OutputLabel.text.Length);
            // The answer is shown in the content area between newlines, checked, and then the
            // input is cleared for the next question.
            ContentAddProcess("\n" + m_OutputLabel.text + "\n");
            AnswerCheck(m_OutputLabel.text);
            m_OutputLabel.text = string.Empty;
        }

    }

    private void DeleteProcess()
    {
        int _outputLabelLength = m_OutputLabel.text.Length;

        // Removes the last character. On empty input it only logs the length, so Delete never
        // throws.
        if (_outputLabelLength > 0)
        {
            m_OutputLabel.text = m_OutputLabel.text.Substring(0, _outputLabelLength - 1);
        }
        else
        {
            Debug.Log(_outputLabelLength);
        }
    }

    private void SpaceProcess()
    {
        m_OutputLabel.text = m_OutputLabel.text + " ";

    }

    private void RepeatWordProcess()
    {
        RepeatWord();
    }

    private void DefinitionProcess()
    {
        DefinitionView();
    }

    private void AlphabetProcess(string i_alphabet)
    {
        // Letter keys play their letter sound before appending; special characters append
        // silently.
        mSoundManager.AlphabetSoundPlay(i_alphabet);

        m_OutputLabel.text = m_OutputLabel.text + i_alphabet;
    }

    private void SpecialLettersProcess(string i_sl)
    {
        m_OutputLabel.text = m_OutputLabel.text + i_sl;
    }
    #endregion

    private void KeyboardProcessAdd()
    {
        // The seven callbacks are passed by position, so their order must follow
        // SetButtonCallbackDelegate's parameter order.
        keyboardManager.SetButtonCallbackDelegate(AlphabetProcess, SpecialLettersProcess, SubmitProcess, DeleteProcess, SpaceProcess, RepeatWordProcess, DefinitionProcess);
    }

    #region  Event
    public void OkBtnClick()
    {
        mGameManager.StartLoading();
        // Sends the same end request as QuitOkBtnClick; here the reply stores the voucher and point
        // rewards and then opens the result scene.
        mGameManager.RequestWBGameEndAPI(new System.Action<WBGameEndResult>(GameEndWBEndAPICall), WBData.APIResultNum, WBData.mLastRound, WBData.mWBClearStage);
    }

    public void MoveGameResult()
    {
        WBData.mGameStep = WBGameStep.GameResult;
        Application.LoadLevel(LevelNames.m_WB_GameResult);
    }

    public void HelpBtnClick()
    {
        HelpPlay();
    }

    public void HelpEndClick()
    {
        HelpReversePlay();
    }

    public void QuitBtnClick()
    {
        QuitPlay();
    }

    public void QuitOkBtnClick()
    {
        mGameManager.StartLoading();
        mGameManager.RequestWBGameEndAPI(new System.Action<WBGameEndResult>(QuitWBEndAPICall), WBData.APIResultNum, WBData.mLastRound, WBData.mWBClearStage);
    }

    #region API
    private void GameEndWBEndAPICall(WBGameEndResult i_data)
    {
        // Rewards are stored in WBData before the result scene loads.
        WBData.mGetVoucher = i_data.obtainVoucher;
        WBData.mGetPoint = i_data.rewardPoint;

        MoveGameResult();
    }

    private void QuitWBEndAPICall(WBGameEndResult i_data)
    {
        // The reply's reward fields are ignored on quit; only QuitProcess runs.
        QuitProcess();
    }
    #endregion

    public void QuitCancelBtnClick()
    {
        QuitReversePlay();
    }
    #endregion
}
