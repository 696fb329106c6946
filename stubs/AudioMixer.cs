// Stand-in for the WaveLib library's AudioMixer classes, which drive the Windows mixer devices
// through winmm.dll. No sound card is here: each mixer line is a row of mixer.txt in the program's
// base directory, "device|PLAYBACK or RECORDING|line name|volume|min|max|mute|selected", and every
// change is written back to that file at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WaveLib
{
    public class AudioMixer
    {
        public class Mixers
        {
            private readonly string path = Path.Combine(AppContext.BaseDirectory, "mixer.txt");
            internal readonly List<string[]> Rows;

            public Mixers()
            {
                Rows = File.ReadAllLines(path).Select(line => line.Split('|')).ToList();
                List<MixerDevice> devices = Rows.Where(IsLine).Select(row => row[0]).Distinct()
                    .Select(name => new MixerDevice { MixerName = name }).ToList();
                Playback = new Mixer(this, "PLAYBACK", devices);
                Recording = new Mixer(this, "RECORDING", devices);
            }

            public Mixer Playback { get; }

            public Mixer Recording { get; }

            // Rows starting with '#' are comments; they are kept when the file is written back.
            internal static bool IsLine(string[] row)
            {
                return row.Length == 8 && !row[0].StartsWith("#");
            }

            internal void Save()
            {
                File.WriteAllLines(path, Rows.Select(row => string.Join("|", row)));
            }
        }

        public class MixerDevice
        {
            public string MixerName { get; set; }
        }

        public class Mixer
        {
            private readonly Mixers mixers;
            private readonly string destination;

            internal Mixer(Mixers mixers, string destination, List<MixerDevice> devices)
            {
                this.mixers = mixers;
                this.destination = destination;
                Devices = devices;
            }

            public List<MixerDevice> Devices { get; }

            // -1 is the default device, the first one.
            public int DeviceId { get; set; }

            public MixerLines UserLines
            {
                get
                {
                    string device = Devices[DeviceId == -1 ? 0 : DeviceId].MixerName;
                    MixerLines lines = new MixerLines();
                    lines.AddRange(mixers.Rows.Where(row => Mixers.IsLine(row) && row[0] == device && row[1] == destination)
                        .Select(row => new MixerLine(mixers, row)));
                    return lines;
                }
            }
        }

        public class MixerLines : List<MixerLine>
        {
        }

        // An empty field means the line has no such control.
        public class MixerLine
        {
            private readonly Mixers mixers;
            private readonly string[] row;

            internal MixerLine(Mixers mixers, string[] row)
            {
                this.mixers = mixers;
                this.row = row;
            }

            public string Name => row[2];

            public bool ContainsVolume => row[3] != "";

            public int Volume
            {
                get { return int.Parse(row[3]); }
                set { Set(3, value.ToString()); }
            }

            public int VolumeMin => int.Parse(row[4]);

            public int VolumeMax => int.Parse(row[5]);

            public bool ContainsMute => row[6] != "";

            public bool Mute
            {
                set { Set(6, value ? "1" : "0"); }
            }

            public bool ContainsSelected => row[7] != "";

            // The mixer records from one source at a time, so selecting a line deselects the
            // other lines of its device and destination.
            public bool Selected
            {
                set
                {
                    if (value)
                    {
                        foreach (string[] other in mixers.Rows.Where(r => Mixers.IsLine(r) && r[0] == row[0] && r[1] == row[1] && r[7] != ""))
                        {
                            other[7] = "0";
                        }
                    }
                    Set(7, value ? "1" : "0");
                }
            }

            private void Set(int field, string value)
            {
                row[field] = value;
                mixers.Save();
            }
        }
    }
}
