// Stand-in for Managed DirectX's AudioVideoPlayback: there is no sound device, so Audio plays
// nothing; Play starts a clock and CurrentPosition reads and seeks it.
using System.Diagnostics;
using System.IO;

namespace Microsoft.DirectX.AudioVideoPlayback
{
    public class Audio
    {
        readonly Stopwatch clock = new Stopwatch();
        double start;

        public static Audio FromFile(string fileName)
        {
            return DirectXException.Load(fileName, () =>
            {
                File.OpenRead(fileName).Dispose();
                return new Audio();
            });
        }

        public void Play()
        {
            clock.Start();
        }

        public double CurrentPosition
        {
            get { return start + clock.Elapsed.TotalSeconds; }
            set
            {
                start = value;
                if (clock.IsRunning)
                    clock.Restart();
                else
                    clock.Reset();
            }
        }
    }
}
