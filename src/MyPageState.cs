using UnityEngine;


/// <summary>
/// マイページの表示内容の種類
/// </summary>
public enum MyPageState {
    /// <summary>
    /// There is no None value, so the default value is Ranking.
    /// </summary>
    Ranking,
    HistoryofLeague,
    Voucher,
    Point,
    MyInfo,
}
