/// <summary>
/// ユーザーの役職
/// </summary>
public enum LoginUserPosition
{
    Administrator,
    Teacher,
    Student,
    /// <summary>
    /// Roles run from Administrator 0 to Student 2; None is 99.
    /// </summary>
    None = 99,


}
