/*
 * Runs the player's side of a networked spelling round. Awake looks up the sound, data and Photon
 * components by object name. Start sets up the keyboard callbacks and requests the room's user
 * list, and Update then drives the round's RoundStep state machine once per frame. Every keyboard
 * and hint action is gated on LOBData.mMyTurn and goes to mPhotonNetwork under a string event
 * name. Keyboard events carry the whole current label text rather than a single key, so other
 * clients can mirror the label.
 */
using UnityEngine;

public class LOBGamePlayManager : LOBGameProcess 
{
    public UILabel m_OutputLabel;
    [SerializeField]
    BoxCollider boxColliderOutput;
    [SerializeField]
    UIInput uiInputOutput;
	// Use this for initialization

	void Awake()
	{
        // These lookups run in Awake so Start and Update can use the fields; a missing object
        // makes GameObject.Find return null and the GetComponent call throw.
        mSoundManager = GameObject.Find(ObjectNames.m_SoundManager).GetComponent<SoundManager>();
        mGameManager = GameObject.Find(ObjectNames.m_DataManager).GetComponent<GameManager>();
        mPhotonNetwork = GameObject.Find(ObjectNames.m_PhotonNetwork).GetComponent<GamePhoton>();
	}

    void Start()
    {
        GameData.isLoading = false;
        // Background music is turned down only when the background sound option is on and its
        // volume is above zero.
        if (GameOption.mBackgroundSound)
            if (mSoundManager.BGSoundVolumValue() > 0.0f)
                mSoundManager.BGSoundVolumDown();

        FirstStartSet();        
        KeyboardProcessAdd();
        mPhotonNetwork.UserListRequest("GameRoom");
        // With this collider disabled the output box takes no clicks, so text reaches the label
        // only through the keyboard callbacks.
        boxColliderOutput.enabled = false;
        GameData.isUseBackKey = true;
        
    }

	// Update is called once per frame

    #region Process ( Common )
	void Update()
    {
        if (mGameStartBool)
        {
            GameStartTimer();
        }
        if (mAddRoundWattingBool)
        {
            AddGameWattingTimer();
        }
        // Ready waits until the game start timer has stopped and the current question's audio is
        // downloaded.
        if (mRoundStep == RoundStep.Ready && !mGameStartBool)
        {
            if (GameData.m_QuestionDic[LOBData.mCurrentQuestionNum].mQuestionAudioDownloadBool)
            {
                // The step is set to Watting before the network call, so this branch cannot fire
                // again next frame and send the signal twice.
                mRoundStep = RoundStep.Watting;
                mPhotonNetwork.NextStepStart();
            }
        }
        else if (mRoundStep == RoundStep.Play)
        {
            QuestionAudioPlayProcess();
        }
        else if (mRoundStep == RoundStep.Result)
        {
            NextStepTimer();
        }
        else if (mRoundStep == RoundStep.Finish)
        {
            // The result view timer takes priority; the list view timer runs only while the result
            // view is not running.
            if (mGameResultViewStartBool)
            {
                GameResultViewTimer();
            }
            else if (mGameResultListViewStartBool)
            {
                GameResultListViewTimer();
            }
        }
        if (mMoveResultSceneBool)
        {
            MoveResultSceneTimer();
        }
        // Escape quits only while the back key is allowed and nothing is loading.
        if (Input.anyKey && GameData.isUseBackKey && !GameData.isLoading && Input.GetKey(KeyCode.Escape))
        {
                QuitBtnClick();
        }
    }
    #endregion

    
    #region Process ( Round Resuleted )

    
    

    #endregion
    
    #region KeyboardButton

    void SubmitProcess()
    {
        if (LOBData.mMyTurn)
        {

            Debug.Log(m_OutputLabel.text+" : "+m_OutputLabel.text.Length); 
            // After sending, the label and input field are cleared and the input deselected, so
            // the next entry starts empty.
            mPhotonNetwork.KeyboardEvent("Submit", m_OutputLabel.text);
            m_OutputLabel.text = string.Empty;
            uiInputOutput.value = string.Empty;
            uiInputOutput.isSelected = false;
        }
    }

    void DeleteProcess()
    {
        // Delete sends the shortened text as input, so other clients mirror it; on an empty label
        // nothing is removed.
        if (LOBData.mMyTurn)

            if (m_OutputLabel.text.Length > 0)
            {
                m_OutputLabel.text = m_OutputLabel.text.Substring(0, m_OutputLabel.text.Length - 1);
                mPhotonNetwork.KeyboardEvent("Input", m_OutputLabel.text);
            }
            else
            {
                Debug.Log(m_OutputLabel.text.Length);
            }
    }

    void SpaceProcess()
    {
        if (LOBData.mMyTurn)
        {
            // The text sent already includes the new space.
            m_OutputLabel.text += " ";
            mPhotonNetwork.KeyboardEvent("Space", m_OutputLabel.text);
        }
    }

    void RepeatWordProcess()
    {
        if (LOBData.mMyTurn)
        {
            // Repeat word plays speech effect 1; Definition below plays speech effect 0.
            SpeechEffectPlay(1);
            mPhotonNetwork.KeyboardEvent("RepeatWord", m_OutputLabel.text);
        }
    }

