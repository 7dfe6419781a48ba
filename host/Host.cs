using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

/// <summary>
/// Does Unity's part for the game: builds the scenes from the scene table, runs the player loop in real
/// time and carries out typed commands (click, send, type, key, wait, screen, quit).
/// </summary>
public class Host
{
	#region Scene table
	/// <summary>
	/// The scenes in build order (the index is the level number) and their objects:
	/// "path: Component Component" ('/' nests under an object made before; a leading '-' makes it inactive;
	/// "-owner/Class/field" names a wired field's placeholder that the scene holds inactive).
	/// Components are named by type, from the game or the NGUI stand-in.
	/// </summary>
	public static readonly string[][] Scenes =
	{
		new[] { "Intro", ObjectNames.m_DataManager + ": GameManager APICallManager AndroidManager DataDownloadManager",
			ObjectNames.m_DataManager + "/" + ObjectNames.m_SoundManager + ": SoundManager", ObjectNames.m_PhotonNetwork + ": GamePhoton InvitationReceiverManager",
			"UI Root", ObjectNames.m_IntroObj + ": IntroManager" },
		new[] { LevelNames.m_Main, "UI Root", ObjectNames.m_MainPageObj + ": MainManager", "UI Root/PopupSettings: PopupSettingsManager",
			"-" + ObjectNames.m_MainPageObj + "/MainManager/goQuitPopup" },
		new[] { LevelNames.m_MyPage, "UI Root", "MyPageObj: MyPageManager" },
		new[] { LevelNames.m_Help, "UI Root" },
		new[] { LevelNames.m_WB_GameLoding, "UI Root", ObjectNames.m_GameLodingObj + ": WBGameLodingManager" },
		new[] { LevelNames.m_WB_GamePlay, "UI Root", ObjectNames.m_GamePlayObj + ": WBGamePlayManager", "UI Root/Keyboard: KeyboardManager" },
		new[] { LevelNames.m_WB_GameResult, "UI Root", ObjectNames.m_GameResultObj + ": WBGameResultManager" },
		new[] { LevelNames.m_LOB_StageSelect, "UI Root", ObjectNames.m_StageSelectObj + ": StageSelectManager" },
		new[] { LevelNames.m_LOB_Lobby, "UI Root", ObjectNames.m_LobbyObj + ": LobbyManager", "-UI Root/RoomList: RoomListManager",
			"-" + ObjectNames.m_LobbyObj + "/LobbyManager/mQuitBlind" },
		new[] { LevelNames.m_LOB_WattingRoom, "UI Root", ObjectNames.m_WattingRoomObj + ": WattingRoomManager InvitationSenderManager" },
		new[] { LevelNames.m_LOB_GameLoding, "UI Root", ObjectNames.m_GameLodingObj + ": LOBGameLodingManager" },
		new[] { LevelNames.m_LOB_GamePlay, "UI Root", ObjectNames.m_GamePlayObj + ": LOBGamePlayManager", "UI Root/Keyboard: KeyboardManager" },
		new[] { LevelNames.m_LOB_GameResult, "UI Root", ObjectNames.m_GameResultObj + ": LOBGameResultManager" },
		new[] { LevelNames.m_LOB_GamePrivateResult, "UI Root", ObjectNames.m_GameResultObj + ": LOBGamePrivateResultManager" },
	};

	/// <summary>Lengths of the array fields the scenes fill ("Class.field"), as the code indexes them; others are empty.</summary>
	public static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
	{
		{ "MainManager.mRankingPrefabs", 2 }, { "MainManager.mChapterSelectPrefab", 2 }, { "MainManager.mNoticeObj", 2 },
		{ "MyPageManager.uiGridListRanking", 4 }, { "MyPageManager.uiToggleRankingTap", 4 }, { "MyPageManager.prefabListRankingItem", 2 },
		{ "MyPageManager.prefabListLeagueHistoryItem", 2 }, { "MyPageManager.prefabListVoucherItem", 2 }, { "MyPageManager.prefabListPointItem", 2 },
		{ "WBGameProcess.mRoundObj", 5 }, { "WBGameProcess.mHelpObj", 2 },
		{ "StageSelectManager.mStageObj", 5 },
		{ "LobbyManager.mWattingPrefab", 2 }, { "LobbyManager.mHelpObj", 2 },
		{ "RoomListManager.prefabRoomList", 2 }, { "RoomListManager.uiToggleFilter", 6 },
		{ "WattingRoomManager.mUserViewerObj", 8 }, { "WattingRoomManager.mObserverViewerObj", 4 }, { "WattingRoomManager.mCountNumObj", 4 },
		{ "WattingRoomManager.mHelpObj", 2 }, { "WattingRoomManager.mInvitationObj", 2 }, { "WattingRoomManager.mAgencyObj", 2 },
		{ "InvitationSenderManager.goCenterItem", 2 },
		{ "LOBGameProcess.mUserViewerObj", 8 }, { "LOBGameProcess.mResultObj", 2 }, { "LOBGameProcess.mHelpObj", 2 },
		{ "KJComponentSpriteList.spriteNames", 9 },
		{ "LOBGameResultManager.mResultViewObj", 2 }, { "LOBGameResultManager.mGetRewardObj", 4 }, { "LOBGameResultManager.mGetRewardPosObj", 4 },
	};

