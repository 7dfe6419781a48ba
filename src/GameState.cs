/// <summary>
/// Game states Intro through HelpPage take the values 0 to 6, and None is pinned at 99.
/// </summary>
public enum GameState
{
    Intro,
    GameMain,
    Game,
    MyPage,
    Option,
    Invitation,
    HelpPage,
    None = 99,
}
