using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using Items;
using Parse;
using PixelCrushers.DialogueSystem;
using UnityEngine;

namespace utils
{
	/// <summary>
	/// The saved games, one a slot, in PlayerPrefs: the player's record (14 fields, see
	/// SavePlayerData), the monsters, the inventory and the Lua stats and quests. A cloud game also
	/// keeps a copy of each part in the cloud, one SaveGame object a user. Made by the start and
	/// kept across scenes.
	/// </summary>
	public class SaveGameUtils : MonoBehaviour
	{
		public const string MONSTERS = "Monsters";
		public const string INVENTORY = "Inventory";
		public const string STATS_AND_QUESTS = "Lua";
		public const string CLOUD_SAVE = "SaveGame";
		public const string CLOUD_PLAYER = "Player";

		public static SaveGameUtils REF;
		// The cloud account's password; empty for an offline game.
		public static string Password = string.Empty;

		public int USING_SAVE_GAME_INDEX;
		// The player's online battle score.
		public double mpScore;
		public string loadingDetails = string.Empty;

		private bool _cloud;
		private string _cloudUser = string.Empty;
		private string _cloudEmail = string.Empty;
		private string _lastMap;

		void Awake()
		{
			REF = this;
			DontDestroyOnLoad(gameObject);
		}

		private static string slotKey(int aIndex)
		{
			return "SaveGame" + aIndex;
		}

		// Forgets the game in play, as the main menu opens.
		public void reset()
		{
			PlayerMain.REF = null;
			Battles.BattleInit.REF = null;
			Password = string.Empty;
			_cloud = false;
			_cloudUser = string.Empty;
			_cloudEmail = string.Empty;
			_lastMap = null;
			loadingDetails = string.Empty;
			_rankingObject = null;
			mpScore = 0;
		}

		public bool SavedGameExists(int aIndex)
		{
			return PlayerPrefs.HasKey(slotKey(aIndex));
		}

		public List<string> getPlayerDataFromIndex(int aIndex)
		{
			string data = PlayerPrefs.GetString(slotKey(aIndex));
			return data.Length == 0 ? new List<string>() : JsonSerializer.Deserialize<List<string>>(data);
		}

		public void removePlayerDataFromIndex(int aIndex)
		{
			foreach (string part in new string[] { "", MONSTERS, INVENTORY, STATS_AND_QUESTS })
			{
				PlayerPrefs.DeleteKey(slotKey(aIndex) + part);
			}
		}

		public void saveSlotPart(string aPart, string aValue)
		{
			PlayerPrefs.SetString(slotKey(USING_SAVE_GAME_INDEX) + aPart, aValue);
			if (_cloud)
			{
				ParseObject save = cloudSave(_cloudUser);
				if (save == null)
				{
					save = new ParseObject(CLOUD_SAVE);
					save["user"] = _cloudUser;
				}
				save[CLOUD_PLAYER + aPart] = aValue;
				save.SaveAsync();
			}
		}

		private static ParseObject cloudSave(string aUser)
		{
			foreach (ParseObject save in ParseObject.GetQuery(CLOUD_SAVE).WhereEqualTo("user", aUser).FindAsync().Result)
			{
				return save;
			}
			return null;
		}

		/// <summary>
		/// After a cloud log-in: copies the account's cloud save into the slot in use and loads it.
		/// </summary>
		public void initGameFromCloudLogin()
		{
			ParseObject save = cloudSave(ParseUser.CurrentUser.Username);
			if (save == null)
			{
				Debug.LogError("No saved game in the cloud for " + ParseUser.CurrentUser.Username);
				return;
			}
			foreach (string part in new string[] { "", MONSTERS, INVENTORY, STATS_AND_QUESTS })
			{
				PlayerPrefs.SetString(slotKey(USING_SAVE_GAME_INDEX) + part, save.ContainsKey(CLOUD_PLAYER + part) ? save.Get<string>(CLOUD_PLAYER + part) : string.Empty);
			}
			StartCoroutine(LoadGameASync(USING_SAVE_GAME_INDEX));
		}

		// Empty credentials make an offline game.
		public void SetCloudData(string aUser, string aPassword, string aEmail)
		{
			_cloudUser = aUser;
			Password = aPassword;
			_cloudEmail = aEmail;
			_cloud = aPassword.Length > 0;
		}

		public bool isCloudGame()
		{
			return _cloud;
		}

		public void UpdateLastMap(string aMapName)
		{
			_lastMap = aMapName;
		}

		/// <summary>
		/// Writes the player's record: 0 name, 1 gender, 2 soft and 3 hard currency, 4 last map,
		/// 5 cloud user, 6 cloud email, 7 cloud game (1 or 0), 8 multiplayer name, 9 monster count
		/// (empty before the first monster), 10 multiplayer password, 11 encyclopedia record,
		/// 12 position on the map, 13 conversation to start there.
		/// </summary>
		public void SavePlayerData()
		{
			PlayerMain player = PlayerMain.REF;
			Doorway doorway = player.futureDoorway;
			string mapName = _lastMap != null ? _lastMap : doorway != null ? doorway.targetMap.name : string.Empty;
			List<string> seen = new List<string>();
			foreach (KeyValuePair<int, ESeenMonsterStatuss> breed in player.seenRecord)
			{
				seen.Add(breed.Key + ":" + (int)breed.Value);
			}
			List<string> data = new List<string> {
				player.name, DialogueLua.GetActorField("Player", "Gender").AsString,
				player.softCurrency.ToString(), player.hardCurrency.ToString(), mapName,
				_cloudUser, _cloudEmail, _cloud ? "1" : "0", player.multiplayerName,
				player.monsterCount > 0 ? player.monsterCount.ToString() : string.Empty,
				player.multiplayerPass, string.Join(";", seen),
				doorway != null ? doorway.targetXY.x.ToString(CultureInfo.InvariantCulture) + "," + doorway.targetXY.y.ToString(CultureInfo.InvariantCulture) : string.Empty,
				doorway != null ? doorway.futureNPCChat : string.Empty
			};
			saveSlotPart(string.Empty, JsonSerializer.Serialize(data));
		}

