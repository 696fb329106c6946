using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace ConsoleApplication2
{
    // One class, so that the tests sharing mixer.txt run one after another.
    public class SystemVolumeTests
    {
        private static readonly string MixerFile = Path.Combine(AppContext.BaseDirectory, "mixer.txt");

        private const string Play = "#d|t\nA|PLAYBACK|Master|9|0|65535|1|\nA|PLAYBACK|Wave|9|0|255|1|\nA|PLAYBACK|Mic|9|0|100|0|\nA|PLAYBACK|麥克風|9|0|100|0|\nA|PLAYBACK|CD|9|0|100||\n";
        private const string Rec = "A|RECORDING|Line In|9|0|65535|0|1\nA|RECORDING|Mic|9|0|100|1|0\n";
        private const string Other = "B|PLAYBACK|Out|9|0|100|1|\nB|RECORDING|In|9|0|100|1|1\n";
        private const string Names = "deviceId: A\ndeviceId: B\n";

        // Runs the tool as a user does, through its entry point, and returns what it printed.
        private static string Run(string rows, params string[] args)
        {
            File.WriteAllText(MixerFile, rows);
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            Assembly.Load("SystemVolume").EntryPoint.Invoke(null, new object[] { args });
            return output.ToString();
        }

        [Fact]
        public void PlaybackSetsMasterAndOpensOtherLines()
        {
            Assert.Equal(Names, Run(Play + Rec + Other, "playback", "70000"));
            Assert.Equal("#d|t\nA|PLAYBACK|Master|65535|0|65535|0|\nA|PLAYBACK|Wave|255|0|255|0|\nA|PLAYBACK|Mic|100|0|100|1|\nA|PLAYBACK|麥克風|100|0|100|1|\nA|PLAYBACK|CD|100|0|100||\n" + Rec + Other, File.ReadAllText(MixerFile));
        }

        [Fact]
        public void RecordingSelectsAndSetsMicrophone()
        {
            Assert.Equal(Names, Run(Play + Rec + Other, "RECORDING", "500"));
            Assert.Equal(Play + "A|RECORDING|Line In|9|0|65535|0|0\nA|RECORDING|Mic|100|0|100|0|1\n" + Other, File.ReadAllText(MixerFile));
        }

        // No microphone line has a volume control: line 0 gets the level, and keeps the selection
        // only when no microphone took it.
        [Theory]
        [InlineData("A|RECORDING|In|9|0|99|1|0\nA|RECORDING|Mic||||1|0\n", "A|RECORDING|In|50|0|99|0|0\nA|RECORDING|Mic||||0|1\n")]
        [InlineData("A|RECORDING|In|9|0|99|1|0\nA|RECORDING|Mic||||1|\n", "A|RECORDING|In|50|0|99|0|1\nA|RECORDING|Mic||||0|\n")]
        public void RecordingFallsBackToFirstLine(string rows, string expected)
        {
            Run(rows, "RECORDING", "50");
            Assert.Equal(expected, File.ReadAllText(MixerFile));
        }

        [Theory]
        [InlineData("PLAYBACK", "")]
        [InlineData("PLAYBACK x", "The input string 'x' was not in a correct format.\n")]
        [InlineData("MUTE 5", Names)]
        public void BadInputChangesNothing(string args, string expected)
        {
            // What is printed before the stack trace.
            Assert.Equal(expected, Run(Play + Rec + Other, args.Split(' ')).Split("   at ")[0]);
            Assert.Equal(Play + Rec + Other, File.ReadAllText(MixerFile));
        }
    }
}
