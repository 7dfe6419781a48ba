/*
 * Shows the end-of-game result screen and lets the player go on to the waiting room or back to the
 * lobby. Start kicks off a chain of calls: user info request, then the point event check, then
 * SetPointEventLabel, which ends loading and runs StartSet. StartSet then lays out the reward
 * panels from LOBData.mGameResultData. Each panel shown is moved into the next free slot, and its
 * reward is added to mTotalPoint. Once Start arms it, a countdown in Update sends the player to
 * the lobby through Photon when it reaches zero. Scene loads happen only in GoWattingRoom and
 * GoLobby.
 */
using UnityEngine;
using System;
using System.Collections;
using QuameNex;

public class LOBGameResultManager : MonoBehaviour {
	private SoundManager mSoundManager;
	private GameManager mGameManager;
	private GamePhoton mPhotonNetwork;
	
	/// <summary>
	/// Index 0 is shown for rank 1 and index 1 for any other rank.
	/// </summary>
	public GameObject[] mResultViewObj;
	/// <summary>
	/// Panels by index: 0 championship prize, 1 all-round prize, 2 round bonus, 3 cost.
	/// mGetRewardPosObj holds the slots they are moved into, filled in order.
	/// </summary>
	public GameObject[] mGetRewardObj;
	public GameObject[] mGetRewardPosObj;
	public UISprite mUserImgSprite;
	public UILabel mTotalPointsLabel;
	public GameObject QuitPopupObj;
	public UIPlayTween PopupController;
	
	private string mChampionshipPrizeLabelStr = "Label_championship_prize";
	private string mAllRoundPrizeLabelStr = "Label_all_round_prize";
	private string[] mRoundBonusLabelStr = 
	{
		"Label_round_count"
	,	"Label_round_point"
	,	"Label_round_bonus"
	};
	private string mCostLabelStr = "Label_round_bonus";
	private ArrayList mGetRewardArr = new ArrayList();
	
	/// <summary>
	/// The first index comes from sex (0 gives row 0, anything else row 1). The second is 0 for a
	/// winner and 1 otherwise.
	/// </summary>
	private static string[][] UserImgStr = 
	{
		new string[]
		{
			"game-finish_boy"
		,	"game-over_boy"
		}
	,	new string[]
		{
			"character"
		,	"character_game-over"
		}
	};
	
	/// <summary>
	/// Starts at 0 and is only added to in ResultDataViewSet, which runs once per StartSet.
	/// </summary>
	private float mTotalPoint;
	
	[SerializeField]
	private UILabel uiLabelCountdown;
	[SerializeField]
	private float remainTime = 30f;
	private bool isCount = false;
	public GameObject mTicketZeroPopup;
	
	[SerializeField]
	private GameObject goDestoryRoomPopup;
	
	private int pointRate;
	private bool isPointEvent;
	/// <summary>
	/// Makes Update skip exactly one counting frame after isCount is first set in Start.
	/// </summary>
	private bool forcePassOneFrame = true;	
	private string pointEventStr = "X {0}";
	
	void Awake ()
	{
		mSoundManager = ComponentUtility.Find<SoundManager>(ObjectNames.m_SoundManager);
		mGameManager = ComponentUtility.Find<GameManager>(ObjectNames.m_DataManager);
		
		mPhotonNetwork = ComponentUtility.Find<GamePhoton>(ObjectNames.m_PhotonNetwork);
	}
		
	void Start ()
	{
		GameData.isLoading = false;
		
		if(GameOption.mBackgroundSound)
		{
			if(null != mSoundManager && mSoundManager.BGSoundVolumValue() <= 0f)
			{
				mSoundManager.BGSoundVolumUp();
			}
		}
		
		mGameManager.StartLoading();
		
		mGameManager.RequestUserInfoAPI(UserInfoResult);
		
		mSoundManager.EffectSoundPlay(SoundData.mGameEndStr);
		
		GameData.isUseBackKey = true;
		
		isCount = true;
	}
	
