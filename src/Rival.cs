/*
 * Holds the current opponent: its team, its players ordered by mevki converted to int, and its
 * squad, all loaded from DataManager by SetupTeam.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class Rival
{
	public static DataTeam team;
	public static DataSquad squad;
	public static List<Player> players;

	public static void SetupTeam(DataTeam Team)
	{
		team = Team;
		players = DataManager.CreatePlayers(team.id);
	    players.Sort(delegate(Player x, Player y) {
			return Convert.ToInt32(x.data.mevki).CompareTo(Convert.ToInt32(y.data.mevki));
		});
		squad = DataManager.CreateSquad(team.id);
	}

	public static Player GetPlayer(int player_id)
	{
        return players.Find(delegate(Player x) {
            return x.data.id == player_id;
        });
	}

	public static List<Player> GetAcePlayers()
	{
		// Puts the goalkeeper first, then the shooters in squad order; an id not found in players
		// adds a null entry.
		List<Player> list = new List<Player>();
		list.Add(GetPlayer(squad.gk));
		foreach (int id in squad.shooters)
		{
			list.Add(GetPlayer(id));
		}
		return list;
	}
}
