using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.Player
{
    public class StartTests
    {
        /// <summary>Runs the start program as a person does, with its own data folder, and returns what it printed.</summary>
        private static string RunPlayer(string dataDir, string input)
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
        public void MusicSoundAndQualitySwitchesAreKeptAcrossStarts()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            const string check = "call SoundManager.Play Theme\ncall SoundManager.Play Click\ncall QualityManager.get_QualitySetting\nquit\n";
            string first = RunPlayer(dir, check);
            Assert.Contains("sound: Theme plays", first);
            Assert.Contains("sound: Click plays", first);
            Assert.Contains("QualityManager.get_QualitySetting = True", first);

            RunPlayer(dir, "call SoundManager.TogglePlayMusic false\ncall SoundManager.TogglePlaySoundFX false\ncall QualityManager.set_QualitySetting false\nquit\n");

            string again = RunPlayer(dir, check);
            Assert.DoesNotContain("sound: Theme plays", again);
            Assert.DoesNotContain("sound: Click plays", again);
            Assert.Contains("QualityManager.get_QualitySetting = False", again);
            Directory.Delete(dir, true);
        }
    }
}
