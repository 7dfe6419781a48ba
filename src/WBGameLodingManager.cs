/*
 * A loading scene that starts the audio download, then checks every frame whether the download
 * count has reached the number of stage questions. Once it has, it marks the gameplay step and
 * loads the gameplay scene.
 */
using QuameNex;
using UnityEngine;

public class WBGameLodingManager : MonoBehaviour
{
    #region Object, Variabled
    private SoundManager mSoundManager;
    private GameManager mGameManager;
    private DataDownloadManager mDataDownloadManager;

    private bool mDownloadStartBool = false;
    public GameObject mDownloadProgressBarObj;
    #endregion


    private void Awake()
    {
        mSoundManager = ComponentUtility.Find<SoundManager>(ObjectNames.m_SoundManager);
        mGameManager = ComponentUtility.Find<GameManager>(ObjectNames.m_DataManager);
        // Both managers are looked up under the same object name, ObjectNames.m_DataManager.
        mDataDownloadManager = ComponentUtility.Find<DataDownloadManager>(ObjectNames.m_DataManager);
    }

    // Use this for initialization
    private void Start()
    {
        mGameManager.InvitationPopupStateSet(0);

        mDownloadStartBool = true;
        mDataDownloadManager.AudioDownloadStart();
    }

    private void Update()
    {
        if (mDownloadStartBool)
        {
            // 다운로드 한 파일 수가 스테이지 전체 문제 갯수 보다 같거나 많을 때
            if (mDataDownloadManager.m_DownloadCount >= GameData.m_QuestionDic.Count)
            {
                // The flag is cleared first, so the scene load is requested only once even if
                // Update runs again before the level changes.
                mDownloadStartBool = false;

                WBData.mGameStep = WBGameStep.GamePlay;
                Application.LoadLevel(LevelNames.m_WB_GamePlay);
            }
        }
    }
}
