using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.Social;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.EmbeddedMaps;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;
using Newtonsoft.Json;
using Xunit;
using G = garvoVo.Logic.RENRATRO.Controller.GameLogicController;

namespace Tests.Logic
{
    /// <summary>A message manager recording each call: method name (without Interaction/Display) and arguments.</summary>
    public class Recorder : DispatchProxy
    {
        public readonly List<(string Name, object[] Args)> Calls = new List<(string, object[])>();

        protected override object Invoke(MethodInfo method, object[] args)
        {
            Calls.Add((method.Name.Replace("Interaction", "").Replace("Display", ""), args));
            return null;
        }
    }

    /// <summary>A game of the rules library played through its requests, with a recording message manager: the seats, the
    /// decision asked last, a step and its expected decision, a refused request.</summary>
    public abstract class LogicTest
    {
        protected readonly IRENRATROMessageManager mm = DispatchProxy.Create<IRENRATROMessageManager, Recorder>();
        protected readonly Guid[] ids;
        protected Game game;
        private readonly Func<string, bool> isDecision;

        /// <param name="isDecision">Which recorded calls are decisions (the others are displays).</param>
        protected LogicTest(int seats, Func<string, bool> isDecision)
        {
            ids = Enumerable.Range(0, seats).Select(i => Guid.NewGuid()).ToArray();
            this.isDecision = isDecision;
        }

        protected LogicTest(int seats, params string[] decisions) : this(seats, decisions.Contains)
        {
        }

        protected List<(string Name, object[] Args)> Calls => ((Recorder)(object)mm).Calls;
        protected (string Name, object[] Args) Last => Calls.Last(c => isDecision(c.Name));
        // The decision asked last and the seat it is asked of, e.g. "PlayerTurn1".
        protected string Asked => Last.Name + Array.IndexOf(ids, (Guid)Last.Args[0]);
        protected garvoVo.Logic.RENRATRO.Model.Player P(int seat) => game.Players[ids[seat]];
        protected int[] Res(int seat) => P(seat).Ressources;
        protected List<MapField> Fields => game.Map.FieldsAsList;

        /// <summary>A new game of the first players seats on the map (free faction choice).</summary>
        protected Game New(string map, int players, bool fireAndIce = false, bool useMapScores = false, int seed = 5) => G.CreateNewGame(GameType.Local,
            Guid.Empty, 5, ids.Take(players).Select(id => new PlayerIdNamePic { Id = id }).ToList(), CustomGameTimeoutMode.None, RankedGameTimeMode.NotRanked,
            fireAndIce, SelectionMode.Free, MapReader.ReadMap(typeof(MapReader).Assembly, JsonConvert.DeserializeObject<Dictionary<FactionType, int>>, map), false,
            useMapScores, seed);

        /// <summary>Puts the seat's building on the field (without the rules), as set up for a test.</summary>
        protected void Put(int seat, int field, BuildingType building)
        {
            (Fields[field].Owner, Fields[field].Building) = (ids[seat], building);
            P(seat).OwnedFields.Add(field);
            Res(seat)[(int)RessourceType.HouseCounter + (int)building]++;
        }

        protected void Do(string expected, Action request)
        {
            request();
            Assert.Equal(expected, Asked);
        }

        // Refused: the game unchanged, the same decision asked again.
        protected void Refused(Action request)
        {
            string json = JsonConvert.SerializeObject(game), asked = Asked;
            int count = Calls.Count;
            request();
            Assert.Equal((json, asked, count + 1), (JsonConvert.SerializeObject(game), Asked, Calls.Count));
        }
    }
}
