/*
 * Holds the season state in static fields: phase, score, flags, the parent and current DataOrg,
 * and every GroupManager. Initialize must run first, because it creates the groups list that every
 * other method reads. Groups come from CreateGroup, which builds a fresh fixture, or from
 * LoadGroups, which rebuilds groups, teams and weeks from saved matches. The per-phase helpers
 * pass one call on to every group of that phase.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class League
{
	public static Phase phase;
	public static int score;
    public static bool eliminated;
    public static bool achievementOk;
	public static DataOrg parentOrg;
	public static DataOrg org;
	public static List<GroupManager> groups;

	public static int parentOrgId
	{
		get { return parentOrg == null ? 0 : parentOrg.id; }
	}

	public static int orgId
	{
		get { return org == null ? 0 : org.id; }
	}

    public static GroupManager group
    {
        get { 
            // Always the first group in the list; this throws when no group exists.
            return groups[0]; 
        }
    }

	public static void Initialize(DataOrg ParentOrg, DataOrg Org)
	{
		parentOrg = ParentOrg;
		org = Org;
	    groups = new List<GroupManager>();
	}

    public static void SetValues(Phase Phase = Phase.none, int Score = 0, bool Eliminated = false, bool AchievementOk = false)
    {
        phase = Phase;
        score = Score;
        eliminated = Eliminated;
        achievementOk = AchievementOk;
    }

    public static void SetValues(GameData data)
    {
        SetValues(data.phase, data.score, data.eliminated, data.achievementOk);
    }

	public static bool IsOrg(string shortName)
	{
		// Needs org to be set; a null org throws here.
		return org.kod == shortName;
	}

	public static GroupManager GetGroup(int group_id)
	{
		return groups.Find(delegate(GroupManager x) {
			return x.id == group_id;
		});
	}

	public static GroupManager GetGroup(Phase phase, DataTeam team)
	{
		return groups.Find(delegate(GroupManager x) {
			return x.phase == phase && x.GetTeam(team.id) != null;
		});
	}

	public static GroupManager GetGroup(Phase phase, int team_id)
	{
		return groups.Find(delegate(GroupManager x) {
			return x.phase == phase && x.GetTeam(team_id) != null;
		});
	}

	public static List<GroupManager> GetGroups(Phase phase)
	{
		return groups.FindAll(delegate(GroupManager x) {
			return x.phase == phase;
		});
	}

	public static List<DataMatch> GetGroupMatches(Phase phase)
	{
		List<DataMatch> matches = new List<DataMatch>();
		List<GroupManager> grps = GetGroups(phase);

		foreach (GroupManager grp in grps)
		{
			matches.AddRange(grp.matches);
		}

		return matches;
	}
	
	public static List<DataMatch> GetAllGroupMatches()
	{
		List<DataMatch> matches = new List<DataMatch>();

		foreach (GroupManager grp in groups)
		{
			matches.AddRange(grp.matches);
		}
		
		return matches;
	}

	/// <summary>
	/// Reads only the first group of the phase, so all groups of a phase are expected to share one
	/// week; returns 0 when the phase has no group.
	/// </summary>
	public static int GetWeek(Phase phase)
	{
		foreach (GroupManager grp in groups)
		{
			if (grp.phase == phase)
			{
				return grp.week;
			}
		}

		return 0;
	}

    public static int GetNextWeek(Phase phase)
    {
        foreach (GroupManager grp in groups)
        {
            if (grp.phase == phase)
            {
                return grp.nextWeek;
            }
        }

        return 0;
    }

	public static DataTeam FindTeam(int team_id)
	{
		foreach (GroupManager grp in groups)
		{
			foreach (DataTeam team in grp.teams)
			{
				if (team.id == team_id)
				{
					return team;
				}
			}
		}

		return null;
	}

	public static void UpdateGroupsStats(Phase phase)
	{
		List<GroupManager> grps = GetGroups(phase);
		foreach (GroupManager grp in grps)
		{
			grp.UpdateStats();
		}
	}
	
	public static void UpdateAllGroupsStats()
	{
		foreach (GroupManager grp in groups)
		{
			grp.UpdateStats();
		}
	}

	public static void IncGroupsWeek(Phase phase)
	{
		List<GroupManager> grps = GetGroups(phase);
		foreach (GroupManager grp in grps)
		{
			grp.IncWeek();
		}
	}

    public static void PlayGroupsWeekMatches(Phase phase, int week, bool homeFactor, bool drawFactor)
    {
        List<GroupManager> grps = GetGroups(phase);
        foreach (GroupManager grp in grps)
        {
            grp.PlayWeekMatches(week, homeFactor, drawFactor);
        }
    }

	public static void CreateGroup(Phase phase, List<DataTeam> teams, int periodCount)
	{
        // Sorts the caller's list in place by ad. The new group's id is its index in groups, which
        // GetGroup(int) and the grp_id stamp rely on.
        teams.Sort(delegate(DataTeam x, DataTeam y) {
			return x.ad.CompareTo(y.ad);
		});

		foreach (DataTeam team in teams)
		{
			team.DefineOrg(org.num);
		}

        GroupManager grp = new GroupManager();
		grp.id = groups.Count;
        grp.phase = phase;
		grp.Create(teams, periodCount);

		groups.Add(grp);
	}

	/// <summary>
	/// Matches must carry the grp_id and phase stamped by GroupManager.Create. A group's week
	/// becomes the highest hafta among its matches with durum 1, so played weeks 1 to 3 restore
	/// week 3; a group with no played match keeps week 0.
	/// </summary>
	public static void LoadGroups(List<DataMatch> matches)
	{
		// LoadMatches
		foreach (DataMatch match in matches)
		{
			GroupManager grp = GetGroup(match.grp_id);

			if (grp == null)
			{
				grp = new GroupManager();
				grp.id = match.grp_id;
				grp.phase = match.phase;
				groups.Add(grp);
			}

			grp.matches.Add(match);

			if (match.durum == 1)
			{
				if (match.hafta > grp.GetWeek())
				{
					grp.SetWeek(match.hafta);
				}
			}
		}

		// CreateTeams
		foreach (GroupManager grp in groups)
		{
			foreach (DataMatch match in grp.matches)
			{
				// Each team id is built once through DataManager.CreateTeam. An id it cannot build
				// is skipped, and that match's team link stays null.
				if (grp.GetTeam(match.t1_id) == null)
				{
                    DataTeam t1 = DataManager.CreateTeam(match.t1_id);
					
					if (t1 != null)
					{
						t1.DefineOrg(org.num);
						grp.teams.Add(t1);
					}
				}

				if (grp.GetTeam(match.t2_id) == null)
				{
                    DataTeam t2 = DataManager.CreateTeam(match.t2_id);
					
					if (t2 != null)
					{
						t2.DefineOrg(org.num);
						grp.teams.Add(t2);
					}
				}
			}

            // These are the same closing steps as GroupManager.Create; they run only after the
            // teams exist, so the links and standings can resolve.
            grp.DefineTeamObj();
            grp.CreateStats();
			grp.UpdateStats();
		}
	}
}
