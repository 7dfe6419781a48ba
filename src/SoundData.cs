using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Xml.Serialization;

using Newtonsoft.Json;

using UnityEngine.EventSystems;
using UnityEngine.Networking;

/// <summary>
/// Each value is a sound asset name without extension; renaming an asset requires changing the
/// matching string here.
/// </summary>
public static class SoundData {

    /// <summary>
    /// Empty means no BGM has been chosen yet.
    /// </summary>
    public static string mPlayBGMStr = string.Empty;      // BGM 플레이어가 플레이할 BGM
    public static string mMainBGStr = "bgm_main";                // 메인 BGM 사운드 파일명
    public static string mGameIntroBGStr = "bgm_game_Intro";        // 게임시 BGM 사운드 파일명
    public static string mGameLoopBGStr = "bgm_game_Loop";          // 게임 루프되는 BGM 사운드 파일명

    public static string mButtonClickStr = "eff_button_touch";                 // 버튼 클릭 사운드 파일명
    public static string mInvitationAlertStr = "eff_invitation";                 // 캐릭터 초대 사운드 파일명
    public static string mWBStartStr = "eff_schoolbell";
    public static string mWattingRoomEnterStr = "eff_doorbell";                 // 웨이팅룸 입장 사운드
    public static string mGameEnterStr = "eff_introContest";                    // 인트로 대회
    public static string mMyTurnStr = "eff_myturn";                             // 나의 차례 입니다.
    public static string mClockStr = "eff_second";                              // 시계초침
    public static string mCorrectSoundStr = "eff_applaud";                 // 정답 사운드 파일명
    public static string mIncorrectSoundStr = "eff_boo";                   // 오답 사운드 파일명
    public static string mTimeOverStr = "eff_buzzer_timeout";              // 시간초과 사운드 파일명
    public static string mPassUseStr = "eff_pass";                         // PASS 사용 사운드 파일명
    public static string mGameUpStr = "eff_gameup";                        // 건터기버튼 사운드 파일명
    public static string mGameEndStr = "eff_congratulation";               // 게임종료시 사운드 파일명
    public static string mNextWordStr = "voice_nextword";                       // nextword(다음문제) 사운드 파일명
    /// <summary>
    /// Indexed by sex, boy voice at 0 and girl voice at 1, so the index must stay within 0 and 1.
    /// </summary>
    public static string[] mDefinitionStr = new string[] { "voice_definition_boy", "voice_definition_girl" };           // voice_definition(한글해석) 사운드 파일명
}
