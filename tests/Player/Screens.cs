using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.Logic.RENRATRO.EmbeddedMaps;
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;
using Newtonsoft.Json;
using Xunit;
using PlayerHost = Player.Host;

namespace Tests.Player
{
    /// <summary>The classes that drive the one scene of the process (the scene's singletons allow one) run one at a time.</summary>
    [CollectionDefinition("Screens", DisableParallelization = true)]
    public class ScreensCollection
    {
    }

    /// <summary>The start program's scene, shared by the tests of the screens, and the steps that bring a game to a turn.</summary>
    public static class Screens
    {
        public const string S = "click Game/MainGameScreen/", End = S + "LeftSideConsole/EndTurnButton";
        public static readonly PlayerHost Host;
        public static MessageManager Mm => MessageManager.Instance;
        public static Game Game => GameHolder.Instance.GetCurrentGameData().Data;

        static Screens()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString()));
            Host = new PlayerHost();
        }

        /// <summary>A local game of Ann and Bob, queued as the new-game screen's Start does; returns what its start showed.</summary>
        public static string NewGame(out Guid ann, out Guid bob, string map = "Map1")
        {
            ToMenu();
            var pics = new[] { "Ann", "Bob" }.Select(n => new PlayerIdNamePic { Id = Guid.NewGuid(), Name = n }).ToList();
            ann = pics[0].Id;
            bob = pics[1].Id;
            var data = new RENRATROAdditionalGameData { KeepPassOrder = true, MapName = map,
                MapDescriptor = MapReader.ReadMap(Mm.GameAssembly, JsonConvert.DeserializeObject<Dictionary<FactionType, int>>, map) };
            return Host.Run(() => Mm.DisplayStartGame(true, GameType.Local, new Guid[0], pics, pics.Select(p => p.Id).ToArray(), Guid.NewGuid(), 0, data));
        }

        /// <summary>Ann (Witches) and Bob (Giants) on Map1 through setup (dwellings 31, 43, 80, 68; scrolls 0 and 1): Ann's first turn of round 1.</summary>
        public static void Round1(out Guid ann, out Guid bob)
        {
            NewGame(out ann, out bob);
            Guid a = ann, b = bob;
            Host.Run(() => Mm.RequestCompleteChooseFaction(FactionType.Witches, a));
            Host.Run(() => Mm.RequestCompleteChooseFaction(FactionType.Giants, b));
            foreach (int f in new[] { 31, 43, 80, 68 })
            {
                Steps("click Game/Map/Field" + f, S + "ConfirmView/Confirm", End);
            }
            Host.Run(() => Mm.RequestCompleteChooseInteger(0, b));
            Host.Step(End);
            Host.Run(() => Mm.RequestCompleteChooseInteger(1, a));
        }

        /// <summary>Leaves a game that an earlier test left running, as its menu's way back does, to the main menu.</summary>
        public static void ToMenu()
        {
            if (GameHolder.Instance.CurrentGameGuid != Guid.Empty)
            {
                Host.Run(() => MainGameScreenManager.Instance.ToMainMenuClicked());
            }
        }

        /// <summary>Runs the input lines; returns what the last one reported.</summary>
        public static string Steps(params string[] lines)
        {
            string report = null;
            foreach (string line in lines)
            {
                report = Host.Step(line);
            }
            return report;
        }

        public static string Line(string term, params object[] args) => string.Format(ScriptLocalization.Get(term), args);
    }
}
