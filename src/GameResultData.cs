using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

public class GameResultData
{
    /// <summary>
    /// Point and cost fields are float, so fractional amounts are kept; ranks and counts stay int.
    /// </summary>
    public float mAllRoundClearPoint;   // 라운드 다 클리어시 얻는 포인트
    public float mGameWinnerPoint;      // 우승자 포인트
    public float mOneWordPassPoint;     // 한단어 통과시 포인트
    public int mRound;
    public int mLastRound;
    /// <summary>
    /// Separate from mResultRank; nothing here keeps the two equal.
    /// </summary>
    public int mRank;
    public bool mAliveUser;
    public int mCorrectAnswerNum;
    public float mUseCost; // 결과창 진입 전 전송된 메시지에서 room에 설정되는 값
    public int mResultRank;         // 사용자 순위
    public float mResultWordReward; // 이번 판에서 얻은 보상포인트(한단어 통과 보상)
    public float mResultWinnerReward;   // 이번 판에서 얻은 보상포인트(게임 승리 보상)
    public float mResultRoundReward;    // 이번 판에서 얻은 보상포인트(라운드 승리 보상)
    public float mResultUsePoint;       // 이번 판에서 사용한 포인트
    public float mResultTotalObtainPoint;   // 이번 판에서 획득한 포인트
}
