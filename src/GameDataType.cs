/*
 * Declares field-only types that mirror server responses for word study, leagues and rankings:
 * book, chapter and question lists, user info, game options, game start and end results, ranking
 * pages, connection status, dropped-game rewards and center registration. Several list responses
 * come as a pair, where a type ending in 0 wraps an Out1 array of row records ending in 1 beside
 * an integer Out2. There are no methods or shared state. A deserializer fills the values, and
 * because no field is renamed by attribute here, each field name is the key it matches.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Xml.Serialization;

using Newtonsoft.Json;


using UnityEngine.EventSystems;
using UnityEngine.Networking;

using System.Net.NetworkInformation;

/// <summary>
/// [Serializable] on a class with public fields lets Unity's own serializer, including JsonUtility,
/// read and write it and nest it as a field; the classes here that lack the attribute get no such
/// handling from Unity.
/// </summary>
[Serializable]
public class BookListData0 {

    public int Out2;
    /// <summary>
    /// A reference field, so Out1 stays null until a deserializer assigns it; check it before
    /// iterating.
    /// </summary>
    public BookListData1[] Out1;
    
}
[Serializable]
public class BookListData1 {

    public int status;
    public string stage_name;
    public string series_name;
    public string product_name;

    public int series_no;
    public int product_no;
    public int customer_no;
    public int is_smartbefly;
    public int is_studyplan;
}
[Serializable]
public class PrevChapterListData0 {

    public int Out2;
    public PrevChapterListData1[] Out1;

}
[Serializable]
public class PrevChapterListData1 {

    public string study_unit_code;
    public int product_no;
    public string book_start_dt;
    public int re_study_cnt;
}
[Serializable]
public class ChapterListData0 {

    public int Out2;
    public ChapterListData1[] Out1;

}
[Serializable]
public class ChapterListData1 {

    public int product_no;
    public int is_wb;       // 단어장 풀었는지 체크 Y/N 1/0
    public string study_unit_code;
    public int is_sb;       // 스마트비 풀었는지 체크 Y/N 1/0
    public int study_order;
}
/// <summary>
/// Keeps only product_no and study_unit_code, the two fields that PrevChapterListData1 and
/// ChapterListData1 share, so rows from either list can be held in this one type.
/// </summary>
public class  CombineUseChapterList
{
    public int product_no;
    public string study_unit_code;
}
[Serializable]
public class QuestionListData0 {

    public int Out2;
    public QuestionListData1[] Out1;
}
[Serializable]
public class QuestionListData1 {

    public int product_no;  // 0. 학습교재번호
    public string study_unit_code;     // 1. 학습단원코드
    public int sm_word_question_no;     // 2. 학습단원별단어문제번호
    public int question_order;  // 3. 문제순서
    public string question;     // 4. 문제(단어)
    public string meaning;      // 5. 단어뜻
    public int answer;          // 6. 정답
    /// <summary>
    /// The four choices arrive as separate fields, so filling a four-element array such as
    /// QuestionData.mDistractor means copying them one by one into indexes 0 to 3.
    /// </summary>
    public string distractor_1; // 7. 보기1
    public string distractor_2; // 8. 보기2
    public string distractor_3; // 9. 보기3
    public string distractor_4; // 10. 보기4
    public string last_update_dt;   // 11. 최근변경일
}
public class UserInfoResult
{
    public string memberNo;
    public string memberId;
    public string memberNm;
    /// <summary>
    /// totalPoint is a float like PlayerData.m_Point, while obtainVoucher is an int that converts
    /// implicitly when assigned to the float PlayerData.m_Voucher.
    /// </summary>
    public float totalPoint;
    public int wbTicket;
    public int agencyNo;
    public string agencyNm;
    public int teacherNo;

    public string teacherNm;
    public string school;
    public int schoolYear;
    public string schoolYearNm;
    public int sex;
    public int accurePoint;
    public int obtainVoucher;

    public int leagueTicketCnt;
    public int sbLvl;
}

public class WBGameOptionReuslt
{
    public float roundTime;
    public float retryPoint;
    public int newestCompleteCount;
    public int planCount;
    public int completeCount;
}

/// <summary>
/// Uses the same Out1/Out2 wrapper layout as the list types above, but without [Serializable].
/// </summary>
public class AgencyFirstData
{
    public int Out2;
    public AgencyhData[] Out1;
}

public class WBGameStartResult
{
    public int result;
    public string message;
}

public class WBGameEndResult
{
    public string wbId;
    public string memberNo;
    public int productNo;
    public string studyUnitCode;
    public int totalQuestionCnt;
    public int correctCnt;
    public int obtainVoucher;
    public string chgVoucherYn;
    public int chgPoint;
    public int rewardPoint;
    public string gameoverYn;
    public string message;
}

[Serializable]
public class GetRankginData        //전국,센터별
{
    public int totalCount;
    public UserRankingData myRank;
    public UserRankingData[] list;
}

[Serializable]
public class UserRankingData
{
    public int rank;
    public string memberNo;
    public string memberId;
    public string memberNm;
    public string agencyNm;
    public string school;
    /// <summary>
    /// accurePoint is a float here but an int in UserInfoResult, so moving it into UserInfoResult
    /// needs an explicit cast that drops the fraction.
    /// </summary>
    public float accurePoint;
    public float totalPoint;
    public float obtainPoint;
    public int strdRankCode;

    //unused
    public int pageSize;
    public int pageNum;
    public int schoolYear;
    public string schoolYearNm;
}

[Serializable]
public class NomalResult
{
    public int result;
}

[Serializable]
public class ConnectServerCheck
{
    /// <summary>
    /// Every field is a string, port included, so any numeric use of port needs parsing first.
    /// </summary>
    public string serverIp;
    public string port;
    public string memberNo;
    public string clientIp;
    public string status;
    public string loginTime;
    public string updateTime;
    public string beforeIp;
    public string beforePort;
    public string afterIp;
    public string afterPort;
    public string changeType;
    public string logTime;
    public string channel;
}

/// <summary>
/// Every rank, reward and point value arrives as a string; parse it and handle a failed parse
/// before doing arithmetic.
/// </summary>
[Serializable]
public class DroppedGameResultData
{
    /// <summary>
    /// 리그ID
    /// </summary>
    public string leagueId;
    /// <summary>
    /// 회원번호
    /// </summary>
    public string memberNo;
    /// <summary>
    /// 등수
    /// </summary>
    public string rank;
    /// <summary>
    /// 단어당경품포인트
    /// </summary>
    public string wordReward;
    /// <summary>
    /// 1등인원보상포인트
    /// </summary>
    public string winnerReward;
    /// <summary>
    /// 올클리어보상포인트
    /// </summary>
    public string roundReward;
    /// <summary>
    /// 사용포인트
    /// </summary>
    public string usePoint;
    /// <summary>
    /// 총획득포인트
    /// </summary>
    public string totalObtainPoint;
}


[Serializable]
public class CenterRegisterData
{
    /// <summary>
    /// 대리점번호
    /// </summary>
    public int agencyNo;
    /// <summary>
    /// 대리점명
    /// </summary>
    public string agencyName;
    /// <summary>
    /// 시도
    /// </summary>
    public string sido;
    /// <summary>
    /// 구군
    /// </summary>
    public string gugun;
    /// <summary>
    /// 동
    /// </summary>
    public string dong;
    /// <summary>
    /// 영업소번호
    /// </summary>
    public string businessOfficeNo;
    /// <summary>
    /// 영업소명
    /// </summary>
    public string businessOfficeNm;
    /// <summary>
    /// 이용횟수
    /// </summary>
    public int count;
}

[SerializeField]
public class ResultWBInfoUpdateData
{
    /// <summary>
    /// wbId is an int here but a string in WBGameEndResult, so a value passed between the two needs
    /// converting.
    /// </summary>
    public int wbId;
    public int obtainVoucher;
    public int rewardPoint;
    public string message;
}
