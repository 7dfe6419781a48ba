using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Xml.Serialization;

using Newtonsoft.Json;

using UnityEngine.EventSystems;
using UnityEngine.Networking;

public static class GameOption {

    public static bool mEffectSound = true;
    public static bool mBackgroundSound = true;

    public static bool isUseAndroidKeyboard = true;

    public static string mPointUnit = "P";
    public static bool mInvitationGet = true;

    /// <summary>
    /// mWB_ settings are for the word-book game and mLOB_ settings for the league game.
    /// </summary>
    public static int mWB_PrevChapterListCount = 2;
    public static int mWB_PrevChapterGetDateCount = 30;
    /// <summary>
    /// With these defaults a session draws 3 earlier questions and 2 current ones, 5 in total.
    /// </summary>
    public static int mWB_PrevQuestionCount = 3;                    // 이전 문제 개수
    public static int mWB_PresQuestionCount = 2;                    // 현재(최신) 문제 개수
    /// <summary>
    /// Time limit in seconds: 120 means two minutes per word.
    /// </summary>
    public static float mWB_AnswerInputTimer = 120.0f;               // 스마트비플라이 단어 입력 제한시간 변경 테스트
	public static float mWB_OneWordPassVoucher = 1f;                 // 노원장 통과 보상 바우처
    public static float mWB_AllRoundClearPoint =  10f;               // 올클리어
    public static int mWB_ReanswerCount = 1;                       // 재도전 횟수

    public static int mLOB_RoomUserMax = 8;                       // 리그 방 참여 인원수
    public static float mLOB_BuyTicketPoint = 10f;                  // 티켓구매
    public static float mLOB_OneWordPassPoint = 5f;                 // 노원장 통과 보상 포인트
    public static float mLOB_HintUsePoint = 3f;                     // 힌트보기 
    public static float mLOB_PassUsePoint = 10f;                     // Pass
    public static float mLOB_ReAnswerPoint = 5f;                    // 재도전
    public static float mLOB_AllRoundClearPoint = 2f;               // 올클리어
    public static float mLOB_GameWinnerPoint = 7f;                 // 1등
    public static int mLOB_ReanswerCount = 1;                       // 재도전 횟수
    /// <summary>
    /// No initializer, so this stays 0 until set before league play.
    /// </summary>
    public static float mLOB_AnswerInputTimer;                      // 리그 문제 입력 제한 시간
    public static bool mLOB_OpenLeagueInfo = false;                 //리그화면 처음 진입시 true

    /// <summary>
    /// Reward points by rank scope: nationwide 300, league 200, school 100.
    /// </summary>
    public static float mAllNoOnePoint = 300;      //전국 1등 보상포인트
    public static float mLeagueNoOnePoint = 200;     //리그 1등 보상포인트
    public static float mSchoolNoOnePoint = 100;     //우리학교 1등 보상포인트
}
