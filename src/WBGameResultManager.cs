/*
 * Shows the result screen of a word-game round and handles what the player does next. Start
 * credits the round's voucher and point rewards to the player, then shows the success or fail
 * panel with a sprite that depends on the player's sex. Buttons and the Escape key open popups
 * through one shared UIPlayTween, and GameData.isUseBackKey is cleared while a popup is open. The
 * next-game button looks up the study unit after the current one, and NextGameStart later loads
 * it.
 */
using UnityEngine;

public class WBGameResultManager : MonoBehaviour {

	private SoundManager mSoundManager;

	private GameManager mGameManager;

	public GameObject goSuccess;
	public GameObject goFail;
	public UILabel uiLabelPoint;
	public UILabel uiLabelVoucher;
	public UISprite uiSpriteSuccessSnapshot;
	public UISprite uiSpriteFailSnapshot;
	public GameObject NextGamePopupObj;
	public UILabel WBPlayCountLabel;
	public GameObject PlayCountZeroPopupObj;
	public GameObject NextGameNullPopupObj;
	public GameObject QuitPopupObj;
	public UIPlayTween PopupController;
	/// <summary>
	/// NGUI color markup wraps the text that NextGameBtnClick puts into WBPlayCountLabel.
	/// </summary>
	private string WBPlaycountStr="[000000]다음 게임을 이어서 하겠습니까?[-]";
	/// <summary>
	/// Index 0 holds the fail sprite and index 1 the success sprite; the man array is used when
	/// m_Sex is 0.
	/// </summary>
	private string[] mManResultImgStr;
	private string[] mWomanResultImgStr;
	private string nextSelectStudyUnitCode = string.Empty;

	void Awake()
	{
		this.mSoundManager = QuameNex.ComponentUtility.Find<SoundManager>(ObjectNames.m_SoundManager);
		this.mGameManager = QuameNex.ComponentUtility.Find<GameManager>(ObjectNames.m_DataManager);

		mManResultImgStr = new string[] { "game-over_boy", "game-finish_boy" };
		mWomanResultImgStr = new string[] { "character_game-over", "character" };
	}

	// Use this for initialization
	void Start () {
		GameData.isLoading = false;
		StartSet ();
		mSoundManager.EffectSoundPlay (SoundData.mGameEndStr);
		// Rewards are added before the view is built, and this runs only once per scene load.
		GameRewardUpdate ();
		ResultDataViewSet ();
		GameData.isUseBackKey = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Escape opens the quit popup only while no popup is open and nothing is loading.
		if (Input.anyKey && GameData.isUseBackKey && !GameData.isLoading && Input.GetKey (KeyCode.Escape))
			MainBtnClick ();
		
	}

	void StartSet()
	{
		NextGamePopupObj.SetActive (false);
		PlayCountZeroPopupObj.SetActive (false);
		NextGameNullPopupObj.SetActive (false);
		QuitPopupObj.SetActive (false);
	}

	private void ResultDataViewSet()
	{
		uiLabelVoucher.text = WBData.mGetVoucher.ToString ();

		if(WBData.mWBStageAllClear)
		{
			if (GameData.mPlayerData.m_Sex == 0)
				uiSpriteSuccessSnapshot.spriteName = mManResultImgStr [1];
			else 
				uiSpriteSuccessSnapshot.spriteName = mWomanResultImgStr [1];

			goSuccess.SetActive (true);
			goFail.SetActive (false);
			// Points are shown only on success; the fail panel shows only the voucher count.
			uiLabelPoint.text = string.Format ("{0}", WBData.mGetPoint.ToString ());
		}
		else if(!WBData.mWBStageAllClear)
		{
			if (GameData.mPlayerData.m_Sex == 0)
				uiSpriteFailSnapshot.spriteName = mManResultImgStr[0];
			else
				uiSpriteFailSnapshot.spriteName = mWomanResultImgStr [0];

			goSuccess.SetActive (false);
			goFail.SetActive (true);
		}

	}

