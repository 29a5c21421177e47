/*
 * The engine's part for the game's scripts, and no more: it builds the scenes the way a scene load
 * does, steps frames at a fixed rate, takes clicks by a control's path and shows the visible
 * screen as text. The scenes "init" and "menu" are built here, each screen a BitWindow on its own
 * object with its serialized fields filled as the scene holds them; the layout that the scene
 * holds beyond those fields is made on the spot, when the scripts look a control up by name. The
 * 3D scenes (the stadium and its games) are not built: a request for one is printed after the
 * screen that asked for it, and the run goes on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Bitverse.Unity.Gui;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Host
{
	public const float FrameTime = 1f / 30f;

	/// <summary>Row fields that grids keep as data: a lookup for these finds no control.</summary>
	static readonly string[] _rowData = { "id", "t_id", "t1_id", "t2_id", "team", "player", "game1", "game2" };

	/// <summary>The screens of each scene, in the order they start: loading and dialog first, as the other screens use them from their Start.</summary>
	static readonly Type[] _initScene = { typeof(Loading), typeof(Dialog), typeof(Menu_Login) };

	static readonly Type[] _menuScene =
	{
		typeof(Loading), typeof(Dialog), typeof(ScenePass), typeof(Menu), typeof(Menu_Ana), typeof(NavBar), typeof(Board),
		typeof(Menu_Shop), typeof(Menu_Ayarlar), typeof(Menu_YeniOrg), typeof(Menu_TakimSec), typeof(Menu_LigBaslat),
		typeof(Menu_Lig), typeof(Menu_PuanDurumu), typeof(Menu_Oyuncular), typeof(Menu_HaftaMaclar), typeof(Menu_HaftaSonuc),
		typeof(Menu_SezonSonu), typeof(Menu_KupaBaslat), typeof(Menu_TurnuvaBaslat), typeof(Menu_Turnuva), typeof(Menu_Gruplar),
		typeof(Menu_Raundlar), typeof(Menu_HizliMac), typeof(Menu_MacBaslat),
	};

	/// <summary>The tab labels of the screens that carry a MenuItem.</summary>
	static readonly Dictionary<Type, string[]> _tabs = new Dictionary<Type, string[]>
	{
		{ typeof(Menu_Ana), new[] { "leagues", "cups", "matches", "scores", "shop" } },
		{ typeof(Menu_YeniOrg), new[] { "leagues", "cups" } },
		{ typeof(Menu_Lig), new[] { "standings", "players" } },
		{ typeof(Menu_Turnuva), new[] { "players", "play-offs", "groups", "rounds" } },
		{ typeof(Menu_HizliMac), new[] { "clubs", "nations" } },
	};

	/// <summary>Labels that the scene itself gives controls which the scripts never set.</summary>
	static readonly Dictionary<string, string> _labels = new Dictionary<string, string>
	{
		{ "Menu_Login/btn_1", "SIGN IN" },
		{ "Menu_Login/btn_2", "PLAY OFFLINE" },
	};

	/// <summary>Fields and controls that the scene holds inside a panel of the screen (a panel the scripts show and hide).</summary>
	static readonly Dictionary<string, string> _panels = new Dictionary<string, string>
	{
		{ "Menu_Login/btn_1", "panel" },
		{ "Menu_Login/btn_2", "panel" },
		{ "NavBar/title_icon", "title" },
		{ "NavBar/title_text", "title" },
		{ "Menu_TurnuvaBaslat/gridTeams", "pnlTeams" },
		{ "Menu_TurnuvaBaslat/gridGroups", "pnlGroups" },
		{ "Menu/btn_sound", "pnl_settings" },
		{ "Menu/btn_settings", "pnl_settings" },
		{ "Menu_YeniOrg/SL", "orgs 1" },
		{ "Menu_YeniOrg/CA16", "orgs 2" },
		{ "Menu_Gruplar/grid_standing", "panels0" },
		{ "Menu_Gruplar/grid_weeks", "panels0" },
		{ "Menu_Gruplar/grid_groups", "panels1" },
		{ "Menu_Gruplar/grid_matches", "panels2" },
	};

	/// <summary>Controls that a screen's script looks up and its scene doesn't hold (CL and EL are entered from a season's end).</summary>
	static readonly string[] _absent = { "Menu_YeniOrg/CL", "Menu_YeniOrg/EL" };

	/// <summary>The screens whose scene sets showSettings, with which Menu shows its settings panel.</summary>
	static readonly Type[] _settingsScreens = { typeof(Menu_Ana) };

	/// <summary>Each 3D scene asked for, as printed.</summary>
	public readonly List<string> stadiumRequests = new List<string>();

	/// <summary>Receives each line the host prints of its own (scene requests, each after the screen that asked).</summary>
	public Action<string> output = Console.WriteLine;

	/// <summary>The visible screen as it was when a scene load was asked for.</summary>
	string _lastScreen = string.Empty;

	public Host(string saveFolder)
	{
		Application.persistentDataPath = saveFolder;
		System.IO.Directory.CreateDirectory(saveFolder);
		SceneManager.builder = Build;
		BitControl.lookupHook = Layout;
	}

	/// <summary>Starts the game as the engine does, with the first scene, and runs the given time.</summary>
	public void Start(float seconds)
	{
		SceneManager.LoadScene("init");
		Run(seconds);
	}

	public void Run(float seconds)
	{
		for (float t = 0f; t < seconds; t += FrameTime)
		{
			// A scene load waits for the next frame, which clears the screen before the builder sees it.
			if (SceneManager.pending.Count > 0) _lastScreen = Screen();
			Engine.Step(FrameTime);
		}
	}

	// ------------------------------------------------------------------ scenes

	void Build(string scene)
	{
		if (scene == "init")
		{
			BuildScene(_initScene, typeof(Init));
		}
		else if (scene == "menu")
		{
			BuildScene(_menuScene, typeof(Purchaser));
		}
		else
		{
			DataMatch m = Game.match;
			string line = "[scene " + scene + "] Game.scene=" + Game.scene + " Game.mode=" + Game.mode + " Game.matchMode=" + Game.matchMode
				+ " match: " + (m == null || m.team1 == null ? "-" : m.team1.ad + " - " + m.team2.ad);
			stadiumRequests.Add(line);
			output("--- screen at " + Time.time.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " s ---\n" + _lastScreen.TrimEnd('\n'));
			output(line);
		}
	}

	/// <summary>
	/// Builds every object inactive, fills the serialized fields, then activates them, so that Awake
	/// sees the fields set, as after a scene load.
	/// </summary>
	void BuildScene(Type[] screens, Type script)
	{
		List<GameObject> roots = new List<GameObject>();
		roots.Add(Root(typeof(JQ)));
		roots.Add(Root(script));

		GameObject stage = new GameObject("stage");
		stage.SetActive(false);
		stage.AddComponent<BitStage>();
		roots.Add(stage);

		foreach (Type type in screens)
		{
			GameObject o = new GameObject(type.Name);
			o.transform.SetParent(stage.transform, false);
			BitWindow window = o.AddComponent<BitWindow>();
			if (type == typeof(Menu)) o.AddComponent<AudioSource>();
			if (_tabs.ContainsKey(type)) o.AddComponent<MenuItem>().buttons = _tabs[type];
			MonoBehaviour screen = (MonoBehaviour)o.AddComponent(type);
			Fill(screen, window);
		}

		Transform tabs = stage.transform.Find("Menu/pnl_buttons");
		if (tabs != null)
		{
			BitControl buttons = tabs.GetComponent<BitControl>();
			BitControl template = Add(buttons, "_btn", typeof(BitGroup));
			Add(template, "text", typeof(BitLabel));
			Add(template, "icon", typeof(BitSprite));
			Add(buttons, "_line", typeof(BitSprite));
		}

		foreach (GameObject root in roots) root.SetActive(true);
	}

	static GameObject Root(Type script)
	{
		GameObject o = new GameObject(script.Name);
		o.SetActive(false);
		o.AddComponent(script);
		return o;
	}

	/// <summary>Fills a screen's serialized fields as its scene holds them.</summary>
	void Fill(MonoBehaviour screen, BitControl window)
	{
		foreach (FieldInfo f in screen.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type t = f.FieldType;
			Type item = t.IsArray ? t.GetElementType() : (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null);
			if (item != null && (IsControl(item) || typeof(Texture).IsAssignableFrom(item)))
			{
				int slots = screen is Menu_Raundlar && f.Name == "buttons" ? 6 : 8;
				IList list = t.IsArray ? Array.CreateInstance(item, slots) : (IList)Activator.CreateInstance(t);
				BitControl parent = Panel(window, f.Name);
				for (int i = 0; i < slots; i++)
				{
					object value = IsControl(item) ? (object)Slot(parent, f.Name + i, item) : Blank(f.Name + i);
					if (t.IsArray) list[i] = value; else list.Add(value);
				}
				f.SetValue(screen, list);
			}
			else if (IsControl(t))
			{
				f.SetValue(screen, Slot(Panel(window, f.Name), f.Name, t));
			}
			else if (typeof(Texture).IsAssignableFrom(t))
			{
				f.SetValue(screen, Blank(f.Name));
			}
			else if (f.Name == "showSettings")
			{
				f.SetValue(screen, Array.IndexOf(_settingsScreens, screen.GetType()) >= 0);
			}
			else if (t == typeof(GameObject) && f.Name == "playerObj")
			{
				f.SetValue(screen, PlayerPlaceholder());
			}
		}
	}

	static bool IsControl(Type t)
	{
		return typeof(BitControl).IsAssignableFrom(t) || t == typeof(GridController);
	}

	/// <summary>The panel of the screen that holds the field or control, made when first needed, or the screen itself.</summary>
	static BitControl Panel(BitControl window, string field)
	{
		string panel;
		if (!_panels.TryGetValue(window.name + "/" + field, out panel)) return window;
		return (BitControl)Slot(window, panel, typeof(BitGroup));
	}

	/// <summary>The control of that name under the parent: the one already there, or a new one.</summary>
	static object Slot(BitControl parent, string name, Type type)
	{
		foreach (Transform t in parent.transform)
		{
			if (t.name != name) continue;
			Component existing = t.GetComponent(type == typeof(GridController) ? typeof(GridController) : typeof(BitControl));
			if (existing != null) return existing;
		}
		if (type == typeof(GridController))
		{
			BitControl grid = Add(parent, name, typeof(BitGroup));
			return grid.gameObject.AddComponent<GridController>();
		}
		BitControl c = Add(parent, name, type);
		if (type == typeof(BitModelViewer)) c.gameObject.AddComponent<Camera>();
		Transform screen = c.transform;
		while (screen.parent != null && screen.parent.GetComponent<BitStage>() == null) screen = screen.parent;
		string label;
		if (_labels.TryGetValue(screen.name + "/" + name, out label)) c.Text = label;
		return c;
	}

	static Texture2D Blank(string name)
	{
		Texture2D t = new Texture2D(1, 1);
		t.name = name;
		return t;
	}

	static BitControl Add(BitControl parent, string name, Type type)
	{
		GameObject o = new GameObject(name);
		o.transform.SetParent(parent.transform, false);
		return (BitControl)o.AddComponent(type);
	}

	/// <summary>
	/// A blank player model with the parts the player code looks up: an Animator with the bone
	/// transforms, and a "body" renderer with the head, skin, hand, number and uniform materials.
	/// </summary>
	public static GameObject PlayerPlaceholder()
	{
		GameObject player = new GameObject("player");
		player.AddComponent<Animator>();
		foreach (HumanBodyBones bone in Enum.GetValues(typeof(HumanBodyBones)))
			new GameObject(bone.ToString()).transform.SetParent(player.transform, false);
		GameObject body = new GameObject("body");
		body.transform.SetParent(player.transform, false);
		body.AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[]
		{
			new Material("head"), new Material("skin"), new Material("hand"), new Material("number"), new Material("uniform"),
		};
		return player;
	}

	/// <summary>
	/// Stands in for the layout a scene holds: a control looked up by a name that isn't there is
	/// made on the spot under the control searched (or its panel there), of the type asked (a group
	/// where any control will do), except the row fields that grids keep as data and the absent ones.
	/// </summary>
	BitControl Layout(BitControl searched, string name, Type type)
	{
		if (Array.IndexOf(_rowData, name) >= 0 || Array.IndexOf(_absent, searched.name + "/" + name) >= 0) return null;
		return Add(Panel(searched, name), name, type == typeof(BitControl) ? typeof(BitGroup) : type);
	}

	// ------------------------------------------------------------------ input

	/// <summary>
	/// Finds a visible control by its names from the screen down. Each name is looked for among the
	/// visible children first, then deeper; "#N" takes the Nth of that name.
	/// </summary>
	public BitControl Find(string path)
	{
		BitControl current = null;
		foreach (string part in path.Trim().Split('/'))
		{
			string name = part;
			int n = 1;
			int hash = part.LastIndexOf('#');
			if (hash > 0 && int.TryParse(part.Substring(hash + 1), out int nth))
			{
				name = part.Substring(0, hash);
				n = nth;
			}
			List<BitControl> candidates = current == null ? Windows() : Children(current);
			BitControl next = Nth(candidates, name, n);
			if (next == null && current != null)
			{
				List<BitControl> all = new List<BitControl>();
				Descendants(current, all);
				next = Nth(all, name, n);
			}
			if (next == null) return null;
			current = next;
		}
		return current;
	}

	static BitControl Nth(List<BitControl> controls, string name, int n)
	{
		foreach (BitControl c in controls)
			if (c.name == name && --n == 0) return c;
		return null;
	}

	/// <summary>A click: down, up and click on the control. False if it isn't there or takes no events.</summary>
	public bool Click(string path)
	{
		BitControl c = Find(path);
		if (c == null || !c.RaiseMouseDown()) return false;
		c.RaiseMouseUp();
		c.RaiseMouseClick();
		return true;
	}

	/// <summary>A drag: down on the first control, the mouse entering the second, up.</summary>
	public bool Drag(string fromPath, string toPath)
	{
		BitControl from = Find(fromPath);
		BitControl to = Find(toPath);
		if (from == null || to == null || !from.RaiseMouseDown()) return false;
		to.RaiseMouseEnter(Vector2.zero);
		from.RaiseMouseUp();
		return true;
	}

	// ------------------------------------------------------------------ screen

	/// <summary>The visible screens, in the order of the stage.</summary>
	public List<BitControl> Windows()
	{
		List<BitControl> windows = new List<BitControl>();
		foreach (GameObject root in Engine.GetRootObjects())
		{
			if (root.GetComponent<BitStage>() == null) continue;
			foreach (Transform t in root.transform)
			{
				BitControl c = t.GetComponent<BitControl>();
				if (c != null && c.Visible) windows.Add(c);
			}
		}
		return windows;
	}

	static List<BitControl> Children(BitControl parent)
	{
		List<BitControl> list = new List<BitControl>();
		foreach (Transform t in parent.transform)
		{
			BitControl c = t.GetComponent<BitControl>();
			if (c != null && c.Visible) list.Add(c);
		}
		return list;
	}

	static void Descendants(BitControl parent, List<BitControl> list)
	{
		foreach (BitControl c in Children(parent))
		{
			list.Add(c);
			Descendants(c, list);
		}
	}

	/// <summary>
	/// Each visible control's path, with its text, its image in brackets and a mark when disabled.
	/// A control that shows nothing of its own but its children is left to their lines.
	/// </summary>
	public string Screen()
	{
		StringBuilder text = new StringBuilder();
		foreach (BitControl window in Windows()) Print(window, window.name, text);
		return text.ToString();
	}

	static void Print(BitControl c, string path, StringBuilder text)
	{
		List<BitControl> children = Children(c);
		if (c.Text.Length > 0 || c.Image != null || !c.Enabled || children.Count == 0)
		{
			text.Append(path);
			if (c.Text.Length > 0) text.Append(": ").Append(c.Text);
			if (c.Image != null) text.Append(" [").Append(c.Image.name).Append(']');
			if (!c.Enabled) text.Append(" (disabled)");
			text.Append('\n');
		}

		foreach (BitControl child in children)
		{
			string name = child.name;
			int count = 0, index = 0;
			foreach (BitControl other in children)
			{
				if (other.name != name) continue;
				count++;
				if (other == child) index = count;
			}
			Print(child, path + "/" + (count > 1 ? name + "#" + index : name), text);
		}
	}
}
