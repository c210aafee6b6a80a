using System;
using System.Collections.Generic;
using System.Linq;
using _GarvoVoLibs;
using Assets._GarvoVoLibs.Net;
using Assets.Scripts.Managers;
using Assets.Scripts.RENRATROControls;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Matchmaking;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.Profile;
using garvoVo.BaseLogic.Social;
using garvoVo.Logic.RENRATRO.EmbeddedMaps;
using garvoVo.Logic.RENRATRO.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Managers
{
    /// <summary>Who plays the new game: players of this device (Local) or accounts of the server (Online).</summary>
    public enum GameManagerMode
    {
        Local,
        Online
    }
}

namespace Assets.Scripts.RENRATROScreens
{
    /// <summary>
    /// The new-game screen: seats 1..5 (DropHandlers, one PlayerDropHandler each) and the list of further player tiles
    /// (PlayerContainer). A click on a listed tile seats it (a copy for the AI tile), a click on a seated tile sends it back;
    /// the master in seat 1 stays. Start (two seats or more) creates the game from the options the screen saved in
    /// PlayerPrefs: Map, FireIce (the expansion), Expansion (next round's order is the passing order), MapScore (the map's
    /// starting VP), Shuffle (random seats).
    /// </summary>
    public class NewGameManager : zfMonoBehaviourSingleton<NewGameManager>
    {
        private const int MinPlayers = 2;

        public Toggle SuffleToggle;
        public GameManagerMode mode;
        public GameObject MenuPlayerDragPrefab;
        public GameObject MenuPlayerCopyDragPrefab;
        public GameObject[] DropHandlers;
        public Transform PlayerContainer;
        public Text PlayerInfo;
        public Button StartButton;

        private MenuPlayer[] seats = new MenuPlayer[0];

        /// <summary>A game of this device's players: Player 1 and 2 seated, Players 3 to 5 and the AI tiles in the list.</summary>
        public virtual void InitLocalGame()
        {
            Clear();
            mode = GameManagerMode.Local;
            SuffleToggle.isOn = 1 == PlayerPrefs.GetInt("Shuffle", 0);
            PlayerInfo.gameObject.SetActive(false);
            for (int i = 0; i < DropHandlers.Length; i++)
            {
                GameObject tile = Instantiate(MenuPlayerDragPrefab);
                string name = "Player " + (i + 1);
                tile.GetComponent<MenuPlayer>().Init(i == 0, false, 0, name, new FriendInfo { garvoVoAccountID = Guid.NewGuid(), DisplayName = name }, string.Empty);
                if (i < MinPlayers)
                {
                    Seat(tile, i);
                }
                else
                {
                    Place(tile, PlayerContainer);
                }
                if (i > 0)
                {
                    tile.GetComponent<Button>().onClick.AddListener(() => PlayerClicked(tile));
                }
            }
            ListAI();
        }

        /// <summary>The AI tiles (as RENRATRONewGameManager lists them), one per level of ParameterHolder.AIDifficulties, the level in the name.</summary>
        private void ListAI()
        {
            string[] levels = ParameterHolder._.AIDifficulties ?? new string[0];
            for (int level = 0; level < Math.Max(1, levels.Length); level++)
            {
                GameObject ai = Instantiate(MenuPlayerCopyDragPrefab);
                string name = levels.Length == 0 ? "AI" : "AI (" + levels[level] + ")";
                ai.name = ai.transform.name = "AI" + (levels.Length == 0 ? "" : levels[level]);
                ai.GetComponent<MenuPlayer>().Init(false, true, level, name, new FriendInfo { DisplayName = name, IsAI = true, ProfilePicUrl = "AI_2" }, "AI_2");
                Place(ai, PlayerContainer);
                ai.GetComponent<Button>().onClick.AddListener(() => PlayerClicked(ai));
            }
        }

        /// <summary>A game with friends of the account (online; RENRATRONewGameManager brings the account and its friends).</summary>
        public virtual void InitCustomGame()
        {
            Clear();
            mode = GameManagerMode.Online;
        }

        /// <summary>Empties the seats and the list.</summary>
        public void Clear()
        {
            seats = new MenuPlayer[DropHandlers.Length];
            foreach (GameObject seat in DropHandlers)
            {
                var handler = seat.GetComponent<PlayerDropHandler>();
                if (handler.Content != null)
                {
                    Destroy(handler.Content);
                }
                handler.Content = null;
                handler.CheckContent();
            }
            foreach (MenuPlayer listed in PlayerContainer.GetComponentsInChildren<MenuPlayer>(true))
            {
                Destroy(listed.gameObject);
            }
            PlayerInfo.gameObject.SetActive(true);
            StartButton.interactable = false;
        }

        public void SetPlayer(MenuPlayer player, int slot)
        {
            seats[slot] = player;
            StartButton.interactable = seats.Count(p => p != null) >= MinPlayers;
        }

