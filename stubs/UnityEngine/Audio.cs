// Stand-in for Unity's engine: AudioClip and AudioSource. No sound is made; a source keeps what it played and for how long.
namespace UnityEngine
{
    /// <summary>A sound asset known only by its name and length.</summary>
    public class AudioClip : Object
    {
        /// <summary>Length in seconds.</summary>
        public float length { get; private set; }

        /// <summary>A clip of Samples / Frequency seconds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip Clip = new AudioClip();
            Clip.name = name;
            Clip.length = (float)lengthSamples / frequency;
            return Clip;
        }
    }

    /// <summary>Plays clips in game time. Play keeps it playing for the clip's length at its pitch (for ever with loop);
    /// PlayOneShot only notes the clip. Every start is counted and its clip name and pitch kept.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool loop;

        private bool Playing;
        private float PlayedTime;
        private bool DestroyWhenDone;

        /// <summary>Name of the clip last started by Play, PlayOneShot or PlayClipAtPoint.</summary>
        public string lastClip { get; private set; }
        /// <summary>Pitch at which the last clip started.</summary>
        public float lastPitch { get; private set; }
        /// <summary>Clips started so far.</summary>
        public int playCount { get; private set; }

        /// <summary>True from Play until the clip's length has passed (pitch 2 halves it); for ever with loop.</summary>
        public bool isPlaying { get { return Playing && isActiveAndEnabled; } }

        /// <summary>Starts the clip from its beginning; nothing without a clip.</summary>
        public void Play()
        {
            if (clip == null) return;
            Playing = true;
            PlayedTime = 0f;
            Started(clip);
        }

        /// <summary>Plays a clip over whatever plays now; it does not touch clip or isPlaying.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) Started(clip);
        }

        /// <summary>Plays the clip on a new object "One shot audio" at Position, removed when the clip ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip == null) return;
            GameObject Holder = new GameObject("One shot audio");
            Holder.transform.position = position;
            AudioSource Source = Holder.AddComponent<AudioSource>();
            Source.clip = clip;
            Source.DestroyWhenDone = true;
            Source.Play();
        }

        private void Started(AudioClip Clip)
        {
            lastClip = Clip.name;
            lastPitch = pitch;
            playCount++;
        }

        internal override void EngineUpdate()
        {
            if (!enabled) Playing = false;
            if (!Playing || loop) return;
            PlayedTime += Time.deltaTime * Mathf.Abs(pitch);
            if (clip == null || PlayedTime >= clip.length)
            {
                Playing = false;
                if (DestroyWhenDone) Destroy(gameObject);
            }
        }

        /// <summary>A copy keeps the settings but has played nothing.</summary>
        internal override void OnCopied(Component original)
        {
            Playing = false;
            lastClip = null;
            lastPitch = 0f;
            playCount = 0;
        }
    }
}
