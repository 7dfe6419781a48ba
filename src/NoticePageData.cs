using UnityEngine;

	//	공지데이터 class Start	//

public class NoticePageData
{
    public int seq;             // 1
    public string title;        // 공현재 공지사항 이벤트
    /// <summary>
    /// The body can carry HTML markup, as the sample shows.
    /// </summary>
    public string content;      // <b style="color:yellow; text-shadow:2px 2px 0px red,-1px -1px 0px red, -1px -1px 0px red;" xmlns="http://www.w3.org/1999/html">(Debug)(cf42) (2019. 11. 26. 14:33:36) </b> 게시물 내용입니다. 우왕
    public string regDate;      // 2019-11-20 15:59:15
    /// <summary>
    /// Holds a relative path with a query string, not a full address.
    /// </summary>
    public string popUrl;       // /notice/noticeview.aspx?brd=notice&seq=1&page=1&id=&cl_name=

}
	//	공지데이터 class End	//