		public void SaveStatsAndQuests()
		{
			saveSlotPart(STATS_AND_QUESTS, PersistentDataManager.GetSaveData());
		}

		private static string[] records(string aValue, char aSeparator)
		{
			return aValue.Length == 0 ? new string[0] : aValue.Split(aSeparator);
		}

		/// <summary>
		/// Makes the slot's game the one in play, a part a frame, telling how far it is in
		/// loadingDetails; then the map-change screen takes the player to the map.
		/// </summary>
		public IEnumerator LoadGameASync(int aIndex)
		{
			USING_SAVE_GAME_INDEX = aIndex;
			string key = slotKey(aIndex);
			List<string> data = getPlayerDataFromIndex(aIndex);

			loadingDetails = "Loading Stats and Quests";
			yield return null;
			PersistentDataManager.ApplySaveData(PlayerPrefs.GetString(key + STATS_AND_QUESTS));
			DialogueLua.SetActorField("Player", "Name", data[0]);
			DialogueLua.SetActorField("Player", "Gender", data[1]);

			loadingDetails = "Loading Player";
			yield return null;
			PlayerMain player = new PlayerMain();
			player.softCurrency = Convert.ToInt32(data[2]);
			player.hardCurrency = Convert.ToInt32(data[3]);
			_lastMap = data[4].Length > 0 ? data[4] : null;
			_cloudUser = data[5];
			_cloudEmail = data[6];
			_cloud = data[7] == "1";
			player.multiplayerName = data[8];
			player.multiplayerPass = data[10];
			foreach (string breed in records(data[11], ';'))
			{
				string[] entry = breed.Split(':');
				player.seenRecord[Convert.ToInt32(entry[0])] = (ESeenMonsterStatuss)Convert.ToInt32(entry[1]);
			}
			player.futureDoorway = new Doorway(_lastMap != null ? _lastMap : Map.ALL[0].name);
			if (data[12].Length > 0)
			{
				string[] xy = data[12].Split(',');
				player.futureDoorway.targetXY = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
			}
			player.futureDoorway.futureNPCChat = data[13];

			loadingDetails = "Loading Monsters";
			yield return null;
			foreach (string record in records(PlayerPrefs.GetString(key + MONSTERS), ','))
			{
				MonsterDataMain monster = new MonsterDataMain();
				monster.FromString(record);
				player.addMonster(monster);
			}

			loadingDetails = "Loading Inventory";
			yield return null;
			foreach (string record in records(PlayerPrefs.GetString(key + INVENTORY), ','))
			{
				InventoryItem entry = new InventoryItem();
				entry.ItemAsString = record;
				player.allItems.Add(entry);
			}

			loadingDetails = "Loading " + player.futureDoorway.targetMap.name;
			yield return null;
			// The game is in play: resting monsters heal from now on, on the map or in the ranch.
			GameTimer.MONSTERS_LISTENING = true;
			Application.LoadLevel("MapChangeSplashScreen");
		}

		public const string RANKING = "TMRank";
		private ParseObject _rankingObject;

		// The player's row of the online ranking (name and score), made at first need.
		public ParseObject rankingObject
		{
			get
			{
				if (_rankingObject == null)
				{
					string name = PlayerMain.REF.multiplayerName;
					foreach (ParseObject row in ParseObject.GetQuery(RANKING).WhereEqualTo("name", name).FindAsync().Result)
					{
						_rankingObject = row;
					}
					if (_rankingObject == null)
					{
						_rankingObject = new ParseObject(RANKING);
						_rankingObject["name"] = name;
						_rankingObject["score"] = 0;
						_rankingObject.SaveAsync();
					}
					mpScore = Convert.ToDouble(_rankingObject["score"]);
				}
				return _rankingObject;
			}
		}

		// 1 for the best score; players with equal scores share a place.
		public int myRank
		{
			get
			{
				ParseObject mine = rankingObject;
				int above = 0;
				foreach (ParseObject row in ParseObject.GetQuery(RANKING).WhereGreaterThan("score", mpScore).FindAsync().Result)
				{
					above++;
				}
				return above + 1;
			}
		}

		public void AddToScore(double aPoints)
		{
			ParseObject mine = rankingObject;
			mpScore += aPoints;
			mine["score"] = mpScore;
			mine.SaveAsync();
		}

		public bool musicOn
		{
			get { return PlayerPrefs.GetInt("musicOn", 1) == 1; }
			set { PlayerPrefs.SetInt("musicOn", value ? 1 : 0); }
		}

		public bool soundsOn
		{
			get { return PlayerPrefs.GetInt("soundsOn", 1) == 1; }
			set { PlayerPrefs.SetInt("soundsOn", value ? 1 : 0); }
		}

		// A save unlocks nothing: only the store's ownsOffline lets an unpaid game past the offline gate.
		public bool offlineUnlocked
		{
			get { return false; }
		}
	}
}
