/*
 * Static store for word-mode state: catalog, chapter and fulfilled-book collections plus the
 * current selection, round, points and clear progress. The two record classes below share the same
 * series, product and per-study-unit array fields, and WBFulfillmentBookData adds a clear flag.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Process-wide word-mode (WordBuster) state shared across scenes, like LOBData.
/// </summary>
public static class WBData{
	public static Dictionary<int, WBCombineListData> mWBCombineListDataDic = new Dictionary<int, WBCombineListData>();//스테이지 참여에 필요한 상품데이터 모음
	public static Dictionary<int, ChapterData> mChapterDataDic = new Dictionary<int, ChapterData>();//챕터선택에 필요한 챕터데이터 모음
	public static Dictionary<int, ChapterData> mClearChaterDataDic = new Dictionary<int, ChapterData>();//완수도서에 표시될 챕터데이터 모음
	public static List<WBFulfillmentBookData> listFulfillmentBook = new List<WBFulfillmentBookData>();//완수도서모음
	public static int maxFulfillmentBookItemCount = 8;
	public static Dictionary<int, RoundResultData> mRoundResultDic = new Dictionary<int, RoundResultData>();
	
	public static WBGameStep mGameStep = WBGameStep.None;//게임 스텝설정
	public static int mWBPlayCount = 3;
	public static int APIResultNum = 0;

	public static int mSelectChpaterNum = 0;
	public static string mSelectProductName = string.Empty;
	public static int mSelectProductNO = 0;
	public static string mSelectStudyUnitCode = string.Empty;
	
	public static int mCurrentRound = 0;
	public static int mLastRound = 0;
	public static float mGetPoint = 0f;
	public static float mGetVoucher = 0f;
	
	public static int mWBClearStage = 0;
	/// <summary>
	/// Kept separately from mWBClearStage, so the stage count and the all-clear flag are set
	/// independently.
	/// </summary>
	public static bool mWBStageAllClear = false;
}

public class WBCombineListData
{
	public int mSeriesNo = 0;
	public string mSeriesName;
	public string mProductName;
	public int mProductNO = 0;
	/// <summary>
	/// All three arrays start null, so readers must assign or check them before indexing.
	/// </summary>
	public string[] mStudyUnitCode = null;
	public int[] mSBCount = null;
	public int[] mWBCount = null;
}

public class WBFulfillmentBookData
{
	public int mSeriesNo = 0;
	public string mSeriesName;
	public string mProductName;
	public int mProductNO = 0;
	public string[] mStudyUnitCode = null;
	public int[] mSBCount = null;
	public int[] mWBCount = null;
	
	/// <summary>
	/// Defaults to false; it is the only field not shared with WBCombineListData.
	/// </summary>
	public bool isClear = false;
}
