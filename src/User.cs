/*
 * Static holder for the player's current team, its players and its squad, shared by the rest of
 * the game. SetupTeam must run first: it fills players, sorts them, then checks the given squad
 * against that list and falls back to a squad built by DataManager. The other methods look up,
 * collect or swap players by id in those shared lists, so they depend on players and squad already
 * being set.
 */
using System.Collections.Generic;
using System;

public static class User
{
    public static DataTeam team;
    public static DataSquad squad;
    public static List<Player> players;


    /// <summary>
    /// Any goalkeeper or shooter id in Squad that is not among the team's players throws the whole
    /// squad away, and a null Squad leads to the same replacement by DataManager.CreateSquad.
    /// </summary>
    public static void SetupTeam(DataTeam Team, DataSquad Squad = null)
    {
        team = Team;

        players = DataManager.CreatePlayers(team.id);
        // Orders players by data.mevki converted to an integer, in ascending order.
        players.Sort(
            delegate(Player x, Player y)
            {
                return Convert.ToInt32(x.data.mevki).CompareTo(Convert.ToInt32(y.data.mevki));
            }
        );

        if (Squad != null)
        {
            // This check uses GetPlayer, so players must already be assigned and sorted above it.
            if (GetPlayer(Squad.gk) == null)
            {
                Squad = null;
            }
            else
            {
                foreach (var player_id in Squad.shooters)
                {
                    if (GetPlayer(player_id) == null)
                    {
                        Squad = null;
                        break;
                    }
                }
            }
        }

        if (Squad == null)
        {
            Squad = DataManager.CreateSquad(team.id);
        }

        squad = Squad;
    }

    /// <summary>
    /// Returns the first player with a matching id, or null when there is none.
    /// </summary>
    public static Player GetPlayer(int player_id)
    {
        return players.Find(x => x.data.id == player_id);
    }

    public static List<DataPlayerStats> GetPlayerStats()
    {
        List<DataPlayerStats> data = new List<DataPlayerStats>();
        foreach (Player p in players)
        {
            data.Add(p.stats);
        }
        return data;
    }

    /// <summary>
    /// Stats whose id matches no current player are skipped.
    /// </summary>
    public static void LoadPlayerStats(List<DataPlayerStats> stats)
    {
        foreach (DataPlayerStats s in stats)
        {
            Player p = GetPlayer(s.id);
            if (p != null)
            {
                p.stats = s;
            }
        }
    }

    /// <summary>
    /// The goalkeeper comes first, then the shooters in squad order. An id with no matching player
    /// adds a null entry.
    /// </summary>
    public static List<Player> GetAcePlayers()
    {
        List<Player> AcePlayers = new List<Player>();

        AcePlayers.Add(GetPlayer(squad.gk));
        foreach (int s in squad.shooters)
            AcePlayers.Add(GetPlayer(s));

        return AcePlayers;
    }

    /// <summary>
    /// The goalkeeper slot is checked first. Otherwise only the first shooter slot holding oldP is
    /// replaced, and if oldP is not in the squad nothing changes.
    /// </summary>
    public static void ChangeSquadPlayers(Player oldP, Player newP)
    {
        if (oldP.data.id == squad.gk)
        {
            squad.gk = newP.data.id;
        }
        else
        {
            for (int i = 0; i < squad.shooters.Length; i++)
            {
                if (oldP.data.id == squad.shooters[i])
                {
                    squad.shooters[i] = newP.data.id;
                    break;
                }
            }
        }
    }

}
