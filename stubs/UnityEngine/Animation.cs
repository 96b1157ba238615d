// Stand-in for Unity's engine: Animation, AnimationState and WrapMode. There is no clip data: each clip lasts 1 s of game time at speed 1.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>How a clip ends: Once and Default both stop at the end.</summary>
    public enum WrapMode
    {
        Default = 0,
        Once = 1
    }

    /// <summary>One clip's playback settings on an Animation.</summary>
    public class AnimationState
    {
        public string name { get; internal set; }
        /// <summary>Playback rate; 1 plays the clip's 1 s in 1 s of game time.</summary>
        public float speed = 1f;
        /// <summary>Seconds into the clip.</summary>
        internal float time;
    }

    /// <summary>Plays named clips one at a time, with a queue for PlayQueued. It advances only while enabled.</summary>
    public class Animation : Behaviour
    {
        /// <summary>Length of every clip in seconds at speed 1.</summary>
        public const float ClipLength = 1f;

        public WrapMode wrapMode = WrapMode.Default;

        private Dictionary<string, AnimationState> States = new Dictionary<string, AnimationState>();
        private List<string> Queue = new List<string>();
        private AnimationState Current;

        /// <summary>The state of a clip; made on first use.</summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState State;
                if (!States.TryGetValue(name, out State))
                {
                    State = new AnimationState { name = name };
                    States[name] = State;
                }
                return State;
            }
        }

        /// <summary>The clip now playing, or null.</summary>
        public string playingClip { get { return Current == null ? null : Current.name; } }

        public bool isPlaying { get { return Current != null; } }

        /// <summary>Plays the clip at once, dropping the queue. A clip already playing goes on without rewinding.</summary>
        public bool Play(string animation)
        {
            Queue.Clear();
            AnimationState State = this[animation];
            if (Current != State)
            {
                State.time = 0f;
                Current = State;
            }
            return true;
        }

        /// <summary>Plays the clip after the playing one and those queued before it end; at once if nothing plays.</summary>
        public AnimationState PlayQueued(string animation)
        {
            if (Current == null)
            {
                Play(animation);
            }
            else
            {
                Queue.Add(animation);
            }
            return this[animation];
        }

        /// <summary>Stops the playing clip and drops the queue.</summary>
        public void Stop()
        {
            Queue.Clear();
            if (Current != null) Current.time = 0f;
            Current = null;
        }

        internal override void EngineUpdate()
        {
            if (!enabled || Current == null) return;
            Current.time += Time.deltaTime * Current.speed;
            if (Current.time >= ClipLength || Current.time < 0f)
            {
                Current.time = 0f;
                Current = null;
                if (Queue.Count > 0)
                {
                    string Next = Queue[0];
                    Queue.RemoveAt(0);
                    Current = this[Next];
                    Current.time = 0f;
                }
            }
        }

        /// <summary>A copy starts still, with its own clip states.</summary>
        internal override void OnCopied(Component original)
        {
            States = new Dictionary<string, AnimationState>();
            Queue = new List<string>();
            Current = null;
        }
    }
}
