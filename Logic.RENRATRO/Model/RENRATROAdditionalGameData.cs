using System;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.RENRATRO.EmbeddedMaps;

namespace garvoVo.Logic.RENRATRO.Model
{
    /// <summary>The options a game is created from (GameLogicController.CreateNewGame); the same data gives the same game.</summary>
    [Serializable]
    public class RENRATROAdditionalGameData : IAdditionalGameData
    {
        /// <summary>Name of the embedded map ("Map1", "LoonLakes", "FireIce1", "FireIce2").</summary>
        public string MapName { get; set; }

        /// <summary>The map read from MapName; the client sets it (MapReader.ReadMap) before creating the game.</summary>
        public MapDescriptor MapDescriptor { get; set; }

        public bool FireAndIceExpansion { get; set; }
        public SelectionMode SelectionMode { get; set; }
        public bool KeepPassOrder { get; set; }

        /// <summary>Each faction starts with the VP of the map's faction score table instead of 20.</summary>
        public bool UseMapScores { get; set; }

        /// <summary>Seed of every random draw of the game (scoring tiles, bonus scrolls, Fire &amp; Ice final scoring).</summary>
        public int RandomSeed { get; set; }
    }
}
