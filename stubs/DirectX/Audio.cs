// Stand-in for Managed DirectX 1.1 AudioVideoPlayback and DirectSound, not the real library: this
// machine has no sound device. Audio opens its file and keeps the player's state, and plays nothing.
using System;
using System.IO;

namespace Microsoft.DirectX.DirectSound
{
    public class Buffer { }
}

namespace Microsoft.DirectX.AudioVideoPlayback
{
    [Flags] public enum StateFlags { Stopped = 0, Paused = 1, Running = 2 }

    public class Audio : IDisposable
    {
        public Audio(string fileName)
        {
            if (!File.Exists(fileName)) throw new FileNotFoundException("Audio file not found.", fileName);
            State = StateFlags.Stopped;
        }

        // Attenuation in hundredths of a decibel, -10000 (silent) to 0 (full).
        public int Volume { get; set; }

        public double CurrentPosition { get; set; }

        public StateFlags State { get; private set; }

        public bool Playing { get { return State == StateFlags.Running; } }

        public bool Disposed { get; private set; }

        public void Play()
        {
            State = StateFlags.Running;
        }

        public void Stop()
        {
            State = StateFlags.Stopped;
            CurrentPosition = 0;
        }

        public void Dispose()
        {
            Stop();
            Disposed = true;
        }
    }
}
