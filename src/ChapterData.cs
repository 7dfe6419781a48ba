using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

public class ChapterData
{
    public string mBook;
    public int mProductNO;
    public string mChapter;
    /// <summary>
    /// The 0–3 meanings hold only while ChapterState keeps those numeric values.
    /// </summary>
    public ChapterState mState;  //0 잠김, 1 배움, 2 보상받기, 3 모두 배움
    public int mStartRound; // play할 때 시작해야할 라운드
}
