using UnityEngine;

using PELVODEX.Handler.Message.AndroidProxy;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class AndroidManager : MonoBehaviour
{
    private AndroidJavaClass ics;

    public AndroidJavaObject mCurrentActivity;

    void Awake()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
		AndroidJNI.AttachCurrentThread();
		ics = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		mCurrentActivity = ics.GetStatic<AndroidJavaObject>("currentActivity");
#endif
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void SBLoginDataGet()
    {
        AndroidSendMessage("getLoginUser");
    }

    public void LoginAppCall()
    {
        AndroidSendMessage("gotoLoginApp");
    }

    //[버젼 업데이트] 다운로드 할 ,설치 할 파일정보 
    public void UpdateNewAppVersion(string i_urlApk, int i_contentLength)
    {
        JObject objValue = new JObject();
        objValue["url"] = i_urlApk;
        objValue["filename"] = "WordBefl.apk";
        objValue["contentLength"] = i_contentLength.ToString();

        AndroidSendMessage("update", JsonConvert.SerializeObject(objValue));
    }

    //[버젼 업데이트] 다운로드가 완료 되어서 다운로드 한 파일을 설치 처리
    public void InstallNewVersion()
    {
        AndroidSendMessage("installApp");
    }

    //Wifi 설정화면 열기
    public void OpenWifiSettings()
    {
        AndroidSendMessage("openWifiSettings");
    }

    public void OpenNoticeWebView(string i_number, string i_url, string i_isShowCheck)
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        mCurrentActivity.Call("OpenNoticeWebView", i_number, i_url, i_isShowCheck);
#endif
    }

    private void AndroidSendMessage(string function, string value)
    {
        Debug.Log(function + " : " + value);
#if UNITY_ANDROID && !UNITY_EDITOR
		mCurrentActivity.Call(function , value);
#endif
    }

    private void AndroidSendMessage(string function)
    {
        Debug.Log(function);
#if UNITY_ANDROID && !UNITY_EDITOR
		mCurrentActivity.Call(function);
#endif
    }

    public void ALoginCheck(string value)
    {
        Debug.Log("GetMessage : " + value);

        if (value != "null" && value != "[]")
        {
            ALoginData[] item = JsonConvert.DeserializeObject<ALoginData[]>(value);
            for (int i = 0; i < item.Length; i++)
            {
                Debug.Log(i + " : " + item[i].mCustomerNo + " : " + item[i].mCustomerName + " : " + item[i].mUserId);
            }

            GameData.mPlayerData.m_ID = item[0].mCustomerNo;
            GameData.mPlayerData.m_Name = item[0].mCustomerName;
            GameData.mPlayerData.m_IDNumber = item[0].mUserId;
        }
        else
        {
            GameData.mLoginNull = true;
        }
    }

    //[버젼 업데이트] 다운로드 전 처리
    private void APreUpdateDownload(string i_value)
    {
        MessagePreUpdateDownload msg = new MessagePreUpdateDownload();
        msg.progress = i_value;

        GameObject IntroObj = GameObject.Find(ObjectNames.m_IntroObj);
        if (IntroObj != null)
        {
            IntroObj.SendMessage("OnMessagePreUpdateDownload", msg);
        }
    }

    //[버젼 업데이트] 다운로드 진행 처리
    private void AProgressUpdateDownload(string i_value)
    {
        MessageProgressUpdateDownload msg = new MessageProgressUpdateDownload();
        msg.progress = i_value;

        GameObject IntroObj = GameObject.Find(ObjectNames.m_IntroObj);
        if (IntroObj != null)
        {
            IntroObj.SendMessage("OnMessageProgressUpdateDownload", msg);
        }
    }

    //[버젼 업데이트] 다운로드 완료 처리
    private void APostUpdateDownload(string i_value)
    {
        MessagePostUpdateDownload msg = new MessagePostUpdateDownload();
        msg.progress = i_value;

        GameObject IntroObj = GameObject.Find(ObjectNames.m_IntroObj);
        if (IntroObj != null)
        {
            IntroObj.SendMessage("OnMessagePostUpdateDownload", msg);
        }
    }

    //[버젼 업데이트] 버젼 업데이트 실패 처리
    private void AFailureUpdate(string i_value)
    {
        MessageFailureUpdate msg = new MessageFailureUpdate();
        msg.reserved = i_value;

        GameObject IntroObj = GameObject.Find(ObjectNames.m_IntroObj);
        if (IntroObj != null)
        {
            IntroObj.SendMessage("OnMessageFailureUpdate", msg);
        }
    }

    //공지사항 노출하지 않은 공지사항 번호 처리
    private void ANotShowNotice(string i_notice)
    {
        Debug.Log("ANotShowNotice : " + i_notice);

        string toDay = System.DateTime.Now.ToString("yyyy-MM-dd");
        string noticeNumber = string.Empty;

        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("PopupNoticeDate")))
        {
            if (string.Compare(toDay, PlayerPrefs.GetString("PopupNoticeDate")) != 0)
            {
                PlayerPrefs.SetString("PopupNoticeDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
                PlayerPrefs.DeleteKey("PopupNoticeNumber");
            }
        }
        else
        {
            PlayerPrefs.SetString("PopupNoticeDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
            PlayerPrefs.DeleteKey("PopupNoticeNumber");
        }

        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("PopupNoticeNumber")))
        {
            noticeNumber = PlayerPrefs.GetString("PopupNoticeNumber");
            string[] number = noticeNumber.Split(',');
            bool check = false;
            for (int i = 0; i < number.Length; i++)
            {
                if (string.Compare(number[i], i_notice) == 0)
                {
                    check = true;
                    return;
                }
            }

            if (!check)
            {
                noticeNumber = noticeNumber + "," + i_notice;
            }
        }
        else
        {
            noticeNumber = i_notice;
        }

        PlayerPrefs.SetString("PopupNoticeNumber", noticeNumber);

        Debug.Log(PlayerPrefs.GetString("PopupNoticeDate") + " : " + PlayerPrefs.GetString("PopupNoticeNumber", noticeNumber));
    }
}

public class ALoginData
{
    public string mCustomerNo;
    public string mUserId;
    public string mUserPassword;
    public string mCustomerName;
    public string mLastLogin;
}
