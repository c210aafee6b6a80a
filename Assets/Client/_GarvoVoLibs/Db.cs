using System;

namespace Assets._GarvoVoLibs
{
    /// <summary>
    /// The company log as the files inside the Assets.* namespaces reach it (there _GarvoVoLibs.Db names this class):
    /// writes to the same log as _GarvoVoLibs.Db.
    /// </summary>
    public static class Db
    {
        public static void LogException(string message, Exception e)
        {
            global::_GarvoVoLibs.Db.LogException(message, e);
        }

        /// <summary>context: the object the failure is about, added to the line when given.</summary>
        public static void LogException(string message, Exception e, object context)
        {
            global::_GarvoVoLibs.Db.LogException(context == null ? message : message + " (" + context + ")", e);
        }
    }
}
