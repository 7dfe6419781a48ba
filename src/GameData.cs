using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml.Serialization;

using Newtonsoft.Json;

using UnityEngine.EventSystems;
using UnityEngine.Networking;

/// <summary>
/// Process-wide state shared across scenes; every field is static, so values persist until changed
/// or the app restarts, and nothing here resets them.
/// </summary>
public static class GameData {

    public static bool m_TestMode = true;

    public static bool mLoginNull = false;
    public static string mAppVersion = string.Empty;

    public static bool mLoadingTimeOver = false;

    public static GameMode m_GameMode = GameMode.None;          // 게임 모드
    public static GameState m_GameState = GameState.None;       // 게임 상태
    public static PlayerData mPlayerData = new PlayerData();

    /// <summary>
    /// Keyed by int and filled per device; a repeated key throws on Add and overwrites on indexer
    /// assignment.
    /// </summary>
    public static Dictionary<int, QuestionData> m_QuestionDic = new Dictionary<int, QuestionData>();        // 기기 내 사용할 문제 정보들
    public static Dictionary <int, NoticePageData> m_NoticeDic = new Dictionary<int, NoticePageData>();     // 공지 목록
    /// <summary>
    /// Pages of the current ranking, keyed by page number; mPrevRankingDic holds the previous week
    /// in the same shape.
    /// </summary>
    public static Dictionary<int, RankingPageData> mRankginPageDic = new Dictionary<int, RankingPageData>();        //순위
    public static Dictionary<int, LeagueHistoryPageData> m_LeagueHistoryPageDic = new Dictionary<int, LeagueHistoryPageData>();    //리그이력
    public static Dictionary<int, VoucherPageData> m_VoucherPageDic = new Dictionary<int, VoucherPageData>();   //바우처
    public static Dictionary<int, PointPageData> m_PointPageDic = new Dictionary<int, PointPageData>();     //포인트
    public static Dictionary<int, TicketsPageData> m_TicketsPageDic = new Dictionary<int, TicketsPageData>();   //리그 게임형 배너 티켓

    public static MyPageState mMyPageState = MyPageState.Ranking;
    public static RankingType mRankingPage = RankingType.Center;

    public static bool mMessageRequestBool = false;

    /// <summary>
    /// Once set, the main list is not fetched again on returning to the main screen; clear it to
    /// force a reload.
    /// </summary>
    public static bool mListCallBool = false; //메인리스트목록 call 체크용 (메인화면으로 갔다 오면 목록 다시 불러오지 않게)

    /// <summary>
    /// The three sprite-name arrays share one index order: neutral, smile, then the third
    /// expression, so one index picks the matching face for teacher and player.
    /// </summary>
    public static string[] mTeacherImgStr = new string[] { "teacher", "teacher_smile", "teacher_say" };
    public static string[] ManUserImgStr = new string[] { "player_boy", "player_smile-boy", "player_sad-boy" };
    public static string[] WomanUserImgStr = new string[] { "player_girl", "player_smile-girl", "player_sad-girl" };

	public static string m_AudioType = ".mp3";
	/// <summary>
	/// Audio files are fetched from this base plus a file name and m_AudioType, so the base must
	/// end with a slash.
	/// </summary>
	public static string m_AudioURL = "http://word-cdn.example/smartbefly/contents/word/";

    public static Dictionary<int, RankingPageData> mPrevRankingDic = new Dictionary<int, RankingPageData>();        //이전주차 순위

    public static string connectServerStr = string.Empty;

    /// <summary>
    /// True for both carrier and local-area reachability; it reflects only whether a network route
    /// exists, not that the server answers.
    /// </summary>
    public static bool mIsConnectOkBool { get { return (Application.internetReachability == NetworkReachability.NotReachable) ? false : true; } }

    public static bool isPopupNoticeView = false;

    public static bool isUseBackKey = false;

    public static bool isLoading = false; //다운로드매니저에서 넘어옴
}

