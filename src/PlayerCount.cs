/*
 * Holds a player-count range as two public integers, min and max, with no check that min does not
 * exceed max.
 */
using UnityEngine;
using ExitGames.Client.Photon;


public class PlayerCount{
	public int min;
	public int max;
}
