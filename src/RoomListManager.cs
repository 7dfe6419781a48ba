/*
 * Shows a paged, sortable, filterable list of game rooms using NGUI. Room data arrives through
 * ViewRoomList. In test mode it comes from local random samples; otherwise it follows a call to
 * callerRoomListRequest. The list is filtered by the toggle-driven RoomFilterOption, given page
 * counts and joinable flags, sorted by the active column header, and drawn as rows of at most 25
 * per page. Clicking a header resets every column, then moves that one to ascending or descending,
 * so at most one column sorts at a time. Each row's join button maps back to listRoomListData
 * through the row's name, and joining, requesting and closing go out through the public delegate
 * fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RoomListManager : MonoBehaviour
{
    /// <summary>
    /// Attribute
    /// </summary>
    private enum RoomListRangeState { none = 0, asc, des, };
    private const string s_Title = "Label_Title";
    private const string s_Round = "Label_Round";
    private const string s_PlayerCount = "Label_Player";
    private const string s_GameMode = "Label_GameMode";
    private const string s_JoinButton = "Button_Join";
    /// <summary>
    /// Rows per page. It is also the number of sample rooms SetSampleData makes.
    /// </summary>
    private const int s_viewCount = 25;
    /// <summary>
    /// Character limit RoomTitleProcess applies before it appends "...".
    /// </summary>
    private const int s_titleMaxCount = 8;
    /// <summary>
    /// When true, CallRoomList and paging work on locally generated sample rooms instead of
    /// invoking callerRoomListRequest.
    /// </summary>
    [SerializeField]
    private bool isTest = false;
    /// <summary>
    /// Per-column sort state for the five header buttons. The click handlers reset all of them
    /// before setting one, so at most one holds asc or des.
    /// </summary>
    private RoomListRangeState titleState = RoomListRangeState.none;
    private RoomListRangeState roundState = RoomListRangeState.none;
    private RoomListRangeState playerCountState = RoomListRangeState.none;
    private RoomListRangeState gameTypeState = RoomListRangeState.none;
    private RoomListRangeState joinPossibilityState = RoomListRangeState.none;
    [SerializeField]
    private UIButton uiButtonTitleButton;
    [SerializeField]
    private UIButton uiButtonRoundButton;
    [SerializeField]
    private UIButton uiButtonPlayerCountButton;
    [SerializeField]
    private UIButton uiButtonGameTypeButton;
    [SerializeField]
    private UIButton uiButtonJoinPossibilityButton;
    private string[] titleButtonImgName = new string[]
    {"waiting-list_room-list_room-name_off",
    "waiting-list_room-list_room-name_on_02",
    "waiting-list_room-list_room-name_on_01",};
    private string[] roundButtonImgName = new string[]
    {"waiting-list_room-round_off",
    "waiting-list_room-round_on_02",
    "waiting-list_room-round_on_01",};
    private string[] playerCountButtonImgName = new string[]
    {"waiting-list_the-number-of-people_off",
    "waiting-list_the-number-of-people_on_02",
    "waiting-list_the-number-of-people_on_01",};
    private string[] gameTypeButtonImgName = new string[]
    {"waiting-list_game-type_off",
    "waiting-list_game-type_on_02",
    "waiting-list_game-type_on_01",};
    private string[] joinPossibilityButtonImgName = new string[]
    {"waiting-list_possible_off",
    "waiting-list_possible_on_02",
    "waiting-list_possible_on_01",};
    public RoomListRequest callerRoomListRequest;
    public RoomJoin callerRoomJoin;
    public TicketCountZeroPopup callTicketCountZeroPopup;
    [SerializeField]
    private GameObject[] prefabRoomList;
    [SerializeField]
    private UIScrollView uiScrollViewRoomList;
    [SerializeField]
    private UIGrid uiGridRoomList;
    [SerializeField]
    private UILabel uiLabelPage;
    [SerializeField]
    private UIToggle[] uiToggleFilter;
    public RoomListEnd callbackRoomListEnd;
    /// <summary>
    /// Filter choices set by the toggle handlers. They take effect only the next time ViewRoomList
    /// filters a list.
    /// </summary>
    private RoomFilterOption option = new RoomFilterOption();
    /// <summary>
    /// The filtered, flagged and sorted rooms being shown. Drawn rows are named with indexes into
    /// this list.
    /// </summary>
    private List<RoomListData> listRoomListData = new List<RoomListData>();
    /// <summary>
    /// maxPage stays 0 when everything fits on one page; otherwise it counts pages, e.g. 60 rooms
    /// give (60 + 24) / 25 = 3. currentPage is zero-based.
    /// </summary>
    private int maxPage = 0;
    private int currentPage = 0;
    /// <summary>
    /// Starts true so the first list opens at page 0. SetPageData clears it after resetting the
    /// page, and the check and join handlers set it again.
    /// </summary>
    private bool isRenew = true;
    /// <summary>
    /// Unity callback.
    /// </summary>
    private void Start()
    {
        // In test mode this draws the sample list synchronously, before the sort states below are
        // reset.
        CallRoomList();
        ResetRoomListRangeState();
    }
    private void Update()
    {
        
    }
    /// <summary>
    /// Function
    /// </summary>
    private List<RoomListData> SetSampleData()
    {
        List<RoomListData> tempList = new List<RoomListData>();
        string[] titleString = { "샘플방0", "샘플방1", "샘플방2", "샘플방3", "샘플방방방방방방방방방방방방방방방방4" };
        int[] roundInt = { 5, 10 };
        int[] playerInt = { 2, 3, 4, 5, 6, 7, 8, };
        int[] modeInt = { 0, 1, };
        int[] stateInt = { 0, 1, };

        for (int i = 0; i < s_viewCount; i++)
        {
            RoomListData data = new RoomListData();
            data.mRoomCode = i.ToString();
            data.mTitle = titleString[UnityEngine.Random.Range(0, titleString.Length)];
            data.mGameRound = roundInt[UnityEngine.Random.Range(0, roundInt.Length)];
            data.mMaxUserNum = playerInt[UnityEngine.Random.Range(0, playerInt.Length)];
            data.mPlayerCount = UnityEngine.Random.Range(1, data.mMaxUserNum + 1);
            data.mMode = modeInt[UnityEngine.Random.Range(0, modeInt.Length)];
            data.mState = stateInt[UnityEngine.Random.Range(0, stateInt.Length)];
            tempList.Add(data);
        }
        return tempList;
    }
    
    public void ViewRoomList(List<RoomListData> i_list)
    {
        // Replaces the stored list, then sorts it again by the column whose button shows a sort.
        listRoomListData = SetlistRoomListData(i_list, option);
        SetPageData(listRoomListData);
        // Joinable flags must be set before sorting, because the join-possibility comparisons read
        // enterRoom.
        SetRoomEnterBool();
        SortByState(titleState, RoomTitleAscSort, RoomTitleDesSort);
        SortByState(roundState, RoundAscSort, RoundDesSort);
        SortByState(playerCountState, PlayerCountAscSort, PlayerCountDesSort);
        SortByState(gameTypeState, GameTypeAscSort, GameTypeDesSort);
        SortByState(joinPossibilityState, JoinPossibilityAscSort, JoinPossibilityDesSort);
        RoomListViewProcess(listRoomListData);
    }
    public void RoomListNull()
    {
        // Empties the list, removes every drawn row and clears the page label, since an empty list
        // yields maxPage 0.
        listRoomListData.Clear();
        QuameNex.GameObjectUtility.DestroyAllChildren(uiGridRoomList.gameObject);
        SetPageData(listRoomListData);
    }
    public void CallRoomList()
    {
        if (isTest)
        {
            ViewRoomList(SetSampleData());
        }
        else
        {
            callerRoomListRequest();
        }
    }

    /// <summary>
    /// Applies each enabled filter in turn with FindAll, which builds a new list each time; with no
    /// filter enabled the input list itself comes back. The player filter tests the room's maximum
    /// players, inclusive at both ends: the 2 to 4 option keeps rooms whose maximum is 2, 3 or 4.
    /// </summary>
    private List<RoomListData> SetlistRoomListData(List<RoomListData> i_list, RoomFilterOption i_option)
    {
        List<RoomListData> tempList = new List<RoomListData>();
        tempList = i_list;
        if (i_option.isUseRound)
        {
            Debug.Log("UseRound");
            tempList = tempList.FindAll(item => item.mGameRound == i_option.round);
        }
        if (i_option.isUsePlayerCount)
        {
            Debug.Log("UsePlayercount");
            tempList = tempList.FindAll(delegate(RoomListData item)
            {
                return (i_option.playerCount.min <= item.mMaxUserNum && i_option.playerCount.max >= item.mMaxUserNum);
            });
        }
        if (i_option.isUseGameMode)
        {
            Debug.Log("UseGameMode");
            tempList = tempList.FindAll(item => item.mMode == (int)i_option.gameMode);
        }
        Debug.Log(tempList.Count);
        return tempList;
    }
    /// <summary>
    /// Only lists longer than one page get a page count, rounded up. A list of exactly 25 rooms
    /// leaves maxPage at 0 and shows no page label.
    /// </summary>
    private void SetPageData(List<RoomListData> i_list)
    {
        if (i_list.Count > s_viewCount)
        {
            maxPage = (i_list.Count + s_viewCount - 1) / s_viewCount;
        }
        else
        {
            maxPage = 0;
        }
        if (isRenew)
        {
            currentPage = 0;
            isRenew = false;
        }
        Debug.Log(currentPage + " : " + maxPage);
        SetPageUI();
    }
    /// <summary>
    /// A room is joinable only when its state is 0 and it is not full. For example, 3 of 4 players
    /// with state 0 is joinable, while 4 of 4 is not.
    /// </summary>
    private void SetRoomEnterBool()
    {
        for (int i = 0; i < listRoomListData.Count; i++)
        {
            if(listRoomListData[i].mState != 0
                || listRoomListData[i].mPlayerCount == listRoomListData[i].mMaxUserNum)
            {
                listRoomListData[i].enterRoom = false;
            }
            else
            {
                listRoomListData[i].enterRoom = true;
            }
        }
    }
    /// <summary>
    /// Clears the grid, then draws only the current page's slice. Rows run from 25 × currentPage up
    /// to the smaller of the list count and 25 × (currentPage + 1), so page 2 of 60 rooms draws
    /// indexes 50 to 59.
    /// </summary>
    private void RoomListViewProcess(List<RoomListData> i_list)
    {
        QuameNex.GameObjectUtility.DestroyAllChildren(uiGridRoomList.gameObject);
        if (currentPage > maxPage)
        {
            return;
        }
        
        int tempMax = i_list.Count < s_viewCount * (currentPage + 1) ? i_list.Count : s_viewCount * (currentPage + 1);
        for (int i = s_viewCount * currentPage; i < tempMax ; i++)
        {
            GameObject item = NGUITools.AddChild(uiGridRoomList.gameObject, prefabRoomList[i % 2]);
            // The eight-digit name keeps the grid's name order matching list order and lets
            // OnClickButtonJoinRoom parse the index back, e.g. index 12 becomes "00000012".
            item.name = i.ToString("00000000");
            string tempName = i_list[i].mRoomCode;
            string roomNum = string.Empty;
            // Codes of four or more characters show only their last four, e.g. "123456" shows as
            // "3456". Shorter codes show whole.
            if (tempName.Length > 3)
            {
                roomNum = tempName.Substring(tempName.Length - 4);
            }
            else
            {
                roomNum = tempName;
            }
            item.transform.FindChild(s_Title).GetComponent<UILabel>().text
                = "[" + roomNum + "]" + i_list[i].mTitle;
            item.transform.FindChild(s_Round).GetComponent<UILabel>().text
                = i_list[i].mGameRound + "R";
            item.transform.FindChild(s_PlayerCount).GetComponent<UILabel>().text
                = i_list[i].mPlayerCount + "/" + i_list[i].mMaxUserNum;
            item.transform.FindChild(s_GameMode).GetComponent<UILabel>().text
                = i_list[i].mMode == (int)LOBGameMode.TurnByTurn ? "차례대로 진행" : "동시게임 진행";
            item.transform.FindChild(s_JoinButton).GetComponent<UIButton>().isEnabled
                = i_list[i].enterRoom;
            // Every join button calls the same handler, which tells rows apart through
            // UIButton.current.
            EventDelegate.Add(item.transform.FindChild(s_JoinButton).GetComponent<UIButton>().onClick, OnClickButtonJoinRoom);
        }
        // Scrolls back to the start and asks the grid to lay out the new children.
        uiScrollViewRoomList.ResetPosition();
        uiGridRoomList.repositionNow = true;

    }
    /// <summary>
    /// Returns "Null" for a null or empty title and cuts longer titles to eight characters plus
    /// "...", e.g. "ABCDEFGHIJ" becomes "ABCDEFGH...".
    /// </summary>
    private string RoomTitleProcess(string i_title)
    {
        if (string.IsNullOrEmpty(i_title)){
            return "Null";
        }
        string temp = string.Empty;
        if (i_title.Length > s_titleMaxCount)
        {
            temp = i_title.Substring(0, s_titleMaxCount) + "...";
        }
        else
        {
            temp = i_title;
        }
        return temp;
        
    }
    /// <summary>
    /// The label is one-based, e.g. currentPage 0 of 3 shows "1/3". A single-page list shows
    /// nothing.
    /// </summary>
    private void SetPageUI()
    {
        if (maxPage == 0)
        {
            uiLabelPage.text = string.Empty;
            return;
        }
        uiLabelPage.text = (currentPage + 1) + "/" + maxPage;
    }

    /// <summary>
    /// Sets every column to none and puts each header back on its first image.
    /// </summary>
    private void ResetRoomListRangeState()
    {
        titleState = RoomListRangeState.none;
        roundState = RoomListRangeState.none;
        playerCountState = RoomListRangeState.none;
        gameTypeState = RoomListRangeState.none;
        joinPossibilityState = RoomListRangeState.none;
        titleButtonImgSet();
        roundButtonImgSet();
        playerCountButtonImgSet();
        gameTypeButtonImgSet();
        joinPossibilityButtonImgSet();
    }
    /// <summary>
    /// Sorts the stored list as a column's state shows: none leaves it as it is.
    /// </summary>
    private void SortByState(RoomListRangeState i_state, Comparison<RoomListData> i_ascSort, Comparison<RoomListData> i_desSort)
    {
        if (i_state == RoomListRangeState.asc) listRoomListData.Sort(i_ascSort);
        else if (i_state == RoomListRangeState.des) listRoomListData.Sort(i_desSort);
    }
    private void titleButtonImgSet()
    {
        uiButtonTitleButton.normalSprite = titleButtonImgName[(int)titleState];
    }
    private void roundButtonImgSet()
    {
        uiButtonRoundButton.normalSprite = roundButtonImgName[(int)roundState];
    }
    private void playerCountButtonImgSet()
    {
        uiButtonPlayerCountButton.normalSprite = playerCountButtonImgName[(int)playerCountState];
    }
    private void gameTypeButtonImgSet()
    {
        uiButtonGameTypeButton.normalSprite = gameTypeButtonImgName[(int)gameTypeState];
    }
    private void joinPossibilityButtonImgSet()
    {
        uiButtonJoinPossibilityButton.normalSprite = joinPossibilityButtonImgName[(int)joinPossibilityState];
    }
    /// <summary>
    /// Comparisons used by the header handlers and SortByState. Each descending version swaps the
    /// arguments of its ascending one. Titles use string CompareTo, and the player column compares
    /// maximum players, not current players.
    /// </summary>
    private int RoomTitleAscSort(RoomListData i_data0, RoomListData i_data1)
    {
        return i_data0.mTitle.CompareTo(i_data1.mTitle);
    }
    private int RoomTitleDesSort(RoomListData i_data0, RoomListData i_data1)
    {
        return i_data1.mTitle.CompareTo(i_data0.mTitle);
    }
    private int GameTypeAscSort(RoomListData i_data0, RoomListData i_data1)
    {
        return i_data0.mMode.CompareTo(i_data1.mMode);
    }
    private int GameTypeDesSort(RoomListData i_data0, RoomListData i_data1)
    {
        return i_data1.mMode.CompareTo(i_data0.mMode);
    }
    private int PlayerCountAscSort(RoomListData i_data0, RoomListData i_data1)
    {
        return i_data0.mMaxUserNum.CompareTo(i_data1.mMaxUserNum);
    }
    private int PlayerCountDesSort(RoomListData i_data0, RoomListData i_data1)
    {
        return i_data1.mMaxUserNum.CompareTo(i_data0.mMaxUserNum);
    }
    private int RoundAscSort(RoomListData i_data0, RoomListData i_data1)
    {
        return i_data0.mGameRound.CompareTo(i_data1.mGameRound);
    }
    private int RoundDesSort(RoomListData i_data0, RoomListData i_data1)
    {
        return i_data1.mGameRound.CompareTo(i_data0.mGameRound);
    }
    private int JoinPossibilityAscSort(RoomListData i_data0, RoomListData i_data1)
    {
        // false sorts before true, so this ascending comparer puts joinable rooms first, and the
        // descending one below puts them last.
        return i_data1.enterRoom.CompareTo(i_data0.enterRoom);
    }
    private int JoinPossibilityDesSort(RoomListData i_data0, RoomListData i_data1)
    {
        return i_data0.enterRoom.CompareTo(i_data1.enterRoom);
    }

    /// <summary>
    /// uiButtonTitleButton button onClick
    /// </summary>
    public void OnClickButtonRoomTitle()
    {
        // The old state is kept before the reset wipes it. none and des both move to asc, and asc
        // moves to des. Sorting reorders rows but leaves currentPage as it is.
        RoomListRangeState tempState = titleState;
        ResetRoomListRangeState();
        if(tempState == RoomListRangeState.none) {
            titleState = RoomListRangeState.asc;
            listRoomListData.Sort(RoomTitleAscSort);
        }
        else if(tempState == RoomListRangeState.asc) {
            titleState = RoomListRangeState.des;
            listRoomListData.Sort(RoomTitleDesSort);
        }
        else if(tempState == RoomListRangeState.des) {
            titleState = RoomListRangeState.asc;
            listRoomListData.Sort(RoomTitleAscSort);
        }
        titleButtonImgSet();
        RoomListViewProcess(listRoomListData);
    }
    /// <summary>
    /// uiButtonRoundButton button onClick
    /// </summary>
    public void OnClickButtonRound()
    {
        // Same cycle as the title header, applied to game rounds.
        RoomListRangeState tempState = roundState;
        ResetRoomListRangeState();
        if (tempState == RoomListRangeState.none)
        {
            roundState = RoomListRangeState.asc;
            listRoomListData.Sort(RoundAscSort);
        }
        else if (tempState == RoomListRangeState.asc)
        {
            roundState = RoomListRangeState.des;
            listRoomListData.Sort(RoundDesSort);
        }
        else if (tempState == RoomListRangeState.des)
        {
            roundState = RoomListRangeState.asc;
            listRoomListData.Sort(RoundAscSort);
        }
        roundButtonImgSet();
        RoomListViewProcess(listRoomListData);
    }
    /// <summary>
    /// uiButtonPlayerCountButton button onClick
    /// </summary>
    public void OnClickButtonPlayerCount()
    {
        // Same cycle, applied to maximum players.
        RoomListRangeState tempState = playerCountState;
        ResetRoomListRangeState();
        if (tempState == RoomListRangeState.none)
        {
            playerCountState = RoomListRangeState.asc;
            listRoomListData.Sort(PlayerCountAscSort);
        }
        else if (tempState == RoomListRangeState.asc)
        {
            playerCountState = RoomListRangeState.des;
            listRoomListData.Sort(PlayerCountDesSort);
        }
        else if (tempState == RoomListRangeState.des)
        {
            playerCountState = RoomListRangeState.asc;
            listRoomListData.Sort(PlayerCountAscSort);
        }
        
        playerCountButtonImgSet();
        RoomListViewProcess(listRoomListData);
    }
    /// <summary>
    /// uiButtonGameTypeButton button onClick
    /// </summary>
    public void OnClickButtonGameMode()
    {
        // Same cycle, applied to game mode.
        RoomListRangeState tempState = gameTypeState;
        ResetRoomListRangeState();
        if (tempState == RoomListRangeState.none)
        {
            gameTypeState = RoomListRangeState.asc;
            listRoomListData.Sort(GameTypeAscSort);
        }
        else if (tempState == RoomListRangeState.asc)
        {
            gameTypeState = RoomListRangeState.des;
            listRoomListData.Sort(GameTypeDesSort);
        }
        else if (tempState == RoomListRangeState.des)
        {
            gameTypeState = RoomListRangeState.asc;
            listRoomListData.Sort(GameTypeAscSort);
        }
        gameTypeButtonImgSet();
        RoomListViewProcess(listRoomListData);
    }
    /// <summary>
    /// uiButtonJoinPossibilityButton button onClick
    /// </summary>
    public void OnClickButtonJoinPossibility()
    {
        // Same cycle, applied to the joinable flag.
        RoomListRangeState tempState = joinPossibilityState;
        ResetRoomListRangeState();
        if (tempState == RoomListRangeState.none)
        {
            joinPossibilityState = RoomListRangeState.asc;
            listRoomListData.Sort(JoinPossibilityAscSort);
        }
        else if (tempState == RoomListRangeState.asc)
        {
            joinPossibilityState = RoomListRangeState.des;
            listRoomListData.Sort(JoinPossibilityDesSort);
        }
        else if (tempState == RoomListRangeState.des)
        {
            joinPossibilityState = RoomListRangeState.asc;
            listRoomListData.Sort(JoinPossibilityAscSort);
        }
        
        joinPossibilityButtonImgSet();
        RoomListViewProcess(listRoomListData);
    }
    /// <summary>
    /// uiButtonNext button onClick
    /// </summary>
    public void OnClickButtonNext()
    {
        // Stops on the last page, and always when maxPage is 0. With maxPage 3, pages run 0 to 2,
        // and at page 2 the test 3 >= 3 returns.
        if (currentPage + 1 >= maxPage)
        {
            return;
        }
        currentPage = ++currentPage;
        // Test mode redraws from the stored list; otherwise the delegate, when set, is asked for
        // the list again.
        if (isTest)
        {
            RoomListViewProcess(listRoomListData);
        }
        if (callerRoomListRequest != null)
        { 
            callerRoomListRequest();
        }
        SetPageUI();
    }
    /// <summary>
    /// uiButtonPrev button onClick
    /// </summary>
    public void OnClickButtonPrev()
    {
        // Stops on the first page. Otherwise it mirrors the next-page handler.
        if (currentPage == 0)
        {
            return;
        }
        currentPage = --currentPage;
        if (isTest)
        {
            RoomListViewProcess(listRoomListData);
        }
        if (callerRoomListRequest != null)
        { 
            callerRoomListRequest();
        }
        SetPageUI();
    }
    /// <summary>
    /// uiButtonReset button onClick
    /// </summary>
    public void OnClickButtonReset()
    {
        // Clears every filter toggle. The list is not requested again until the check button is
        // pressed.
        foreach (UIToggle toggle in uiToggleFilter)
        {
            toggle.value = false;
        }
    }
    /// <summary>
    /// uiButtonCheck button onClick
    /// </summary>
    public void OnClickButtonCheck()
    {
        // Makes the next list open on page 0 and requests it with the current filters.
        isRenew = true;
        CallRoomList();
    }
    /// <summary>
    /// uiGridRoomList's childs' uiButtonJoin button onClick.
    /// </summary>
    public void OnClickButtonJoinRoom()
    {
        // With no tickets left, only the popup is shown.
        if (GameData.mPlayerData.m_AvailableTicketCount == 0)
        {
            callTicketCountZeroPopup();
            return;
        }
        Debug.Log("JoinRoom");
        isRenew = true;
        // The join button is a direct child of its row, so the parent's name is the zero-padded
        // list index set when the row was drawn.
        string tempIndex = UIButton.current.gameObject.transform.parent.name;
        callerRoomJoin(listRoomListData[int.Parse(tempIndex)].mRoomCode);
    }
    /// <summary>
    /// uiButtonClose button onClick.
    /// </summary>
    public void OnClickButtonQuit()
    {
        // Notifies the owner before hiding this panel.
        callbackRoomListEnd();
        NGUITools.SetActive(this.gameObject, false);
    }
    public void OnToggleButtonRound()
    {
        Debug.Log(
            UIToggle.current.name
            + " : "
            + UIToggle.current.value);
        // Toggles are named "0" and "1". "0" keeps 5-round rooms and "1" keeps 10-round rooms.
        // Turning either off, or any other name, clears the round filter.
        if(UIToggle.current.name == "0" && UIToggle.current.value) 
        {
            option.isUseRound = true;
            option.round = 5;
        }
        else if (UIToggle.current.name == "1" && UIToggle.current.value)
        {
            option.isUseRound = true;
            option.round = 10;
        }
        else {
            option.isUseRound = false;
        }
        Debug.Log(option.isUseRound + " : " + option.round);
    }
    public void OnToggleButtonPlayerCount()
    {
        Debug.Log(
            UIToggle.current.name
            + " : "
            + UIToggle.current.value);
        // "0" keeps rooms with a maximum of 2 to 4 players, "1" a maximum of 5 to 8. Turning a
        // toggle off clears the filter.
        if (UIToggle.current.name == "0" && UIToggle.current.value)
        {
            option.isUsePlayerCount = true;
            option.playerCount.min = 2;
            option.playerCount.max = 4;
        }
        else if (UIToggle.current.name == "1" && UIToggle.current.value)
        {
            option.isUsePlayerCount = true;
            option.playerCount.min = 5;
            option.playerCount.max = 8;
        }
        else
        {
            option.isUsePlayerCount = false;
        }
    }
    public void OnToggleButtonGameMode()
    {

        Debug.Log(
            UIToggle.current.name
            + " : "
            + UIToggle.current.value);
        // "0" keeps turn-by-turn rooms and "1" simultaneous ones. Turning a toggle off clears the
        // filter.
        if (UIToggle.current.name == "0" && UIToggle.current.value)
		{
            option.isUseGameMode = true;
            option.gameMode = LOBGameMode.TurnByTurn;
        }
        else if (UIToggle.current.name == "1" && UIToggle.current.value)
		{
            option.isUseGameMode = true;
            option.gameMode = LOBGameMode.Simultaneous;
        }
        else
        {
            option.isUseGameMode = false;
        }
    }
}
