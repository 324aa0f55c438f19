// The start: does Unity's part for the game's scripts (scenes, frames, input). Scene files are not
// here; each scene is the table entry below, its root components and the tagged objects it holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	const float FrameTime = 1f / 30f;

	// scene name -> root objects: "Type" (an object named after its component), "Name:Type", "#Tag"
	// (a tagged object named after its tag) or "#Tag:Type"; Dress adds what the scene holds beyond.
	static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
	{
		{ "InitGameScene", new[] { "InitGame" } },
		{ "MenuScene", new[] { "#UIRoot:mainmenu.MenuMain", "#MainCamera" } },
		{ "ClosingCredits", new[] { "CreditsManager", "#UIRoot", "#MainCamera" } },
		{ "LoadAGameSplashScreen", new[] { "LoadingGameScreen", "#MainCamera" } },
		{ "MapChangeSplashScreen", new[] { "SplashScreenManager", "#MainCamera" } },
		{ "RanchOverview", new[] { "RanchviewController", "#UIRoot:PixelCrushers.DialogueSystem.ConversationTrigger", "#MainCamera", "#DialogueManager",
			"NGUIDialogue 1:PixelCrushers.DialogueSystem.NGUI.NGUIDialogueUI", "BoxGoLeft:UIButton", "BoxGoRight:UIButton" } },
		{ "ManageMonster", new[] { "#UIRoot:ManageMonster.ManageMonsterScreen", "#MainCamera" } },
		{ "MoveAssignMoveTree", new[] { "#UIRoot", "#MainCamera" } },
		{ "BattleSceneA", new[] { "#MainCamera:Battles.BattleControllerMain", "#UIRoot", "#NGUICamera" } },
		{ "WorldViewer", new[] { "#MainCamera:WorldExplorer", "#NPCManager:NPCManager", "#Player:AvatarMover", "#UIRoot", "SpawnArea",
			"#MultiplayerController:Multiplayer.SmartfoxHandler" } },
		{ "BattleSceneMultiplayer", new[] { "#MainCamera:Battles.BattleControllerMain", "#UIRoot", "#NGUICamera" } },
	};

	static readonly Assembly GameAssembly = typeof(InitGame).Assembly;
	static Dictionary<string, string> shownLabels = new Dictionary<string, string>();
	static Dictionary<UITextList, int> shownLines = new Dictionary<UITextList, int>();

	public static int Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "InitGameScene");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				if (!Command(line))
					return 0;
			}
			catch (Exception e)
			{
				Exception thrown = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Console.WriteLine("Error: " + thrown.GetType().Name + ": " + thrown.Message);
			}
		}
		return 0;
	}

	public static void Start(string scene)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Game time moves only with `wait` and the dice are seeded, so a run is the same every time.
		UnityEngine.Random.seed = 1;
		Application.SceneLoader = BuildScene;
		Application.LoadLevel(scene);
		Frame(0f);
	}

	// One command line; false once it is quit.
	public static bool Command(string line)
	{
		string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		return parts.Length == 0 || Run(parts);
	}

	static bool Run(string[] parts)
	{
		switch (parts[0])
		{
			case "quit":
				return false;
			case "show":
				foreach (KeyValuePair<string, string> label in Labels())
					Console.WriteLine(label.Key + ": " + label.Value);
				// Where the player and the NPCs stand, as the screen would show them.
				foreach (GameObject walker in GameObject.FindGameObjectsWithTag("Player").Concat(GameObject.FindGameObjectsWithTag("NPC")))
					Console.WriteLine(PathOf(walker.transform) + ": " + walker.transform.position.x.ToString("0.##") + ", " + walker.transform.position.y.ToString("0.##"));
				break;
			case "wait":
				int frames = (int)Math.Ceiling(float.Parse(parts[1], CultureInfo.InvariantCulture) / FrameTime - 0.001f);
				for (int i = 0; i < frames; i++)
				{
					// While the game server is connected its answers come in real time: each frame
					// waits a little for them.
					if (Multiplayer.SmartfoxHandler.REF != null && Multiplayer.SmartfoxHandler.REF.isConnected)
						System.Threading.Thread.Sleep(10);
					Frame(FrameTime);
				}
				return true;
			case "scene":
				Application.LoadLevel(parts[1]);
				break;
			case "give":
				// Stands in for the story's conversations, which hand out monsters: a new one of the
				// breed and level for the game in play, saved as the game saves.
				MonsterLibraryRecord breed = MonsterLibrary.REF.getMonster(parts[1]);
				if (PlayerMain.REF == null)
					Console.WriteLine("No game in play: start or load one first");
				else if (breed == null)
					Console.WriteLine("No breed " + parts[1]);
				else
				{
					MonsterDataMain given = new MonsterDataMain();
					given.initMonster(breed.ID, byte.Parse(parts[2]), false);
					PlayerMain.REF.addMonster(given);
					PlayerMain.REF.saveMonsters();
					Console.WriteLine("Given: " + given.name + ", level " + given.level);
				}
				break;
			case "click":
				int dot = parts[1].LastIndexOf('.');
				string methodName = parts[1].Substring(dot + 1);
				string target = parts[1].Substring(0, dot);
				Component clicked = Find(target, methodName);
				// An object named in the command gets the call on each of its components that has the
				// method, as Unity's click message reaches them all.
				// A word after the method is its one argument, as a button's event can pass: a string, or
				// the object of that name (what a drag-and-drop hands on).
				string word = parts.Length > 2 ? parts[2] : null;
				int called = 0;
				foreach (Component c in clicked.gameObject.name == target ? clicked.GetComponents<Component>() : new[] { clicked })
				{
					MethodInfo method = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.Where(m => m.Name == methodName && m.GetParameters().Length == (word != null ? 1 : m.GetParameters().Length))
						.OrderBy(m => word != null && m.GetParameters()[0].ParameterType == typeof(string) ? 0 : m.GetParameters().Length)
						.FirstOrDefault();
					if (method == null)
						continue;
					object[] args = method.GetParameters().Length == 0 ? null
						: new object[] { method.GetParameters()[0].ParameterType == typeof(string) ? word : word != null ? Named(word) : c.gameObject };
					Engine.Run(() => method.Invoke(c, args));
					called++;
				}
				if (called == 0)
					throw new ArgumentException("no method " + parts[1] + (word != null ? " taking one argument" : ""));
				break;
			case "type":
				int fieldDot = parts[1].LastIndexOf('.');
				string fieldName = parts[1].Substring(fieldDot + 1);
				object typedInto = Member(Find(parts[1].Substring(0, fieldDot), fieldName), fieldName);
				string text = parts.Length > 2 ? parts[2] : "";
				if (typedInto is UIInput)
					((UIInput)typedInto).value = text;
				else if (typedInto is UILabel)
					((UILabel)typedInto).text = text;
				else if (typedInto is UIToggle)
					((UIToggle)typedInto).value = bool.Parse(text);
				else
					throw new ArgumentException("no UIInput, UILabel or UIToggle " + parts[1]);
				break;
			default:
				Console.WriteLine("Commands: click Type.method | type Type.field text | wait seconds | show | scene name | give Breed level | quit");
				return true;
		}
		Frame(0f);
		return true;
	}

	// One frame, then as many more as a pending scene load needs, with no game time passing.
	static void Frame(float seconds)
	{
		Engine.Step(seconds);
		while (Application.isLoadingLevel)
			Engine.Step(0f);
		foreach (KeyValuePair<string, string> label in Labels())
		{
			string before;
			if (!shownLabels.TryGetValue(label.Key, out before) || before != label.Value)
				Console.WriteLine(label.Key + ": " + label.Value);
		}
		shownLabels = Labels();
		// A text list's new lines (the pre-battle room's chat).
		foreach (UITextList list in Engine.AllObjects().Where(o => o.activeInHierarchy).Select(o => o.GetComponent<UITextList>()).Where(l => l != null))
		{
			int shown;
			shownLines.TryGetValue(list, out shown);
			for (int i = Math.Min(shown, list.lines.Count); i < list.lines.Count; i++)
				Console.WriteLine(PathOf(list.transform) + ": " + list.lines[i]);
			shownLines[list] = list.lines.Count;
		}
	}

	public static Dictionary<string, string> Labels()
	{
		Dictionary<string, string> labels = new Dictionary<string, string>();
		foreach (GameObject go in Engine.AllObjects().Where(o => o.activeInHierarchy))
		{
			UILabel label = go.GetComponent<UILabel>();
			UIInput input = go.GetComponent<UIInput>();
			UIToggle toggle = go.GetComponent<UIToggle>();
			if (label != null && label.enabled)
				labels[PathOf(go.transform)] = label.text;
			else if (input != null)
				labels[PathOf(go.transform)] = input.value;
			else if (toggle != null)
				labels[PathOf(go.transform)] = toggle.value.ToString();
		}
		return labels;
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// The first active component of that type, or on an object of that name, that has the member.
	static Component Find(string target, string member)
	{
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
		foreach (GameObject go in Engine.AllObjects().Where(o => o.activeInHierarchy))
			foreach (Component c in go.GetComponents<Component>())
				if ((c.GetType().Name == target || c.GetType().FullName == target || go.name == target) && c.GetType().GetMember(member, all).Length > 0)
					return c;
		throw new ArgumentException("no active " + target + " with " + member);
	}

	static GameObject Named(string name)
	{
		foreach (GameObject go in Engine.AllObjects().Where(o => o.activeInHierarchy))
			if (go.name == name)
				return go;
		throw new ArgumentException("no active object " + name);
	}

	static object Member(object owner, string name)
	{
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
		FieldInfo f = owner.GetType().GetField(name, all);
		if (f != null)
			return f.GetValue(owner);
		PropertyInfo p = owner.GetType().GetProperty(name, all);
		return p == null ? null : p.GetValue(owner);
	}

	// Creates a scene's root objects and fills each null public inspector field of a widget or
	// GameObject type with a blank child named after the field. Awake runs at the next frame.
	static void BuildScene(string scene)
	{
		Console.WriteLine("scene " + scene);
		string[] roots;
		if (!Scenes.TryGetValue(scene, out roots))
		{
			Debug.LogError("Scene not in the host's table: " + scene);
			return;
		}
		foreach (string root in roots)
		{
			string[] parts = root.Split(':');
			bool tagged = parts[0].StartsWith("#");
			string type = parts.Length > 1 ? parts[1] : tagged ? null : parts[0];
			GameObject go = new GameObject(tagged ? parts[0].Substring(1) : parts.Length > 1 ? parts[0] : type.Substring(type.LastIndexOf('.') + 1));
			if (tagged)
				go.tag = parts[0].Substring(1);
			if (type != null)
				Inspector.Fill(go.AddComponent(type));
		}
		Dress(scene);
	}

	static T Add<T>(GameObject go) where T : Component
	{
		T component = go.AddComponent<T>();
		Inspector.Fill(component);
		return component;
	}

	static GameObject Child(Component parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	// An NPC that shows, hides or sets off by its ordered triggers after each conversation.
	public static AdvancedNPCDisappearer Npc(string aName, params NPCSetVisible[] aOrder)
	{
		GameObject npc = new GameObject(aName);
		npc.AddComponent<BoxCollider2D>();
		AdvancedNPCDisappearer disappearer = npc.AddComponent<AdvancedNPCDisappearer>();
		disappearer.order = aOrder;
		return disappearer;
	}

	// An NPC with front, side and back views (a shadow under the front one), set to walk its path.
	public static NPCMover Walker(string aName, Vector3 aStart, params Vector3[] aPath)
	{
		GameObject npc = new GameObject(aName);
		npc.transform.position = aStart;
		npc.AddComponent<BoxCollider2D>().enabled = false;
		foreach (string view in new[] { "Front", "Side", "Back" })
		{
			GameObject child = new GameObject(view);
			child.transform.SetParent(npc.transform);
			child.AddComponent<Animator>();
			child.AddComponent<SpriteRenderer>();
		}
		GameObject shadow = new GameObject("Shadow");
		shadow.transform.SetParent(npc.transform.Find("Front"));
		shadow.AddComponent<SpriteRenderer>();
		NPCMover mover = npc.AddComponent<NPCMover>();
		mover.forcedWalkPath = aPath;
		mover.firstUpdate = false;
		mover.reEnableColliderOnComplete = true;
		return mover;
	}

	// What the scene files hold beyond their roots and inspector fields.
	static void Dress(string scene)
	{
		switch (scene)
		{
			case "MenuScene":
				// Three save slots, each with its delete button, on the play screen; the new-game
				// screen with the cloud log-in panel. Only the main screen shows at first.
				mainmenu.MenuMain menu = GameObject.Find("UIRoot").GetComponent<mainmenu.MenuMain>();
				for (int i = 0; i < 3; i++)
				{
					foreach (bool delete in new[] { false, true })
					{
						mainmenu.SaveGameButton slot = Child(menu.playGameScreen.transform, (delete ? "Delete" : "Slot") + i).AddComponent<mainmenu.SaveGameButton>();
						slot.saveGameIndex = i;
						slot.isDelete = delete;
						Child(slot, "Label").AddComponent<UILabel>();
					}
				}
				mainmenu.CreateUserAccount create = Add<mainmenu.CreateUserAccount>(menu.getUsernameScreen);
				Add<mainmenu.LoadFromCloudAccount>(create.loadFromCloud);
				create.loadFromCloud.SetActive(false);
				menu.getUsernameScreen.SetActive(false);
				menu.playGameScreen.SetActive(false);
				break;
			case "ClosingCredits":
				CreditsManager credits = GameObject.Find("CreditsManager").GetComponent<CreditsManager>();
				credits.creditsItems = new GameObject[3];
				for (int i = 0; i < 3; i++)
				{
					credits.creditsItems[i] = Child(credits, "Credits" + (i + 1));
					credits.creditsItems[i].AddComponent<UILabel>().text = "Credits page " + (i + 1);
					credits.creditsItems[i].SetActive(false);
				}
				break;
			case "WorldViewer":
				// The HUD: a quest log window and eight story-unlocked buttons; a tile map of
				// 64 by 64; the manager on the dialogue system's object; the player's selector.
				WorldExplorer world = GameObject.Find("MainCamera").GetComponent<WorldExplorer>();
				world.tileMap.width = world.tileMap.height = 64;
				world.questLog = Add<QuestInterface.QuestLogByLocation>(Child(world, "QuestLog"));
				world.questLog.gameObject.SetActive(false);
				world.interfaceButtons = new GameObject[8];
				for (int i = 0; i < 8; i++)
				{
					world.interfaceButtons[i] = Child(world.menuButtons.transform, "HudButton" + i);
					world.interfaceButtons[i].AddComponent<UILabel>().text = "HudButton" + i;
				}
				GameObject.Find("NPCManager").name = "Dialogue Manager";
				// The game server stand-in on this machine (dotnet run --project stubs/SmartFoxServer).
				Multiplayer.SmartfoxHandler server = GameObject.Find("MultiplayerController").GetComponent<Multiplayer.SmartfoxHandler>();
				server.ServerIPAddress = "127.0.0.1";
				server.port = 9933;
				server.Zone = "GameZone";
				server.statusLabel = Child(server, "Status").AddComponent<HintController>();
				server.statusLabel.gameObject.AddComponent<UILabel>();
				SpawnArea grass = GameObject.Find("SpawnArea").GetComponent<SpawnArea>();
				grass.monsterNames = new[] { "Scruffle", "Zephyrix" };
				grass.levels = new[] { 3, 4 };
				GameObject.Find("Player").AddComponent<PixelCrushers.DialogueSystem.ProximitySelector>();
				// The way back from the ranch: a start point, and another once the arena has been
				// opened. A walker, and a guard who leaves once the arena is open (talk: OnUse).
				RanchLocatorFinder startPoints = new GameObject("RanchLocatorFinder").AddComponent<RanchLocatorFinder>();
				startPoints.locations = new[]
				{
					new PlayerStartLocation { whenQuestComplete = "", musicToPlay = "Ranch Theme", locateHere = new Vector2(6, 4) },
					new PlayerStartLocation { whenQuestComplete = "Register for Multiplayer", musicToPlay = "Arena Theme", locateHere = new Vector2(10, 8) }
				};
				Walker("Walker", new Vector3(8, 5, 0), new Vector3(14, 5, 0), new Vector3(14, 8, 0));
				AdvancedNPCDisappearer guard = Npc("Guard", new NPCSetVisible { triggerType = ENPCTriggerType.Disappear, quest = "Register for Multiplayer", whenQuest = EQuestStatus.success });
				guard.transform.position = new Vector3(4, 6, 0);
				guard.gameObject.AddComponent<PixelCrushers.DialogueSystem.ConversationTrigger>();
				break;
			case "RanchOverview":
				// A tile template (tiles are copied from it), the three battle slots as drop places.
				RanchviewController ranch = GameObject.Find("RanchviewController").GetComponent<RanchviewController>();
				GameObject tile = UnityEngine.Object.Instantiate(Resources.Load("GUI/MonsterTile")) as GameObject;
				tile.name = "TileTemplate";
				foreach (Type part in new[] { typeof(UIDragDropItem), typeof(UIDragDropContainer) })
					tile.AddComponent(part);
				tile.transform.SetParent(ranch.transform);
				ranch.monsterItemTemplate = tile.GetComponent<Ranchview.RanchviewMonsterItem>();
				GameObject dialogue = GameObject.Find("NGUIDialogue 1");
				dialogue.GetComponent<PixelCrushers.DialogueSystem.NGUI.NGUIDialogueUI>().dialogue.npcSubtitle.panel = Child(dialogue.transform, "NPCSubtitle");
				foreach (string side in new[] { "left", "middle", "right" })
				{
					GameObject grid = ((UIGrid)typeof(RanchviewController).GetField(side + "BattlePos").GetValue(ranch)).gameObject;
					CustomUIGridController drop = grid.AddComponent<CustomUIGridController>();
					drop.listener = ranch.gameObject;
					drop.changedMessage = "on" + char.ToUpper(side[0]) + side.Substring(1) + "MonsterChanged";
				}
				break;
			case "ManageMonster":
				// The monster's moves (four buttons with labels), passive effect and stats panel.
				GameObject screen = GameObject.Find("UIRoot");
				for (int i = 1; i <= 4; i++)
					Child(Child(screen.transform, "Move" + i).transform, "Label").AddComponent<UILabel>();
				screen.AddComponent<ManageMonster.ManageMonsterLeftSide>();
				Add<ManageMonster.ManageMonsterBase>(screen);
				Add<ManageMonster.ManageMonsterPassiveEffect>(screen);
				ManageMonster.ManageMonsterMoves moves = Add<ManageMonster.ManageMonsterMoves>(screen);
				moves.buttons = new UIButton[4];
				moves.labels = new UILabel[4];
				for (int i = 0; i < 4; i++)
				{
					moves.buttons[i] = GameObject.Find("Move" + (i + 1)).AddComponent<UIButton>();
					moves.labels[i] = moves.buttons[i].GetComponentInChildren<UILabel>();
				}
				GameObject stats = UnityEngine.Object.Instantiate(Resources.Load("GUI/ManageMonsterRightInit")) as GameObject;
				stats.name = "ManageMonsterRightInit";
				screen.GetComponent<ManageMonster.ManageMonsterScreen>().stats = stats.GetComponent<ManageMonsterRightInit>();
				break;
			case "MoveAssignMoveTree":
				UnityEngine.Object.Instantiate(Resources.Load("GUI/MonsterTree")).name = "MonsterTree";
				break;
			case "BattleSceneA":
			case "BattleSceneMultiplayer":
				// The commentary box, the moves bar with four moves, the target picker (Front,
				// Bottom, Top slots), a black screen, and the end-of-battle screen.
				Battles.BattleControllerMain battle = GameObject.Find("MainCamera").GetComponent<Battles.BattleControllerMain>();
				battle.gameObject.AddComponent<PixelCrushers.DialogueSystem.ConversationTrigger>();
				ConversationEvents events = battle.gameObject.AddComponent<ConversationEvents>();
				events.onStart = battle.conversationOpen;
				events.onEnd = battle.testHighlightButtons;
				Add<Battles.CommentaryManager>(battle.commentaryEngine);
				battle.blackScreen.AddComponent<SpriteRenderer>();
				for (int i = 1; i <= 4; i++)
				{
					GameObject move = Child(battle.movesBar.transform, "Move" + i);
					move.AddComponent<BoxCollider2D>();
					Add<Battles.MoveButtonScript>(move);
				}
				Add<Battles.MovesBarController>(battle.movesBar);
				GameObject picker = Child(battle, "Targets");
				foreach (string slot in new[] { "Front", "Bottom", "Top" })
				{
					GameObject button = Child(picker.transform, slot);
					button.AddComponent<UIButton>();
					Child(button.transform, "Picture").AddComponent<UITexture>();
				}
				battle.targetPicker = Add<Battles.EasyTarget>(picker);
				GameObject over = Child(battle, "PostBattleScreenPrefab");
				over.AddComponent<Audio.TMAudio>();
				battle.battleOverScreen = Add<BattleOverScreen>(over);
				Child(battle.battleOverScreen.victoryAnim.transform, "Banner").AddComponent<UILabel>();
				battle.battleOverScreen.rewardItemPrefab.AddComponent<UITexture>();
				battle.battleOverScreen.rewardItemPrefab.SetActive(false);
				break;
			case "MapChangeSplashScreen":
				GameObject splash = GameObject.Find("SplashScreenManager");
				splash.AddComponent<PixelCrushers.DialogueSystem.ConversationTrigger>();
				splash.AddComponent<ConversationEvents>().onEnd = splash.GetComponent<SplashScreenManager>().conversationClose;
				break;
		}
	}
}

// Stands for a scene's dialogue events, wired in the editor: a conversation's start and end reach
// the scene's handlers (the splash screen's ranch call, the battle's moves bar).
public class ConversationEvents : MonoBehaviour
{
	public Action onStart;
	public Action onEnd;

	void OnConversationStart(Transform actor)
	{
		if (onStart != null)
			onStart();
	}

	void OnConversationEnd(Transform actor)
	{
		if (onEnd != null)
			onEnd();
	}
}
