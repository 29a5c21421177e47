/*
 * Per-match team state: it holds the team's data, players, goalkeeper and rival, and counts its
 * score and shots taken. The home and away checks compare against Game's static teams.
 */
using UnityEngine;
using System.Collections.Generic;

public class Team 
{
	public int score = 0;
	public int shotCount = 0;
	
	public DataTeam data;
	public GkController gkPlayer;
	public List<PlayerController> players;
	public Team rivalTeam;
	
	//-------
	
	public Team(DataTeam Data)
	{
		this.data = Data;
		this.players = new List<PlayerController>();
	}
	
	//---------
	public bool isHomeTeam { get { return Game.homeTeam == this; } }
	
	public bool isAwayTeam { get { return Game.awayTeam == this; } }
	
	public PlayerController GetNextShooter()
	{
		// Cycles through the first five players by shot count: shot 7 gives players[2].
		return players[shotCount % 5];
	}
	
	public List<PlayerController> SelectRandomPlayers(int count, PlayerController exceptPlayer = null)
	{
		List<PlayerController> list = new List<PlayerController>();
		// Works on a copy, so picked players can be removed to avoid repeats without touching
		// this.players.
		List<object> players = new List<object>(this.players.ToArray());
		
		// The excluded player is removed before any pick.
		if (players.Contains(exceptPlayer)) players.Remove(exceptPlayer);
		
		for (int i = 0; i < count; i++)
		{
			object player = Geom.SelectRandomObject(players);
			list.Add(player as PlayerController);
			players.Remove(player);
		}
		
		return list;
	}
	
	public PlayerController SelectRandomPlayer(PlayerController exceptPlayer = null)
	{
		return SelectRandomPlayers(1, exceptPlayer)[0];
	}
}
