/// <summary>
/// 表示するランキングの種類
/// </summary>
public enum RankingType {
    /// <summary>
    /// There is no None value, so the default value is Total.
    /// </summary>
    Total,
    League,
    School,
    Center,

}