        /// <summary>A listed tile goes to the first free seat (the AI tile: a copy of it); a seated one back to the list.</summary>
        public void PlayerClicked(GameObject tile)
        {
            MonoBehaviourSingleton<SoundManager>.Instance.Play("Click");
            int seated = Array.FindIndex(seats, p => p != null && p.gameObject == tile);
            if (seated >= 0)
            {
                if (tile.GetComponent<PlayerCopyDragHandler>() != null)
                {
                    Destroy(tile);
                }
                else
                {
                    Place(tile, PlayerContainer);
                }
                DropHandlers[seated].GetComponent<PlayerDropHandler>().CheckContent();
                SetPlayer(null, seated);
                return;
            }
            int free = Array.IndexOf(seats, null);
            if (free < 0)
            {
                return;
            }
            if (tile.GetComponent<PlayerCopyDragHandler>() != null)
            {
                MenuPlayer original = tile.GetComponent<MenuPlayer>();
                GameObject copy = Instantiate(tile);
                copy.GetComponent<MenuPlayer>().Init(false, true, original.AILevel, original.Name,
                    new FriendInfo { garvoVoAccountID = Guid.NewGuid(), DisplayName = original.Name, IsAI = true, ProfilePicUrl = original.PicUrl }, original.PicUrl);
                copy.GetComponent<Button>().onClick.RemoveAllListeners();
                copy.GetComponent<Button>().onClick.AddListener(() => PlayerClicked(copy));
                tile = copy;
            }
            Seat(tile, free);
        }

        /// <summary>The Start button: queues the start of the game with the seated players.</summary>
        public void StartClicked()
        {
            List<MenuPlayer> players = seats.Where(p => p != null).ToList();
            if (players.Count < MinPlayers)
            {
                return;
            }
            MonoBehaviourSingleton<SoundManager>.Instance.Play("Click");
            PlayerPrefs.SetInt("Shuffle", SuffleToggle.isOn ? 1 : 0);
            var random = new System.Random();
            if (SuffleToggle.isOn)
            {
                players = players.OrderBy(p => random.Next()).ToList();
            }
            List<PlayerIdNamePic> pics = players.Select(p => new PlayerIdNamePic { Id = p.Id, Name = p.Name, ImageUrl = p.PicUrl }).ToList();
            Guid[] ai = players.Where(p => p.IsAI).Select(p => p.Id).ToArray();
            if (mode == GameManagerMode.Online)
            {
                // The server keeps the game; it starts here with the account's seat, and each invited account gets an invitation.
                RENRATROAdditionalGameData online = Options(pics, GameType.OnlineGame);
                MapDescriptor map = online.MapDescriptor;
                online.MapDescriptor = null;
                MessageManager.GameHub.CreateCustomGame(new CreateCustomGameSignal { AdditionalGameData = online, AiPlayers = ai.ToList() }).Done(id =>
                {
                    online.MapDescriptor = map;
                    MessageManager._.DisplayStartGame(false, online.GameType, ai, pics, new[] { garvoVoIdentityManager.Instance.garvoVoId }, online.GameId, online.TurnTimeInMinutes, online);
                });
                return;
            }
            RENRATROAdditionalGameData data = Options(pics, GameType.Local);
            MessageManager._.DisplayStartGame(true, GameType.Local, ai, pics,
                players.Where(p => !p.IsAI).Select(p => p.Id).ToArray(), data.GameId, data.TurnTimeInMinutes, data);
        }

        /// <summary>
        /// A new game's creation data from the options this screen saved: an online game (OnlineGame of friends, Casual of
        /// matchmaking) gives a day for each turn, the matchmaking one counted from each turn's end (TurnTimeHelper).
        /// </summary>
        public static RENRATROAdditionalGameData Options(List<PlayerIdNamePic> pics, GameType type)
        {
            string map = PlayerPrefs.GetString("Map", "Map1");
            return new RENRATROAdditionalGameData
            {
                GameId = Guid.NewGuid(),
                GameType = type,
                TurnTimeInMinutes = type == GameType.Local ? 0 : 24 * 60,
                SortedPlayerNamePairs = pics,
                CustomGameTimeoutMode = CustomGameTimeoutMode.None,
                RankedGameTimeMode = type == GameType.Casual ? RankedGameTimeMode.Linear : RankedGameTimeMode.NotRanked,
                MapName = map,
                MapDescriptor = MapReader.ReadMap(MessageManager._.GameAssembly, JsonHelper.Deserialize<Dictionary<FactionType, int>>, map),
                FireAndIceExpansion = 1 == PlayerPrefs.GetInt("FireIce", 0),
                KeepPassOrder = 1 == PlayerPrefs.GetInt("Expansion", 1),
                UseMapScores = 1 == PlayerPrefs.GetInt("MapScore", 1),
                SelectionMode = SelectionMode.Free,
                RandomSeed = new System.Random().Next()
            };
        }

        private void Seat(GameObject tile, int slot)
        {
            Place(tile, DropHandlers[slot].transform);
            var handler = DropHandlers[slot].GetComponent<PlayerDropHandler>();
            handler.Content = tile;
            handler.CheckContent();
            SetPlayer(tile.GetComponent<MenuPlayer>(), slot);
        }

        private static void Place(GameObject tile, Transform parent)
        {
            tile.transform.SetParent(parent);
            tile.transform.localPosition = Vector3.zero;
            tile.transform.localScale = Vector3.one;
            tile.transform.localRotation = Quaternion.identity;
        }
    }
}
