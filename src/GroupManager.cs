/*
 * Holds one group of teams in a phase, with its fixture, a week counter and a standings table, and
 * simulates matches from each team's guc value. Create builds the fixture through DataManager,
 * stamps each match with this group's id and phase, links match team objects, then builds and
 * sorts the standings. That order matters because UpdateStats reads the team links and the played
 * matches. PlayWeekMatches only writes scores and durum, so callers advance the week with IncWeek
 * and refresh positions with UpdateStats. A match with durum 1 counts as played; any other value
 * counts as unplayed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GroupManager
{
	/// <summary>
	/// Raw counter: 0 before any week is played, then the last played week. The week and nextWeek
	/// properties clamp it, but isCompleted and GetWeek read it as is.
	/// </summary>
	private int _week;
	public int id;
	public Phase phase;
	public List<DataTeam> teams;
	public List<DataMatch> matches;
	public List<DataMatchStats> stats;
	
	/// <summary>
	/// Casts id + 1 to Group, so id 0 gives the member whose value is 1; an id with no matching
	/// member prints as a number.
	/// </summary>
	public string name
    {
        get { return ((Group)(id + 1)).ToString(); }
    }	
	
	public int teamCount
	{
		get { return teams.Count; }
	}

	public int week
    {
        // Clamped into 1..weekCount, so before the first week (_week 0) this still reports week 1.
        get { return Mathf.Clamp(_week, 1, weekCount); }
    }

    public int nextWeek
    {
        get { return Mathf.Clamp(_week+1, 1, weekCount); }
    }

	public int weekCount
	{
		// Assumes every week holds teamCount / 2 matches: 4 teams and 12 matches give 12 / 2 = 6
		// weeks. With fewer than two teams the divisor is 0 and this throws.
		get { return (matches.Count / (teamCount / 2)); }
	}

    public bool isCompleted
    {
        get { return (_week == weekCount); }
    }

	public GroupManager()
	{
		teams = new List<DataTeam>();
		matches = new List<DataMatch>();
		stats = new List<DataMatchStats>();
	}

	public void Create(List<DataTeam> Teams, int periodCount)
	{
		// Keeps the caller's list by reference, so later changes to that list show up in this
		// group.
		this.teams = Teams;
        this.matches = DataManager.CreateFixture(Teams, periodCount);

        // Fixture matches carry no group or phase until they are stamped here; League.LoadGroups
        // later regroups saved matches by grp_id.
        foreach (DataMatch match in matches)
        {
            match.grp_id = id;
            match.phase = phase;
        }

		ResetWeek();
        DefineTeamObj();
		CreateStats();
		UpdateStats();
	}

    public void DefineTeamObj()
    {
        // An id that is not in teams leaves that team link null.
        foreach (DataMatch match in matches)
        {
            match.team1 = GetTeam(match.t1_id);
            match.team2 = GetTeam(match.t2_id);
        }
    }

	public void CreateStats()
	{
		// Replaces the table with one fresh entry per team, which drops any earlier positions held
		// in num; UpdateStats must follow to fill and order it.
		stats = new List<DataMatchStats>();

		foreach (DataTeam team in teams)
		{
			DataMatchStats item = new DataMatchStats();

			item.team = team;
			item.takim_id = team.id;

			stats.Add(item);
		}
	}

	public void UpdateStats()
	{
		foreach (DataMatchStats stat in stats)
		{
			List<DataMatch> teamMatches = GetTeamMatches(MatchFindType.played, stat.takim_id);

			if (teamMatches == null) teamMatches = new List<DataMatch>();

			stat.Load(teamMatches);
		}

		// Before any week is played the table is ordered by team.ad; after that,
		// DataMatchStats.CompareTo decides the order.
		if (_week == 0)
		{
			stats.Sort(delegate(DataMatchStats x, DataMatchStats y) {
				return x.team.ad.CompareTo(y.team.ad);
			});
		}
		else
		{
			stats.Sort(delegate(DataMatchStats x, DataMatchStats y) {
				return x.CompareTo(y);
			});
		}

		// num still holds the position from the previous call, so a team moving from 5th to 3rd
		// has old_num 5 > 3 and is marked up.
		for (int i = 0; i < stats.Count; i++)
		{
			int num = i + 1;
			int old_num = stats[i].num;
			
			stats[i].num = num;
			
			if (old_num > num)
			{
				stats[i].up = PtsUp.up;
			}
			else if (old_num == num)
			{
				stats[i].up = PtsUp.fix;
			}
			else
			{
				stats[i].up = PtsUp.down;
			}
		}
	}

    public void ResetWeek()
    {
        SetWeek(0);
    }

    public void IncWeek()
    {
        SetWeek(_week+1);
    }

    public int GetWeek()
    {
        return _week;
    }

    public void SetWeek(int value)
    {
        this._week = value;
    }

	public DataTeam GetTeam(int team_id)
	{
		// Returns null when the id is not in teams; League tests group membership through that
		// null.
		return teams.Find(delegate(DataTeam x) {
			return x.id == team_id;
		});
	}

	public DataMatchStats GetTeamStats(int team_id)
	{
		return stats.Find(delegate(DataMatchStats x) {
			return x.takim_id == team_id;
		});
	}

	public DataMatch GetMatch(int week, int team_id)
	{
        return matches.Find(delegate(DataMatch x) {
			return x.hafta == week && (x.t1_id == team_id || x.t2_id == team_id);
        });
	}

	/// <summary>
	/// all returns the live list, not a copy; any other type matches durum 1 for played and 0 for
	/// everything else.
	/// </summary>
	public List<DataMatch> GetMatches(MatchFindType type)
	{
		if (type == MatchFindType.all)
		{
			return matches;
		}
		else
		{
			int durum = 0;
			if (type == MatchFindType.played) durum = 1;

			return matches.FindAll(delegate(DataMatch x) {
				return x.durum == durum;
			});
		}
	}
	
	public List<DataMatch> GetWeekMatches(int week)
	{
        return matches.FindAll(delegate(DataMatch x) {
            return x.hafta == week;
        });
	}

	public List<DataMatch> GetTeamMatches(MatchFindType type, int team_id)
	{
		if (type == MatchFindType.all)
		{
			return matches.FindAll(
				             delegate(DataMatch x) {
				return x.t1_id == team_id || x.t2_id == team_id;
			});
		}
		else
		{
			int durum = 0;
			if (type == MatchFindType.played) durum = 1;

            return matches.FindAll(
				             delegate(DataMatch x) {
                return x.durum == durum && (x.t1_id == team_id || x.t2_id == team_id);
            });
		}
	}

    public void PlayWeekMatches(int week, bool homeFactor, bool drawFactor)
    {
        // Writes results only; the standings and the week counter change only when UpdateStats and
        // IncWeek are called.
        List<DataMatch> weekMatches = GetWeekMatches(week);

        foreach (DataMatch match in weekMatches)
        {
            PlayMatch(match, homeFactor, drawFactor);
        }
    }

    private enum Guc
    {
        zayif,
        orta,
        yuksek,
    }

    private enum Denklik
    {
        denk,
        zayifOrta,
        zayifYuksek,
        ortaYuksek
    }

    /// <summary>
    /// Above 85 is yuksek, above 70 is orta, and the rest is zayif: 86 is yuksek, 85 is orta and 70
    /// is zayif.
    /// </summary>
    private static Guc GetGuc(int value)
    {
        if (value > 85)
        {
            return Guc.yuksek;
        }
        else if (value > 70)
        {
            return Guc.orta;
        }
        else
        {
            return Guc.zayif;
        }
    }

    /// <summary>
    /// Equal tiers give denk; otherwise the sum of the tier indexes names the pair. A sum of 2 can
    /// only mean zayif with yuksek, because 1 + 1 is caught by the equality test first.
    /// </summary>
    private static Denklik GetDenklik(int value1, int value2)
    {
        Guc g1 = GetGuc(value1);
        Guc g2 = GetGuc(value2);

        if ((int)g1 - (int)g2 == 0)
        {
            return Denklik.denk;
        }
        else if ((int)g1 + (int)g2 == 0 + 1)
        {
            return Denklik.zayifOrta;
        }
        else if ((int)g1 + (int)g2 == 0 + 2)
        {
            return Denklik.zayifYuksek;
        }
        else if ((int)g1 + (int)g2 == 1 + 2)
        {
            return Denklik.ortaYuksek;
        }
        else
        {
            return Denklik.denk;
        }
    }

    /// <summary>
    /// Builds weights for a team1 win, a team2 win and a draw. The stronger side's weight is
    /// multiplied more as the tier gap widens, and the draw share shrinks.
    /// </summary>
    private static void PlayMatch(DataMatch match, bool homeFactor, bool drawFactor)
    {
        int atm_guc = match.team1.guc;
        int dfn_guc = match.team2.guc;

        Denklik denk = GetDenklik(atm_guc, dfn_guc);

        // Doğru Sonuç Oranları
        int fac_t1 = 0;
        int fac_t2 = 0;
        int fac_eşit = 0;

        // Example in one tier: guc 80 against 75 gives weights 80 and 75, and a draw weight of 155
        // / 4 = 38.
        if (denk == Denklik.denk)
        {
            fac_t1 = atm_guc;
            fac_t2 = dfn_guc;
            fac_eşit = (atm_guc + dfn_guc) / 4; // Beraberlik Oranı
        }
        else if (denk == Denklik.zayifOrta)
        {
            if (atm_guc > dfn_guc)
            {
                fac_t1 = (int)(atm_guc * 1.5f);
                fac_t2 = dfn_guc;
            }
            else if (atm_guc < dfn_guc)
            {
                fac_t1 = atm_guc;
                fac_t2 = (int)(dfn_guc * 1.5f);
            }

            fac_eşit = (atm_guc + dfn_guc) / 5; // Beraberlik Oranı
        }
        else if (denk == Denklik.zayifYuksek)
        {
            // Example: guc 90 against 60 gives 225 and 60, and a draw weight of 150 / 6 = 25.
            if (atm_guc > dfn_guc)
            {
                fac_t1 = (int)(atm_guc * 2.5f);
                fac_t2 = dfn_guc;
            }
            else if (atm_guc < dfn_guc)
            {
                fac_t1 = atm_guc;
                fac_t2 = (int)(dfn_guc * 2.5f);
            }

            fac_eşit = (atm_guc + dfn_guc) / 6; // Beraberlik Oranı
        }
        else if (denk == Denklik.ortaYuksek)
        {
            if (atm_guc > dfn_guc)
            {
                fac_t1 = (int)(atm_guc * 2f);
                fac_t2 = dfn_guc;
            }
            else if (atm_guc < dfn_guc)
            {
                fac_t1 = atm_guc;
                fac_t2 = (int)(dfn_guc * 2f);
            }

            fac_eşit = (atm_guc + dfn_guc) / 5; // Beraberlik Oranı
        }

        // Skor Diziliş Değerleri
        int skor1 = 0;
        int skor2 = 0;

        // Skor Özellik
        Guc g1 = GetGuc(atm_guc);
        Guc g2 = GetGuc(dfn_guc);

        // Kısıtlar Listesi
        List<int> weights = new List<int>();

        // The home bonus scales only team1's weight: 225 becomes 247 after truncation.
        if (homeFactor)
        {
            fac_t1 = (int)(fac_t1 * 1.1f);
        }

        weights.Add(fac_t1);
        weights.Add(fac_t2);
        // Without drawFactor the list holds only the two win weights.
        if (drawFactor) weights.Add(fac_eşit);

        // Skor Oluştur
        int winner = Geom.SelectRandomRange(weights);

        // The index returned picks the outcome from the weight list: 0 is a team1 win, 1 a team2
        // win, and anything else a draw.
        if (winner == 0)
        {
            // skor1 kazanır
            int s_from = 1;
            // s_to + 1 is the upper argument for the winner's goals. It is largest, 5, when a
            // yuksek team1 beats a zayif team2.
            int s_to = 1;

            if (g1 == g2)
            {
                s_to = 3;
            }
            else if (g1 == Guc.zayif && g2 == Guc.yuksek)
            {
                s_to = 2;
            }
            else if (g1 == Guc.zayif && g2 == Guc.orta)
            {
                s_to = 3;
            }
            else if (g1 == Guc.orta && g2 == Guc.yuksek)
            {
                s_to = 3;
            }
            else if (g1 == Guc.orta && g2 == Guc.zayif)
            {
                s_to = 4;
            }
            else if (g1 == Guc.yuksek && g2 == Guc.zayif)
            {
                s_to = 5;
            }
            else if (g1 == Guc.yuksek && g2 == Guc.orta)
            {
                s_to = 3;
            }

            skor1 = Geom.Randomize(s_from, s_to + 1);

            // The loser's goals are drawn with the winner's goals as the upper argument, and they
            // stay 0 when the winner scored 1.
            if (skor1 > 1)
            {
                skor2 = Geom.Randomize(0, skor1);
            }
        }
        else if (winner == 1)
        {
            // skor2 kazanır
            int s_from = 1;
            // This range table is not a mirror of team1's: a yuksek team2 beating zayif gets 4
            // where team1 gets 5, and a zayif team2 beating yuksek gets 1.
            int s_to = 1;

            if (g1 == g2)
            {
                s_to = 3;
            }
            else if (g1 == Guc.zayif && g2 == Guc.yuksek)
            {
                s_to = 4;
            }
            else if (g1 == Guc.zayif && g2 == Guc.orta)
            {
                s_to = 3;
            }
            else if (g1 == Guc.orta && g2 == Guc.yuksek)
            {
                s_to = 3;
            }
            else if (g1 == Guc.orta && g2 == Guc.zayif)
            {
                s_to = 2;
            }
            else if (g1 == Guc.yuksek && g2 == Guc.zayif)
            {
                s_to = 1;
            }
            else if (g1 == Guc.yuksek && g2 == Guc.orta)
            {
                s_to = 2;
            }

            skor2 = Geom.Randomize(s_from, s_to + 1);

            if (skor2 > 1)
            {
                skor1 = Geom.Randomize(0, skor2);
            }
        }
        else
        {
            // beraber
            skor1 = Geom.Randomize(0, 4);
            skor2 = skor1;
        }

        // durum 1 makes the match count as played for GetMatches and UpdateStats.
        match.durum = 1;
        match.skor1 = skor1;
        match.skor2 = skor2;
    }
}