	void Update()
	{
		if(isCount == false)
		{
			return;
		}
		
		if(forcePassOneFrame)
		{
			forcePassOneFrame = false;
			return;
		}
		
		// Once the timer has hit zero, Update returns here, so GoLobbyBtnClick fires only once and
		// Escape is no longer checked.
		if(remainTime == 0f)
		{
			return;
		}
		
		// Clamped at 0 so the exact equality tests can match. Convert.ToInt32 rounds to the
		// nearest integer, so 29.6 shows "30" and 0.4 shows "0".
		remainTime = Mathf.Max(0, remainTime - Time.deltaTime);
		uiLabelCountdown.text = Convert.ToInt32(remainTime).ToString();
		
		if(remainTime == 0f)
		{
			GoLobbyBtnClick();
		}
		

		if(Input.anyKey && GameData.isUseBackKey && !GameData.isLoading)
		{
			if (Input.GetKey(KeyCode.Escape))
			{
				GoLobbyBtnClick();
			}
		}
	}

	void UserInfoResult( UserInfoResult i_reuslt )
	{
		mGameManager.UserInfoSet(i_reuslt);
		
		//point event check
		mGameManager.RequestPointEventCheck(SetPointEventLabel);
	}

	private void ResultDataViewSet()
	{
		// count is the index of the next free slot. Example: rank 2 with mRound greater than
		// mLastRound shows only panels 2 and 3, in slots 0 and 1.
		int count = 0;
		// Every panel is hidden first, so a skipped panel stays hidden.
		for(int i = 0; i < mGetRewardObj.Length; i++)
		{
			mGetRewardObj[i].SetActive(false);
		}
		
		Debug.Log("MyResultRank : " + LOBData.mGameResultData.mResultRank);
		
		if(LOBData.mGameResultData.mResultRank == 1)
		{
			mResultViewObj[0].SetActive(true);
			mResultViewObj[1].SetActive(false);
			
			SetUserImg(0);
			
			GetRewardObjSet(0, count);
			// The total gets the full reward, while the label shows the reward divided by
			// pointRate. For example, 500 with rate 5 is added as 500 and shown as "100 X 5".
			mTotalPoint += LOBData.mGameResultData.mResultWinnerReward;
          
            string pointEventWinnerReward;
            if (isPointEvent)
            	pointEventWinnerReward = "[FFFF00]" + (LOBData.mGameResultData.mResultWinnerReward / pointRate) + "[FFFFFF] X " + pointRate + "[-]";
        	else
            	pointEventWinnerReward = LOBData.mGameResultData.mResultWinnerReward.ToString();
            
			mGetRewardObj[0].transform.Find(mChampionshipPrizeLabelStr).GetComponent<UILabel>().text = pointEventWinnerReward;
			
			count++;
		}
		else
		{
			mResultViewObj[0].SetActive(false);
			mResultViewObj[1].SetActive(true);
			
			SetUserImg(1);
		}
		
		// The all-round prize is shown and added only when mRound is at most mLastRound.
		if(LOBData.mGameResultData.mRound <= LOBData.mGameResultData.mLastRound)
		{
			GetRewardObjSet(1, count);
			
			mTotalPoint += LOBData.mGameResultData.mResultRoundReward;

        	string pointEventRoundReward;
            if (isPointEvent)
            	pointEventRoundReward = "[FFFF00]" + (LOBData.mGameResultData.mResultRoundReward / pointRate) + "[FFFFFF] X " + pointRate + "[-]";
        	else
            	pointEventRoundReward = LOBData.mGameResultData.mResultRoundReward.ToString();
        	
			mGetRewardObj[1].transform.Find(mAllRoundPrizeLabelStr).GetComponent<UILabel>().text = pointEventRoundReward;
			
			count++;
		}
		
		GetRewardObjSet(2, count);
		mTotalPoint += LOBData.mGameResultData.mResultWordReward;
		
		mGetRewardObj[2].transform.Find(mRoundBonusLabelStr[0]).GetComponent<UILabel>().text = LOBData.mGameResultData.mLastRound.ToString();
		mGetRewardObj[2].transform.Find(mRoundBonusLabelStr[1]).GetComponent<UILabel>().text = LOBData.mGameResultData.mOneWordPassPoint.ToString();
		
		string pointEvemtWordReward;
      if (isPointEvent)
      	pointEvemtWordReward = "[FFFF00]" + (LOBData.mGameResultData.mResultWordReward / pointRate) + "[FFFFFF] X " + pointRate + "[-]";
  	else
      	pointEvemtWordReward = LOBData.mGameResultData.mResultWordReward.ToString();
		
		mGetRewardObj[2].transform.Find(mRoundBonusLabelStr[2]).GetComponent<UILabel>().text = pointEvemtWordReward;
	
		count++;
		
		GetRewardObjSet(3, count);
		// The use point is added to the total as stored, so its sign in the data decides whether
		// it raises or lowers the total.
		mTotalPoint += LOBData.mGameResultData.mResultUsePoint;
		
		mGetRewardObj[3].transform.Find(mCostLabelStr).GetComponent<UILabel>().text = LOBData.mGameResultData.mResultUsePoint.ToString();
		
		count++;
		
		mTotalPointsLabel.text = mTotalPoint.ToString();
	}
	
