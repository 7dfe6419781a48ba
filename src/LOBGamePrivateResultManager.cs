/*
 * Shows the result screen for a game the player dropped out of, using the stored drop result and
 * the player's own profile. Start raises the background music if it is muted and background sound
 * is on, starts the loading indicator and requests user info. The user info callback stores the
 * info and then asks for the point event ratio, and only that second callback fills the labels and
 * ends loading. The labels therefore wait on both network replies. Pressing Escape sends the
 * player straight to the lobby scene.
 */
using UnityEngine;
using QuameNex;

public class LOBGamePrivateResultManager : MonoBehaviour {
	private SoundManager mSoundManager;
	private GameManager mGameManager;
	
	[SerializeField]
	private UISprite uiSpriteCharacter;
	[SerializeField]
	private UILabel uiLabelRound;
	[SerializeField]
	private UILabel uiLabelRondPoint;
	[SerializeField]
	private UILabel uiLabelTotalRoundPoint;
	[SerializeField]
	private UILabel uiLabelTotalCost;
	[SerializeField]
	private UILabel uiLabelTotalPoint;
	
	/// <summary>
	/// Sprite names picked by the player's m_Sex: index 0 when it is 0, index 1 for any other
	/// value.
	/// </summary>
	private string[] characterImg = {
		"game-over_boy"
	,	"character_game-over"
	};
	
	/// <summary>
	/// Set only by SetPointEventLabel when the event ratio is non-zero; until then isPointEvent is
	/// false and the raw reward text is shown.
	/// </summary>
	private int pointRate;
	private bool isPointEvent;
	private string pointEventStr = "X {0}";
	
	void Awake ()
	{
		mSoundManager = ComponentUtility.Find<SoundManager>(ObjectNames.m_SoundManager);
		mGameManager = ComponentUtility.Find<GameManager>(ObjectNames.m_DataManager);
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
	}
	
	void Update ()
	{
		// Escape counts only while the back key is enabled and no loading is running, so it cannot
		// skip an unfinished request.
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
		mGameManager.UserInfoSet( i_reuslt );

		// Chained here so the event ratio is known before SetDroppedGameResult builds the reward
		// label.
		mGameManager.RequestPointEventCheck(SetPointEventLabel);
	}
	
	void SetDroppedGameResult()
	{
		if(LOBData.dropGameResultData != null)
		{
			if(GameData.mPlayerData.m_Sex == 0)
			{
				uiSpriteCharacter.spriteName = characterImg[0];
			}
			else
			{
				uiSpriteCharacter.spriteName = characterImg[1];
			}
			
			uiLabelRound.text = LOBData.dropGameResultData.mLastRound.ToString();
			uiLabelRondPoint.text = LOBData.dropGameResultData.mOneWordPassPoint.ToString();
			
			string pointEventWordReward;
	            // During an event the stored reward is shown split into base and multiplier, using
	            // NGUI colour tags: yellow base, white multiplier. For example, mWordReward "300"
	            // with pointRate 3 gives "[FFFF00]100[FFFFFF] X 3[-]". The division is integer
	            // division, so "301" also shows 100.
	            if (isPointEvent)
	            	pointEventWordReward = "[FFFF00]" + (int.Parse(LOBData.dropGameResultData.mWordReward)/pointRate) + "[FFFFFF] X " + pointRate + "[-]";
	            else
	            	pointEventWordReward = LOBData.dropGameResultData.mWordReward;
			
			uiLabelTotalRoundPoint.text = pointEventWordReward;
			uiLabelTotalCost.text = LOBData.dropGameResultData.mUsePoint;
			uiLabelTotalPoint.text = LOBData.dropGameResultData.mTotalObtainPoint;
		}
		else
		{
			// With no drop result nothing is filled in; only the player id and room code are
			// logged.
			Debug.Log(GameData.mPlayerData.m_ID + " : " + LOBData.mConnectRoom.mRoomCode);
		}
		
		// Reached on both branches, so the loading indicator is always closed once the event check
		// returns.
		mGameManager.EndLoading();
	}
	
    void SetPointEventLabel(PointEventData i_data)
    {
        // A ratio of 0 means no event, and the fields keep their defaults (false and 0).
        if (i_data.eventPointRatio != 0)
        {
            isPointEvent = true;
            pointRate = i_data.eventPointRatio;
        }

        SetDroppedGameResult();
    }
	
	public void GoLobbyBtnClick()
	{
		LOBData.mGameStep = LOBGameStep.Lobby;
		Application.LoadLevel( LevelNames.m_LOB_Lobby );
	}
}
