/*
 * Sets up the stage-select screen. It finds the sound, game and Photon managers by object name,
 * marks loading finished, starts the intro music when the option allows, and enables and styles
 * only the stage button matching the player's league level. Escape opens a quit dialog through a
 * tween and blocks the back key until the dialog is reversed. Clicking a stage starts loading and
 * sends the player's ID and name, with the stage index taken from the button's name, to the Photon
 * wrapper.
 */
using UnityEngine;
using System.Collections;

public class StageSelectManager : MonoBehaviour {

	#region Link
	private SoundManager mSoundManager;
	private GameManager mGameManager;
	private GamePhoton mPhotonNetwork;
	#endregion

	#region Data
	public GameObject[] mStageObj;
	public UIPlayTween mQuitTweenPlayer;
	public GameObject mQuitObj;
	public GameObject mQuitBlind;
	
	/// <summary>
	/// Ordered to match mStageObj and the sprite arrays below. Each entry is parsed as a
	/// LeagueLevel name.
	/// </summary>
	private string[] mStageLevel = new string[] {
		"Kids"
		, "Basic"
		, "Essential"
		, "Fluent"
		, "Leader"
	};
	
	private string mStageBGStr = "small-frame_on";

	private string[] mStarStr = new string[] {
		"yellow-star_off"
		,"yellow-star_on"
	};
	
	private string[] mWordNumStr = new string[] {
		"568_on"
		, "2325_on"
		, "5126_on"
		, "6588_on"
		, "9438_on"
	};
	
	private string[] mStageStr = new string[] {
		"kids_on"
		, "basic_on"
		, "essential_on"
		, "fluent_on"
		, "leader_on"
	};
	
	private string mStartObjStr = "LevelStar";
	private string mMyLeagueObjStr = "MyLeague";
	private string mStageNameObjStr = "StageName";
	private string mWordObjStr = "Words";
	#endregion
	
	void Awake()
	{
		mSoundManager = GameObject.Find(ObjectNames.m_SoundManager).GetComponent<SoundManager>();
		mGameManager = GameObject.Find(ObjectNames.m_DataManager).GetComponent<GameManager>();
		mPhotonNetwork = GameObject.Find(ObjectNames.m_PhotonNetwork).GetComponent<GamePhoton>();
	}
	// Use this for initialization
	void Start ()
	{
		GameData.isLoading = false;
		
		mSoundManager.BGSOundVolumZero();
		AccessforStageSet();
		
		if (GameOption.mBackgroundSound && null != mSoundManager)
		{
			// Restarts the music only when a different track is playing, then raises the volume
			// either way.
			if (SoundData.mPlayBGMStr != SoundData.mGameIntroBGStr)
			{
				mSoundManager.BGSOundVolumZero();
				SoundData.mPlayBGMStr = SoundData.mGameIntroBGStr;
				mSoundManager.BGMStart(SoundData.mPlayBGMStr);
			}
			mSoundManager.BGSoundVolumUp();
		}
		GameData.isUseBackKey = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Escape is ignored while loading or while the quit dialog has turned the back key off.
		if (Input.anyKey && GameData.isUseBackKey && !GameData.isLoading)
		{
			if (Input.GetKey (KeyCode.Escape))
			{
				QuitPlay();
			}
		}
	}
	
	void AccessforStageSet()
	{
		for (int i=0 ;i<mStageObj.Length ;i++)
		{
			UIButton mineButton = mStageObj[i].GetComponent<UIButton>();
			if (GameData.mPlayerData.m_LeagueLevel != (LeagueLevel)System.Enum.Parse(typeof(LeagueLevel), mStageLevel[i]))
			{
				mineButton.isEnabled = false;
			}
			else
			{
				GameObject mine = mStageObj[i];
				GameObject startObj = mine.transform.FindChild(mStartObjStr).gameObject;
				GameObject myLeague = mine.transform.FindChild(mMyLeagueObjStr).gameObject;
				GameObject stageName = mine.transform.FindChild(mStageNameObjStr).gameObject;
				GameObject word = mine.transform.FindChild(mWordObjStr).gameObject;
				
				mine.GetComponent<UISprite>().spriteName = mStageBGStr;
				
				UISprite[] star = new UISprite[5];
				for (int j=0 ;j<star.Length ;j++)
				{
					star[j] = startObj.transform.FindChild(mStartObjStr+j).GetComponent<UISprite>();
					// Stage i lights its first i + 1 of five stars, e.g. index 2 lights stars 0 to
					// 2. Star children are named "LevelStar0" to "LevelStar4".
					if (j<=i)
					{
						star[j].spriteName = mStarStr[1];
					}
					else
					{
						star[j].spriteName = mStarStr[0];
					}
				}
				
				myLeague.SetActive(true);
				
				stageName.GetComponent<UISprite>().spriteName = mStageStr[i];
				
				word.transform.FindChild("Num").GetComponent<UISprite>().spriteName = mWordNumStr[i];
				word.transform.FindChild("Str").GetComponent<UISprite>().spriteName = "words_on";
			}
		}
	}
	
	public void QuitPlay()
	{
		// Turned off so Escape cannot replay the tween while the dialog is open. QuitReversePlay
		// turns it back on.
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
	
	public void GoTotheMain()
	{
		mGameManager.StartLoading();
		mGameManager.ReturnToMain();
	}
	
	public void StageBtnClick(GameObject mine)
	{
		// Stage button names must parse as integers.
		int stageIndex = int.Parse (mine.name);
		
		Hashtable extra = new Hashtable ();
		extra.Add ("ID", GameData.mPlayerData.m_ID);
		extra.Add ("Name", GameData.mPlayerData.m_Name);
		mGameManager.StartLoading ();
		mPhotonNetwork.StageSelect (extra, stageIndex);
	}
	
	public void GoToTheLobby()
	{
		#region Test
		// Sets the lobby step and loads the lobby scene directly, without the loading call used by
		// the other exits.
		LOBData.mGameStep = LOBGameStep.Lobby;
		Application.LoadLevel(LevelNames.m_LOB_Lobby);
		Debug.Log (LOBData.mLeagueLevel);
		#endregion
	}
}
