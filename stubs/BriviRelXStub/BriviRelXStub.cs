// A stand-in for the BriviRel ActiveX control, a media player that neither COM nor Mono can host
// here. It decodes, draws and plays nothing: it keeps what it is given, reads a WAV file's header
// for the duration, and raises the control's events on its one connection point.
// Return codes: Succeeded (0) when a call is done, Refused (-1) when it is not.
// GetMediaState: Closed (0), Stopped (1), Playing (2), Paused (3).
namespace BriviRelStub
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Text;
    using AxBriviRel;
    using BriviRel;

    public class BriviRelXStub : IBriviRelX, IConnectionPointContainer, IConnectionPoint
    {
        public const int Succeeded = 0;
        public const int Refused = -1;
        public const int Closed = 0;
        public const int Stopped = 1;
        public const int Playing = 2;
        public const int Paused = 3;
        private const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);
        private static readonly string[] AudioRenders = { "Stand-in output 1", "Stand-in output 2" };

        private readonly Dictionary<int, IBriviRelXEvents> sinks = new Dictionary<int, IBriviRelXEvents>();
        private int lastCookie;
        private int mainWindow, subWindow, videoRenderType, audioRender;
        private float videoRatio;
        private Rectangle videoRect;
        private int mediaState = Closed;
        private int duration, position;

        public int Volume { get; set; }
        public int AudioTrack { get; set; }
        public TMPAspectRatio AspectRatioMode { get; set; }
        public TxActiveFormBorderStyle AxBorderStyle { get; set; }
        public uint Color { get; set; }

        /// <summary>
        /// Does the host's part: AxHost would hand the control that COM created to
        /// AttachInterfaces, and CreateSink would advise the wrapper's multicaster on it.
        /// </summary>
        public void AttachTo(AxBriviRelX host)
        {
            typeof(AxBriviRelX).GetField("ocx", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(host, this);
            int cookie;
            Advise(new AxBriviRelXEventMulticaster(host), out cookie);
        }

        public int SetSN(string AUseName, string ASN, string ACS)
        {
            return Refused;
        }

        public int Init(int AMainVWHwnd, int ASubVWHwnd)
        {
            mainWindow = AMainVWHwnd;
            subWindow = ASubVWHwnd;
            Fire(sink => sink.OnCreate());
            Fire(sink => sink.OnActivate());
            return Succeeded;
        }

        public int UnInit()
        {
            Fire(sink => sink.OnDeactivate());
            Fire(sink => sink.OnDestroy());
            return Succeeded;
        }

        public int SetVideoRenderType(int AVRT)
        {
            videoRenderType = AVRT;
            return Succeeded;
        }

        public int OpenFile(string AFileName)
        {
            int milliseconds = File.Exists(AFileName) ? WaveDuration(AFileName) : Refused;
            if (milliseconds == Refused)
            {
                return Refused;
            }
            duration = milliseconds;
            position = 0;
            mediaState = Stopped;
            return Succeeded;
        }

        public int CloseFile()
        {
            duration = 0;
            position = 0;
            mediaState = Closed;
            return Succeeded;
        }

        public int Play()
        {
            return ChangeState(Playing);
        }

        public int Pause()
        {
            return ChangeState(Paused);
        }

        public int Stop()
        {
            return ChangeState(Stopped);
        }

        public int GetTotalTrack()
        {
            return CheckIsGetPosition();
        }

        public int GetDuration()
        {
            return duration;
        }

        public int GetMediaState()
        {
            return mediaState;
        }

        public int SetVideoRatio(float AValue)
        {
            videoRatio = AValue;
            return Succeeded;
        }

        /// <summary>
        /// Writes a blank bitmap of the video rectangle's size, a placeholder for the frame.
        /// </summary>
        public int CapImage(string AFileName)
        {
            if (videoRect.Width <= 0 || videoRect.Height <= 0)
            {
                return Refused;
            }
            using (Bitmap image = new Bitmap(videoRect.Width, videoRect.Height))
            {
                image.Save(AFileName, ImageFormat.Bmp);
            }
            return Succeeded;
        }

        public int CheckIsGetPosition()
        {
            return mediaState == Closed ? 0 : 1;
        }

        public int SetVideoRect(int ALeft, int ATop, int AWidth, int AHeight)
        {
            videoRect = new Rectangle(ALeft, ATop, AWidth, AHeight);
            return Succeeded;
        }

        public int GetVideoRect(ref int ALeft, ref int ATop, ref int AWidth, ref int AHeight)
        {
            ALeft = videoRect.Left;
            ATop = videoRect.Top;
            AWidth = videoRect.Width;
            AHeight = videoRect.Height;
            return Succeeded;
        }

        public int GetPosition()
        {
            return position;
        }

        public void SetPosition(int AValue)
        {
            position = Math.Max(0, Math.Min(AValue, duration));
        }

        public string GetAudioRenderList()
        {
            return string.Join("\r\n", AudioRenders);
        }

        public int SetAudioRender(int ADevIndex)
        {
            if (ADevIndex < 0 || ADevIndex >= AudioRenders.Length)
            {
                return Refused;
            }
            audioRender = ADevIndex;
            return Succeeded;
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            ppCP = null;
            if (riid != typeof(IBriviRelXEvents).GUID)
            {
                throw new COMException("No connection point for this interface.", CONNECT_E_NOCONNECTION);
            }
            ppCP = this;
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            throw new NotImplementedException();
        }

        public void GetConnectionInterface(out Guid pIID)
        {
            pIID = typeof(IBriviRelXEvents).GUID;
        }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            ppCPC = this;
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            pdwCookie = ++lastCookie;
            // A sink lacking IBriviRelXEvents makes this cast throw InvalidCastException, where
            // COM's Advise fails with CONNECT_E_CANNOTCONNECT.
            sinks.Add(pdwCookie, (IBriviRelXEvents)pUnkSink);
        }

        public void Unadvise(int dwCookie)
        {
            // An unknown cookie is ignored here, where COM's Unadvise fails with
            // CONNECT_E_NOCONNECTION.
            sinks.Remove(dwCookie);
        }

        public void EnumConnections(out IEnumConnections ppEnum)
        {
            throw new NotImplementedException();
        }

        private int ChangeState(int state)
        {
            if (mediaState == Closed)
            {
                return Refused;
            }
            mediaState = state;
            return Succeeded;
        }

        private void Fire(Action<IBriviRelXEvents> raise)
        {
            foreach (IBriviRelXEvents sink in new List<IBriviRelXEvents>(sinks.Values))
            {
                raise(sink);
            }
        }

        /// <summary>
        /// Reads a RIFF/WAVE header: the "fmt " chunk's byte rate and the "data" chunk's size give
        /// the duration in milliseconds. Any other file is refused.
        /// </summary>
        private static int WaveDuration(string fileName)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
            {
                Stream stream = reader.BaseStream;
                if (stream.Length < 12 || Tag(reader) != "RIFF")
                {
                    return Refused;
                }
                reader.ReadInt32();
                if (Tag(reader) != "WAVE")
                {
                    return Refused;
                }
                long byteRate = 0;
                while (stream.Length - stream.Position >= 8)
                {
                    string chunk = Tag(reader);
                    long size = reader.ReadUInt32();
                    long next = stream.Position + size + (size & 1);
                    if (chunk == "fmt " && size >= 16)
                    {
                        reader.ReadInt32();
                        reader.ReadInt32();
                        byteRate = reader.ReadUInt32();
                    }
                    else if (chunk == "data")
                    {
                        return byteRate == 0 ? Refused : (int)(size * 1000 / byteRate);
                    }
                    stream.Position = next;
                }
                return Refused;
            }
        }

        private static string Tag(BinaryReader reader)
        {
            return Encoding.ASCII.GetString(reader.ReadBytes(4));
        }
    }
}
