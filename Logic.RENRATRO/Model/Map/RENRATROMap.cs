using System.Collections.Generic;
using garvoVo.Logic.RENRATRO.EmbeddedMaps;

namespace garvoVo.Logic.RENRATRO.Model.Map
{
    /// <summary>The map of a game: its fields in id order (id = index).</summary>
    public class RENRATROMap
    {
        public RENRATROMap()
        {
            FieldsAsList = new List<MapField>();
        }

        public RENRATROMap(RENRATROMap other)
        {
            MapType = other.MapType;
            FieldsAsList = new List<MapField>();
            foreach (MapField field in other.FieldsAsList)
            {
                FieldsAsList.Add(field == null ? null : new MapField(field));
            }
            if (other.Fields != null)
            {
                Fields = new Dictionary<int, MapField>();
                foreach (KeyValuePair<int, MapField> pair in other.Fields)
                {
                    Fields[pair.Key] = pair.Value == null ? null : new MapField(pair.Value);
                }
            }
        }

        /// <summary>Fields by id as saved by older versions; new maps leave it null (the client copies it into FieldsAsList).</summary>
        public Dictionary<int, MapField> Fields { get; set; }

        public List<MapField> FieldsAsList { get; set; }

        public MapType MapType { get; set; }

        /// <summary>
        /// Ids of the hex neighbours (land and river) of a field, from the coordinates. Rows are offset by half a
        /// hex: with MapType.SmallM the odd rows lie half a hex to the right, with MapType.RenraTro the even rows.
        /// </summary>
        public List<int> GetNeighborIds(int fieldId)
        {
            MapField field = FieldsAsList[fieldId];
            int x = field.XCoordinate;
            int y = field.YCoordinate;
            bool shiftedRight = (y % 2 == 1) == (MapType == MapType.SmallM);
            int left = shiftedRight ? x : x - 1;
            var result = new List<int>();
            AddFieldAt(result, x - 1, y);
            AddFieldAt(result, x + 1, y);
            AddFieldAt(result, left, y - 1);
            AddFieldAt(result, left + 1, y - 1);
            AddFieldAt(result, left, y + 1);
            AddFieldAt(result, left + 1, y + 1);
            return result;
        }

        private void AddFieldAt(List<int> ids, int x, int y)
        {
            MapField found = FieldsAsList.Find(f => f != null && f.XCoordinate == x && f.YCoordinate == y);
            if (found != null)
            {
                ids.Add(found.Id);
            }
        }
    }
}
