namespace BriviRelExample
{
    using System;
    using System.Windows.Forms;
    using AxBriviRel;
    using BriviRelStub;

    /// <summary>
    /// Plays a file through AxBriviRelX as a form's code would: BriviRelExample MEDIA-FILE IMAGE-FILE.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: BriviRelExample MEDIA-FILE IMAGE-FILE");
                return 2;
            }
            using (Panel mainView = new Panel { Width = 320, Height = 240 })
            using (Panel subView = new Panel { Width = 160, Height = 120 })
            using (AxBriviRelX player = new AxBriviRelX())
            {
                // On Windows, AxHost creates the control through COM and attaches it when the
                // player's window is created; here the stand-in in stubs/ is attached instead.
                new BriviRelXStub().AttachTo(player);
                player.OnCreate += (sender, e) => Console.WriteLine("event: OnCreate");
                player.OnActivate += (sender, e) => Console.WriteLine("event: OnActivate");
                player.OnDeactivate += (sender, e) => Console.WriteLine("event: OnDeactivate");
                player.OnDestroy += (sender, e) => Console.WriteLine("event: OnDestroy");

                Console.WriteLine("SetSN: " + player.SetSN("user", "serial", "check"));
                Console.WriteLine("Init: " + player.Init(mainView.Handle.ToInt32(), subView.Handle.ToInt32()));
                Console.WriteLine("OpenFile: " + player.OpenFile(args[0]));
                Console.WriteLine("Play: " + player.Play());
                int duration = player.GetDuration();
                Console.WriteLine("duration: " + duration + " ms, position: " + player.GetPosition() + " ms, state: " + player.GetMediaState());
                player.SetPosition(duration / 2);
                Console.WriteLine("position after seeking half way: " + player.GetPosition() + " ms");
                Console.WriteLine("Pause: " + player.Pause() + ", state: " + player.GetMediaState());
                player.SetVideoRect(0, 0, mainView.Width, mainView.Height);
                Console.WriteLine("CapImage: " + player.CapImage(args[1]));
                Console.WriteLine("audio devices:" + Environment.NewLine + player.GetAudioDevices());
                Console.WriteLine("SetAudioDevice(0): " + player.SetAudioDevice(0));
                Console.WriteLine("Stop: " + player.Stop());
                Console.WriteLine("CloseFile: " + player.CloseFile());
                Console.WriteLine("UnInit: " + player.UnInit());
            }
            // Exits 0 whatever the calls reported; only a wrong argument count gives 2.
            return 0;
        }
    }
}
