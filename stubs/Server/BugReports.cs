// Stand-in for the company's log server: a bug report (its text, the account, the game it is about and the time) is kept
// as a record of the server stand-in; the upload fails while the server cannot be reached.
using System;
using Promises;

namespace Net.Net
{
    [Serializable]
    public class BugReport
    {
        public string Text { get; set; }
        public Guid Account { get; set; }
        public Guid GameId { get; set; }
        public string GamePrefix { get; set; }
        public DateTime Time { get; set; }
    }

    public static class BugReports
    {
        public const string Reports = "bugreports";

        /// <summary>Keeps the report; the promise gives its id.</summary>
        public static Promise<string> Upload(Guid account, Guid gameId, string text, string gamePrefix)
        {
            return Ratings.IfReachable(() =>
            {
                Guid id = Guid.NewGuid();
                ServerStore.Write(Reports, id, new BugReport { Text = text, Account = account, GameId = gameId, GamePrefix = gamePrefix, Time = DateTime.UtcNow });
                return id.ToString();
            });
        }
    }
}