    void DefinitionProcess()
    {
        if (LOBData.mMyTurn)
        {
            SpeechEffectPlay(0);
            // An m_Sex of 0 picks the first definition sound; any other value picks the second.
            if (GameData.mPlayerData.m_Sex == 0)
            {
                mSoundManager.EffectSoundPlay(SoundData.mDefinitionStr[0]);
            }
            else
            {
                mSoundManager.EffectSoundPlay(SoundData.mDefinitionStr[1]);
            }
            mPhotonNetwork.KeyboardEvent("Definition", m_OutputLabel.text);
        }
    }

    void AlphabetProcess(string i_alphabet)
    {
        if (LOBData.mMyTurn)
        {
            mSoundManager.AlphabetSoundPlay(i_alphabet);
            // The letter is appended before sending, so the event carries the full word so far.
            m_OutputLabel.text += i_alphabet;
            mPhotonNetwork.KeyboardEvent("Input", m_OutputLabel.text);
        }
    }

    void SpecialLettersProcess(string i_sl)
    {
        if (LOBData.mMyTurn)
        {
            m_OutputLabel.text += i_sl;
            mPhotonNetwork.KeyboardEvent("Input", m_OutputLabel.text);
        }
    }

    void KeyboardProcessAdd()
    {
        // The seven methods are passed positionally, so they must stay in the order the keyboard
        // manager expects.
        keyboardManager.SetButtonCallbackDelegate(AlphabetProcess, SpecialLettersProcess, SubmitProcess, DeleteProcess, SpaceProcess, RepeatWordProcess ,DefinitionProcess);
    }

    #endregion

    #region ButtonEvnet

    public void PassBtnClick()
    {
        if (LOBData.mMyTurn && mQuestionStep == QuestionStep.End)
        {
            // Spendable points are the stored total plus points gained in this game. For example
            // 30 stored plus 5 gained is 35; against a cost of 40 the popup opens and nothing is
            // sent.
            if (GameData.mPlayerData.m_Point + LOBData.mGetPointFloat < GameOption.mLOB_PassUsePoint)
            {
                StartLowerPointPopup(GameOption.mLOB_PassUsePoint);
                return;
            }
            
            // Pass clears the typed text before the request, and its cost is mLOB_PassUsePoint
            // rather than the hint cost.
            m_OutputLabel.text = string.Empty;

            mPhotonNetwork.HintUse("Pass");
        }
    }

    /// <summary>
    /// Unique, FirstLetters, Consonant and Vowel share one check against mLOB_HintUsePoint and
    /// differ only in the hint name sent.
    /// </summary>
    public void UniqueBtnClick()
    {
        if (LOBData.mMyTurn && mQuestionStep == QuestionStep.End)
        {
            if (GameData.mPlayerData.m_Point + LOBData.mGetPointFloat < GameOption.mLOB_HintUsePoint)
            {
                StartLowerPointPopup(GameOption.mLOB_HintUsePoint);
                return;
            }
            
            mPhotonNetwork.HintUse("Unique");
        }
    }

    public void FirstLettersBtnClick()
    {
        if (LOBData.mMyTurn && mQuestionStep == QuestionStep.End)
        {
            if (GameData.mPlayerData.m_Point + LOBData.mGetPointFloat < GameOption.mLOB_HintUsePoint)
            {
                StartLowerPointPopup(GameOption.mLOB_HintUsePoint);
                return;
            }

            mPhotonNetwork.HintUse("FirstLetters");
        }
    }

    public void ConsonantBtnClick()
    {
        if (LOBData.mMyTurn && mQuestionStep == QuestionStep.End)
        {
            if (GameData.mPlayerData.m_Point + LOBData.mGetPointFloat < GameOption.mLOB_HintUsePoint)
            {
                StartLowerPointPopup(GameOption.mLOB_HintUsePoint);
                return;
            }

            mPhotonNetwork.HintUse("Consonant");          
        }
    }

    public void VowelBtnClick()
    {
        if (LOBData.mMyTurn && mQuestionStep == QuestionStep.End)
        {
            if (GameData.mPlayerData.m_Point + LOBData.mGetPointFloat < GameOption.mLOB_HintUsePoint)
            {
                StartLowerPointPopup(GameOption.mLOB_HintUsePoint);
                return;
            }

            mPhotonNetwork.HintUse("Vowel");            
        }
    }

    public void OkBtnClick()
    {
        // The OK button only starts the game result request.
        GameResultRequest();
    }

    public void HelpBtnClick()
    {
        HelpPlay();        
    }

    public void QuitBtnClick()
    {
        // The quit button and Escape both open the quit prompt through QuitPlay.
        QuitPlay();
    }

    public void QuitOkBntClick()
    {
        // Confirming the prompt runs QuitProcess.
        QuitProcess();
    }

    public void QuitCancelBtnClick()
    {
        // Cancelling reverses the quit prompt and stays in the game.
        QuitReversePlay();
    }
    
	#endregion

}
