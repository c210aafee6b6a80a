using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.Player
{
    public class StartTests
    {
        /// <summary>Runs the start program as a person does, with its own data folder, and returns what it printed.</summary>
        internal static string RunPlayer(string dataDir, string input)
        {
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "player.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            info.Environment["GAME_DATA_DIR"] = dataDir;
            using (Process p = Process.Start(info))
            {
                p.StandardInput.Write(input);
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void IntroLeadsToTheMainMenuWhoseSwitchesAreKeptAcrossStarts()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            const string menu = "click Canvas/Intro/ProductLogo/Continue\n";
            string first = RunPlayer(dir, menu + "click Canvas/Menu/MainMenu/Music\nclick Canvas/Menu/MainMenu/Sound\nclick Canvas/Menu/MainMenu/Quality\nquit\n");
            Assert.Contains("sound: Theme plays", first);
            Assert.Contains("Canvas/Menu/MainMenu/Title: RENRATRO - main menu", first);
            Assert.Contains("Canvas/Menu/MainMenu/Music: [on]", first);
            Assert.Contains("sound: Theme stops", first);

            string again = RunPlayer(dir, menu + "quit\n");
            Assert.DoesNotContain("sound: Theme plays", again);
            Assert.Contains("Canvas/Menu/MainMenu/Music: [off]", again);
            Assert.Contains("Canvas/Menu/MainMenu/Sound: [off]", again);
            Assert.Contains("Canvas/Menu/MainMenu/Quality: [off]", again);
            Directory.Delete(dir, true);
        }
    }
}
