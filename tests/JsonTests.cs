/*
 * Checks that SimpleJSON reads row arrays the way DataManager reads them. It then walks every
 * organization and team that DataManager builds, checking team counts, squad size, the keeper's
 * position and the shooters.
 */
using SimpleJSON;
using Xunit;

/// <summary>SimpleJSON as the data files and DataManager use it, and the data it reads.</summary>
public class JsonTests
{
	[Fact]
	public void Parse_ArrayOfRows_IntsAndStringsAsDataManagerReadsThem()
	{
		// The second row has spaces around its colons and commas, so the parser has to skip
		// whitespace. The first row's empty "ulke" has to come back as an empty string.
		JSONNode rows = JSON.Parse("[\n{\"id\":1,\"kod\":\"SL\",\"ulke\":\"\"},\n{ \"id\" : 12 , \"kod\" : \"CA16\", \"ulke\" : \"tr\" }\n]");
		Assert.Equal(2, rows.Count);
		Assert.Equal(12, rows[1]["id"].AsInt);
		Assert.Equal("CA16", rows[1]["kod"].Value);
		Assert.Equal("tr", (string)rows[1]["ulke"]);
		Assert.Equal(string.Empty, (string)rows[0]["ulke"]);
	}

	[Fact]
	public void Data_EveryOrganizationHasItsTeams_EveryTeamItsPlayersAndSquad()
	{
		foreach (DataOrg org in DataManager.CreateOrgs(TeamType.all))
		{
			// For an organization that is not a club league, only the teams in its zone (bolge)
			// are counted against takim_say.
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