/// <summary>
/// Holds the signed-in player; GameData.mPlayerData starts as an empty instance, so strings read as
/// empty rather than null before login.
/// </summary>
public class PlayerData {

    public int m_Sex;
    public int m_Rank;
    public int m_TotalRank;                 //전국 랭크
    public int m_LeagueRank;                //리그 랭크
    public int m_SchoolRank;                //학교 랭크
    public int m_CenterRank;                //센터 랭크
    public int m_TeacherNO;
    public int m_Grade;
    public int m_Exp;
    public float m_Point;                   //포인트
    public float m_ObtainPoint;             //바우처 받을 포인트
    /// <summary>
    /// Kept as float so fractional voucher rewards such as mWB_OneWordPassVoucher add up without
    /// truncation.
    /// </summary>
    public float m_Voucher;                //바우처 (int형으로 자잘자잘 처리하다 다른 기능에 영향이 있어 float형으로 수정)
    public int m_AvailableTicketCount;      //리그 티켓
    public string m_ID = string.Empty;
    public string m_IDNumber = string.Empty;
    public string m_Name = string.Empty;
    public string m_UDID = string.Empty;
    public string m_Area = string.Empty;
    public string m_AreaNo = string.Empty;
    public string m_TeacherName = string.Empty;
    public string m_School = string.Empty;
    public string m_schoolYearNm = string.Empty;    //리그 학년
    public LeagueLevel m_LeagueLevel = LeagueLevel.None; // 리그레벨
    public string m_LastAccess = string.Empty;
}

public class QuestionData {

    public string mStudyUnitCode = string.Empty;                // 학습단원코드
    public int mProductNo;                                      // 교재 번호
    public int mWordQuestionNo;                                 // 어휘 문제 번호
    public int mQuestionOrder;                                  // 문제 순서
    public string mQuestion = string.Empty;                     // 문제(단어)
    public string mMeaning = string.Empty;                      // 단어 뜻(한글 해석)
    /// <summary>
    /// Sized for four choices, matching distractor_1 to distractor_4 in QuestionListData1.
    /// </summary>
    public string[] mDistractor = new string[4];                // 보기 (오답 문장)
    public AudioClip mQuestionAudio;                            // 단어 문제 오디오 파일
    public bool mQuestionAudioDownloadBool;                     // 단어 문제 오디오 파일 다운로드 유무
    public List<string> listUseSpeciallLetters = new List<string>();               //특수문자가 포함된 문제가 있다면 체크
}

public class PopupNoticeData {

    public int seq;                     // 순번(PK)
    public string title;                     // 제목
    public string popUrl;                    // 팝업 URL
    public string regDate;                   // 팝업 등록날짜(서버에서는 데이터 보내지만 미사용)
    public string popStartDt;                // 공지 시작날짜(미사용)
    public string popEndDt;                  // 공지 종료날짜(미사용)
    public string postStartDt;               // 게시 시작날짜(미사용)
    public string postEndDt;                 // 게시 종료날짜(미사용)
}

public class InvitationUserListData {

    public string memberNo;                // 초대요청
    public string memberId;                // 아이디 번호
    public string memberNm;                // 아이디 이름
    public string inviteYn;
    public string clientIp;                // Client IP 주소
    public string serverIp;                // 서버 IP 주소
    public string port;                    // 서버 포트 주소
}

public class SendInvitationData {

    public string mID;                // 초대요청
    public string mIDNum;                // 아이디 번호
    public string mName;                // 아이디 이름
    public string mPushRegistId;
    public bool mObserver;                // 옵저버 있음
    public string clientIP;                // Client IP 주소
    public string serverIP;                // 서버 IP 주소
    public string port;                    // 서버 포트 주소
}

public class AppVersionData {

