using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;

namespace garvoVo.Logic.RENRATRO.EmbeddedMaps
{
    /// <summary>
    /// Reads the maps embedded in the logic assembly, one resource "garvoVo.Logic.RENRATRO.EmbeddedMaps.NAME.txt"
    /// per map: lines starting with # are comments and blank lines are skipped; then one line per row (y) with
    /// the terrain names of its cells separated by spaces (x = column, river cells included; "Plains" or a
    /// FieldColor name); from the first line starting with { to the end, the faction score table as JSON.
    /// </summary>
    public static class MapReader
    {
        private const string ResourcePrefix = "garvoVo.Logic.RENRATRO.EmbeddedMaps.";

        public static MapDescriptor ReadMap(Assembly assembly, Func<string, Dictionary<FactionType, int>> readScores, string mapName)
        {
            Stream stream = mapName == null ? null : assembly.GetManifestResourceStream(ResourcePrefix + mapName + ".txt");
            if (stream == null)
            {
                throw new ArgumentException("Unknown map: " + mapName, nameof(mapName));
            }
            string[] lines;
            using (var reader = new StreamReader(stream))
            {
                lines = reader.ReadToEnd().Split('\n');
            }
            var rows = new List<FieldColor[]>();
            int i = 0;
            for (; i < lines.Length && !lines[i].TrimStart().StartsWith("{"); i++)
            {
                string line = lines[i].Trim();
                if (line.Length > 0 && !line.StartsWith("#"))
                {
                    rows.Add(Array.ConvertAll(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries), ParseTerrain));
                }
            }
            return new MapDescriptor
            {
                Name = mapName,
                Rows = rows,
                FactionScores = readScores(string.Join("\n", lines, i, lines.Length - i))
            };
        }

        private static FieldColor ParseTerrain(string name)
        {
            if (name == "Plains")
            {
                return FieldColor.Fields;
            }
            if (Array.IndexOf(Enum.GetNames(typeof(FieldColor)), name) < 0)
            {
                throw new FormatException("Unknown terrain in map: " + name);
            }
            return (FieldColor)Enum.Parse(typeof(FieldColor), name);
        }
    }
}
