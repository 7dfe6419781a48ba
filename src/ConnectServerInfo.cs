/*
 * Holds a server IP address and port, both as plain public strings.
 */
using UnityEngine;

public class ConnectServerInfo
{
    public string serverIp;
    public string port;
}