	static readonly Assembly[] s_Assemblies = { typeof(GameManager).Assembly, typeof(UILabel).Assembly };

	static void Build(string scene)
	{
		var wired = new List<string>();
		foreach (var entry in Scenes.First(s => s[0] == scene).Skip(1))
		{
			string[] parts = entry.Split(':');
			string path = parts[0].TrimStart('-');
			int slash = path.LastIndexOf('/');
			if (slash > 0 && !Engine.Objects.Any(o => Engine.PathOf(o) == path.Substring(0, slash)))
			{
				wired.Add(path);   // a wired field's placeholder: it exists once the fields are wired
				continue;
			}
			var go = new GameObject(path.Substring(slash + 1));
			if (slash > 0)
				go.transform.parent = Engine.Objects.First(o => Engine.PathOf(o) == path.Substring(0, slash)).transform;
			go.SetActive(!parts[0].StartsWith("-"));
			foreach (var name in parts.Length > 1 ? parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0])
			{
				Type type = s_Assemblies.Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
				if (type == null)
					Console.WriteLine("[host] missing component " + name + " on " + path);
				else
					go.AddComponent(type);
			}
		}
		Engine.EndBuild();
		foreach (var path in wired)
			Engine.Objects.First(o => Engine.PathOf(o) == path).SetActive(false);
	}
	#endregion

	/// <summary>
	/// Builds the first scene (after this, frames run by Run or by the caller). A second start in the same
	/// process begins afresh: every object goes, and so does the game's cache of found objects.
	/// </summary>
	public void Start()
	{
		Engine.Reset();
		((System.Collections.IDictionary)typeof(QuameNex.ObjectUtility).GetField("dicObject", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		Engine.SceneIndex = name => Array.FindIndex(Scenes, s => s[0] == name);
		Engine.BuildScene = Build;
		Engine.ArrayLength = f => ArrayLengths.TryGetValue(f.DeclaringType.Name + "." + f.Name, out int n) ? n : 0;
		Engine.LoadLevel(Scenes[0][0]);
		Engine.Frame();
	}

	/// <summary>Carries out one command line; then a frame runs (wait runs frames for its seconds).</summary>
	public void Run(string command)
	{
		var words = Words(command);
		if (words.Count == 0)
			return;
		if (words[0] == "send" || words[0] == "type")
			words = Words(command, words[0] == "send" ? 4 : 3);
		Console.WriteLine("> " + command);
		try
		{
			switch (words[0])
			{
				case "click": Click(words); break;
				case "send":
					var target = Need(words, 3) ? GameObject.Find(words[1]) : null;
					if (target == null)
						Console.WriteLine("[host] no active object " + (words.Count > 1 ? words[1] : ""));
					else if (words.Count > 3)
						target.SendMessage(words[2], words[3]);
					else
						target.SendMessage(words[2]);
					break;
				case "type":
					var input = Need(words, 3) ? GameObject.Find(words[1]) : null;
					if (input == null)
						Console.WriteLine("[host] no active object " + (words.Count > 1 ? words[1] : ""));
					else
						input.GetComponent<UIInput>().value = words[2];
					break;
				case "key":
					if (Need(words, 2) && Enum.TryParse(words[1], out KeyCode key))
						Engine.PressKey(key);
					else
						Console.WriteLine("[host] keys: " + string.Join(", ", Enum.GetNames(typeof(KeyCode))));
					break;
				case "wait": Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); return;
				case "screen": foreach (var line in Screen()) Console.WriteLine(line); break;
				case "quit": Application.Quit(); break;
				default: Console.WriteLine("[host] commands: click, send, type, key, wait, screen, quit"); break;
			}
		}
		catch (Exception e)
		{
			Engine.LogException(e);
		}
		Engine.Frame();
	}

	/// <summary>
	/// A tap: NGUI's OnClick to the object's components; with an object and a method, also the button's
	/// unwritten inspector wiring, called with UIButton.current (and UIToggle.current) set to it. A missing
	/// button of that wiring is made blank under the nearest active object of its path; an inactive or
	/// disabled one takes no tap.
	/// </summary>
	void Click(List<string> words)
	{
		if (!Need(words, 2))
			return;
		var go = GameObject.Find(words[1]);
		if (go == null && Engine.Objects.Any(o => Engine.PathOf(o) == words[1]))
		{
			Console.WriteLine("[host] inactive: " + words[1]);
			return;
		}
		if (go == null && words.Count > 3)
		{
			string[] parts = words[1].Split('/');
			int n = parts.Length - 1;
			Transform parent = null;
			for (; n > 0 && parent == null; n--)
				parent = GameObject.Find(string.Join("/", parts, 0, n))?.transform;
			n = parent == null ? 0 : n + 1;
			for (; n < parts.Length; n++)
				parent = Engine.Placeholder(parts[n], parent).transform;
			go = parent.gameObject;
		}
		if (go == null)
		{
			Console.WriteLine("[host] no active object " + words[1]);
			return;
		}
		var button = go.GetComponent<UIButton>();   // a blank (placeholder) button gets one
		if (words.Count > 3)
			go.GetComponent<UIToggle>();   // and a toggle, for wiring that reads UIToggle.current: the tap flips it
		if (button != null && !button.isEnabled)
		{
			Console.WriteLine("[host] button disabled: " + words[1]);
			return;
		}
		Engine.SendMessage(go, "OnClick", null, false, false);
		if (words.Count < 4)
			return;
		var target = GameObject.Find(words[2]);
		if (target == null)
		{
			Console.WriteLine("[host] no active object " + words[2]);
			return;
		}
		UIButton.current = button;
		UIToggle.current = Engine.Peek<UIToggle>(go);
		target.SendMessage(words[3], go);
		UIButton.current = null;
		UIToggle.current = null;
	}

	static bool Need(List<string> words, int count)
	{
		if (words.Count >= count)
			return true;
		Console.WriteLine("[host] " + words[0] + ": missing words");
		return false;
	}

	/// <summary>
	/// The screen as text: each active label "path = text" (line breaks as \n; an instantiated prefab showing no label, such as
	/// a popup whose text the prefab holds, by its path alone), then the GUI labels.
	/// </summary>
	public List<string> Screen()
	{
		var lines = new List<string>();
		foreach (var go in Engine.Objects)
			if (go.transform.parent == null)
				Labels(go, lines);
		foreach (var text in Engine.GuiLabels)
			lines.Add("[gui] " + text);
		return lines;
	}

	static void Labels(GameObject go, List<string> lines)
	{
		if (!go.activeSelf)
			return;
		int count = lines.Count;
		var label = Engine.Peek<UILabel>(go);
		if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
			lines.Add(Engine.PathOf(go) + " = " + label.text.Replace("\n", "\\n"));
		for (int i = 0; i < go.transform.childCount; i++)
			Labels(go.transform.GetChild(i).gameObject, lines);
		if (lines.Count == count && go.name.EndsWith("(Clone)"))
			lines.Add(Engine.PathOf(go));
	}

	/// <summary>
	/// Words separated by spaces; double quotes group a word. With a count, the last word is the rest of
	/// the line as it stands (JSON for `send`), without its enclosing quotes.
	/// </summary>
	public static List<string> Words(string line, int count = int.MaxValue)
	{
		var words = new List<string>();
		line = line.Trim();
		int i = 0;
		while (i < line.Length && words.Count < count - 1)
		{
			var word = new System.Text.StringBuilder();
			bool quoted = false;
			for (; i < line.Length && (quoted || line[i] != ' '); i++)
				if (line[i] == '"')
					quoted = !quoted;
				else
					word.Append(line[i]);
			words.Add(word.ToString());
			while (i < line.Length && line[i] == ' ')
				i++;
		}
		if (i < line.Length)
		{
			string rest = line.Substring(i);
			words.Add(rest.Length > 1 && rest[0] == '"' && rest[rest.Length - 1] == '"' ? rest.Substring(1, rest.Length - 2) : rest);
		}
		return words;
	}

	/// <summary>Reads commands from standard input on a background thread while the player loop runs; the end of input quits.</summary>
	public static void Main()
	{
		var host = new Host();
		host.Start();
		var commands = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				commands.Add(line);
			commands.Add("quit");
		}) { IsBackground = true }.Start();
		while (!Engine.QuitRequested)
		{
			if (commands.TryTake(out var command))
				host.Run(command);
			else
				Engine.Run(0);
		}
	}
}
