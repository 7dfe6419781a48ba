/// <summary>
/// Four chapter states, NotPlay through None, take the values 0 to 3.
/// </summary>
public enum ChapterState
{
    NotPlay,
    Continue,
    Clear,
    None
}