    public int seq;
    /// <summary>
    /// Bound to the JSON key "title", so the server's title field carries the version number.
    /// </summary>
    [JsonProperty("title")]
    public string versionNo = string.Empty;
    public string content = string.Empty;
    public string apkUrl = string.Empty;
    public string apkDownUrl = string.Empty;
    /// <summary>
    /// -1 means the file size is not known yet; any value of 0 or more is a real size.
    /// </summary>
    public int contentLength = -1;          // 파일 사이즈 미리 받기 위해 초기값 -1설정
}


public class RankingPageData        //순위보기
{
	public int mRanking;
	public string mID;
	public string mIDNumber;
	public string mName;
	/// <summary>
	/// Experience here is capped at 3000.
	/// </summary>
	public float mExp;          //최대 3000
	public string mArea;
	public string mSchool;
	public int mGrade;
    public string mSchoolYearNm;        //리그 학년
}

public class LeagueHistoryPageData      //리그이력
{
	public string mDate;
	public LOBGameMode mLeagueType;
	public int mRound;
	public int mPoint;
	public LOBGameResult mResult;
}

public class VoucherPageData    //바우처
{
	public string mDate;
	public int mStage;
    public  int mVoucher;
    public int mRemainingTimeH;
    public int mRemainingTimeM;
    public int mRemainingTimeS;
    public int mWillEarnPoint;
}

public class PointPageData      //포인트
{
	public string mDate;
	public PointGainMethod mGainMethod;
	public int mPoint;
}

public class TicketsPageData    //리그 게임형 배너 티켓
{
	public string mDate;
	public string mGetTicket;
	public string mState;
}

public class MyPageLeagueHistoryData        //getMyPageLeagueHistory
{
    /// <summary>
    /// 시작일
    /// </summary>
    public string startDt;
    /// <summary>
    /// 게임구분
    /// </summary>
    public string leagueGbn;
    /// <summary>
    /// Maps the server level by subtracting 2, so leagueLvl 2 gives enum value 0 and leagueLvl 3
    /// gives 1; values below 2 give negative, undefined enum values.
    /// </summary>
    public LeagueLevel leagueLevel
    {
        get
        {
            return (LeagueLevel)(leagueLvl - 2);
        }
    }
    public int leagueLvl;
    /// <summary>
    /// 참여인원
    /// </summary>
    public int playerCnt;
    /// <summary>
    /// 통과라운드 수
    /// </summary>
    public int passRound;
    /// <summary>
    /// 총라운드 수
    /// </summary>
    public int totalRound;
    /// <summary>
    /// 획득포인트
    /// </summary>
    public int totalPoint;
}

public class MyPageVoucherData      //getMyPageVoucher
{
    public int obtainVoucher;                        //바우처
    public string strdDt;
    public string limitTimeA;
    public string limitTimeB;
    public int changeObtainPointS;
    public int changeObtainPointP;
    public int changeObtainPointR;
    public int changePoint;
    public string productNm;
    public string changeVoucherYn;
}

public class MyPagePointData        //getMyPagePoint
{
    /// <summary>
    /// 일자
    /// </summary>
    public string regDt;
    /// <summary>
    /// 구분
    /// </summary>
    public string useGbn;
    /// <summary>
    /// 포인트
    /// </summary>
    public int point;
}

public class MyPageMyInfoData       //getMyPageMyInfo
{

    /// <summary>
    /// 학교
    /// </summary>
    public string school;
    /// <summary>
    /// 학년
    /// </summary>
    public string grade;
    /// <summary>
    /// 센터
    /// </summary>
    public string center;
    /// <summary>
    /// 선생님
    /// </summary>
    public string teacher;
    /// <summary>
    /// 경험치
    /// </summary>
    public int exp;
    /// <summary>
    /// 리그레벨
    /// </summary>
    public LeagueLevel leagueLevel;
    /// <summary>
    /// 포인트
    /// </summary>
    public int point;
    /// <summary>
    /// 티켓
    /// </summary>
    public int ticket;

}