	private void GameRewardUpdate()
	{
		GameData.mPlayerData.m_Voucher += WBData.mGetVoucher;
		GameData.mPlayerData.m_Point += WBData.mGetPoint;
	}

	public void MainBtnClick()
	{
		PopupTweenStart (QuitPopupObj);
	}

	public void NextGameBtnClick()
	{
		// If there is no next unit, the "no next game" popup opens whatever the play count is.
		if (NextGameCheck ()) {
			if (WBData.mWBPlayCount > 0) {
				WBPlayCountLabel.text = WBPlaycountStr;
				PopupTweenStart (NextGamePopupObj);
			} else if (WBData.mWBPlayCount <= 0) {
				PopupTweenStart (PlayCountZeroPopupObj);
			}
		} else {
			PopupTweenStart (NextGameNullPopupObj);
		}
		
	}

	private bool NextGameCheck()
	{
		bool check = false;

		// Finds the list entry for the selected product and the position of the current unit code
		// in it. For codes {A,B,C} with B selected, it stores C and returns true; with C selected,
		// it returns false.
		for (int i = 0; i < WBData.mWBCombineListDataDic.Count; i++) {
			for (int j = 0; j < WBData.mWBCombineListDataDic [i].mStudyUnitCode.Length; j++) {
				if (WBData.mSelectProductNO == WBData.mWBCombineListDataDic [i].mProductNO) {
					if (WBData.mSelectStudyUnitCode == WBData.mWBCombineListDataDic [i].mStudyUnitCode [j]) {
						if (WBData.mWBCombineListDataDic [i].mStudyUnitCode.Length > j + 1) {
							check = true;
							nextSelectStudyUnitCode = WBData.mWBCombineListDataDic[i].mStudyUnitCode[j+1];
							Debug.Log ("Next Game : " + nextSelectStudyUnitCode + " : " + WBData.mSelectStudyUnitCode);
							return check;
						} else {
							check = false;
							return check;
						}
					}
				}
			}
		}

		check = false;
		return check;
	}
	
	public void MainOkBtnClick()
	{
		mGameManager.ReturnToMain ();
	}

	public void CancelBtnClick()
	{
		Debug.Log ("Click");
		// Assumes the cancel button is a direct child of the popup root it closes.
		GameObject obj = UIButton.current.transform.parent.gameObject;
		PopupTweenEnd (obj);
	}

	public void NextGameStart()
	{

		// Clears the previous round's counters and results before the next question list is
		// requested.
		DataClear ();
		mGameManager.StartLoading ();
		// Uses the code stored by NextGameCheck in NextGameBtnClick; if that never ran, this stays
		// empty.
		WBData.mSelectStudyUnitCode = nextSelectStudyUnitCode;
		mGameManager.GetQuestionListAPI (GameData.mPlayerData.m_ID, WBData.mSelectProductNO, WBData.mSelectStudyUnitCode);
	}

	private void DataClear()
	{
		WBData.mCurrentRound = 0;
		WBData.mLastRound = 0;
		WBData.mGetPoint = 0;
		WBData.mGetVoucher = 0;
		WBData.mWBClearStage = 0;
		WBData.mWBStageAllClear = false;
	}
	

	public void ChapterSelectResult()
	{
		GameData.m_GameState = GameState.Game;
		GameData.m_GameMode = GameMode.WordBuster;
		WBData.mGameStep = WBGameStep.GameLoding;
		
		Application.LoadLevel (LevelNames.m_WB_GameLoding);
	}

	void PopupTweenStart(GameObject obj)
	{
		// Blocks Escape until PopupTweenEnd turns it back on.
		GameData.isUseBackKey = false;
		this.PopupController.tweenTarget = obj;
		this.PopupController.Play(true);
	}
	
	void PopupTweenEnd(GameObject obj)
	{
		this.PopupController.tweenTarget = obj;
		this.PopupController.Play(false);
		GameData.isUseBackKey = true;
	}
}
