/// <summary>
/// There is no None value, so the default value is DisConnected.
/// </summary>
public enum ServerState
{
    /// <summary>
    /// サーバー未接続
    /// </summary>
    DisConnected,
    /// <summary>
    /// サーバー接続中
    /// </summary>
    Connecting,
    /// <summary>
    /// サーバーログイン
    /// </summary>
    ConnectionPass,
    /// <summary>
    /// サーバー接続失敗
    /// </summary>
    ConnectionFail,
}
