using System.Collections.Generic;
using BehaviorTree.Composites;
using ni.serialization;
using ni.utils.str;
using SortedSets;
using TweenEditor;

namespace ni.animation.mesh
{
    // a mesh animation: named sequences of frames played at their fps, seen from one of several cameras
    public class MeshAnimator : Game.Systems.AnimationHandle
    {
        private static readonly Str animatorsFolder = Str.create("Animators");

        private readonly string name;
        private readonly Dictionary<Str, int> frames = new Dictionary<Str, int>();
        private readonly Dictionary<Str, float> fps = new Dictionary<Str, float>();
        private readonly Str defaultSequence;
        private readonly int camerasCount;
        private readonly float height;
        private Str currentSequence;
        private float currentFps;
        private float time;
        private bool playing;
        private int cameraIndex;
        private bool active = true;
        private float lastGameTime = GameClock.GetTime(true);
        private ActionCallback endAnimationHook;
        private ActionCallback onFinalized;

        public MeshAnimator(string name)
        {
            this.name = name;
            var data = JsonSerializer.createFromTextFile(animatorsFolder, name, false);
            defaultSequence = data.getStr("default");
            camerasCount = data.getInt("cameras", 1);
            height = data.getFloat("height", 0f);
            var sequences = data.getArray("sequences");
            for (var i = 0; i < sequences.size(); i++)
            {
                var sequence = sequences.getItem(i);
                frames[sequence.getStr("name")] = sequence.getInt("frames", 1);
                fps[sequence.getStr("name")] = sequence.getFloat("fps", 30f);
            }
            setSequence(defaultSequence, SequenceSwitchType.Normal);
        }

        public string getName()
        {
            return name;
        }

        public float getSequenceDuration(Str sequence)
        {
            return frames.ContainsKey(sequence) ? frames[sequence] / fps[sequence] : 0f;
        }

        public void setSequence(Str sequence, SequenceSwitchType switchType)
        {
            currentSequence = sequence;
            currentFps = fps.ContainsKey(sequence) ? fps[sequence] : 0f;
            time = 0f;
            playing = true;
            endAnimationHook = null;
        }

        public Str getDefaultSequence()
        {
            return defaultSequence;
        }

        public Str getCurrentSequenceName(bool withDirection)
        {
            return currentSequence;
        }

        public float getCurrentSequenceFPS()
        {
            return currentFps;
        }

        public void setCurrentSequenceFPS(int value)
        {
            currentFps = value;
        }

        public void setEndAnimationHook(ActionCallback hook)
        {
            endAnimationHook = hook;
        }

        public float getBoundsMaxY(PositionComponent position)
        {
            return position.Y + height;
        }

        public int getCamerasCount()
        {
            return camerasCount;
        }

        public int getCameraIndex()
        {
            return cameraIndex;
        }

        public void setCameraIndex(int index)
        {
            cameraIndex = index;
        }

        public void setActive(bool value)
        {
            active = value;
        }

        public override bool isActive()
        {
            return active;
        }

        public override bool isActiveDeeply()
        {
            return active;
        }

        public void _update()
        {
            var now = GameClock.GetTime(true);
            update(GameClock.GetRealDeltaTime(), now - lastGameTime);
            lastGameTime = now;
        }

        public override void update(float deltaTime, float deltaTimeForGameplay)
        {
            if (!playing || currentFps <= 0f || !frames.ContainsKey(currentSequence))
            {
                return;
            }
            time += deltaTimeForGameplay;
            var loop = frames[currentSequence] / currentFps;
            while (playing && time >= loop)
            {
                time -= loop;
                if (onFinalized != null)
                {
                    playing = false;
                    var finalized = onFinalized;
                    onFinalized = null;
                    finalized();
                    return;
                }
                endAnimationHook?.Invoke();
            }
        }

        public override bool _sys_stopFinalization(ActionCallback onFinalized, SequenceSwitchType switchType)
        {
            if (!playing || !active)
            {
                playing = false;
                onFinalized();
                return true;
            }
            this.onFinalized = onFinalized;
            return false;
        }
    }
}
