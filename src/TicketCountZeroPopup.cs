using UnityEngine;


/// <summary>
/// なにもなし(マイページの通常表示に戻る)
/// </summary>
public delegate void TicketCountZeroPopup();
