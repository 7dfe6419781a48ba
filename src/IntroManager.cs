using UnityEngine;
using QuameNex;

using PELVODEX.Handler.Message.AndroidProxy;

/// <summary>
/// First scene: checks the app version, waits for the Android login answer, resets the user and
/// loads the WB settings, then opens the main page (MoveMainScene).
/// </summary>
public class IntroManager : MonoBehaviour
{
	#region Link
	private GameManager mGameManager;
	private AndroidManager mAndroid;
	#endregion

	#region Data
	public UILabel mUpdateStateLabel;
	public UILabel mUpdateProgressLabel;

	private bool mLoginWaitBool = false;

	private string mUpdateStartStr = "새 버전을 다운로드합니다.";
	private string mUpdateInstallStr = "다운로드 완료. 설치합니다.";
	private string mUpdateFailStr = "업데이트에 실패했습니다. ";
	#endregion

	void Awake()
	{
		mGameManager = ComponentUtility.Find<GameManager>(ObjectNames.m_DataManager);
		mAndroid = ComponentUtility.Find<AndroidManager>(ObjectNames.m_DataManager);
	}

	// Use this for initialization
	void Start()
	{
		// While the state is Intro the WB settings answer sends MoveMainScene here.
		GameData.m_GameState = GameState.Intro;

		mGameManager.RequestAppVersion(AppVersionCheck);
	}

	void Update()
	{
		// The login answer (AndroidManager.ALoginCheck) may come before or after the version check.
		if (mLoginWaitBool)
		{
			if (GameData.mPlayerData.m_ID != string.Empty)
			{
				mLoginWaitBool = false;
				Debug.Log("Login : " + GameData.mPlayerData.m_ID);

				mGameManager.UserResetAPI(GameData.mPlayerData.m_ID);
				mGameManager.GetWBGameOptionAPI();
			}
			else if (GameData.mLoginNull)
			{
				// No login on the device: open the login app and wait for its next answer.
				GameData.mLoginNull = false;
				mAndroid.LoginAppCall();
			}
		}
	}

	#region Version
	void AppVersionCheck(AppVersionData i_data)
	{
		Debug.Log("AppVersion : " + i_data.versionNo + " / " + GameData.mAppVersion);

		if (new System.Version(i_data.versionNo) > new System.Version(GameData.mAppVersion))
		{
			mUpdateStateLabel.text = i_data.content;
			mAndroid.UpdateNewAppVersion(i_data.apkDownUrl, i_data.contentLength);
		}
		else
		{
			mLoginWaitBool = true;
		}
	}

	//[버젼 업데이트] 다운로드 전
	void OnMessagePreUpdateDownload(MessagePreUpdateDownload i_msg)
	{
		mUpdateStateLabel.text = mUpdateStartStr;
		mUpdateProgressLabel.text = i_msg.progress;
	}

	//[버젼 업데이트] 다운로드 진행
	void OnMessageProgressUpdateDownload(MessageProgressUpdateDownload i_msg)
	{
		mUpdateProgressLabel.text = i_msg.progress;
	}

	//[버젼 업데이트] 다운로드 완료 → 설치
	void OnMessagePostUpdateDownload(MessagePostUpdateDownload i_msg)
	{
		mUpdateStateLabel.text = mUpdateInstallStr;
		mUpdateProgressLabel.text = i_msg.progress;
		mAndroid.InstallNewVersion();
	}

	//[버젼 업데이트] 실패
	void OnMessageFailureUpdate(MessageFailureUpdate i_msg)
	{
		mUpdateStateLabel.text = mUpdateFailStr + i_msg.reserved;
	}
	#endregion

	public void MoveMainScene()
	{
		GameData.m_GameState = GameState.GameMain;
		Application.LoadLevel(LevelNames.m_Main);
	}
}
