/*
 * Plays tournaments on a running host. The game's own code builds the group stages, Kit plays each
 * phase week by week, and a return to the menu closes the phase. The tests then check who goes on,
 * how the ties are built and when the user's run ends.
 */
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>The rules the tournament jobs rest on: who goes on, and the knock-out ties.</summary>
public class TournamentTests : IDisposable
{
	public void Dispose() { Kit.RemoveSaves(); }

	/// <summary>A group stage of the competition made by the game's own code, one team a pot in each group.</summary>
	static void GroupStage(string kod, int groupCount, int legs)
	{
		DataOrg org = DataManager.CreateOrg(kod);
		List<DataTeam> teams = DataManager.CreateTeams(org.id);
		teams.ForEach(t => t.DefineOrg(org.num));
		League.SetValues(Phase.groups, 0, false, false);
		// Only an organization whose num is 2 gets SL as its parent league.
		League.Initialize(org.num == 2 ? DataManager.CreateOrg("SL") : null, org);
		for (int g = 0; g < groupCount; g++)
		{
			List<DataTeam> four = new List<DataTeam>();
			// Group g takes the g-th team of each pot, from 1 to 4.
			for (int pot = 1; pot <= 4; pot++) four.Add(teams.FindAll(t => t.torba == pot)[g]);
			League.CreateGroup(Phase.groups, four, legs);
		}
		User.SetupTeam(League.groups[0].teams[0]);
		GameData.Save();
	}

	static void PlayPhase(Host host, bool userWins)
	{
		Phase phase = League.phase;
		while (!League.GetGroup(phase, User.team).isCompleted) Kit.PlayWeek(userWins);
		// After the return to the menu, League.phase has moved on, as the checks after each call
		// show.
		Kit.BackToMenu(host, MatchMode.tournament);
	}

	[Fact]
	public void GroupStage_WinnersMeetRunnersUp_ThenTiesWinnersOnly()
	{
		Host host = Kit.ToMenu();
		GroupStage("CL", 8, 2);
		PlayPhase(host, true);
		Assert.Equal(Phase.roundOf16, League.phase);
		List<GroupManager> ties = League.GetGroups(Phase.roundOf16);
		Assert.Equal(8, ties.Count);
		List<int> through = new List<int>();
		foreach (GroupManager tie in ties)
		{
			List<int> places = tie.teams.ConvertAll(t => League.GetGroup(Phase.groups, t).GetTeamStats(t.id).num);
			places.Sort();
			// Each tie pairs one group winner with one runner-up.
			Assert.Equal(new[] { 1, 2 }, places);
			Assert.Equal(2, tie.matches.Count);
			through.AddRange(tie.teams.ConvertAll(t => t.id));
		}
		// 16 distinct ids across 8 ties, so no team is in two ties.
		Assert.Equal(16, new HashSet<int>(through).Count);

		PlayPhase(host, true);
		Assert.Equal(Phase.quarterFinals, League.phase);
		// stats[0] of each tie is the team that went on.
		List<int> winners = League.GetGroups(Phase.roundOf16).ConvertAll(g => g.stats[0].takim_id);
		foreach (GroupManager tie in League.GetGroups(Phase.quarterFinals))
			Assert.All(tie.teams, t => Assert.Contains(t.id, winners));
		// The saved game already holds the new phase.
		Assert.Equal(Phase.quarterFinals, DataFile.LoadClass<GameData>("game_1_2").phase);
	}

	[Fact]
	public void NationsCup_GroupsGoStraightToQuarterFinalsOfOneMatch()
	{
		Host host = Kit.ToMenu();
		GroupStage("CA16", 4, 1);
		PlayPhase(host, true);
		Assert.Equal(Phase.quarterFinals, League.phase);
		List<GroupManager> ties = League.GetGroups(Phase.quarterFinals);
		Assert.Equal(4, ties.Count);
		Assert.All(ties, tie => Assert.Single(tie.matches));
	}

	[Fact]
	public void Elimination_ThirdInTheGroupOrBeatenInThePlayOff_EndsTheRun_ButAThirdOfSixGroupsThatGoesOnDoesNot()
	{
		Host host = Kit.ToMenu();
		GroupStage("CL", 8, 2);
		// Losing every match sets League.eliminated, leaves the phase at groups and saves the
		// elimination.
		PlayPhase(host, false);
		Assert.True(League.eliminated);
		Assert.Equal(Phase.groups, League.phase);
		Assert.True(DataFile.LoadClass<GameData>("game_1_2").eliminated);
		Assert.Contains(User.team.ad + " * (Eleminated)", host.Screen());

		Kit.NewPlayOffs();
		PlayPhase(host, false);
		Assert.True(League.eliminated);
		Assert.Equal(Phase.playoff1, League.phase);

		// With six groups, the thirds of the first four go on.
		GroupStage("CL", 6, 2);
		// A third place in one of the first four of six groups goes on to the round of 16.
		Kit.FinishSeason(3);
		Kit.BackToMenu(host, MatchMode.tournament);
		Assert.False(League.eliminated);
		Assert.Contains(League.GetGroups(Phase.roundOf16), tie => tie.teams.Exists(t => t.id == User.team.id));
	}
}
