// Stand-in for Master Audio: no sound is played; each sound is printed with Debug.Log, with whether
// all output is muted.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio
    {
        private static bool muted;

        public static void MuteEverything()
        {
            muted = true;
        }

        public static void UnmuteEverything()
        {
            muted = false;
        }

        public static void PlaySound(string soundName)
        {
            Debug.Log("Sound " + soundName + (muted ? " (muted)" : ""));
        }
    }
}