	private void SetUserImg(int i_useImgNumber)
	{
		// For an observer, the image follows the user stored under key 0 in mConnectedUserDic when
		// that key exists. Otherwise it falls back to the local player's data.
		if(!LOBData.mObserver)
		{
			if(GameData.mPlayerData.m_Sex == 0)
			{
				mUserImgSprite.spriteName = UserImgStr[0][i_useImgNumber];
			}
			else
			{
				mUserImgSprite.spriteName = UserImgStr[1][i_useImgNumber];
			}
		}
		else
		{
			if(LOBData.mConnectedUserDic.ContainsKey(0))
			{
				if(LOBData.mConnectedUserDic[0].mSex == 0)
				{
					mUserImgSprite.spriteName = UserImgStr[0][i_useImgNumber];
				}
				else
				{
					mUserImgSprite.spriteName = UserImgStr[1][i_useImgNumber];
				}
			}
			else
			{
				if(GameData.mPlayerData.m_Sex == 0)
				{
					mUserImgSprite.spriteName = UserImgStr[0][i_useImgNumber];
				}
				else
				{
					mUserImgSprite.spriteName = UserImgStr[1][i_useImgNumber];
				}
			}
		}	
		
	}
	
	private void GetRewardObjSet(int num, int count)
	{
		mGetRewardObj[num].SetActive(true);
		// The panel is reparented to its slot, then its local position is zeroed so it sits
		// exactly on the slot.
		mGetRewardObj[num].transform.parent = mGetRewardPosObj[count].transform;
		mGetRewardObj[num].transform.localPosition = Vector3.zero;
	}

	private void StartSet()
	{
		QuitPopupObj.SetActive(false);
		Debug.Log(LOBData.mGameResultData.mAliveUser + " : "
								  + LOBData.mGameResultData.mRank);
		
		ResultDataViewSet();
	}
	
	public void GoWattingRoomBtnClick()
	{
		// With no tickets a popup opens and the back key stays off until
		// OnClickTicketZeroPopupClose.
		if(GameData.mPlayerData.m_AvailableTicketCount == 0)
		{
			GameData.isUseBackKey = false;
			mTicketZeroPopup.SetActive(true);
		}
		else
		{
			mGameManager.StartLoading();
			
			mPhotonNetwork.GoWattingRoom();
		}
	}
	
	public void OnClickTicketZeroPopupClose()
	{
		GameData.isUseBackKey = true;
	}
	
	public void GoWattingRoom()
	{
		LOBData.mGameStep = LOBGameStep.GameRoom;
		Application.LoadLevel( LevelNames.m_LOB_WattingRoom );
	}
	
	public void GoLobbyBtnClick()
	{
		// Only asks Photon to leave; the lobby scene itself is loaded in GoLobby.
		mGameManager.StartLoading();
		
		mPhotonNetwork.GoLobby();
	}
	
	public void DestoryRoomPopup()
	{
		// Stops the countdown so the automatic lobby return cannot fire while this popup is open.
		isCount = false;
		NGUITools.SetActive(goDestoryRoomPopup, true);
	}
	
	public void GoLobby()
	{
		LOBData.mGameStep = LOBGameStep.Lobby;
		Application.LoadLevel( LevelNames.m_LOB_Lobby );
	}
	
    void SetPointEventLabel(PointEventData i_data)
    {
        if (i_data.eventPointRatio != 0)
        {
            isPointEvent = true;
            pointRate = i_data.eventPointRatio;
        }

        // Loading ends before StartSet, so the results are filled after the indicator closes.
        mGameManager.EndLoading();

        StartSet();
    }
}
