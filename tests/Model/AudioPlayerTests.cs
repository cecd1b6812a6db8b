/*
 * Drives an audio player built by AudioPlayerFactory from temporary device and speaker files,
 * checking that playback and the microphone switch a speaker's power output on a simulated IO
 * module. xUnit builds a new instance per test, so each test gets its own temp folder and running
 * module, and Dispose closes the factory's NetIO connections, stops the module and deletes the
 * folder. Only the first device has a power switch, so the speaker list decides whether the coil
 * ever turns on.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using CYLETOR.Ants.App.Model.NetIO;
using CYLETOR.Ants.App.Model.NVRAudio;
using Site;
using Xunit;

namespace CYLETOR.Ants.App.Tests.Model
{
    /// <summary>
    /// Tests sharing an xUnit collection never run in parallel, keeping the simulated devices to
    /// one test at a time.
    /// </summary>
    [Collection("Site devices")]
    public class AudioPlayerTests : IDisposable
    {
        /// <summary>
        /// The coil index the speakers file assigns to the power switch.
        /// </summary>
        const int SwitchIO = 3;
        readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        readonly IOModule powerModule = new IOModule(IPAddress.Parse("127.0.0.33"));

        public AudioPlayerTests()
        {
            Directory.CreateDirectory(folder);
            powerModule.Start();
        }

        public void Dispose()
        {
            NetIOFactory.CloseNetIO();
            powerModule.Stop();
            Directory.Delete(folder, true);
        }

        string WriteFile(string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        string WriteWav(double seconds)
        {
            // 8000 samples a second of one 8-bit channel is one byte per sample, so 0.2 s gives
            // 1600 data bytes; the RIFF size 36 + dataSize is the file length minus the 8-byte
            // RIFF header.
            int dataSize = (int)(8000 * seconds);
            string path = Path.Combine(folder, "alarm.wav");
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                writer.Write(36 + dataSize);
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(8000);
                writer.Write(8000);
                writer.Write((short)1);
                writer.Write((short)8);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(dataSize);
                writer.Write(new byte[dataSize]);
            }
            return path;
        }

        IAudioPlayer CreatePlayer()
        {
            string devices = WriteFile("devices.xml",
                "<Devices><Device name=\"Gate\" ip=\"127.0.0.21\"/><Device name=\"Yard\" ip=\"192.168.100.101\"/></Devices>");
            string speakers = WriteFile("speakers.xml",
                "<Speakers><Speaker ip=\"127.0.0.21\"><PowerSwitch type=\"ICPCON\" ip=\"127.0.0.33\" io=\"" + SwitchIO + "\"/></Speaker></Speakers>");
            // The player is configured by a string of lines: a leading 2, the devices file path
            // and the speakers file path.
            IAudioPlayer player = AudioPlayerFactory.GetPlayer("Verint", "2\n" + devices + "\n" + speakers);
            // The factory is expected to delete the speakers file once it has read it.
            Assert.False(File.Exists(speakers));
            return player;
        }

        /// <summary>Plays on another thread and reports whether the power switch was on meanwhile.</summary>
        bool PlayWatchingSwitch(IAudioPlayer player, string wav, out bool switchedOn)
        {
            bool result = false;
            var play = new Thread(() => result = player.PlayRecord(wav, TimeSpan.FromMilliseconds(500), false, true));
            play.Start();
            switchedOn = false;
            // Polls the coil every 50 ms until playback ends and ORs the readings, so a switch
            // that was on for only part of the playback still counts.
            while (!play.Join(50))
                switchedOn |= powerModule.Coils[SwitchIO];
            return result;
        }

        [Fact]
        public void PlayRecordSwitchesTheSpeakerPowerOnAndOff()
        {
            IAudioPlayer player = CreatePlayer();
            try
            {
                bool switchedOn;
                Assert.True(PlayWatchingSwitch(player, WriteWav(0.2), out switchedOn));
                Assert.True(switchedOn);
                // After a successful play the switch is back off.
                Assert.False(powerModule.Coils[SwitchIO]);

                Assert.False(player.PlayRecord(Path.Combine(folder, "missing.wav"), TimeSpan.Zero, false, false));
            }
            finally
            {
                ((IDisposable)player).Dispose();
            }
        }

        [Fact]
        public void MicrophoneSwitchesPowerAndDeviceState()
        {
            IAudioPlayer player = CreatePlayer();
            try
            {
                // Starting the microphone powers the switched speaker and the player reports the
                // device on; ending it reverses both.
                Assert.False(player.IsDeviceOn());
                Assert.True(player.StartMIC(true));
                Assert.True(powerModule.Coils[SwitchIO]);
                Assert.True(player.IsDeviceOn());
                Assert.True(player.EndMIC(true));
                Assert.False(powerModule.Coils[SwitchIO]);
                Assert.False(player.IsDeviceOn());
            }
            finally
            {
                ((IDisposable)player).Dispose();
            }
        }

        [Fact]
        public void SpeakerListDecidesWhichDevicesPlay()
        {
            IAudioPlayer player = CreatePlayer();
            try
            {
                string wav = WriteWav(0.1);
                Assert.True(player.ClearSpeaker());
                // This address is not in the devices file, so it cannot be added, and with the
                // list cleared there is nothing to play on.
                Assert.False(player.AddSpeaker(new Loudspeaker { IPAddr = IPAddress.Parse("127.0.0.29") }));
                Assert.False(player.PlayRecord(wav, TimeSpan.Zero, false, true));

                Assert.True(player.AddSpeaker(new Loudspeaker { IPAddr = IPAddress.Parse("192.168.100.101") }));
                bool switchedOn;
                Assert.True(PlayWatchingSwitch(player, wav, out switchedOn));
                // The second listed device has no power switch, so playing on it succeeds with the
                // coil left off.
                Assert.False(switchedOn);

                Assert.True(player.RemoveSpeaker(IPAddress.Parse("192.168.100.101")));
                Assert.False(player.PlayRecord(wav, TimeSpan.Zero, false, true));

                // Adding all speakers brings back the first device and with it the switched power.
                Assert.True(player.AddAllSpeaker());
                Assert.True(PlayWatchingSwitch(player, wav, out switchedOn));
                Assert.True(switchedOn);
            }
            finally
            {
                ((IDisposable)player).Dispose();
            }
        }
    }
}
