/*
 * Talks to the game's HTTP back end through Unity's WWW class and Json.NET, mostly either handing
 * a typed result to a caller's callback or filling shared game data for the workbook flow. Generic
 * calls go through RequestWithFields or Request: they build the URL, post form fields or send a
 * plain GET, poll until the response arrives or ten seconds of frame time pass, deserialize the
 * body to T and invoke the callback. Most public request methods first record themselves and their
 * arguments with SaveAPIState. Failures are signalled as NetworkErrorSet or DataErrorSet and leave
 * that record for APIRetryProcess to replay, while success clears it. The workbook flow is a chain
 * of coroutines: the book list, then each book's chapter list in turn, combined into WBData
 * chapter and page lists; and, for a chosen chapter, earlier chapters plus that chapter are
 * fetched to build a random question set in GameData.m_QuestionDic before the session start call.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;



/// <summary>
/// Runs as a component, so its coroutines and OnGUI are driven by its GameObject, and
/// gameObject.name is the target of every error signal it sends.
/// </summary>
public class APICallManager : MonoBehaviour
{
	/// <summary>
	/// Seconds of summed Time.deltaTime that a polling loop waits before it signals NetworkErrorSet
	/// and ends; because deltaTime is scaled frame time, the limit follows Time.timeScale.
	/// </summary>
	private const float APITimeOutTime = 10.0f;

	/// <summary>
	/// The single retry slot: the delegate last saved by SaveAPIState, replayed by APIRetryProcess
	/// with apiParameters. A newer SaveAPIState overwrites it, so only the latest call can be
	/// retried, and RemoveAPIState nulls both fields.
	/// </summary>
	private Delegate apiDelegate;
	/// <summary>
	/// Arguments for apiDelegate, passed to DynamicInvoke in the same order, so their count and
	/// types must match the delegate's parameters.
	/// </summary>
	private object[] apiParameters;

	/// <summary>
	/// Host and port used by MakeUrl and by the hand-built URLs below; the port is kept as text and
	/// parsed with Convert.ToInt32 in MakeUrl, which throws FormatException if it is not a number.
	/// </summary>
	public string mAPIServerIP = "api.example";
	public string mAPIServerPort = "80";

	/// <summary>
	/// Scheme prefix placed directly before the host in the URLs built by concatenation.
	/// </summary>
	private string mHttpStr = "http://";

	/// <summary>
	/// Paths with {n} placeholders are filled by string.Format, while those with Value0, Value1 are
	/// filled by string.Replace; the two styles are not interchangeable.
	/// </summary>
	private string mUserResetAPI = "/api/common/initApp.do?memberNo={0}";
	private string mWBGameOptionAPI = "/api/wb/settingInfo.do";
	/// <summary>
	/// Filled in WBGameStartAPIProcess with productNo, studyUnitCode, the customer number and the
	/// URL-escaped product name, in that order.
	/// </summary>
	private string mWBStartAPI = "/api/wb/start.do?productNo={0}&studyUnitCode={1}&memberNo={2}&productNm={3}";
	private string mWBEndAPI = "/api/wb/gameOver.do?wbId=Value0&totalQuestionCnt=Value1&correctCnt=Value2";
	private string mInvitationAPI = "/api/league/userList.do?memberNo={0}&searchWord={1}&searchType={2}&agencyNo={3}";
	private string mGetServerInfoAPI = "/api/connect/server.do";

	/// <summary>
	/// Full URLs for the data service that carry their own host and port instead of mAPIServerIP.
	/// Here the customer number replaces Value0 in WBBookListCallProcess.
	/// </summary>
	private string mBookListCallURL = "http://data.example:7000/hssb/cust/requestData?p_nm=U0JNVVNFUi5XQl9QS0dfQVBJLlNQX0xfREVMSVZFUllfTElTVA==&in1=Value0&out1=cursor&out2=int";
	/// <summary>
	/// Filled by string.Format in WBPrevChapterListCallProcess with the customer number and two
	/// GameOption values.
	/// </summary>
	private string mPrevChapterListCallUIL = "http://data.example:7000/hssb/cust/requestData?p_nm=U0JNVVNFUi5XQl9QS0dfQVBJLlNQX0xfU0JfU1RVRFlfSU5GTw==&in1={0}&in2={1}&in3={2}&out1=cursor&out2=int";
	/// <summary>
	/// Value0 takes a book's customer_no and Value1 its product_no, one request per book.
	/// </summary>
	private string mChapterListCallURL = "http://data.example:7000/hssb/cust/requestData?p_nm=U0JNVVNFUi5XQl9QS0dfQVBJLlNQX0xfU1RVRFlfVU5JVA==&in1=Value0&in2=Value1&out1=cursor&out2=int";
	/// <summary>
	/// Value0 takes a chapter's product number and Value1 its study unit code in
	/// QuestionDataCallProcess.
	/// </summary>
	private string mQuestionDataCallURL = "http://data.example:7000/hssb/cust/requestData?p_nm=U0JNVVNFUi5XQl9QS0dfQVBJLlNQX0xfV0JfUFJPQkxFTQ==&in1=Value0&in2=Value1&out1=cursor&out2=int";

	private string mAgencySerchDataCallURL = "http://data.example:7000/hssb/cust/requestData?p_nm=U0JNVVNFUi5XQl9QS0dfQVBJLlNQX0xfQUdFTkNZX1NFQVJDSA==&in1={0}&out1=cursor&out2=int";

	
	/// <summary>
	/// Working copies of server rows, keyed 0, 1, 2... in arrival order so the code can walk them
	/// by index up to Count. Key i in mBookListDic and key i in mChapterListDic refer to the same
	/// book.
	/// </summary>
	private Dictionary<int, BookListData1> mBookListDic = new Dictionary<int, BookListData1> ();
	private Dictionary<int, PrevChapterListData1> mPrevChapterListDic = new Dictionary<int, PrevChapterListData1> ();
	private Dictionary<int, ChapterListData1[]> mChapterListDic = new Dictionary<int, ChapterListData1[]> ();
	private Dictionary<int, QuestionListData1> mQuestionListDic = new Dictionary<int, QuestionListData1> ();

	/// <summary>
	/// Stage names a book must match exactly to enter the combined list in GetWBListCombine; a book
	/// with any other stage_name is dropped.
	/// </summary>
	private string[] mBookLevel = new string[] { "Basic", "Essential", "Fluent", "Leader" };


	/// <summary>
	/// Text drawn by OnGUI; while it is empty no label is drawn.
	/// </summary>
	private string DebugStr = string.Empty;


	/// <summary>
	/// One settings object reused by JsonConvertDeserializeObject, whose TraceWriter is replaced on
	/// every call, so each call uses the writer it passed.
	/// </summary>
	private JsonSerializerSettings jsonSerializerSet = new JsonSerializerSettings ();

	/// <summary>
	/// Json.NET trace writer that sends messages of every level to the Unity console through
	/// PrintLog; a LevelFilter of Verbose lets all levels through.
	/// </summary>
	public class NLogTraceWriter : ITraceWriter
	{
		public TraceLevel LevelFilter { get { return TraceLevel.Verbose; } }

		public void Trace(TraceLevel level, string message, Exception ex)
		{
			// Formats as level, message, exception; for example, level Info, message m and no
			// exception give "Info - m: ".
			PrintLog (string.Format ("{0} - {1}: {2}", level, message, ex));
		}
	}

	/// <summary>
	/// Static settings with the trace writer attached, for deserializing with full Json.NET
	/// tracing.
	/// </summary>
	private static readonly JsonSerializerSettings traceWriterSettings = new JsonSerializerSettings
	{
		TraceWriter = new NLogTraceWriter()
	};

	/// <summary>
	/// Calls UnityEngine.Debug fully qualified because System.Diagnostics is also imported, and
	/// Debug on its own would be ambiguous.
	/// </summary>
	private static void PrintLog(object i_object)
	{
		UnityEngine.Debug.Log (i_object);
	}

	private static void PrintLogError(object i_object)
	{
		UnityEngine.Debug.LogError (i_object);
	}

	private static void PrintLogWarning(object i_object)
	{
		UnityEngine.Debug.LogWarning (i_object);
	}

	/// <summary>
	/// Combines mHttpStr, mAPIServerIP, the parsed port and the path with UriBuilder; the generic
	/// Request and RequestWithFields paths use it, while the workbook coroutines concatenate their
	/// URLs by hand.
	/// </summary>
	private string MakeUrl(string i_pathValue)
	{
		UriBuilder uriBulider = new UriBuilder (mHttpStr, mAPIServerIP, Convert.ToInt32(mAPIServerPort), i_pathValue);

		return uriBulider.ToString();
	}

	

	/// <summary>
	/// Core generic request: checks input and connectivity, sends a GET or POST, polls until done
	/// or timed out, then deserializes the body into T and hands it to the callback. Each failure
	/// ends the coroutine without calling the callback.
	/// </summary>
	private IEnumerator Request<T>(string i_url, WWWForm i_wwwFrom, Action<T> i_callback)
	{
		// A missing URL or callback is only logged; no error signal is sent.
		if (string.IsNullOrEmpty (i_url) || null == i_callback) {
			PrintLogError (string.Format ("{0} or {1}", i_url, i_callback));
			yield break;
		}
		// No request is started while offline, and the saved retry state is left in place.
		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			yield break;
		}

		WWW www = null;
		// With no form, Unity's WWW sends a GET; with a form, it POSTs the fields.
		if (null == i_wwwFrom) {
			www = new WWW(i_url);
		} else {
			www = new WWW(i_url, i_wwwFrom);
		}

		float elapsedTime = 0.0f;

		// Polls once per frame with elapsed time summed from deltaTime, so, for example, 600
		// frames of about 0.0167 s reach the 10 s limit.
		while (www.isDone == false) {
			elapsedTime += Time.deltaTime;

			// On timeout the coroutine ends without calling the callback, and the retry state
			// stays saved.
			if (APITimeOutTime <= elapsedTime) {
				GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
				yield break;
			}

			yield return null;
		}

		PrintLog ("RequestOK");

		T result = default(T);
		// A transport or HTTP error counts as a network error, not a data error, and keeps the
		// retry state for APIRetryProcess.
		if (www.error != null) {
			PrintLogError (www.error);
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			yield break;
		}
		// The callback runs inside this try, so an exception thrown by the caller's code is also
		// reported as DataErrorSet.
		try {
			PrintLog ("JsonConvert Start");
			var wwwText = www.text;

			result = JsonConvert.DeserializeObject<T> (wwwText);
			PrintLog ("JsonConvert End");

			// Clearing before the callback means a callback that starts another request can save
			// its own retry state without having it wiped afterwards.
			RemoveAPIState();
			UnityEngine.Debug.Log("Callback");
			i_callback (result);			
		} catch (Exception ex) {
			PrintLogError ("Error : " + ex.ToString ());
			// After RemoveAPIState (a failing callback) the callback names the call.
			GameManager.instant.SendMessageProxy (gameObject.name, "DataErrorSet", (apiDelegate ?? i_callback).Method.Name);
			result = default(T);
		}
	}

	//validate values to pair.
	private bool MakeKeyValuePairWithStringParams(out KeyValuePair<string, string>[] o_keyValueList, params string[] i_values)
	{
		// o_keyValueList is null whenever false is returned.
		o_keyValueList = null;

		//if values is not pair, return false.
		if (0 != i_values.Length % 2) {
			PrintLogError ("values is not pair");
			return false;
		}

		//create pair;
		o_keyValueList = new KeyValuePair<string, string>[i_values.Length / 2];
		int length = i_values.Length;
		// i walks the keys at even indexes and j the pair slot; for example,
		// ("memberNo","7","appVer","1.0") gives [memberNo=7, appVer=1.0].
		for(int i = 0, j = 0; i < length; i += 2, ++j)
		{
			o_keyValueList [j] = new KeyValuePair<string, string> (i_values [i], i_values [i + 1]);
		}

		return true;
	}

	/// <summary>
	/// Adds each pair to a WWWForm as a field, in order, and waits for the resulting POST request
	/// to finish.
	/// </summary>
	private IEnumerator RequestWithFields<T>(string i_pathValue, Action<T> i_callback, params KeyValuePair<string, string>[] i_keyValueList)
	{
		WWWForm wwwFrom = new WWWForm ();
		int count = i_keyValueList.Length;
		for (int i = 0; i < count; ++i) {
			wwwFrom.AddField (i_keyValueList [i].Key, i_keyValueList [i].Value);
		}

		// Yielding the nested coroutine makes this coroutine finish only after Request has
		// finished.
		yield return StartCoroutine(Request (MakeUrl (i_pathValue), wwwFrom, i_callback));
	}

	//Request with strings. must be designated what written with fields value and key pair.
	private IEnumerator RequestWithFields<T>(string i_pathValue, Action<T> i_callback, params string[] i_keyValueList)
	{
		KeyValuePair<string, string>[] keyValueList;
		// An odd number of strings ends here with only a log line: the request is not sent and no
		// error signal is raised.
		if (!MakeKeyValuePairWithStringParams (out keyValueList, i_keyValueList)) {
			yield break;
		}

		yield return StartCoroutine(RequestWithFields (i_pathValue, i_callback, keyValueList));
	}

	/// <summary>
	/// GET variant with no form, so any query must already be in the path.
	/// </summary>
	private IEnumerator Request<T>(string i_pathValue, Action<T> i_callback)
	{
		yield return StartCoroutine(Request (MakeUrl (i_pathValue), null, i_callback));
	}




	/// <summary>
	/// Pattern shared by the public request methods: the call is saved for retry first, so even the
	/// offline branch below leaves something for APIRetryProcess to replay, and only then is the
	/// coroutine started.
	/// </summary>
	public void RequestAppVersion(Action<AppVersionData> i_callback)
	{
		SaveAPIState (new Action<Action<AppVersionData>> (RequestAppVersion), i_callback);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			return;
		}

		StartCoroutine (Request ("/api/launcher/appVersion.do", i_callback));
	}

	/// <summary>
	/// Unity calls OnGUI during GUI events; the label area is fixed at 1280 by 50 pixels at the top
	/// left.
	/// </summary>
	void OnGUI()
	{
		if (!string.IsNullOrEmpty (DebugStr)) {
			GUI.Label (new Rect (10, 10, 1280, 50), DebugStr);
		}
	}

	/// <summary>
	/// Sets the on-screen debug text and logs it; an empty string hides the label.
	/// </summary>
	public void DebugAndGUIView(string log)
	{
		DebugStr = log;
		PrintLog (DebugStr);
	}

	//Start API Retry
	public void SaveAPIState<T>(T i_action, params object[] parameters)
	{
		PrintLog ("SaveAPI");

		RemoveAPIState ();

		// T must be a delegate type, otherwise apiDelegate becomes null and the log line below
		// throws NullReferenceException.
		apiDelegate = i_action as Delegate;
		// Copies the arguments into a fresh array, so later changes to the caller's params array
		// do not affect the replay; the argument objects themselves are not cloned.
		apiParameters = new object[parameters.Length];

		for (int i = 0; i < parameters.Length; ++i) {
			apiParameters [i] = parameters [i];
		}

		// Concatenating the array prints its type name, not its contents.
		PrintLog ("APIState : " + apiDelegate.Method.Name + " : " + apiParameters);
	}

	public void RemoveAPIState()
	{
		PrintLog ("RemoveAPIState");

		apiDelegate = null;
		apiParameters = null;
	}

	/// <summary>
	/// Replays the last saved call with its saved arguments. The replayed method saves itself again
	/// through SaveAPIState, so a failed retry can be retried once more. With nothing saved, the
	/// game returns to the main screen instead.
	/// </summary>
	public void APIRetryProcess()
	{
		PrintLog ("APIRetryProcess");
		try {
			if (apiDelegate != null) {
				PrintLog ("APIRetry : " + apiDelegate);
				// An offline retry is refused without clearing the state, so the same call can be
				// retried later.
				if (GameData.mIsConnectOkBool == false) {
					GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
					return;
				}

				// DynamicInvoke wraps exceptions from the target in TargetInvocationException;
				// since most targets only start a coroutine, failures of the request itself arrive
				// later as signals rather than here.
				apiDelegate.DynamicInvoke (apiParameters);
				UnityEngine.Debug.Log("API DynamicInvoke : " + apiDelegate);
			} else {
				GameManager.instant.ReturnToMain();
			}
		} catch (Exception ex) {
			PrintLogError ("Error : " + ex.ToString ());
			GameManager.instant.SendMessageProxy (gameObject.name, "DataErrorSet", apiDelegate.Method.Name);
		}
	}

	/// <summary>
	/// Deserializes with the shared settings after setting their TraceWriter; passing null turns
	/// tracing off for this call.
	/// </summary>
	private T JsonConvertDeserializeObject<T>(string i_json, ITraceWriter i_traceWriter = null)
	{
		jsonSerializerSet.TraceWriter = i_traceWriter;

		return JsonConvert.DeserializeObject<T> (i_json, jsonSerializerSet);
	}


	/// <summary>
	/// Fire-and-forget reset: it is not saved for retry, has no connectivity check and no timeout,
	/// and its outcome is only logged.
	/// </summary>
	public void UserResetCall(string i_customerNo)
	{
		PrintLog ("UserResetCall");
		StartCoroutine (UserResetCallProcess (i_customerNo));
	}

	private IEnumerator UserResetCallProcess(string i_customerNo)
	{
		// The URL is built by concatenation and then string.Format, so i_customerNo fills {0}
		// unescaped.
		string apicall = mHttpStr + mAPIServerIP + ":" + mAPIServerPort + mUserResetAPI;
		apicall = string.Format (apicall, i_customerNo);
		PrintLog (apicall);

		WWW callUrl = null;
		callUrl = new WWW (apicall);

		// Waits with no time limit.
		while (callUrl.isDone == false) {
			yield return null;
		}

		if(! string.IsNullOrEmpty(callUrl.error) )
		{
			PrintLogError ("Error : " + callUrl.error);
		}
		else 
		{
			try {
				PrintLog ("UserReset End");
			} catch (Exception ex) {
				PrintLogError ("Error : " + ex.ToString ());
			}

		}
	}

	public void RequestUserInfoCall(Action<UserInfoResult> i_callback)
	{
		SaveAPIState (new Action<Action<UserInfoResult>> (RequestUserInfoCall), i_callback);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			return;
		}

		// Fields go out as a POST form through RequestWithFields in key, value order, with both
		// values read from GameData when the call runs.
		StartCoroutine (RequestWithFields ("/api/common/memberInfo.do?", i_callback,
			"memberNo", GameData.mPlayerData.m_ID, "appVer", GameData.mAppVersion));
	}

	/// <summary>
	/// Fetches the game options and copies them into GameOption; on success it clears the retry
	/// state and, if the game is still in the Intro state, moves on to the main scene.
	/// </summary>
	public void WBGameOptionCall()
	{
		SaveAPIState (new Action (WBGameOptionCall));

		StartCoroutine(WBGameOptionCallProcess());
	}
	private IEnumerator WBGameOptionCallProcess()
	{
		string apicall = mHttpStr + mAPIServerIP + ":" + mAPIServerPort + mWBGameOptionAPI;
		PrintLog (apicall);

		// The connectivity check comes after SaveAPIState in WBGameOptionCall, so an offline
		// attempt can still be retried.
		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			yield break;
		}

		WWW callUrl = null;
		try {
			callUrl = new WWW(apicall);
		} catch {
			PrintLog ("Error");
		}

		float elapsedTime = 0.0f;

		while (callUrl.isDone == false) {
			elapsedTime += Time.deltaTime;

			if (APITimeOutTime <= elapsedTime) {
				GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
				yield break;
			}

			yield return null;
		}

		if (!string.IsNullOrEmpty (callUrl.error)) {
			PrintLogError ("Error : " + callUrl.error);
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");

		} else {
			try {
				var callUrlText = callUrl.text;
				var data = JsonConvert.DeserializeObject<WBGameOptionReuslt> (callUrlText);
			
				WBGameDataSet (data);

				PrintLog ("WBGameOption End");
				// State is cleared only after the options are stored, so a parse or assignment
				// failure leaves the call replayable.
				RemoveAPIState ();

				// The scene change is triggered only in the Intro state; anywhere else the updated
				// options are just stored.
				if (GameData.m_GameState == GameState.Intro) {
					GameManager.instant.SendMessageProxy (ObjectNames.m_IntroObj, "MoveMainScene");
				}

			} catch (Exception ex) {
				PrintLogError ("Error : " + ex.ToString ());
				GameManager.instant.SendMessageProxy (gameObject.name, "DataErrorSet", apiDelegate.Method.Name);
			}

		} 
	}

	/// <summary>
	/// Maps the option fields one to one onto GameOption. completeCount and planCount become the
	/// question quotas read by QuestionDataCallProcess, and newestCompleteCount fills the
	/// previous-chapter request.
	/// </summary>
	private void WBGameDataSet(WBGameOptionReuslt data)
	{
		//WBTimer
		GameOption.mWB_AnswerInputTimer = data.roundTime;
		//GetPrevChapterList
		GameOption.mWB_PrevChapterListCount = data.newestCompleteCount;
		//GetChapterListPrevQuestion
		GameOption.mWB_PrevQuestionCount = data.completeCount;
		//GetChapterListGetQuestion
		GameOption.mWB_PresQuestionCount = data.planCount;
	}

	/// <summary>
	/// Entry point of the workbook list chain; it is saved for retry under its own name, which the
	/// chain's error signals also fall back to.
	/// </summary>
	public void WBBookListCall(string customerNO)
	{
		SaveAPIState (new Action<string>( WBBookListCall ), customerNO);

		StartCoroutine(WBBookListCallProcess (customerNO));
	}
	private IEnumerator WBBookListCallProcess(string customerNO)
	{
		// Only the customer number varies, and it is inserted raw with no URL escaping.
		string url = mBookListCallURL;
		url = url.Replace ("Value0", customerNO);
		PrintLog (url);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			yield break;
		}

		WWW callUrl = null;
		callUrl = new WWW (url);

		float elapsedTime = 0.0f;

		while (callUrl.isDone == false) {
			elapsedTime += Time.deltaTime;

			if (APITimeOutTime <= elapsedTime) {
				GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
				yield break;
			}

			yield return null;
		}

		if (!string.IsNullOrEmpty (callUrl.error)) {
			PrintLogError ("Error : " + callUrl.error);
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");

		} else {
			try {
				var callUrlText = callUrl.text;
				var data = JsonConvert.DeserializeObject<BookListData0> (callUrlText);

				// Books are stored under keys 0..n-1 after the old list is cleared, and then
				// chapter lists are fetched for them. An empty list goes to
				// WBBookListCountZeroProcess and leaves the retry state saved.
				if (data.Out1.Length > 0) {
					int Count = 0;
					mBookListDic.Clear ();

					foreach (BookListData1 getData in data.Out1) {
						mBookListDic.Add (Count, getData);
						Count++;
					}
					// Started, not yielded, so this coroutine ends while the chapter fetch runs on
					// its own.
					StartCoroutine (WBChapterListCallProcess ());
				} else {
					PrintLogWarning ("SBData Zero");
					GameManager.instant.SendMessageProxy (ObjectNames.m_MainPageObj, "WBBookListCountZeroProcess");
				}
			} catch (Exception ex) {
				PrintLogError ("Error : " + ex.ToString ());
				GameManager.instant.SendMessageProxy (gameObject.name, "DataErrorSet", (apiDelegate ?? new Action<string> (WBBookListCall)).Method.Name);
			}

		} 
	}

	/// <summary>
	/// Chapter lists are fetched one book at a time, in order. A timeout or a failed book stops the
	/// whole run before GetWBListCombine.
	/// </summary>
	private IEnumerator WBChapterListCallProcess()
	{
		// Cleared before the loop so a rerun never mixes in keys from an earlier book list.
		mChapterListDic.Clear ();
		int bookIndex = 0;
		// Requests go one at a time: the next book's request starts only after the previous one
		// has finished.
		while (bookIndex < mBookListDic.Count) {
			string url = mChapterListCallURL;

			url = url.Replace ("Value0", mBookListDic [bookIndex].customer_no.ToString ());
			url = url.Replace ("Value1", mBookListDic [bookIndex].product_no.ToString ());
			WWW callUrl = null;
			callUrl = new WWW (url);

			float elapsedTime = 0.0f;

			while (callUrl.isDone == false) {
				elapsedTime += Time.deltaTime;

				if (APITimeOutTime <= elapsedTime) {
					GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
					yield break;
				}

				yield return null;
			}

			if (!string.IsNullOrEmpty (callUrl.error)) {
				PrintLogError ("Error : " + callUrl.error);
				GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
				yield break;

			} else {
				try {
					var callUrlText = callUrl.text;
					var data = JsonConvert.DeserializeObject<ChapterListData0> (callUrlText);
					int Count = 0;

					// Copies Out1 into a new array of the same length; an empty Out1 stores an
					// empty array, which later keeps the book out of SetWBList's results.
					ChapterListData1[] newListData = new ChapterListData1[data.Out1.Length];

					foreach (ChapterListData1 getData in data.Out1) {
						newListData [Count] = getData;
						Count++;
					}

					// The key is the book index, not a running count. A failed book stops the run,
					// so no key is missing.
					mChapterListDic.Add (bookIndex, newListData);

				} catch (Exception ex) {
					PrintLogError ("Error : " + ex.ToString ());
					// Other calls share the retry state and may have cleared it; the chain's call names it then.
					GameManager.instant.SendMessageProxy (gameObject.name, "DataErrorSet", (apiDelegate ?? new Action<string> (WBBookListCall)).Method.Name);
					yield break;
				}

			} 
			PrintLog ("WBListSet End");
			bookIndex++;
		}
		// Retry state is kept until every book is fetched, so a failure in the chain replays it.
		RemoveAPIState ();
		GetWBListCombine ();
	}

	/// <summary>
	/// Joins each book whose stage_name is in mBookLevel with that book's chapter list into a
	/// WBCombineListData, keyed 0, 1, 2... in book order. For example, books with stage names
	/// Basic, Other, Fluent give key 0 from book 0 and key 1 from book 2, because the counter
	/// advances only on a match.
	/// </summary>
	private void GetWBListCombine()
	{
		WBData.mWBCombineListDataDic.Clear ();
		int combineCount = 0;
		bool searchLevel = false;
		for (int i = 0; i < mBookListDic.Count; ++i) {
			for (int j = 0; j < mBookLevel.Length; ++j) {
				PrintLog (mBookLevel [j] + " : " + mBookListDic [i].stage_name);
				// String.Compare with no comparison type is culture-sensitive and case-sensitive;
				// 0 means equal.
				if (String.Compare (mBookLevel [j], mBookListDic [i].stage_name) == 0) {
					searchLevel = true;
					break;
				}
			}

			// searchLevel is reset inside this branch, so the level search starts unset for each
			// book.
			if (searchLevel) {
				WBCombineListData newData = new WBCombineListData ();
				newData.mSeriesNo = mBookListDic [i].series_no;
				newData.mSeriesName = mBookListDic [i].series_name;
				newData.mProductName = mBookListDic [i].product_name;
				newData.mProductNO = mBookListDic [i].product_no;

				// Indexed by the book index i, not by combineCount, because mChapterListDic uses
				// book keys.
				int chapterCount = mChapterListDic [i].Length;

				// Three parallel arrays with one slot per chapter, in server order.
				newData.mStudyUnitCode = new string[chapterCount];
				newData.mSBCount = new int[chapterCount];
				newData.mWBCount = new int[chapterCount];

				for (int j = 0; j < chapterCount; ++j) {
					newData.mStudyUnitCode [j] = mChapterListDic [i] [j].study_unit_code;
					newData.mSBCount [j] = mChapterListDic [i] [j].is_sb;
					newData.mWBCount [j] = mChapterListDic [i] [j].is_wb;
				}

				PrintLog (newData.mSeriesNo + " : " + newData.mSeriesName + " : " + newData.mProductNO + " : " + newData.mProductName + " : " + newData.mStudyUnitCode.Length + " : " + newData.mSBCount.Length + " : " + newData.mWBCount.Length);
				WBData.mWBCombineListDataDic.Add (combineCount, newData);
				combineCount++;
				searchLevel = false;

			}

		}
		SetWBList ();
	}

	/// <summary>
	/// Turns each combined book into one ChapterData: NotPlay at the first chapter not yet done, or
	/// Clear when every chapter is done. It then picks which main-page view to show.
	/// </summary>
	private void SetWBList()
	{
		int chatperCount = 0;
		bool nonClear = false;
		WBData.mChapterDataDic.Clear ();

		int clearChapterCount = 0;
		WBData.mClearChaterDataDic.Clear ();

		WBData.listFulfillmentBook.Clear ();
		for (int i = 0; i < WBData.mWBCombineListDataDic.Count; ++i) {
			bool setChapterData = false;

			// Books with no chapters are skipped here, so they reach neither the page list nor
			// either chapter dictionary.
			if (WBData.mWBCombineListDataDic [i].mStudyUnitCode.Length != 0) {
				
				SetFulfillmentBookData (WBData.mWBCombineListDataDic [i]);

				ChapterData data = new ChapterData ();
				data.mBook = WBData.mWBCombineListDataDic [i].mProductName;
				data.mProductNO = WBData.mWBCombineListDataDic[i].mProductNO;
				for (int j = 0; j < WBData.mWBCombineListDataDic [i].mSBCount.Length; ++j) {
					// A chapter counts as not done when both is_sb and is_wb are 0. For example,
					// with sb [1,0,0] and wb [1,1,0], indexes 0 and 1 each have a nonzero value
					// and index 2 has both at 0, so mChapter becomes the third study unit code.
					if (WBData.mWBCombineListDataDic [i].mSBCount [j] == 0 && WBData.mWBCombineListDataDic [i].mWBCount [j] == 0 ) {
						data.mChapter = WBData.mWBCombineListDataDic [i].mStudyUnitCode [j];
						setChapterData = true;
						nonClear = true;
						break;
					} else {
						setChapterData = false;
					}
				}

				data.mStartRound = 0;

				// NotPlay and Clear books go to separate dictionaries, each with its own 0-based
				// counter.
				if ( setChapterData ) {
					data.mState = ChapterState.NotPlay;
					WBData.mChapterDataDic.Add (chatperCount, data);
					chatperCount++;
				} else {
					data.mState = ChapterState.Clear;
					WBData.mClearChaterDataDic.Add (clearChapterCount, data);
					clearChapterCount++;
				}
			}

		}
		PrintLog ("NonClearStage : " + nonClear);
		// With plays left, any not-done chapter shows the chapter list and otherwise the all-clear
		// view is shown; with mWBPlayCount at 0 or below, the zero-plays view is shown whatever
		// the chapter state.
		if (WBData.mWBPlayCount > 0) {
			
			if(nonClear)
				GameManager.instant.SendMessageProxy (ObjectNames.m_MainPageObj, "SetChapterList");
			else {
				PrintLogWarning ("SB All Clear");
				GameManager.instant.SendMessageProxy (ObjectNames.m_MainPageObj, "WBBookListCountZeroProcess");
			}
		} else {
			PrintLogWarning ("WB PlayCount 0");
			GameManager.instant.SendMessageProxy(ObjectNames.m_MainPageObj,"WBPlayerCountZeroView");
		}

	}

	/// <summary>
	/// Adds one book to WBData.listFulfillmentBook, split into pages of at most
	/// maxFulfillmentBookItemCount chapters; all pages of a book carry the same isClear.
	/// </summary>
	private void SetFulfillmentBookData( WBCombineListData i_data )
	{
		UnityEngine.Debug.Log( i_data.mProductNO + " : " + i_data.mProductName + " : " + i_data.mSeriesNo + " : " + i_data.mSeriesName + " : " + 
			i_data.mStudyUnitCode.Length + " : " + i_data.mWBCount.Length + " : " + i_data.mSBCount.Length);

		bool wbClear = false;
		// wbClear ends true only when each chapter has is_sb or is_wb nonzero; the first chapter
		// with both at 0 sets it false and stops the scan.
		for( int i = 0; i < i_data.mSBCount.Length; ++i ){
			if (i_data.mSBCount [i] == 0 && i_data.mWBCount [i] == 0) {
				wbClear = false;
				UnityEngine.Debug.Log(i + " : " + wbClear);
				break;
			} else {
				wbClear = true;
			}
		}

		if (i_data.mStudyUnitCode.Length > WBData.maxFulfillmentBookItemCount) {
			//Divide
			int listCount = i_data.mStudyUnitCode.Length / WBData.maxFulfillmentBookItemCount;

			if (i_data.mStudyUnitCode.Length % WBData.maxFulfillmentBookItemCount != 0) {
				listCount++;
			}

			UnityEngine.Debug.Log ("Divide : " + listCount);

			for (int i = 0; i < listCount; i++) {
				WBFulfillmentBookData data = new WBFulfillmentBookData ();

				data.mSeriesNo = i_data.mSeriesNo;
				data.mSeriesName = i_data.mSeriesName;
				data.mProductNO = i_data.mProductNO;
				data.mProductName = i_data.mProductName;

				// Each page gets full-size arrays, even a last partial one.
				data.mStudyUnitCode = new string[WBData.maxFulfillmentBookItemCount];
				data.mWBCount = new int[WBData.maxFulfillmentBookItemCount];
				data.mSBCount = new int[WBData.maxFulfillmentBookItemCount];

				// Only a last partial page takes this branch. Continuing the example, page 2 has
				// 23 < 30 and copies 23 % 10 = 3 entries from indexes 20 to 22, leaving the other
				// 7 slots null or 0. When the count is an exact multiple, every page is full and
				// takes the else branch.
				if (i_data.mStudyUnitCode.Length < WBData.maxFulfillmentBookItemCount * ( i + 1 ) ) {
					UnityEngine.Debug.Log("Remainder Number : " + i_data.mStudyUnitCode.Length + " : " + WBData.maxFulfillmentBookItemCount*(i+1));
					for (int j = 0; j < (i_data.mStudyUnitCode.Length % WBData.maxFulfillmentBookItemCount); j++) {
						int unitCodeAccess = j + WBData.maxFulfillmentBookItemCount * i;
						data.mStudyUnitCode[j] = i_data.mStudyUnitCode[unitCodeAccess];
						data.mWBCount[j] = i_data.mWBCount[unitCodeAccess];
						data.mSBCount[j] = i_data.mSBCount[unitCodeAccess];
					}

				} else {
					for (int j = 0; j < WBData.maxFulfillmentBookItemCount; j++) {
						int unitCodeAccess = j + WBData.maxFulfillmentBookItemCount * i;
						data.mStudyUnitCode[j] = i_data.mStudyUnitCode[unitCodeAccess];
						data.mWBCount[j] = i_data.mWBCount[unitCodeAccess];
						data.mSBCount[j] = i_data.mSBCount[unitCodeAccess];
					}
				}


				data.isClear = wbClear;

				WBData.listFulfillmentBook.Add (data);

			}
			UnityEngine.Debug.Log ("listFulfillmentBook Count : " + WBData.listFulfillmentBook.Count);
		} else {
			// A book that fits on one page shares the combine entry's arrays instead of copying
			// them, so a change to one shows in the other.
			WBFulfillmentBookData data = new WBFulfillmentBookData ();

			data.mSeriesNo = i_data.mSeriesNo;
			data.mSeriesName = i_data.mSeriesName;
			data.mProductNO = i_data.mProductNO;
			data.mProductName = i_data.mProductName;

			data.mStudyUnitCode = i_data.mStudyUnitCode;
			data.mSBCount = i_data.mSBCount;
			data.mWBCount = i_data.mWBCount;
			data.isClear = wbClear;

			WBData.listFulfillmentBook.Add (data);
		}
	}

	/// <summary>
	/// Starts the question chain for a chosen chapter: previous chapters, then questions, then the
	/// session start call. It is saved for retry with all three arguments, and errors anywhere in
	/// the chain fall back to its name.
	/// </summary>
	public void QuestionDataCall(string customerNO, int productNo, string studyUnitCode)
	{
		SaveAPIState (new Action<string, int, string>( QuestionDataCall ), customerNO, productNo, studyUnitCode);

		StartCoroutine(WBPrevChapterListCallProcess (customerNO, productNo, studyUnitCode));
	}
	private IEnumerator WBPrevChapterListCallProcess(string customerNO, int productNo, string studyUnitCode)
	{
		// Cleared before any check, so an offline exit leaves no previous chapters behind.
		mPrevChapterListDic.Clear ();
		string url = mPrevChapterListCallUIL;

		// The two extra arguments come from GameOption, which WBGameOptionCall fills; the customer
		// number is inserted unescaped.
		url = string.Format(url, new object[]{customerNO, GameOption.mWB_PrevChapterGetDateCount, GameOption.mWB_PrevChapterListCount});


		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			yield break;
		}

		WWW callUrl = null;
		callUrl = new WWW (url);

		float elapsedTime = 0.0f;

		while (callUrl.isDone == false) {
			elapsedTime += Time.deltaTime;

			if (APITimeOutTime <= elapsedTime) {
				GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
				yield break;
			}

			yield return null;
		}

		// An HTTP error or a parse error is signalled but does not stop the chain: the question
		// fetch below still runs with whatever rows were stored. Only the offline and timeout
		// exits skip it.
		if (!string.IsNullOrEmpty (callUrl.error)) {
			PrintLogError ("Error : " + callUrl.error);
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");

		} else {
			try {
				var callUrlText = callUrl.text;
				PrintLog (callUrl.text);
				var data = JsonConvert.DeserializeObject<PrevChapterListData0> (callUrlText);

				int Count = 0;

				// Rows are keyed 0..n-1 in server order, and QuestionDataCallProcess relies on
				// those keys.
				foreach (PrevChapterListData1 getData in data.Out1) {
					PrintLog(getData.product_no + " : " + getData.study_unit_code);
					mPrevChapterListDic.Add (Count, getData);
					Count++;
				}
			} catch (Exception ex) {
				PrintLogError ("Error : " + ex.ToString ());
				GameManager.instant.SendMessageProxy (gameObject.name, "DataErrorSet", (apiDelegate ?? new Action<string, int, string> (QuestionDataCall)).Method.Name);
			}

		} 

		StartCoroutine(QuestionDataCallProcess (productNo, studyUnitCode));
	}

	/// <summary>
	/// Builds a random question set across the previous chapters and the chosen chapter. Each
	/// previous chapter gets a share of mWB_PrevQuestionCount, and the chosen chapter, fetched
	/// last, fills the rest up to the total of both quotas.
	/// </summary>
	private IEnumerator QuestionDataCallProcess(int productNo, string studyUnitCode)
	{
		int prevQuestionCount = GameOption.mWB_PrevQuestionCount;
		int presQuestionCount = GameOption.mWB_PresQuestionCount;
		int totalQuestionCount = prevQuestionCount + presQuestionCount;
		// One extra slot for the chosen chapter, which takes the last key because it is the only
		// key missing from mPrevChapterListDic.
		int totalChapterListCount = mPrevChapterListDic.Count+1;
		Dictionary<int, CombineUseChapterList> useChapterListDic = new Dictionary<int, CombineUseChapterList> ();
		for(int i = 0; i < totalChapterListCount; ++i )
		{
			CombineUseChapterList chapterList = new CombineUseChapterList ();
			if (mPrevChapterListDic.ContainsKey (i)) {
				chapterList.product_no = mPrevChapterListDic [i].product_no;
				chapterList.study_unit_code = mPrevChapterListDic [i].study_unit_code;
			} else {
				chapterList.product_no = productNo;
				chapterList.study_unit_code = studyUnitCode;
			}
			useChapterListDic.Add(i, chapterList);
			PrintLog(chapterList.product_no + " : " + chapterList.study_unit_code);
		}



		int TotalCount = 0;
		int[] prevGetQuestionCount = new int[mPrevChapterListDic.Count];

		int prevTotalcount = 0;
		int presTotalCount = 0;
		mQuestionListDic.Clear ();

		//Prev Getquestion from the chapterList
		for (int i = 0; i < prevGetQuestionCount.Length; ++i) {
			// Each previous chapter gets prevQuestionCount divided by their count, and the last
			// one gets whatever remains; for example, 10 questions over 3 chapters give 10 / 3 =
			// 3, 3, then 10 - 6 = 4. With no previous chapters the array is empty and no division
			// happens.
			if( prevGetQuestionCount.Length-1 == i  ){
				prevGetQuestionCount [i] = prevQuestionCount - prevTotalcount;
			} else {
				prevGetQuestionCount [i] = (int)Math.Floor((double)(prevQuestionCount/mPrevChapterListDic.Count));
				prevTotalcount += prevGetQuestionCount [i];
			}
			PrintLog (prevGetQuestionCount [i]);
		}

		// Chapters are fetched one after another; a timeout ends the coroutine before
		// SetQuestionDic, so no session starts.
		for(int i = 0; i < totalChapterListCount; ++i)
		{
			string url = mQuestionDataCallURL;
			url = url.Replace ("Value0", useChapterListDic[i].product_no.ToString());
			url = url.Replace ("Value1", useChapterListDic[i].study_unit_code);
			PrintLog (url);

			WWW callUrl = null;
			callUrl = new WWW (url);

			float elapsedTime = 0.0f;

			while (callUrl.isDone == false) {
				elapsedTime += Time.deltaTime;

				if (APITimeOutTime <= elapsedTime) {
					GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
					yield break;
				}

				yield return null;
			}

			// An HTTP error on one chapter is signalled, but the loop moves on and that chapter
			// contributes no questions.
			if (!string.IsNullOrEmpty (callUrl.error)) {
				PrintLogError ("Error : " + callUrl.error);
				GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");

			} else {
				try {

					var callUrlText = callUrl.text;

					var data = JsonConvert.DeserializeObject<QuestionListData0> (callUrlText);

					ArrayList getQuestionData = new ArrayList();

					foreach (QuestionListData1 getData in data.Out1) {
						getQuestionData.Add(getData);
					}
					PrintLog("GetQuestionDataCount : " + getQuestionData.Count);

					//Select the question
					if(i < prevGetQuestionCount.Length)
					{
						PrintLog("PrevTotalCount : " + prevGetQuestionCount[i]);
						if (getQuestionData.Count != 0) {
							// Picks at random without replacement up to the chapter's share; a
							// chapter with fewer rows gives what it has, and the shortfall passes
							// to the chosen chapter.
							for (int qCount = 0; qCount < prevGetQuestionCount [i] && getQuestionData.Count > 0; qCount++) {
								int randomNum = UnityEngine.Random.Range (0, getQuestionData.Count);

								// Keying by TotalCount keeps mQuestionListDic at 0..n-1 for
								// SetQuestionDic.
								mQuestionListDic.Add (TotalCount, (QuestionListData1)getQuestionData [randomNum]);
								getQuestionData.RemoveAt (randomNum);
								TotalCount++;
							}
						}
					} else {
						// The chosen chapter's target is the total minus what has been picked so
						// far; for example, quotas of 10 and 20 with previous chapters yielding
						// only 8 give 30 - 8 = 22.
						presTotalCount = totalQuestionCount - TotalCount;
						int getQCount = getQuestionData.Count;
						PrintLog("PresTotalCount : " + presTotalCount);
						for (int qCuont = 0; qCuont < presTotalCount; qCuont++) {
							// getQCount is the row count before removals, so the loop picks the
							// smaller of the target and the rows available.
							if (getQCount > qCuont) {
								int randomNum = UnityEngine.Random.Range (0, getQuestionData.Count);
								mQuestionListDic.Add (TotalCount, (QuestionListData1)getQuestionData [randomNum]);
								getQuestionData.RemoveAt (randomNum);
								TotalCount++;
							}
						}
					}
					PrintLog("TotalCount : " + TotalCount);
				} catch (Exception ex) {
					PrintLogError ("Error : " + ex.ToString ());
					GameManager.instant.SendMessageProxy (gameObject.name, "DataErrorSet", (apiDelegate ?? new Action<string, int, string> (QuestionDataCall)).Method.Name);
				}
			} 
		}

		SetQuestionDic ();
	}

	/// <summary>
	/// Returns true as soon as str contains any entry of speciallLetters; a null str throws
	/// NullReferenceException.
	/// </summary>
	private bool isSpeciallLettersFind( string str ){
		foreach( string ch in speciallLetters ){
			int index = str.IndexOf( ch );
			if( index != -1 ){
				return true;
			}else{
				continue;
			}
		}
		return false;
	}


	/// <summary>
	/// Single-character strings searched by isSpeciallLettersFind.
	/// </summary>
	private string[] speciallLetters = new string[]{ "!", "@", "(", ")", ".", "-", "?", ",", "'", "`" };
	/// <summary>
	/// Converts the picked rows into GameData.m_QuestionDic under the same 0-based keys, then
	/// either starts the session or reports that there are no questions.
	/// </summary>
	private void SetQuestionDic()
	{
		GameData.m_QuestionDic.Clear();
		for (int i = 0; i < mQuestionListDic.Count; ++i) {
			QuestionData questionData = new QuestionData ();
			questionData.mProductNo = mQuestionListDic [i].product_no;
			questionData.mWordQuestionNo = mQuestionListDic [i].sm_word_question_no;
			questionData.mStudyUnitCode = mQuestionListDic [i].study_unit_code;
			questionData.mQuestionOrder = mQuestionListDic [i].question_order;
			questionData.mQuestion = mQuestionListDic [i].question;
			questionData.mMeaning = mQuestionListDic [i].meaning;
			// mDistractor is indexed here, not created, so QuestionData must already hold at least
			// four slots.
			questionData.mDistractor [0] = mQuestionListDic [i].distractor_1;
			questionData.mDistractor [1] = mQuestionListDic [i].distractor_2;
			questionData.mDistractor [2] = mQuestionListDic [i].distractor_3;
			questionData.mDistractor [3] = mQuestionListDic [i].distractor_4;
			questionData.listUseSpeciallLetters = GameManager.instant.getUseSpeciallLetters (questionData.mQuestion);
			GameData.m_QuestionDic.Add(i, questionData);
		}

		UnityEngine.Debug.Log ("Question Count : " + GameData.m_QuestionDic.Count);

		// The session start call is made only when at least one question was picked. It clears
		// the retry state itself once it succeeds.
		if (GameData.m_QuestionDic.Count > 0) {
			StartCoroutine (WBGameStartAPIProcess (GameData.mPlayerData.m_ID, WBData.mSelectProductNO, WBData.mSelectStudyUnitCode, WBData.mSelectProductName));
			PrintLog ("QuestionDataSet End");
		} else {
			GameManager.instant.WBQuestionCountZero ();
			RemoveAPIState ();
		}

	}

	/// <summary>
	/// Registers the session start with the product and chapter chosen in WBData. The result code
	/// is stored in WBData.APIResultNum without being checked here, and both the main page and the
	/// game result object receive ChapterSelectResult.
	/// </summary>
	private IEnumerator WBGameStartAPIProcess(string customerNO, int productNo, string studyUnitCode, string productName)
	{
		string url = mHttpStr + mAPIServerIP + ":" + mAPIServerPort + mWBStartAPI;
		// Only productName is URL-escaped; the study unit code and customer number go in as they
		// are.
		url = string.Format(url, new object[] { productNo.ToString(), studyUnitCode, customerNO, WWW.EscapeURL(productName) });

		PrintLog (url);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			yield break;
		}

		WWW callUrl = null;
		callUrl = new WWW (url);

		float elapsedTime = 0.0f;

		while (callUrl.isDone == false) {
			elapsedTime += Time.deltaTime;

			if (APITimeOutTime <= elapsedTime) {
				GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
				yield break;
			}

			yield return null;
		}

		if (!string.IsNullOrEmpty (callUrl.error)) {
			PrintLogError ("Error : " + callUrl.error);
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");

		} else {
			try {
				var callUrlText = callUrl.text;
				var data = JsonConvert.DeserializeObject<WBGameStartResult> (callUrlText);

				PrintLog(data.result + " : " + data.message);
				WBData.APIResultNum = data.result;

				PrintLog("WBGameStart");
				RemoveAPIState ();
				GameManager.instant.SendMessageProxy (ObjectNames.m_MainPageObj, "ChapterSelectResult");
				GameManager.instant.SendMessageProxy (ObjectNames.m_GameResultObj, "ChapterSelectResult");

			} catch (Exception ex) {
				PrintLogError ("Error : " + ex.ToString ());
				// Other calls share the retry state and may have cleared it; the chain's call names it then.
				GameManager.instant.SendMessageProxy (gameObject.name, "DataErrorSet", (apiDelegate ?? new Action<string, int, string> (QuestionDataCall)).Method.Name);
			}

		} 
	}


	//Game End
	public void RequestWBGameEndCall(Action<WBGameEndResult> i_callback, int wbId, int totalQuestionCnt, int correctCnt)
	{
		// Saved with the callback and all three counts, so a retry posts the same result again.
		SaveAPIState (new Action<Action<WBGameEndResult> ,int, int, int>(RequestWBGameEndCall), i_callback, wbId, totalQuestionCnt, correctCnt);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			return;
		}

		// The counts are posted as form fields in decimal text through ToString.
		StartCoroutine (RequestWithFields ("/api/wb/gameOver.do?", i_callback, 
			"wbId", wbId.ToString(), "totalQuestionCnt", totalQuestionCnt.ToString(), "correctCnt", correctCnt.ToString()));
	}

	public void RequestWBInfoUpdate(Action<ResultWBInfoUpdateData> i_callback, int i_id, int i_totalQuestionCnt, int i_correctCnt)
	{
		SaveAPIState (new Action<Action<ResultWBInfoUpdateData>, int, int, int>(RequestWBInfoUpdate), i_callback, i_id, i_totalQuestionCnt, i_correctCnt);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			return;
		}

		// Same fields as the game-end call, sent to the update path.
		StartCoroutine (RequestWithFields ("/api/wb/updateGame.do?", i_callback,
			"wbId", i_id.ToString (), "totalQuestionCnt", i_totalQuestionCnt.ToString (), "correctCnt", i_correctCnt.ToString ()));
	}

	//Ranking Call
	public void RequestRankingCallAPI(Action<GetRankginData> i_callback, int pageNum, int pageSize, string myRank)
	{
		SaveAPIState (new Action<Action<GetRankginData>,int,int,string>(RequestRankingCallAPI), i_callback, pageNum, pageSize, myRank);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			return;
		}

		// strdRankCode is the numeric value of GameData.mRankingPage, and myRank is passed through
		// unchanged as forMe.
		StartCoroutine (RequestWithFields ("/api/common/rankTotal.do?", i_callback, 
			"memberNo", GameData.mPlayerData.m_ID, "strdRankCode", ((int)GameData.mRankingPage).ToString(),"pageNum", pageNum.ToString(), "pageSize", pageSize.ToString(), "forMe", myRank));
	}
	//Notice Call
	public void RequestNoticDataCall(Action<NoticePageData[]> i_callback, int pageNum, int pageSize)
	{
		SaveAPIState (new Action<Action<NoticePageData[]>,int,int>(RequestNoticDataCall), i_callback, pageNum, pageSize);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			return;
		}

		// The page number goes out as gotoPage.
		StartCoroutine (RequestWithFields ("/api/common/noticeList.do?", i_callback ,
			"gotoPage", pageNum.ToString(), "pageSize", pageSize.ToString()));
	}
	//Popup Notice Call
	public void RequestPopupNoticeDataCall(Action<PopupNoticeData[]> i_callback)
	{
		SaveAPIState (new Action<Action<PopupNoticeData[]>>(RequestPopupNoticeDataCall), i_callback);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			return;
		}

		// GET with no fields; the trailing '?' stays in the path.
		StartCoroutine (Request ("/api/common/popNoticeList.do?", i_callback));
	}

	public void RequestInvitationUserList(Action<InvitationUserListData[]> i_callback, string i_agencyNo, string i_searchWord)
	{
		SaveAPIState (new Action<Action<InvitationUserListData[]>,string,string>(RequestInvitationUserList), i_callback, i_agencyNo, i_searchWord);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			return;
		}

		// memberNo comes from GameData at call time, so a replay reuses only the saved agencyNo
		// and searchWord.
		StartCoroutine (RequestWithFields ("/api/league/inviteList.do?", i_callback, 
			"memberNo", GameData.mPlayerData.m_ID, "agencyNo", i_agencyNo, "searchWord", i_searchWord));
	}

	public void RequestConnectServerInfo(Action<ConnectServerInfo> i_callback)
	{
		SaveAPIState (new Action<Action<ConnectServerInfo>>(RequestConnectServerInfo), i_callback);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			return;
		}

		// The path comes from mGetServerInfoAPI and is sent as a GET.
		StartCoroutine (Request (mGetServerInfoAPI, i_callback));
	}
	//MyPage
	public void RequestMyPageLeagueHistory(Action<MyPageLeagueHistoryData[]> i_callback)
	{
		SaveAPIState (new Action<Action<MyPageLeagueHistoryData[]>>(RequestMyPageLeagueHistory), i_callback);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			return;
		}

		// The three MyPage requests post only memberNo and differ in path and result type.
		StartCoroutine (RequestWithFields ("/api/league/leagueHistList.do", i_callback,
			"memberNo", GameData.mPlayerData.m_ID));
	}

	public void RequestMyPageVoucher(Action<MyPageVoucherData[]> i_callback)
	{
		SaveAPIState (new Action<Action<MyPageVoucherData[]>>(RequestMyPageVoucher), i_callback);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			return;
		}

		StartCoroutine (RequestWithFields ("/api/common/voucherStatsList.do", i_callback,
			"memberNo", GameData.mPlayerData.m_ID));
	}

	public void RequestMyPagePoint(Action<MyPagePointData[]> i_callback)
	{
		SaveAPIState (new Action<Action<MyPagePointData[]>>(RequestMyPagePoint), i_callback);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			return;
		}

		StartCoroutine (RequestWithFields ("/api/common/pointHistory.do", i_callback,
			"memberNo", GameData.mPlayerData.m_ID));
	}
	public void RequestMyPageMyInfo(Action<MyPageMyInfoData> i_callback)
	{
	}
	//Prev Ranking
	public void RequestPrevRanking(Action<GetRankginData> i_callback)
	{
		SaveAPIState (new Action<Action<GetRankginData>>(RequestPrevRanking), i_callback);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			return;
		}

		StartCoroutine (RequestWithFields ("/api/common/prevRankTotal.do", i_callback,
			"memberNo", GameData.mPlayerData.m_ID));
	}
	// Prev Ranking Ok.
	public void RequestPrevRankingOk(Action<NomalResult> i_callback)
	{
		// Not saved for retry, so a failure here leaves any earlier saved call in place, and a
		// data error reports that call's name, or the callback's method name if none is saved.
		// Connectivity is still checked inside Request.
		StartCoroutine (RequestWithFields ("/api/common/doCheckPrevRank.do", i_callback,
			"memberNo", GameData.mPlayerData.m_ID));
	}

	public void RequestConnectServerCheck(Action<ConnectServerCheck> i_callback, string i_ip, string i_port)
	{
		// Saves the target server address, so a retry checks the same server.
		SaveAPIState (new Action<Action<ConnectServerCheck>, string, string>(RequestConnectServerCheck), i_callback, i_ip, i_port);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			return;
		}

		StartCoroutine (RequestWithFields ("/api/connect/channel.do", i_callback,
			"serverIp", i_ip, "port", i_port));
	}
	//RequestDroppedGameResult
	public void RequestDroppedGameResult(Action<DroppedGameResultData> i_callback, string i_roomCode)
	{
		// The room code is posted as leagueId.
		SaveAPIState (new Action<Action<DroppedGameResultData>, string>(RequestDroppedGameResult), i_callback, i_roomCode);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			return;
		}

		StartCoroutine (RequestWithFields ("/api/league/droppedGameResult.do", i_callback,
			"leagueId", i_roomCode, "memberNo", GameData.mPlayerData.m_ID));
	}
	//RequestCenterRegister
	public void RequestCenterRegister(Action<CenterRegisterData> i_callback, string i_agencyNO)
	{
		SaveAPIState (new Action<Action<CenterRegisterData>, string>(RequestCenterRegister), i_callback, i_agencyNO);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			return;
		}

		StartCoroutine (RequestWithFields ("/api/common/addCenter.do", i_callback,
			"memberNo", GameData.mPlayerData.m_ID, "agencyNo", i_agencyNO));
	}
	//RequestSearchCenter
	public void RequestSearchCenter(Action<AgencyhData[]> i_callback, string i_searchWord)
	{
		SaveAPIState (new Action<Action<AgencyhData[]>, string>(RequestSearchCenter), i_callback, i_searchWord);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			return;
		}

		StartCoroutine (RequestWithFields ("/api/common/searchAgencyList.do", i_callback,
			"searchWord", i_searchWord));
	}
	//RequestPointEventCheck
	public void RequestPointEventCheck(Action<PointEventData> i_callback)
	{
		SaveAPIState (new Action<Action<PointEventData>>(RequestPointEventCheck), i_callback);

		if (GameData.mIsConnectOkBool == false) {
			GameManager.instant.SendMessageProxy (gameObject.name, "NetworkErrorSet");
			return;
		}

		// GET with no fields.
		StartCoroutine (Request ("/api/league/checkEvent.do", i_callback));
	}

}
