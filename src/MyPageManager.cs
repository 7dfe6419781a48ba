/*
 * Drives a tabbed NGUI page with a ranking list, league history, voucher history, point history
 * and the player's own profile. Start looks up the managers, pre-activates the toggle of the
 * ranking page stored in GameData.mRankingPage and sends the first ranking request. Until that
 * reply has been rendered, startRequest makes every toggle handler return early. Each request is
 * preceded by GameManager.StartLoading, and its callback destroys the grid's old rows, adds one
 * prefab row per record, repositions the grid, resets the parent scroll view and calls EndLoading.
 * Ranking replies are stored through GameManager.RankingDataSet and then rendered from
 * GameData.mRankginPageDic.
 */
using QuameNex;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MyPageManager : MonoBehaviour
{
	#region Object, Variabled
	private SoundManager mSoundManager;
	private GameManager mGameManager;

	[SerializeField]
	private UILabel uiLabelRankingRemainTime;

	[SerializeField]
	private UIGrid[] uiGridListRanking;

	[SerializeField]
	private UIToggle[] uiToggleRankingTap;

	[SerializeField]
	private GameObject[] prefabListRankingItem;

	[SerializeField]
	private UIGrid uiGridListLeagueHistory;

	[SerializeField]
	private GameObject[] prefabListLeagueHistoryItem;

	[SerializeField]
	private UIGrid uiGridListVoucher;

	[SerializeField]
	private GameObject[] prefabListVoucherItem;

	[SerializeField]
	private UILabel uiLabelPointPoint;

	[SerializeField]
	private UIGrid uiGridListPoint;

	[SerializeField]
	private GameObject[] prefabListPointItem;

	[SerializeField]
	private UILabel uiLabelName;
	[SerializeField]
	private UISprite uiSpriteUserImage;
	[SerializeField]
	private UILabel uiLabelMyInfoSchool;
	[SerializeField]
	private UILabel uiLabelMyInfoGrade;
	[SerializeField]
	private UILabel uiLabelMyInfoCenter;
	[SerializeField]
	private UILabel uiLabelMyInfoTeacher;
	[SerializeField]
	private UILabel uiLabelMyInfoExp;
	[SerializeField]
	private UILabel uiLabelMyInfoLeague;
	[SerializeField]
	private UILabel uiLabelMyInfoPoint;
	[SerializeField]
	private UILabel uiLabelMyInfoTicket;

    /// <summary>
    /// Stays true until the first RankingViewProcess finishes. While it is true, all three toggle
    /// handlers return at once, so toggle events raised during setup send no extra requests.
    /// </summary>
    private bool startRequest = true;
	/// <summary>
	/// Set only by the overload that takes MyPageMyInfoData and cleared on regaining focus. While
	/// it is false, selecting the My Info tab refills the labels from GameData.mPlayerData.
	/// </summary>
	private bool loadedMyInfo;
    #endregion

    #region private method
    private void Start()
    {
        // Clears the loading flag so the Escape check in Update works on this page.
        GameData.isLoading = false;
        mSoundManager = ComponentUtility.Find<SoundManager>(ObjectNames.m_SoundManager);
        mGameManager = ComponentUtility.Find<GameManager>(ObjectNames.m_DataManager);
        // The saved ranking page picks which tab toggle starts active. A RankingType value with no
        // matching array slot would throw here.
        uiToggleRankingTap[(int)GameData.mRankingPage].startsActive = true;
        // Its reply reaches RankingViewProcess, which clears startRequest and unlocks the toggle
        // handlers.
        RankingDataCall();

        GameData.isUseBackKey = true;
    }
    private void Update()
    {
		// Escape counts only when back-key use is enabled and no loading is in progress; it leaves
		// the page just as the leave button does.
		if( Input.anyKey && GameData.isUseBackKey )
		{
	        if( !GameData.isLoading )
	        {
	            if( Input.GetKey( KeyCode.Escape ) )
	            {
					LeaveBtnClick();
		        }
            }
        }
    }

	private void OnApplicationFocus(bool i_focusStatus)
	{
		// Only gaining focus resets the flag, so the profile is refilled the next time the My Info
		// tab is selected.
		if(i_focusStatus)
		{
			loadedMyInfo = false;
		}
	}

    /// <summary>
    /// Reformats a server timestamp. Text that DateTime.TryParse rejects yields an empty string
    /// instead of an exception, so a bad date only blanks its label.
    /// </summary>
    private string ParseDateTime(string i_source, string i_format)
	{
		DateTime temp;
		if(!DateTime.TryParse(i_source, out temp))
		{
			return string.Empty;
		}
		return temp.ToString(i_format);
	}

    #region	NETWORK
	/// <summary>
	/// Asks for the current page's ranking with arguments 1, 100 and "N". MyRankingDataCall sends
	/// the same request with "Y", and both replies go to RankingDataSet.
	/// </summary>
	private void RankingDataCall()
	{
		mGameManager.StartLoading();
		mGameManager.RequestRankingDataGet( new System.Action<GetRankginData>( RankingDataSet ), 1, 100, "N" );
	}
    
	private void MyRankingDataCall()
	{
		// Unlike RankingDataCall, it returns quietly if Start has not yet looked up the
		// GameManager.
		if ( null == mGameManager )
		{
		    return;
		}
	    mGameManager.StartLoading();
	    mGameManager.RequestRankingDataGet(new System.Action<GetRankginData>(RankingDataSet), 1, 100, "Y");
	}

    /// <summary>
    /// Ranking replies arrive here. The data must be stored before RankingViewProcess runs, because
    /// the view reads GameData.mRankginPageDic, not the reply.
    /// </summary>
    public void RankingDataSet( GetRankginData i_data )
	{
		mGameManager.RankingDataSet( i_data );
		RankingViewProcess();
	}

	/// <summary>
	/// Rebuilds only the grid of the current ranking page, so the other pages' grids keep whatever
	/// rows they last had.
	/// </summary>
	public void RankingViewProcess()
	{
		// 그리드에 꽉찬 자식 제거
		UIGrid t_grid = uiGridListRanking[(int)GameData.mRankingPage];
		QuameNex.GameObjectUtility.DestroyAllChildren( t_grid.gameObject );

		int i = 0;

		foreach( KeyValuePair<int, RankingPageData> item in GameData.mRankginPageDic )
		{
			// 랭킹 1~3위 까지 Frame Sprite 바꾸어줌
			GameObject t_obj = NGUITools.AddChild( t_grid.gameObject, prefabListRankingItem[item.Key%2] );
			// Zero padding makes name order match insertion order. Row 9 becomes "00000009", which
			// sorts before "00000010"; without padding "10" would sort before "9".
			t_obj.name = (i++).ToString("00000000");

			// 생성된 게임오브젝트에 데이터 넣어줌
			switch ( item.Value.mRanking )
			{
			case 1:
				NGUITools.SetActive(t_obj.transform.FindChild("Label_Rank").gameObject, false);
				NGUITools.SetActive(t_obj.transform.FindChild("Sprite_rank_silver").gameObject, false);
				NGUITools.SetActive(t_obj.transform.FindChild("Sprite_rank_bronze").gameObject, false);
				break;
			case 2:
				NGUITools.SetActive(t_obj.transform.FindChild("Label_Rank").gameObject, false);
				NGUITools.SetActive(t_obj.transform.FindChild("Sprite_rank_gold").gameObject, false);
				NGUITools.SetActive(t_obj.transform.FindChild("Sprite_rank_bronze").gameObject, false);
				break;
			case 3:
				NGUITools.SetActive(t_obj.transform.FindChild("Label_Rank").gameObject, false);
				NGUITools.SetActive(t_obj.transform.FindChild("Sprite_rank_gold").gameObject, false);
				NGUITools.SetActive(t_obj.transform.FindChild("Sprite_rank_silver").gameObject, false);
				break;
			default:
				t_obj.transform.FindChild("Label_Rank").GetComponent<UILabel>().text = item.Value.mRanking.ToString();
				NGUITools.SetActive(t_obj.transform.FindChild("Sprite_rank_gold").gameObject, false);
				NGUITools.SetActive(t_obj.transform.FindChild("Sprite_rank_silver").gameObject, false);
				NGUITools.SetActive(t_obj.transform.FindChild("Sprite_rank_bronze").gameObject, false);
				break;
			}
			t_obj.transform.FindChild("ID").GetComponent<UILabel>().text = item.Value.mName;
			t_obj.transform.FindChild("exp").GetComponent<UILabel>().text = item.Value.mExp.ToString();
			// Only the player's own row shows area, school and grade. Other rows are masked with
			// asterisks of the same length, so a six-character school name shows as "******".
			if( GameData.mPlayerData.m_IDNumber == item.Value.mIDNumber )
			{
				t_obj.transform.FindChild("Location").GetComponent<UILabel>().text = item.Value.mArea;
				t_obj.transform.FindChild("school").GetComponent<UILabel>().text = item.Value.mSchool;
				t_obj.transform.FindChild("class").GetComponent<UILabel>().text = string.Format("{0}", item.Value.mSchoolYearNm);
			}
			else
			{
				t_obj.transform.FindChild("Location").GetComponent<UILabel>().text = new string('*', item.Value.mArea.Length);
				t_obj.transform.FindChild("school").GetComponent<UILabel>().text = new string('*', item.Value.mSchool.Length);
				t_obj.transform.FindChild("class").GetComponent<UILabel>().text = new string('*', string.Format("{0}", item.Value.mSchoolYearNm).Length);
			}
		}

		// 그리드 자식정리
		t_grid.repositionNow = true;

		// 그리드에 따른 스크롤뷰 바 리셋
		t_grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();

		//남은 시간 계산
		int _todayDow = (int)DateTime.Today.DayOfWeek;
		// Works out the time left until the next Wednesday at 20:00, counted from midnight today.
		int _endDow = ( int )DayOfWeek.Wednesday;
		// A Wednesday or later weekday moves the target into next week. On Monday (1) the target
		// is 3 - 1 = 2 days ahead; on Thursday (4) it becomes 10 - 4 = 6 days ahead.
		if ( _endDow <= _todayDow ){ 
			_endDow += 7;
		}
		DateTime _endDt = DateTime.Today.AddDays( _endDow - _todayDow );
		_endDt = _endDt.AddHours( 20 );
		TimeSpan _remainTime = _endDt - DateTime.Now;
		int _remainDays = 0;
		// Seven whole days remain only on a Wednesday before 20:00. Then the day count is shown as
		// 0 and the hours and minutes count down to this evening: at 19:00 the label reads 0 days,
		// 01 hours, 00 minutes.
		if ( _remainTime.Days == 7 ){
			_remainDays = 0;
		}else{
			_remainDays = _remainTime.Days;
		}

		// Shows days, then hours and minutes padded to two digits, with Korean unit words.
		uiLabelRankingRemainTime.text = string.Format( "{0}일 {1:00}시 {2:00}분", _remainDays, _remainTime.Hours, _remainTime.Minutes );
		mGameManager.EndLoading();
		// Cleared only after the first render, which lets the toggle handlers react from now on.
		startRequest = false;
	}

    //리그 이력 : tb_my1
	private void OnCallbackRequestMyPageLeagueHistory(MyPageLeagueHistoryData[] i_data)
	{
		// The grid is cleared even when the reply is null, so a failed or empty reply leaves an
		// empty list.
		QuameNex.GameObjectUtility.DestroyAllChildren(uiGridListLeagueHistory.gameObject);

		if(i_data != null)
		{
			// Sorts newest first by startDt, since the comparison is reversed (y before x). A pair
			// that fails to parse counts as equal and logs an error.
			Array.Sort<MyPageLeagueHistoryData>(i_data, delegate(MyPageLeagueHistoryData x, MyPageLeagueHistoryData y)
			{
				DateTime tempDateTimeX;
				DateTime tempDateTimeY;

				if(DateTime.TryParse(x.startDt, out tempDateTimeX) && DateTime.TryParse(y.startDt, out tempDateTimeY))
				{
					return DateTime.Compare(tempDateTimeY, tempDateTimeX);
				}
				else
				{
					Debug.LogError("invalid dateTIme format");
					return 0;
				}
			});

			for(int i = 0, count = i_data.Length; i < count; ++i)
			{
				// Alternates two row prefabs by row position after sorting.
				GameObject t_obj = NGUITools.AddChild( uiGridListLeagueHistory.gameObject, prefabListLeagueHistoryItem[i%2] );
				t_obj.name = i.ToString("00000000");
				t_obj.transform.FindChild("Label_date").GetComponent<UILabel>().text = ParseDateTime(i_data[i].startDt, "yyyy-MM-dd");
				t_obj.transform.FindChild("Label_league").GetComponent<UILabel>().text = i_data[i].leagueLevel.ToString();
				t_obj.transform.FindChild("Label_participants").GetComponent<UILabel>().text = i_data[i].playerCnt.ToString();
				t_obj.transform.FindChild("Label_passed_round").GetComponent<UILabel>().text = string.Format("{0}/{1}", i_data[i].passRound, i_data[i].totalRound);
				t_obj.transform.FindChild("Label_points_scored").GetComponent<UILabel>().text = i_data[i].totalPoint.ToString();
				// A league counts as won only when every round was passed (passRound equals
				// totalRound).
				t_obj.transform.FindChild("Label_result").GetComponent<UILabel>().text = ((i_data[i].passRound == i_data[i].totalRound)? "Winner":"Dropped out" );
			}
		}
		uiGridListLeagueHistory.repositionNow = true;

		uiGridListLeagueHistory.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		mGameManager.EndLoading();
	}

    //쿠폰내역 : tb_my2
	private void OnCallbackRequestMyPageVoucher(MyPageVoucherData[] i_data)
	{
		QuameNex.GameObjectUtility.DestroyAllChildren(uiGridListVoucher.gameObject);

		if(i_data != null)
		{
			// Sorted newest first by strdDt, in the same way as the league history.
			Array.Sort<MyPageVoucherData>(i_data, delegate(MyPageVoucherData x, MyPageVoucherData y)
			{
				DateTime tempDateTimeX;
				DateTime tempDateTimeY;
				if(DateTime.TryParse(x.strdDt, out tempDateTimeX) && DateTime.TryParse(y.strdDt, out tempDateTimeY))
				{
					return DateTime.Compare(tempDateTimeY, tempDateTimeX);
				}
				else
				{
					Debug.LogError("invalid dateTIme format");
					return 0;
				}
			});

			for(int i = 0, count = i_data.Length; i < count; ++i)
			{
				GameObject t_obj = NGUITools.AddChild( uiGridListVoucher.gameObject, prefabListVoucherItem[i%2] );
				t_obj.name = i.ToString("00000000");

				t_obj.transform.FindChild("Label_date").GetComponent<UILabel>().text = ParseDateTime(i_data[i].strdDt , "yyyy-MM-dd HH:mm");
				t_obj.transform.FindChild("Label_voucher").GetComponent<UILabel>().text = i_data[i].obtainVoucher.ToString();
				t_obj.transform.FindChild("Label_smart_befly").GetComponent<UILabel>().text = i_data[i].productNm;

				DateTime _nowDt = DateTime.Now;
				DateTime _dtA;
				DateTime _dtB;

				// If both limit times parse, the row shows which refund window applies. Before
				// limitTimeA it counts down to A and shows changeObtainPointS. Between A and B it
				// counts down to B and shows changeObtainPointP. After B it shows "Time Expired"
				// with changeObtainPointR. If either time fails to parse, both labels keep their
				// prefab text.
				if (DateTime.TryParse(i_data[i].limitTimeA , out _dtA) && DateTime.TryParse(i_data[i].limitTimeB , out _dtB))
				{
					TimeSpan ts = _dtA - _nowDt;
					TimeSpan tr = _dtB - _nowDt;

					if( 0 > DateTime.Compare( _nowDt, _dtA ) )
					{
						// Hours come from TotalHours, so a wait of 1 day, 2 hours, 5 minutes and 9
						// seconds shows as "26:05:09", not wrapping at 24.
						t_obj.transform.FindChild("Label_remaining_time").GetComponent<UILabel>().text = string.Format("{0:00}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
						t_obj.transform.FindChild("Label_refund").GetComponent<UILabel>().text = i_data[i].changeObtainPointS.ToString();
					}
					else if( 0 > DateTime.Compare( _nowDt, _dtB ) )
					{
						t_obj.transform.FindChild("Label_remaining_time").GetComponent<UILabel>().text = string.Format("{0:00}:{1:00}:{2:00}", (int)tr.TotalHours, tr.Minutes, tr.Seconds);
						t_obj.transform.FindChild("Label_refund").GetComponent<UILabel>().text = i_data[i].changeObtainPointP.ToString();
					}
					else
					{
						t_obj.transform.FindChild("Label_remaining_time").GetComponent<UILabel>().text = "Time Expired";
						t_obj.transform.FindChild("Label_refund").GetComponent<UILabel>().text = i_data[i].changeObtainPointR.ToString();
					}
				}
			}
		}
		uiGridListVoucher.repositionNow = true;

		uiGridListVoucher.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		mGameManager.EndLoading();
	}

    //포인트 내역 : tb_my3
	private void OnCallbackRequestMyPagePoint(MyPagePointData[] i_data)
	{
		QuameNex.GameObjectUtility.DestroyAllChildren(uiGridListPoint.gameObject);

		if(i_data != null)
		{
			// Rows are listed in the order the server sent them, with no sorting.
			for(int i = 0, count = i_data.Length; i < count; ++i)
			{
				GameObject t_obj = NGUITools.AddChild( uiGridListPoint.gameObject, prefabListPointItem[i%2] );
				t_obj.name = i.ToString("00000000");
				t_obj.transform.FindChild("Label_date").GetComponent<UILabel>().text = ParseDateTime(i_data[i].regDt, "yyyy-MM-dd");
				t_obj.transform.FindChild("Label_classification").GetComponent<UILabel>().text = i_data[i].useGbn;
				t_obj.transform.FindChild("Label_points_scored").GetComponent<UILabel>().text = i_data[i].point.ToString();
			}
		}
		uiGridListPoint.repositionNow = true;

		uiGridListPoint.transform.parent.GetComponent<UIScrollView>().ResetPosition();

		// The total comes from cached player data, not from the reply.
		uiLabelPointPoint.text = GameData.mPlayerData.m_Point.ToString();
		mGameManager.EndLoading();
	}

	/// <summary>
	/// Fills the profile, including name and avatar, from cached GameData.mPlayerData. An m_Sex of
	/// 0 picks the "main_boy" sprite and any other value picks "main_girl". It does not set
	/// loadedMyInfo or call EndLoading.
	/// </summary>
	private void OnCallbackRequestMyPageMyInfo()
	{
		uiLabelName.text = GameData.mPlayerData.m_Name;
		uiLabelMyInfoSchool.text = GameData.mPlayerData.m_School;
		uiLabelMyInfoGrade.text = string.Format("{0}", GameData.mPlayerData.m_schoolYearNm);
		uiLabelMyInfoCenter.text = GameData.mPlayerData.m_Area;
		uiLabelMyInfoTeacher.text = GameData.mPlayerData.m_TeacherName;
		uiLabelMyInfoExp.text = GameData.mPlayerData.m_Exp.ToString();
		uiLabelMyInfoLeague.text = GameData.mPlayerData.m_LeagueLevel.ToString();
		uiLabelMyInfoPoint.text = GameData.mPlayerData.m_Point.ToString();
		uiLabelMyInfoTicket.text = GameData.mPlayerData.m_AvailableTicketCount.ToString();

		if( GameData.mPlayerData.m_Sex == 0 )
		{
			uiSpriteUserImage.spriteName = "main_boy";
		}
		else
		{
			uiSpriteUserImage.spriteName = "main_girl";
		}
	}

    //내정보
    private void OnCallbackRequestMyPageMyInfo(MyPageMyInfoData i_data)
	{
		uiLabelMyInfoSchool.text = i_data.school;
		uiLabelMyInfoGrade.text = i_data.grade;
		uiLabelMyInfoCenter.text = i_data.center;
		uiLabelMyInfoTeacher.text = i_data.teacher;
		uiLabelMyInfoExp.text = i_data.exp.ToString();
		uiLabelMyInfoLeague.text = i_data.leagueLevel.ToString();
		uiLabelMyInfoPoint.text = i_data.point.ToString();
		uiLabelMyInfoTicket.text = i_data.ticket.ToString();

		loadedMyInfo = true;

		mGameManager.EndLoading();
	}
    #endregion

    #endregion

    #region Event
	public void OnChangeValueToggleMainTab()
	{
		// NGUI calls this for the toggle being switched off as well as the one switched on, so
		// only the toggle turning on is handled.
		if( true == startRequest || false == UIToggle.current.value )
		{
			return;
		}

        // The case labels are the toggles' GameObject names; renaming a toggle in the scene
        // silently disables its tab's request.
        switch ( UIToggle.current.name )
		{
		case "UIToggle_ranking":
			RankingDataCall();
			break;
		case "UIToggle_league_history":
			mGameManager.StartLoading();
			mGameManager.RequestMyPageLeagueHistory(OnCallbackRequestMyPageLeagueHistory);
            break;
		case "UIToggle_voucher":
			mGameManager.StartLoading();
			mGameManager.RequestMyPageVoucher(OnCallbackRequestMyPageVoucher);
            break;
		case "UIToggle_point":
			mGameManager.StartLoading();
			mGameManager.RequestMyPagePoint(OnCallbackRequestMyPagePoint);
            break;
		case "UIToggle_my_info":
			// Needs no network call or loading screen; the labels are filled straight from cached
			// player data.
			if(!loadedMyInfo)
			{
				OnCallbackRequestMyPageMyInfo();
			}
            break;
		}
	}

	/// <summary>
	/// Switches the ranking list between the "Y" request (Toggle_me) and the "N" request
	/// (Toggle_top) for the current page.
	/// </summary>
	public void OnChangeValueToggleRankingOrder()
	{
		if( true == startRequest || false == UIToggle.current.value )
		{
			return;
		}

		switch( UIToggle.current.name )
		{
		case "Toggle_me":
			mGameManager.StartLoading();
			MyRankingDataCall();
			break;
		case "Toggle_top":
			mGameManager.StartLoading();
			RankingDataCall();
			break;
		}
	}

	public void OnChangeValueToggleRanking()
	{
		if( true == startRequest || false == UIToggle.current.value )
		{
			return;
		}

		// The ranking sub-tab toggles are named "0" to "3" and map to RankingType. An unlisted
		// name keeps the current page but still reloads it.
		switch ( UIToggle.current.name )
		{
		case "0":
			GameData.mRankingPage = RankingType.Total;
			break;
		case "1":
			GameData.mRankingPage = RankingType.League;
			break;
		case "2":
			GameData.mRankingPage = RankingType.School;
			break;
		case "3":
			GameData.mRankingPage = RankingType.Center;
			break;
		}
		RankingDataCall();
	}

	public void LeaveBtnClick()
	{
		// Shows the loading state while the GameManager returns to the main scene.
		mGameManager.StartLoading();
		mGameManager.ReturnToMainResult();
	}
    #endregion
}
