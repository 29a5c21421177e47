using System;
using SimpleJSON;
using Xunit;

/// <summary>SimpleJSON as the data files and DataManager use it, and the data it reads.</summary>
public class JsonTests
{
	[Fact]
	public void Parse_ObjectsArraysEscapesNumbers_MissingKeyReadsEmpty()
	{
		JSONNode n = JSON.Parse("{ \"a\": [1, -2, \"x\", 12.5], \"s\": \"q\\\"\\\\\\n\\u0041\", \"o\": {\"k\": 7}, \"t\": true }");
		Assert.Equal(4, n["a"].Count);
		Assert.Equal(-2, n["a"][1].AsInt);
		Assert.Equal("x", (string)n["a"][2]);
		Assert.Equal(12, n["a"][3].AsInt);
		Assert.Equal("q\"\\\nA", n["s"].Value);
		Assert.Equal(7, n["o"]["k"].AsInt);
		Assert.Equal("true", n["t"].Value);

		Assert.Equal(0, n["none"].AsInt);
		Assert.Equal(string.Empty, n["none"].Value);
		Assert.Equal(0, n["a"][9].AsInt);
		Assert.Throws<FormatException>(() => JSON.Parse("{\"a\": }"));
		Assert.Throws<FormatException>(() => JSON.Parse("[\"open"));
	}

	[Fact]
	public void Data_EveryOrganizationHasItsTeams_EveryTeamItsPlayersAndSquad()
	{
		foreach (DataOrg org in DataManager.CreateOrgs(TeamType.all))
		{
			int teams = (org.takim_tur == TeamType.club ? DataManager.CreateTeams(org.id) : DataManager.CreateTeams(org.id).FindAll(t => t.bolge == org.bolge)).Count;
			Assert.True(teams == org.takim_say, org.kod + " has " + teams + " teams");
		}
		foreach (TeamType type in new[] { TeamType.club, TeamType.national })
		{
			foreach (DataTeam team in DataManager.CreateTeams(type))
			{
				User.SetupTeam(team);
				Assert.True(User.players.Count >= 6, team.ad);
				Assert.Equal(MainPos.G, User.GetPlayer(User.squad.gk).data.mevki);
				Assert.All(User.squad.shooters, id => Assert.NotNull(User.GetPlayer(id)));
			}
		}
	}
}
