// Stand-in for the UMP media player plug-in: a plain player that keeps its state; the scene gives
// it the VideoSize a real player would read from the file.
using UnityEngine;

namespace UMP
{
    public class UniversalMediaPlayer : MonoBehaviour
    {
        public string Path;
        public float Volume = 100;
        public long Time;
        public Vector2 VideoSize;
        public bool IsPlaying { get; private set; }

        public void Play()
        {
            IsPlaying = true;
        }

        public void Pause()
        {
            IsPlaying = false;
        }

        public void Stop()
        {
            IsPlaying = false;
            Time = 0;
        }
    }
}
