using QuameNex;
using UnityEngine;
using System.Collections;

/// <summary>
/// League loading scene: asks the game server for the question words, downloads their audio,
/// tells the server it is ready, and opens the gameplay scene when the server starts the game.
/// </summary>
public class LOBGameLodingManager : MonoBehaviour
{
	#region Object, Variabled
	private GamePhoton mPhotonNetwork;
	private DataDownloadManager mDataDownloadManager;

	private bool mDownloadStartBool = false;

	[SerializeField]
	private GameObject goDestoryRoomPopup;
	#endregion


	private void Awake()
	{
		mPhotonNetwork = ComponentUtility.Find<GamePhoton>(ObjectNames.m_PhotonNetwork);
		mDataDownloadManager = ComponentUtility.Find<DataDownloadManager>(ObjectNames.m_DataManager);
	}

	// Use this for initialization
	private void Start()
	{
		// The server answers with the question words (EV_GAME_DATA_LODING → DownLoadStart).
		Hashtable data = new Hashtable();
		data.Add("ID", GameData.mPlayerData.m_ID);
		data.Add("RoomCode", LOBData.mConnectRoom.mRoomCode);
		mPhotonNetwork.GameDataLoding(data);
	}

	private void Update()
	{
		if (mDownloadStartBool)
		{
			// 다운로드 한 파일 수가 전체 문제 갯수 보다 같거나 많을 때
			if (mDataDownloadManager.m_DownloadCount >= GameData.m_QuestionDic.Count)
			{
				mDownloadStartBool = false;

				// The server starts the game once every member is ready (EV_GAME_START → GameStart).
				mPhotonNetwork.GameStart();
			}
		}
	}

	public void DownLoadStart()
	{
		mDownloadStartBool = true;
		mDataDownloadManager.AudioDownloadStart();
	}

	public void GameStart()
	{
		Application.LoadLevel(LevelNames.m_LOB_GamePlay);
	}

	public void DestoryRoomPopup()
	{
		// The room is gone, so the server is not told that this client is ready.
		mDownloadStartBool = false;
		NGUITools.SetActive(goDestoryRoomPopup, true);
	}

	/// <summary>
	/// The room-destroyed popup's OK button.
	/// </summary>
	public void GoLobby()
	{
		LOBData.mGameStep = LOBGameStep.Lobby;
		Application.LoadLevel(LevelNames.m_LOB_Lobby);
	}
}
