namespace BriviRel.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using AxBriviRel;
    using BriviRelStub;
    using Xunit;
    using AxHost = System.Windows.Forms.AxHost;

    public class AxBriviRelXTests : IDisposable
    {
        private readonly AxBriviRelX player = new AxBriviRelX();
        private readonly BriviRelXStub control = new BriviRelXStub();
        /// <summary>
        /// A new GUID per instance keeps the folders of separate tests apart.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public AxBriviRelXTests()
        {
            control.AttachTo(player);
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            player.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Attaches the way the wrapper does under Mono, where no control can be created.
        /// </summary>
        private class UnattachedPlayer : AxBriviRelX
        {
            public void Attach()
            {
                // Runs the wrapper's own attach and sink steps without creating a control; the
                // test expects every call afterwards to throw.
                AttachInterfaces();
                CreateSink();
            }

            public void Detach()
            {
                // Undoes CreateSink before the player is disposed.
                DetachSink();
            }
        }

        /// <summary>
        /// A mono 8-bit PCM WAV at 8000 bytes a second: 4000 bytes of data last 500 ms.
        /// </summary>
        private string WriteWave()
        {
            string path = Path.Combine(folder, "tone.wav");
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write("RIFF".ToCharArray());
                // The RIFF size counts everything after this field: 4 for WAVE, 8 + 16 for the fmt
                // chunk and 8 for the data header make 36, plus 4000 data bytes.
                writer.Write(36 + 4000);
                writer.Write("WAVEfmt ".ToCharArray());
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(8000);
                writer.Write(8000);
                // Block align 1 and 8 bits per sample give one byte per sample at 8000 samples a
                // second.
                writer.Write((short)1);
                writer.Write((short)8);
                writer.Write("data".ToCharArray());
                writer.Write(4000);
                writer.Write(new byte[4000]);
            }
            return path;
        }

        [Fact]
        public void WithoutAnAttachedControlEveryCallThrows()
        {
            using (UnattachedPlayer unattached = new UnattachedPlayer())
            {
                unattached.Attach();
                Assert.Throws<AxHost.InvalidActiveXStateException>(() => unattached.Play());
                // Property get and set are expected to throw, as well as methods.
                Assert.Throws<AxHost.InvalidActiveXStateException>(() => unattached.Volume);
                Assert.Throws<AxHost.InvalidActiveXStateException>(() => unattached.Volume = 1);
                unattached.Detach();
            }
        }

        [Fact]
        public void Playback()
        {
            Assert.Equal(BriviRelXStub.Succeeded, player.OpenFile(WriteWave()));
            // 4000 data bytes * 1000 / 8000 bytes a second = 500 ms.
            Assert.Equal(500, player.GetDuration());
            // GetTotalTrack is expected to be 1 while a file is open and 0 after CloseFile.
            Assert.Equal(1, player.GetTotalTrack());
            Assert.Equal(BriviRelXStub.Stopped, player.GetMediaState());
            player.Play();
            Assert.Equal(BriviRelXStub.Playing, player.GetMediaState());
            player.Pause();
            Assert.Equal(BriviRelXStub.Paused, player.GetMediaState());
            player.Stop();
            Assert.Equal(BriviRelXStub.Stopped, player.GetMediaState());
            player.CloseFile();
            Assert.Equal(BriviRelXStub.Closed, player.GetMediaState());
            Assert.Equal(0, player.GetTotalTrack());
            Assert.Equal(BriviRelXStub.Refused, player.OpenFile(Path.Combine(folder, "missing.wav")));
        }

        [Fact]
        public void Seeking()
        {
            player.OpenFile(WriteWave());
            player.SetPosition(250);
            Assert.Equal(250, player.GetPosition());
            Assert.Equal(1, player.CheckIsGetPosition());
        }

        [Fact]
        public void VideoGeometry()
        {
            Assert.Equal(BriviRelXStub.Succeeded, player.SetVideoRect(10, 20, 320, 240));
            int left = 0, top = 0, width = 0, height = 0;
            player.GetVideoRect(ref left, ref top, ref width, ref height);
            Assert.Equal(new[] { 10, 20, 320, 240 }, new[] { left, top, width, height });
            Assert.Equal(BriviRelXStub.Succeeded, player.SetVideoRatio(16f / 9f));
            player.AspectRatioMode = BriviRel.TMPAspectRatio.marLetterBox;
            player.AxBorderStyle = BriviRel.TxActiveFormBorderStyle.afbSunken;
            Assert.Equal(BriviRel.TMPAspectRatio.marLetterBox, player.AspectRatioMode);
            Assert.Equal(BriviRel.TxActiveFormBorderStyle.afbSunken, player.AxBorderStyle);
        }

        [Fact]
        public void Audio()
        {
            // Device names come back joined by CRLF, so the last index is accepted and one past it
            // refused.
            string[] devices = player.GetAudioDevices().Split(new[] { "\r\n" }, StringSplitOptions.None);
            Assert.Equal(BriviRelXStub.Succeeded, player.SetAudioDevice(devices.Length - 1));
            Assert.Equal(BriviRelXStub.Refused, player.SetAudioDevice(devices.Length));
            player.Volume = 70;
            player.AudioTrack = 2;
            Assert.Equal(70, player.Volume);
            Assert.Equal(2, player.AudioTrack);
        }

        [Fact]
        public void Snapshot()
        {
            string path = Path.Combine(folder, "frame.bmp");
            // A non-empty rectangle is needed, or CapImage is refused.
            player.SetVideoRect(0, 0, 64, 48);
            Assert.Equal(BriviRelXStub.Succeeded, player.CapImage(path));
            Assert.True(File.Exists(path));
        }

        [Fact]
        public void Licence()
        {
            Assert.Equal(BriviRelXStub.Refused, player.SetSN("user", "serial", "check"));
        }

        [Fact]
        public void Events()
        {
            List<string> raised = new List<string>();
            // Each handler records whether the sender is the wrapper itself, so the list checks
            // both the sender and the order of the four events.
            player.OnCreate += (sender, e) => raised.Add(sender == player ? "OnCreate" : "other");
            player.OnActivate += (sender, e) => raised.Add(sender == player ? "OnActivate" : "other");
            player.OnDeactivate += (sender, e) => raised.Add(sender == player ? "OnDeactivate" : "other");
            player.OnDestroy += (sender, e) => raised.Add(sender == player ? "OnDestroy" : "other");
            player.Init(1, 2);
            player.UnInit();
            Assert.Equal(new[] { "OnCreate", "OnActivate", "OnDeactivate", "OnDestroy" }, raised);
        }
    }
}
