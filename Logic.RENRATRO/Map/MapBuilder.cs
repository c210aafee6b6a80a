using System.Linq;
using garvoVo.Logic.RENRATRO.EmbeddedMaps;
using garvoVo.Logic.RENRATRO.Model.Map;

namespace garvoVo.Logic.RENRATRO.Map
{
    public static class MapBuilder
    {
        /// <summary>
        /// The map of a new game: field ids row by row from 0, neighbours, and the bridge spots (two land fields
        /// that are not adjacent and whose two common neighbours are river cells), all bridges not built.
        /// </summary>
        public static RENRATROMap Build(MapDescriptor descriptor)
        {
            var map = new RENRATROMap();
            // The shorter rows lie half a hex to the right.
            map.MapType = descriptor.Rows.Count > 1 && descriptor.Rows[0].Length < descriptor.Rows[1].Length ? MapType.RenraTro : MapType.SmallM;
            for (int y = 0; y < descriptor.Rows.Count; y++)
            {
                for (int x = 0; x < descriptor.Rows[y].Length; x++)
                {
                    map.FieldsAsList.Add(new MapField { Id = map.FieldsAsList.Count, XCoordinate = x, YCoordinate = y, Color = descriptor.Rows[y][x] });
                }
            }
            foreach (MapField field in map.FieldsAsList)
            {
                field.NeighborIds = map.GetNeighborIds(field.Id);
            }
            foreach (MapField field in map.FieldsAsList.Where(f => f.Color != FieldColor.River))
            {
                foreach (int riverId in field.NeighborIds.Where(id => map.FieldsAsList[id].Color == FieldColor.River))
                {
                    foreach (int otherId in map.FieldsAsList[riverId].NeighborIds)
                    {
                        MapField other = map.FieldsAsList[otherId];
                        if (other.Color == FieldColor.River || otherId == field.Id || field.NeighborIds.Contains(otherId) || field.Locked.ContainsKey(otherId))
                        {
                            continue;
                        }
                        var common = field.NeighborIds.Where(id => other.NeighborIds.Contains(id)).ToList();
                        if (common.Count == 2 && common.All(id => map.FieldsAsList[id].Color == FieldColor.River))
                        {
                            field.BridgesIds.Add(otherId);
                            field.Locked[otherId] = true;
                        }
                    }
                }
            }
            return map;
        }
    }
}
