// Stand-in for the I2 Localization plug-in: terms are looked up in Localization.tsv beside the program
// ("term<TAB>English text" lines); a missing term gives the term itself.
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        private static Dictionary<string, string> terms;

        public static string Get(string term)
        {
            if (terms == null)
            {
                var loaded = new Dictionary<string, string>();
                string file = Path.Combine(AppContext.BaseDirectory, "Localization.tsv");
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0)
                        {
                            loaded[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                terms = loaded;
            }
            string text;
            return term != null && terms.TryGetValue(term, out text) ? text : term;
        }
    }

    /// <summary>The plug-in's other way to a term's text: the same lookup.</summary>
    public static class LocalizationManager
    {
        public static string GetTermTranslation(string term)
        {
            return ScriptLocalization.Get(term);
        }
    }
}
