using UnityEngine;


/// <summary>
/// リーグのレベル
/// </summary>
public enum LeagueLevel 
{
    Kids,
    Basic,
    Essential,
    Fluent,
    Leader,
    /// <summary>
    /// Levels run from Kids 0 to Leader 4; None is 99.
    /// </summary>
    None = 99
}
