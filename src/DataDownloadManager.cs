using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class DataDownloadManager : MonoBehaviour
{
    public float m_TotalDownloadValue;
    private float m_DownloadCurrentValue;

    /// <summary>
    /// 다운로드 받은 문제의 개수 체크
    /// </summary>
    public int m_DownloadCount;

    string[] m_SampleAudioStr = { "Pardon me^", "Children`s Day", "apple" };

    void Start()
    {
    }

    void Update()
    {

    }

    private void DownloadValueReset()
    {
        m_TotalDownloadValue = 0f;
        m_DownloadCount = 0;

#if UNITY_EDITOR
        for (int i = 0; i < m_SampleAudioStr.Length; i++)
        {
            if (GameData.m_QuestionDic.ContainsKey(i))
                GameData.m_QuestionDic[i].mQuestionAudioDownloadBool = false;
        }
#endif
    }

    private void SliderValueSet(float value)
    {
    }

    public void GetQuestionData()
    {

    }

    public void AudioDownloadStart()
    {
        StartCoroutine(DownloadAudioResourceProcess());
    }

    IEnumerator DownloadAudioResourceProcess()
    {
        DownloadValueReset();

        int count = 0;
        while (count < GameData.m_QuestionDic.Count)
        {
            string downloadURL = GameData.m_AudioURL + WWW.EscapeURL(GameData.m_QuestionDic[count].mQuestion) + GameData.m_AudioType;
            downloadURL = downloadURL.Replace("+", "%20");
            Debug.Log(downloadURL);

            WWW download = new WWW(downloadURL);

            GameData.m_QuestionDic[count].mQuestionAudioDownloadBool = false;

            while (!download.isDone)
            {
                m_DownloadCurrentValue = download.progress;

                Debug.Log(string.Format("Progress - {0}%. from {1}", m_DownloadCurrentValue, download.url));

                yield return download;
            }

            if (!string.IsNullOrEmpty(download.error))
            {
                Debug.LogError("Error : " + download.error);
            }
            else
            {
                m_DownloadCurrentValue = 1f;
                m_TotalDownloadValue = m_TotalDownloadValue + (m_DownloadCurrentValue / GameData.m_QuestionDic.Count);
                SliderValueSet(m_TotalDownloadValue);
                Debug.Log(count + " : downloadOk");
                GameData.m_QuestionDic[count].mQuestionAudio = download.GetAudioClip(false, true);
                Debug.Log(GameData.m_QuestionDic[count].mQuestionAudio.length);
                GameData.m_QuestionDic[count].mQuestionAudio.name = GameData.m_QuestionDic[count].mQuestion;
                GameData.m_QuestionDic[count].mQuestionAudioDownloadBool = true;
                m_DownloadCount++;
                Debug.Log(GameData.m_QuestionDic[count].mQuestionAudio.name);
            }

            count++;
        }
    }
}
