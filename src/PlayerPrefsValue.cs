/*
 * String constants whose values equal their own names, for the popup notice date and number.
 */
using UnityEngine;

public static class PlayerPrefsValue
{
    public const string s_PopupNoticeDate = "PopupNoticeDate";
    public const string s_PopupNoticeNumber = "PopupNoticeNumber";
}
