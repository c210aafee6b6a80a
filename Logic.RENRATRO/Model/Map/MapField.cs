using System;
using System.Collections.Generic;

namespace garvoVo.Logic.RENRATRO.Model.Map
{
    /// <summary>One cell of the map (land hex or river cell).</summary>
    public class MapField
    {
        public MapField()
        {
            Owner = Guid.Empty;
            Building = BuildingType.NotAsigned;
            CityIndex = -1;
            NeighborIds = new List<int>();
            BridgesIds = new List<int>();
            Locked = new Dictionary<int, bool>();
        }

        public MapField(MapField other)
        {
            Id = other.Id;
            XCoordinate = other.XCoordinate;
            YCoordinate = other.YCoordinate;
            Color = other.Color;
            Owner = other.Owner;
            Building = other.Building;
            CityIndex = other.CityIndex;
            NeighborIds = new List<int>(other.NeighborIds);
            BridgesIds = new List<int>(other.BridgesIds);
            Locked = new Dictionary<int, bool>(other.Locked);
        }

        /// <summary>Index in RENRATROMap.FieldsAsList.</summary>
        public int Id { get; set; }

        /// <summary>Column, river cells included.</summary>
        public int XCoordinate { get; set; }

        /// <summary>Row.</summary>
        public int YCoordinate { get; set; }

        public FieldColor Color { get; set; }

        /// <summary>Id of the player whose building stands here; Guid.Empty when free.</summary>
        public Guid Owner { get; set; }

        public BuildingType Building { get; set; }

        /// <summary>Index of the town the field belongs to; -1 when in no town.</summary>
        public int CityIndex { get; set; }

        /// <summary>Ids of the directly adjacent cells, land and river.</summary>
        public List<int> NeighborIds { get; set; }

        /// <summary>Ids of the land fields a bridge from here can reach.</summary>
        public List<int> BridgesIds { get; set; }

        /// <summary>Per id of BridgesIds: true while that bridge is not built.</summary>
        public Dictionary<int, bool> Locked { get; set; }
    }
}
