using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

// 각 라운드별 정보
public class RoundResultData
{
    public int mRound;              // 해당 라운드 차시
    public string mCorrectWord;     // 정답
    public string mAnswerWord;      // 내가 입력한 단어
    /// <summary>
    /// Stored on its own, so it is never recomputed from the two words.
    /// </summary>
    public AnswerResult mAnswerResult;  // 정답여부(AnswerResult)
}
