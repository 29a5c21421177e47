/*
 * Reads game records from JSON resources under "datas/" into typed objects, builds round-robin
 * league fixtures, and saves and restores game state. DataManager loads the whole resource array
 * on each call and scans it. Each data class builds itself from one JSON node, and DataBase loads
 * flag and logo textures on first use from paths its subclasses set. CreateFixture gives teams
 * random slot numbers, pairs the slots week by week, then maps slots back to team ids. GameData,
 * FMGameData and HSGameData go through DataFile under fixed names; GameData copies League and User
 * state out on save and feeds it back in a set order on load.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Each query loads the full JSON resource through DataFile.LoadResJson and scans it in file order,
/// so single lookups return the first matching row and lists keep file order.
/// </summary>
public static class DataManager
{
    static private DataOrg _org;
    // Methods
    static public DataOrg CreateOrg(int org_id)
    {
        // Returns null when no row's "id" equals org_id, so callers must check the result.
        JSONNode orgs = DataFile.LoadResJson("datas/organizations");
        for (int i = 0; i < orgs.Count; i++) {            
            if (orgs[i]["id"].AsInt == org_id) {
                return new DataOrg(orgs[i]);
            }
        }
        return null;
    }
    static public DataOrg CreateOrg(string code)
    {
        // Compares the "kod" text exactly, case included, and returns null when nothing matches.
        JSONNode orgs = DataFile.LoadResJson("datas/organizations");
        for (int i = 0; i < orgs.Count; i++) {            
            if (orgs[i]["kod"].Value == code) {
                return new DataOrg(orgs[i]);
            }
        }
        return null;
    }
    static public List<DataOrg> CreateOrgs(TeamType team_type)
    {
        List<DataOrg> orgs = new List<DataOrg>();
        JSONNode jsonOrgs = DataFile.LoadResJson("datas/organizations");
        for (int i = 0; i < jsonOrgs.Count; i++) {
            // TeamType.all skips the "takim_tur" test, so every org row is returned.
            if (jsonOrgs[i]["takim_tur"].AsInt == (int)team_type || team_type == TeamType.all) {
                orgs.Add(new DataOrg(jsonOrgs[i]));
            }
        }
        return orgs;
    }
    static public DataTeam CreateTeam(int team_id)
    {
        JSONNode teams = DataFile.LoadResJson("datas/teams");
        for (int i = 0; i < teams.Count; i++) {            
            if (teams[i]["id"].AsInt == team_id) {
                return new DataTeam(teams[i]);
            }
        }
        return null;
    }
    static public List<DataTeam> CreateTeams(int org_id)
    {
        List<DataTeam> teams = new List<DataTeam>();
        JSONNode jsonTeams = DataFile.LoadResJson("datas/teams");
        for (int i = 0; i < jsonTeams.Count; i++) {
            // A team row can list two orgs, so it is taken when either "org1_id" or "org2_id"
            // equals org_id; the DataTeam built still reports org1_id as its org_id, because its
            // constructor calls DefineOrg(1).
            if (jsonTeams[i]["org1_id"].AsInt == org_id || jsonTeams[i]["org2_id"].AsInt == org_id) {
                teams.Add(new DataTeam(jsonTeams[i]));
            }
        }
        return teams;
    }
    static public List<DataTeam> CreateTeams(TeamType team_type)
    {
        List<DataTeam> teams = new List<DataTeam>();
        JSONNode jsonTeams = DataFile.LoadResJson("datas/teams");
        for (int i = 0; i < jsonTeams.Count; i++) {
            // Keeps rows whose "tur" equals team_type exactly.
            if (jsonTeams[i]["tur"].AsInt == (int)team_type) {
                teams.Add(new DataTeam(jsonTeams[i]));
            }
        }
        return teams;
    }
    static public List<DataTeam> CreateTeams(TeamType team_type, Zone zone)
    {
        List<DataTeam> teams = new List<DataTeam>();
        JSONNode jsonTeams = DataFile.LoadResJson("datas/teams");
        for (int i = 0; i < jsonTeams.Count; i++) {
            if (jsonTeams[i]["tur"].AsInt == (int)team_type) {
                // Zone.all accepts any "bolge"; the "tur" test above still applies.
                if (jsonTeams[i]["bolge"].AsInt == (int)zone || zone == Zone.all) {
                    teams.Add(new DataTeam(jsonTeams[i]));
                }
            }
        }
        return teams;
    }
    static public DataSquad CreateSquad(int team_id)
    {
        JSONNode tactics = DataFile.LoadResJson("datas/tactics");
        // The squad is created before the search, so when no tactics row has team_id the result is
        // not null but has gk 0 and shooters null.
        DataSquad squad = new DataSquad();

        for (int i = 0; i < tactics.Count; i++) {
            if (tactics[i]["team_id"].AsInt == team_id) {
                // Only the first matching row is read, because of the break below; the goalkeeper
                // comes from "player0" and the five shooters from "player6" to "player10".
                squad.shooters = new int[5];
                squad.gk = tactics[i]["player0"].AsInt;
                squad.shooters[0] = tactics[i]["player6"].AsInt;
                squad.shooters[1] = tactics[i]["player7"].AsInt;
                squad.shooters[2] = tactics[i]["player8"].AsInt;
                squad.shooters[3] = tactics[i]["player9"].AsInt;
                squad.shooters[4] = tactics[i]["player10"].AsInt;
                break;
            }
        }
        return squad;
    }
    static public List<Player> CreatePlayers(int team_id)
    {
        List<Player> players = new List<Player>();
        JSONNode jsonPlayers = DataFile.LoadResJson("datas/players");

        for (int i = 0; i < jsonPlayers.Count; i++) {
            // A player listed under either "takim1_id" or "takim2_id" is taken, and takim_id is
            // then set to team_id, replacing the constructor's default of takim1_id.
            if (jsonPlayers[i]["takim1_id"].AsInt == team_id || jsonPlayers[i]["takim2_id"].AsInt == team_id) {
                Player p = new Player();
                p.data = new DataPlayer(jsonPlayers[i]);
                p.stats = new DataPlayerStats();
                p.data.takim_id = team_id;
                // Stats start at zero and carry the player's id, so they can be paired with the
                // player later.
                p.stats.id = p.data.id;
                // A num below 1 is replaced by the player's 1-based place in this list; for
                // example, the third matching player with num 0 gets 3.
                if (p.data.num < 1) {
                    p.data.num = players.Count + 1;
                }
                players.Add(p);
            }
        }
        return players;
    }
    static public List<DataMatch> CreateFixture(List<DataTeam> teams, int periodCount)
    {
        // GenerateFixture numbers slots from 0 to teams.Count - 1; each team draws a distinct
        // random slot, so the same teams get a different schedule on each call.
        List<DataMatch> matches = new List<DataMatch>();
        List<int> restricteds = new List<int>();
        List<Team> random_teams = new List<Team>();

        // Setup random teams
        foreach (DataTeam team in teams) {
            Team clone = new Team();
            clone.id = team.id;
            // restricteds holds the slots already taken, and SelectRandomNum keeps drawing until
            // it finds one not in it.
            clone.num = SelectRandomNum(teams.Count, restricteds);
            random_teams.Add(clone);
            restricteds.Add(clone.num);
        }

        // Generate the fixture
        int count = 1;
        List<Match> fixture = GenerateFixture(teams.Count, periodCount);

        // Create data matches
        foreach (Match m in fixture) {
            // Slot numbers are turned back into team ids by scanning the shuffled teams; each team
            // holds one slot, so it can fill at most one side of a match.
            foreach (Team team in random_teams) {
                if (m.homeNum == team.num) {
                    m.homeTeamId = team.id;
                }
                else if (m.awayNum == team.num) {
                    m.awayTeamId = team.id;
                }
            }
            // Create the data match
            var data = new DataMatch();
            // Match ids run from 1 in fixture order; every match starts unplayed (durum 0) at 0-0,
            // with group 0, Phase.none and the fixture's week.
            data.id = count;
            data.grp_id = 0;
            data.phase = Phase.none;
            data.durum = 0;
            data.skor1 = 0;
            data.skor2 = 0;
            data.hafta = m.week;
            data.t1_id = m.homeTeamId;
            data.t2_id = m.awayTeamId;
            matches.Add(data);
            count++;
        }
        return matches;
    }

    static private int SelectRandomNum(int limit, List<int> list)
    {
        // Draws from Geom.Randomize(0, limit) and returns the first value that is not already in
        // list.
        while (true) {
            int rnd = Geom.Randomize(0, limit);
            if (!list.Contains(rnd)) {
                return rnd;
            }
        }
    }

    /// <summary>
    /// Uses the circle method: slot 0 stays fixed while the other slots rotate one place each week,
    /// and position i plays position teamCount - 1 - i. For 4 teams, week 1 is 0-3 and 1-2; ls
    /// becomes [0,3,1,2] and week 2 is 2-0 and 1-3; ls becomes [0,2,3,1] and week 3 is 0-1 and 2-3.
    /// </summary>
    static private List<Match> GenerateFixture(int teamCount, int periodCount)
    {
        List<Match> list = new List<Match>();
        List<int> ls = new List<int>();

        // Team numbers are generated
        // An odd count gets one number more, and whoever meets it rests that week
        int restNum = teamCount;
        // restNum keeps the original count. An odd count such as 5 becomes 6 slots, and slot 5 is
        // a bye, so whoever meets it rests that week. For an even count, restNum matches no slot.
        teamCount += teamCount % 2;
        // With n slots, n - 1 weeks of n / 2 pairings let every pair meet once.
        int weekCount = teamCount - 1;
        int matchesPerWeek = teamCount / 2;

        for (int i = 0; i < teamCount; i++) {
            ls.Add(i);
        }

        // Try combinations
        for (int week = 0; week < weekCount; week++) {
            for (int i = 0; i < matchesPerWeek; i++) {
                int homeIndex = i;
                int awayIndex = teamCount - 1 - i;
                // Bye pairings are skipped, so with 5 teams each week has 3 pairings but only 2
                // matches.
                if (ls[homeIndex] == restNum || ls[awayIndex] == restNum) continue;

                Match match = new Match();
                list.Add(match);

                match.week = week + 1;
                // Swapping sides on odd weeks makes home and away alternate; slot 0, which never
                // moves, plays at home and away in turn.
                if (week % 2 == 0) {
                    match.homeNum = ls[homeIndex];
                    match.awayNum = ls[awayIndex];
                }
                else {
                    match.homeNum = ls[awayIndex];
                    match.awayNum = ls[homeIndex];
                }
            }
            // Builds the next week's order: the first element stays, the last moves to second
            // place, and the rest shift one place right.
            List<int> ln = new List<int>();
            ln.Add(ls[0]);
            ln.Add(ls[ls.Count - 1]);
            for (int i = 1; i < ls.Count - 1; i++) {
                ln.Add(ls[i]);
            }
            ls = ln;
        }

        // Double games (home to away and away to home)
        if (periodCount == 2) {
            // count is read before the loop, so the appended clones are not cloned again. Each
            // clone goes to week weekCount + week with sides swapped; with 3 weeks, a week-1 match
            // 0-3 returns as 3-0 in week 4.
            int count = list.Count;
            for (int i = 0; i < count; i++) {
                Match match = list[i];
                Match clone = new Match();
                clone.week = weekCount + match.week;
                clone.homeNum = match.awayNum;
                clone.awayNum = match.homeNum;
                list.Add(clone);
            } // for i
        } // if
        return list;
    }

    // Classes
    private class Match
    {
        /// <summary>
        /// week starts at 1; homeNum and awayNum are slots, and the team ids are filled in later by
        /// CreateFixture.
        /// </summary>
        public int week;
        public int homeNum;
        public int awayNum;
        public int homeTeamId;
        public int awayTeamId;
    }

    private class Team
    {
        public int id; // Data team id
        public int num; // Assigned number
    }
}
/// <summary>
/// Holds rows as string-keyed dictionaries, filled from a JSON array or built by hand.
/// </summary>
public class DataTable
{
    private List<Dictionary<string, object>> _rows;
    
    public DataTable()
    {
        _rows = new List<Dictionary<string, object>>();
    }
    public DataTable(string content)
    {
        _rows = new List<Dictionary<string, object>>();
        // An empty string leaves the table empty instead of being parsed.
        if (content != string.Empty) {
            Load(content);
        }
    }
    public List<Dictionary<string,object>> rows
    {
        get { return _rows; }
    }
    public void Load(string content)
    {
        // Loading replaces all rows; each child of the parsed root becomes one dictionary through
        // GetData.
        _rows.Clear();
        JSONNode node = JSON.Parse(content);

        // Fill rows
        foreach (JSONNode child in node.Childs) {
            _rows.Add(child.AsObject.GetData());
        }
    }
    public void Load(List<Dictionary<string, object>> Rows)
    {
        _rows.Clear();
        // The rows are added by reference, so the table and the caller's list share the same
        // dictionaries.
        _rows.AddRange(Rows);
    }
    public Dictionary<string,object> NewRow()
    {
        // The row is already in the table when it is returned, so the caller fills it in place.
        var row = new Dictionary<string, object>();
        _rows.Add(row);
        return row;
    }
    public void AddRow(Dictionary<string, object> row)
    {
        _rows.Add(row);
    }
    /// <summary>
    /// Key rows hold "key" plus "value"; the three-argument form stores "value1" and "value2"
    /// instead.
    /// </summary>
    public void AddKeyRow(string key, object value)
    {
        var row = new Dictionary<string, object>();
        row["key"] = key;
        row["value"] = value;
        _rows.Add(row);
    }
    public void AddKeyRow(string key, object value1, object value2)
    {
        var row = new Dictionary<string, object>();
        row["key"] = key;
        row["value1"] = value1;
        row["value2"] = value2;
        _rows.Add(row);
    }
    public Dictionary<string, object> FindRecord(string key, object value)
    {
        foreach (Dictionary<string, object> rec in _rows) {
            // Values are compared through ToString, so the int 5 matches the string "5". The first
            // matching row is returned, or null if none matches; a row that lacks key makes the
            // dictionary indexer throw KeyNotFoundException.
            if (rec[key].ToString() == value.ToString()) {
                return rec;
            }
        }
        return null;
    }
    /// <summary>
    /// Parses one JSON object into a standalone dictionary that is not added to any table.
    /// </summary>
    static public Dictionary<string, object> MakeRow(string content)
    {
        JSONNode node = JSON.Parse(content);
        return node.AsObject.GetData();
    }
    static public JSONNode MakeRowAsNode(string content)
    {
        return JSON.Parse(content);
    }
}

[System.Serializable]
public class DataBase
{
    /// <summary>
    /// The resource paths and cached textures are not serialized; subclass constructors set
    /// flagFile and logoFile.
    /// </summary>
    [NonSerialized]
    protected string flagFile;
    [NonSerialized]
    protected string logoFile;
    [NonSerialized]
    private Texture _flag;
    [NonSerialized]
    private Texture _logo;
    
    public DataBase() { }

    public Texture flag
    {
        get {
            // The texture is loaded on first access and then cached; a null load is not cached, so
            // the next access tries again.
            if (_flag != null) {
                return _flag;
            }
            _flag = DataFile.LoadResTexture(flagFile);
            return _flag;
        }
    }
    public Texture logo
    {
        get {
            if (_logo != null) {
                return _logo;
            }
            _logo = DataFile.LoadResTexture(logoFile);
            return _logo;
        }
    }
}
[System.Serializable]
public class DataOrg : DataBase
{
    public int id;
    public TeamType takim_tur;
    public Zone bolge;
    public int num;
    public int takim_say;
    public string ulke;
    public string kod;
    public string ad;

    private Texture _icon;

    public DataOrg(JSONNode node)
    {
        id = node["id"].AsInt;
        takim_tur = (TeamType)node["takim_tur"].AsInt;
        bolge = (Zone)node["bolge"].AsInt;
        num = node["num"].AsInt;
        takim_say = node["takim_say"].AsInt;
        ulke = node["ulke"];
        kod = node["kod"];
        ad = node["ad"];
        // The flag path comes from ulke and the logo path from id; for example, org 12 gets
        // "logos/org_12".
        flagFile = "flags/" + ulke;
        logoFile = "logos/org_" + id;
    }

    public Texture icon
    {
        get {
            if (_icon != null) {
                return _icon;
            }
            // The icon path uses kod in lower case, so kod "ABC" loads "icons/abc".
            _icon = DataFile.LoadResTexture("icons/" + kod.ToLower());
            return _icon;
        }
    }
}
[System.Serializable]
public class DataTeam : DataBase
{
    public int id;
    public int org_id;
    public TeamType tur;
    public Zone bolge;
    public string ulke;
    public string kisa_ad;
    public string ad;
    public UniformColor forma1_renk;
    public UniformColor forma2_renk;
    public int guc;
    public int torba;

    /// <summary>
    /// Each team holds two org memberships, each with its own guc and tor value; DefineOrg copies
    /// one set into the public org_id, guc and torba.
    /// </summary>
    private int org1_id;
    private int org2_id;
    private int guc1;
    private int guc2;
    private int tor1;
    private int tor2;
    private string forma1;
    private string forma2;
    [NonSerialized]
    public int activeUniform;
    private Texture _uniform1Texture;
    private Texture _uniform2Texture;
    
    public DataTeam(JSONNode node) : base()
    {
        id = node["id"].AsInt;
        org1_id = node["org1_id"].AsInt;
        org2_id = node["org2_id"].AsInt;
        tur = (TeamType)node["tur"].AsInt;
        bolge = (Zone)node["bolge"].AsInt;
        ulke = node["ulke"];
        kisa_ad = node["kisa_ad"];
        ad = node["ad"];
        forma1_renk = (UniformColor)node["forma1_renk"].AsInt;
        forma2_renk = (UniformColor)node["forma2_renk"].AsInt;
        forma1 = node["forma1"];
        forma2 = node["forma2"];
        guc1 = node["guc1"].AsInt;
        guc2 = node["guc2"].AsInt;
        tor1 = node["tor1"].AsInt;
        tor2 = node["tor2"].AsInt;
        flagFile = "flags/" + ulke;
        // Club teams use "logos/club_<id>" and all other types use "logos/nat_<id>".
        logoFile = tur == TeamType.club ? "logos/club_" + id : "logos/nat_" + id;
        activeUniform = 1;
        // The team starts as a member of its first org; call DefineOrg(2) to switch to the second.
        DefineOrg(1);
    }

    public void DefineOrg(int num)
    {
        // Any num other than 1 or 2 leaves the public values unchanged.
        if (num == 1) {
            org_id = org1_id;
            guc = guc1;
            torba = tor1;
        }
        else if (num == 2) {
            org_id = org2_id;
            guc = guc2;
            torba = tor2;
        }
    }
    private Color HexToColor(string value)
    {
        // Leading and trailing '#' are trimmed before the hex parse. "#FF8000" parses to 0xFF8000,
        // giving r 255, g 128, b 0 and alpha 255; text that is not valid hex makes int.Parse throw
        // FormatException.
        int color = int.Parse(value.Trim(new char[] { '#' }), System.Globalization.NumberStyles.HexNumber);
        int r = (color >> 16) & 0xFF;
        int g = (color >> 8) & 0xFF;
        int b = (color >> 0) & 0xFF;
        return Trans.MakeColor(r, g, b, 255);
    }

    public Color uniform1Color
    {
        get {
            // A forma value without '#' is a texture name, not a colour, so Color.clear is
            // returned.
            if (forma1.IndexOf('#') < 0) {
                return Color.clear;
            }
            return HexToColor(forma1);
        }
    }
    public Color uniform2Color
    {
        get {
            if (forma2.IndexOf('#') < 0) {
                return Color.clear;
            }
            return HexToColor(forma2);
        }
    }
    public Texture uniform1Texture
    {
        get {
            if (_uniform1Texture != null) {
                return _uniform1Texture;
            }
            // Colour-coded uniforms all use the "uniforms/duz_1" texture, and any other value
            // names a texture under "uniforms/"; a non-null result is cached.
            if (forma1.IndexOf('#') > -1) {
                _uniform1Texture = DataFile.LoadResTexture("uniforms/duz_1");
            }
            else {
                _uniform1Texture = DataFile.LoadResTexture("uniforms/" + forma1);
            }
            return _uniform1Texture;
        }
    }
    public Texture uniform2Texture
    {
        get {
            if (_uniform2Texture != null) {
                return _uniform2Texture;
            }
            if (forma2.IndexOf('#') > -1) {
                _uniform2Texture = DataFile.LoadResTexture("uniforms/duz_1");
            }
            else {
                _uniform2Texture = DataFile.LoadResTexture("uniforms/" + forma2);
            }
            return _uniform2Texture;
        }
    }
}
[System.Serializable]
public class DataPlayer : DataBase
{
    public int id;
    public int takim_id;
    public string ulke;

    public int kafa;
    public SkinColor ten;
    public HairColor sac;
    public string ad;
    public int num;
    public MainPos mevki; // gk, d, m, f
    public TacticPos pozisyon;
    public int teknik;
    public int hiz;
    public int guc;

    private int takim1_id;
    private int takim2_id;

    private static Dictionary<string, int> rs;
    private static Dictionary<string, int> rt;

    public DataPlayer(JSONNode node) : base()
    {
        id = node["id"].AsInt;
        takim1_id = node["takim1_id"].AsInt;
        takim2_id = node["takim2_id"].AsInt;
        // takim_id defaults to the first team; CreatePlayers overwrites it with the team being
        // loaded.
        takim_id = takim1_id;
        ulke = node["ulke"];
        kafa = node["kafa"].AsInt;
        ten = (SkinColor)node["ten"].AsInt;
        sac = (HairColor)node["sac"].AsInt;
        ad = node["ad"];
        num = node["num"].AsInt;
        teknik = node["teknik"].AsInt;
        hiz = node["hiz"].AsInt;
        // guc is the mean of teknik and hiz in integer division, so teknik 7 and hiz 8 give 7.
        guc = (teknik + hiz)/2;
        flagFile = "flags/" + ulke;
        logoFile = string.Empty;
        // mevki: gk, dc1, dc2, dc3, dl, dr, mc1, mc2, mc3, ml, mr, dmc, amc, fc1, fc2, fc3, fl, fr
        switch ((string)node["mevki"])
        {
            // Maps the detailed position code to one of four broad lines; a code not listed leaves
            // mevki at its enum default.
            case "gk": mevki = MainPos.G; break;
            case "dl": case "dc1": case "dc2": case "dc3": case "dr": mevki = MainPos.D; break;
            case "dmc": case "ml": case "mc1": case "mc2": case "mc3": case "mr": case "amc": mevki = MainPos.M; break;
            case "fl": case "fc1": case "fc2": case "fc3": case "fr": mevki = MainPos.F; break;
        }
        
        switch ((string)node["mevki"])
        {
            // Maps the same code to a tactical slot; numbered centre variants such as "dc1" and
            // "dc2" both map to one slot.
            case "gk": pozisyon = TacticPos.GK; break;
            case "dc1": case "dc2": case "dc3": pozisyon = TacticPos.DC; break;
            case "dl": pozisyon = TacticPos.DL; break;
            case "dr": pozisyon = TacticPos.DR; break;
            case "mc1": case "mc2": case "mc3": pozisyon = TacticPos.MC; break;
            case "ml": pozisyon = TacticPos.ML; break;
            case "mr": pozisyon = TacticPos.MR; break;
            case "dmc": pozisyon = TacticPos.DMC; break;
            case "amc": pozisyon = TacticPos.AMC; break;
            case "fc1": case "fc2": case "fc3": pozisyon = TacticPos.FC; break;
            case "fl": pozisyon = TacticPos.FL; break;
            case "fr": pozisyon = TacticPos.FR; break;
        }
    }
}
[System.Serializable]
public class DataPlayerStats
{
    /// <summary>
    /// id matches the DataPlayer.id of the player these counts belong to.
    /// </summary>
    public int id;
    public int mac;
    public int sut;
    public int gol;
    public int kurtaris;
}
[System.Serializable]
public class DataMatch
{
    public int id;
    public int grp_id;
    public Phase phase;
    public int durum;   // 0: Maç henüz oynanmadı, 1: Maç oynanmış
    public int hafta;
    public int t1_id;
    public int t2_id;
    public int skor1;
    public int skor2;

    // Addition for simulation
    [NonSerialized]
    public DataTeam team1;
    [NonSerialized]
    public DataTeam team2;

    public string Score(string s = "-")
    {
        // Returns s ("-" by default) while durum is 0, and otherwise the score as "skor1 - skor2",
        // for example "2 - 1".
        return (durum == 0) ? s : skor1 + " - " + skor2;
    }

    public string Name()
    {
        // Under Phase.none, a week below 1 means a friendly and any other week gives "Week n";
        // phases not listed here return an empty string.
        if (phase == Phase.none && hafta < 1) {
            return "Friendly Match";
        }
        else if (phase == Phase.none && hafta > 0) {
            return "Week " + hafta;
        }
        else if (phase == Phase.playoff1 || phase == Phase.playoff2) {
            return "Play-off";
        }
        else if (phase == Phase.groups) {
            return "Group Match";
        }
        else if (phase == Phase.roundOf16) {
            return "Round of 16";
        }
        else if (phase == Phase.quarterFinals) {
            return "Quarter Final";
        }
        else if (phase == Phase.semiFinals) {
            return "Semi Final";
        }
        else if (phase == Phase.final) {
            return "Final";
        }
        return string.Empty;
    }
}
[System.Serializable]
public class DataMatchStats
{
    public int takim_id;
    public int num;
    public int o;
    public int g;
    public int b;
    public int m;
    public int a;
    public int y;
    public int av;
    public int p;

    [NonSerialized]
    public PtsUp up;
    [NonSerialized]
    public DataTeam team;

    public void Load(List<DataMatch> matches)
    {
        // Pass only matches this team played: any match where takim_id is not t1_id is read as if
        // the team were t2. o counts every match passed.
        o = matches.Count;
        g = 0;
        b = 0;
        m = 0;
        a = 0;
        y = 0;
        foreach (DataMatch match in matches) {
            int score1 = 0;
            int score2 = 0;
            if (takim_id == match.t1_id) {
                score1 = match.skor1;
                score2 = match.skor2;
            } else {
                score1 = match.skor2;
                score2 = match.skor1;
            }
            if (score1 > score2)
            { g++; }
            else if (score1 == score2)
            { b++; }
            else
            { m++; }
            a += score1;
            y += score2;
        }
        // Goal difference, then points at 3 per win and 1 per draw: 4 wins, 2 draws and 1 loss
        // give p 14.
        av = a - y;
        p = g * 3 + b;
    }

    public int CompareTo(DataMatchStats x)
    {
        // Orders teams best first by points, then goal difference, then goals scored; -1 means
        // this ranks above x and 0 means a full tie. With p 10 each and av 3 against 1, the result
        // is -1.
        if (this.p > x.p) {
            return -1;
        }
        if ((this.p == x.p) && (this.av > x.av)) {
            return -1;
        }
        if ((this.p == x.p) && (this.av == x.av) && (this.a > x.a)) {
            return -1;
        }
        if ((this.p == x.p) && (this.av == x.av) && (this.a == x.a)) {
            return 0;
        }
        return 1;
    }
}
[System.Serializable]
public class DataSquad
{
    /// <summary>
    /// gk and the five shooters are player ids taken from the tactics data.
    /// </summary>
    public int gk;
    public int[] shooters;
}

[Serializable]
public class GameData
{
    [NonSerialized]
    public const int version = 1; // file version
    [NonSerialized]
    public DataOrg org;
    [NonSerialized]
    public DataTeam team;

    /// <summary>
    /// Holds the value of version at the time of saving.
    /// </summary>
    public int fileVersion;

    // League data
    public Phase phase; // current phase of the league
    public int score; // league score
    public bool eliminated;
    public bool achievementOk;
    public int parentOrg_id;
    public int org_id; // League id
    public int week;
    public int weekCount;
    public DataMatch[] matches;

    // User data
    public int team_id;
    public DataSquad squad;
    public DataPlayerStats[] playerStats;

    static public void Save()
    {
        // Save builds a new instance from the current static League and User state, not from an
        // existing GameData.
        GameData data = new GameData();
        data.fileVersion = version;
        data.phase = League.phase;
        data.score = League.score;
        data.eliminated = League.eliminated;
        data.achievementOk = League.achievementOk;
        data.parentOrg_id = League.parentOrgId;
        data.org_id = League.orgId;
        data.week = League.group.week;
        data.weekCount = League.group.weekCount;
        data.matches = League.GetAllGroupMatches().ToArray();
        data.team_id = User.team.id;
        data.squad = User.squad;
        data.playerStats = User.GetPlayerStats().ToArray();

        string gameCode = string.Empty;
        // A league with a parent org is saved as "game_<parent>_2" and any other as "game_<org>";
        // org 7 with no parent saves as "game_7".
        if (data.parentOrg_id > 0) {
            gameCode = "game_" + data.parentOrg_id + "_2";
        }
        else {
            gameCode = "game_" + data.org_id;
        }
        DataFile.SaveClass<GameData>(gameCode, data);
    }
    static public void Load(GameData data)
    {
        // A parentOrg_id of 0 gives a null parent unless some org has id 0.
        DataOrg parentOrg = DataManager.CreateOrg(data.parentOrg_id);
        DataOrg org = DataManager.CreateOrg(data.org_id);
        List<DataMatch> matches = new List<DataMatch>(data.matches);
        // Restores in this order: league values, the parent and current orgs, the group matches,
        // then the user's team (looked up through League) and the player stats.
        League.SetValues(data);
        League.Initialize(parentOrg, org);
        League.LoadGroups(matches);
        List<DataPlayerStats> playerStats = new List<DataPlayerStats>(data.playerStats);
        User.SetupTeam(League.FindTeam(data.team_id), data.squad);
        User.LoadPlayerStats(playerStats);
    }
}
[System.Serializable]
public class FMGameData
{
    /// <summary>
    /// current holds the one loaded instance that callers share; Save does nothing when current is
    /// null.
    /// </summary>
    [NonSerialized]
    static public FMGameData current;

    // File settings
    [NonSerialized]
    public const int version = 1; // file version

    // Instance settings
    public int fileVersion;

    // Club
    public int club_score;
    public int club_team_id;
    public DataMatch club_match;

    // Federation & National Team
    public int nat_score;
    public int nat_team_id;
    public DataMatch nat_match;

    public static void Save()
    {
        if (current == null) {
            return;
        }
        current.fileVersion = FMGameData.version;
        DataFile.SaveClass<FMGameData>("game_fm", current);
    }

    public static void Load()
    {
        // When LoadClass returns null, a fresh instance is created with empty DataMatch objects,
        // so a new game starts with both matches set.
        current = DataFile.LoadClass<FMGameData>("game_fm");
        if (current == null) {
            current = new FMGameData();
            current.club_match = new DataMatch();
            current.nat_match = new DataMatch();
        }
    }
}
[System.Serializable]
public class HSGameData
{
    /// <summary>
    /// current is the shared instance; Load fills it and Save writes it as "game_hs".
    /// </summary>
    [NonSerialized]
    static public HSGameData current;

    // File settings
    [NonSerialized]
    public const int version = 1; // file version

    // Instance settings
    public int fileVersion;

    // Data
    public int score;
    public int level;

    public static void Save()
    {
        if (current == null) {
            return;
        }
        current.fileVersion = HSGameData.version;
        DataFile.SaveClass<HSGameData>("game_hs", current);
    }

    public static void Load()
    {
        // When no saved file loads, a fresh instance starts with score and level at 0.
        current = DataFile.LoadClass<HSGameData>("game_hs");
        if (current == null) {
            current = new HSGameData();
        }
    }
}
