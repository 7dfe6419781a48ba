using UnityEngine;
using ExitGames.Client.Photon;

/// <summary>
/// Photon接続の基底クラス (GamePhoton)
/// Creates and services the peer; callbacks arrive on the main thread from Update.
/// </summary>
public class PhotonClient : MonoBehaviour, IPhotonPeerListener
{
	private const string m_ApplicationName = "LOB";

	protected GamePeer Peer;

	// GamePhoton has its own Awake/Start/FixedUpdate, so the peer is serviced from Update.
	void Update()
	{
		if(Peer != null)
		{
			Peer.Service();
		}
	}

	void OnApplicationQuit()
	{
		Disconnect();
	}

	#region Connect

	/// <summary>
	/// 接続サーバー情報 (LOBData) に接続
	/// </summary>
	public void PhotonStart()
	{
		PhotonStart(LOBData.connectServerIP + ":" + LOBData.connectServerPort);
	}

	/// <summary>
	/// "ip:port" に接続 : StatusCode.Connect, or a failure and then StatusCode.Disconnect, follows
	/// </summary>
	public void PhotonStart(string serverAddress)
	{
		Debug.Log("PhotonStart : " + serverAddress);

		if(Peer == null)
		{
			Peer = new GamePeer(this);
		}

		if(!Peer.Connect(serverAddress, m_ApplicationName))
		{
			DebugReturn("PhotonStart : already connected");
		}
	}

	/// <summary>
	/// 切断 : StatusCode.Disconnect follows
	/// </summary>
	public void Disconnect()
	{
		if(Peer != null)
		{
			Peer.Disconnect();
		}
	}

	#endregion

	#region IPhotonPeerListener

	public void DebugReturn(string message)
	{
		Debug.Log(message);
	}

	public void DebugReturn(DebugLevel level, string message)
	{
		DebugReturn(level + " : " + message);
	}

	public virtual void OnStatusChanged(StatusCode statusCode)
	{
		Debug.Log("OnStatusChanged : " + statusCode);
	}

	public virtual void OnOperationResponse(OperationResponse operationResponse)
	{
		Debug.Log("OnOperationResponse : " + operationResponse.OperationCode);
	}

	public virtual void OnEvent(EventData photonEvent)
	{
		Debug.Log("OnEvent : " + photonEvent.Code);
	}

	#endregion
}
