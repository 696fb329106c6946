/*
 * Console program that sets a WaveLib mixer level from two command-line arguments, a device type
 * and a number. Main checks and parses the arguments, then hands them to setVolume. setVolume
 * prints every playback mixer name, sets DeviceId to -1 on the chosen side and adjusts the user
 * lines. On the playback side it sets the level and mute state of each line. On the recording side
 * it sets a microphone line's level and selection, or falls back to the first line.
 */
using WaveLib;
using System;
using System.Linq;

namespace ConsoleApplication2
{
    class SystemVolume
    {
        /// <summary>
        /// Any argument count other than two exits silently. The type is upper-cased so "playback"
        /// also matches. int.Parse throws on non-numeric text, and the catch prints that error.
        /// </summary>
        static void Main(string[] args)
        {
            //args:
            //<PLAYBACK或RECORDING> <裝置音量大小的numeric text>
            if (args.Length != 2)
            {
                return;
            }
            try
            {
                new SystemVolume().setVolume(args[0].ToUpper(), int.Parse(args[1]));
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
            }

        }

        private void setVolume(string deviceType, int volume)
        {
            AudioMixer.Mixers mixers = new AudioMixer.Mixers();
            // The names are printed before any change, whatever the device type is.
            for (int index = 0; index < mixers.Playback.Devices.Count; ++index)
            {
                Console.WriteLine("deviceId: " + mixers.Playback.Devices[index].MixerName);
            }
            // A device type other than PLAYBACK or RECORDING changes nothing beyond the printed
            // names.
            if (deviceType.Equals("PLAYBACK"))
            {
                // DeviceId is assigned before UserLines is read, so the lines are taken after that
                // choice.
                mixers.Playback.DeviceId = -1;
                AudioMixer.MixerLines playback = mixers.Playback.UserLines;
                if (playback.Count > 0)
                {
                    if (playback[0].ContainsVolume)
                    {
                        // The request is clamped to [VolumeMin, VolumeMax]. For example, with a
                        // range of 0..65535, 70000 becomes 65535 and -5 becomes 0.
                        playback[0].Volume = volume > playback[0].VolumeMax ? playback[0].VolumeMax : volume < playback[0].VolumeMin ? playback[0].VolumeMin : volume;
                    }
                    if (playback[0].ContainsMute)
                    {
                        playback[0].Mute = false;
                    }
                    // Every line after the first is raised to its maximum. Lines named WAVE… are
                    // unmuted, and MIC or 麥克風 lines are muted.
                    for (int index = 1; index < playback.Count; ++index)
                    {
                        if (playback[index].ContainsVolume)
                        {
                            playback[index].Volume = playback[index].VolumeMax;
                        }
                        if (playback[index].Name.ToUpper().StartsWith("WAVE") && playback[index].ContainsMute)
                        {
                            playback[index].Mute = false;
                        }
                        if (playback[index].Name.ToUpper().StartsWith("MIC") || playback[index].Name.ToUpper().StartsWith("麥克風"))
                        {
                            if (playback[index].ContainsMute)
                            {
                                playback[index].Mute = true;
                            }
                        }
                    }
                }
            }
            else if (deviceType.Equals("RECORDING"))
            {
                mixers.Recording.DeviceId = -1;
                AudioMixer.MixerLines rec = mixers.Recording.UserLines;
                if (rec.Count > 0)
                {
                    bool foundMic = false;
                    int index = 0;
                    // A mic line without a volume control is still unmuted and selected, and the
                    // scan goes on. The break on the first mic line that has a volume leaves index
                    // below rec.Count, which skips the fallback.
                    for (index = 0; index < rec.Count; ++index)
                    {
                        if (rec[index].Name.ToUpper().StartsWith("MIC") || rec[index].Name.ToUpper().StartsWith("麥克風"))
                        {
                            if (rec[index].ContainsMute)
                            {
                                rec[index].Mute = false;
                            }
                            if (rec[index].ContainsSelected)
                            {
                                rec[index].Selected = true;
                                foundMic = true;
                            }
                            if (rec[index].ContainsVolume)
                            {
                                rec[index].Volume = volume > rec[index].VolumeMax ? rec[index].VolumeMax : volume < rec[index].VolumeMin ? rec[index].VolumeMin : volume;
                                break;
                            }
                        }
                    }
                    if (index == rec.Count)
                    {
                        if (rec[0].ContainsVolume)
                        {
                            rec[0].Volume = volume > rec[0].VolumeMax ? rec[0].VolumeMax : volume < rec[0].VolumeMin ? rec[0].VolumeMin : volume;
                        }
                        if (rec[0].ContainsMute)
                        {
                            rec[0].Mute = false;
                        }
                        if (rec[0].ContainsSelected)
                        {
                            rec[0].Selected = !foundMic;
                        }
                    }
                }
            }

        }
    }
}
