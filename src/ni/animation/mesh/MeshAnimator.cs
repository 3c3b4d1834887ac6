/*
 * Loads a mesh animation's sequences from a JSON description under Animators. It plays the current
 * sequence by advancing a timer with game time and wrapping the timer at frames divided by fps.
 * Each completed loop calls the end-animation hook. If a stop was requested through
 * _sys_stopFinalization, playback stops instead and the stored callback runs once. _update feeds
 * update with the game-clock time elapsed since its previous call, tracked in lastGameTime.
 */
using System.Collections.Generic;
using BehaviorTree.Composites;
using Game.Units;
using ni.game.based;
using ni.serialization;
using ni.utils.str;
using SortedSets;
using TweenEditor;

namespace ni.animation.mesh
{
    // a mesh animation: named sequences of frames played at their fps, seen from one of several cameras
    public class MeshAnimator : BaseObject, Game.Systems.AnimationHandle
    {
        private static readonly Str animatorsFolder = Str.create("Animators");

        private readonly Dictionary<Str, int> frames = new Dictionary<Str, int>();
        private readonly Dictionary<Str, float> fps = new Dictionary<Str, float>();
        private Str defaultSequence;
        private int camerasCount;
        private float height;
        private Str currentSequence;
        private float currentFps;
        private float time;
        private bool playing;
        private int cameraIndex;
        private bool enabledAnimation = true;
        /// <summary>
        /// Starts at the clock time when the animator is constructed, so the first _update counts
        /// only the time passed since then.
        /// </summary>
        private float lastGameTime = GameClock.GetTime(true);
        private ActionCallback endAnimationHook;
        private ActionCallback onFinalized;
        private HookHandler onHoverEnter;
        private HookHandler onHoverLeave;

        public RendererHolder rendererHolder;

        // the sequences of Animators/<name>
        public void load(string animatorName)
        {
            name = animatorName;
            rendererHolder = new RendererHolder(gameObject.AddComponent<UnityEngine.MeshRenderer>());
            var data = JsonSerializer.createFromTextFile(animatorsFolder, animatorName, false);
            defaultSequence = data.getStr("default");
            camerasCount = data.getInt("cameras", 1);
            height = data.getFloat("height", 0f);
            var sequences = data.getArray("sequences");
            for (var i = 0; i < sequences.size(); i++)
            {
                var sequence = sequences.getItem(i);
                // A sequence without frames defaults to 1 frame, and without fps to 30, so such a
                // sequence loops every 1/30 s.
                frames[sequence.getStr("name")] = sequence.getInt("frames", 1);
                fps[sequence.getStr("name")] = sequence.getFloat("fps", 30f);
            }
            // The default sequence must be among the loaded ones, or setSequence throws here.
            setSequence(defaultSequence, SequenceSwitchType.Normal);
        }

        public bool isAlive() => this != null;

        public string getName()
        {
            return name;
        }

        public void setEnabled(bool value)
        {
            enabledAnimation = value;
        }

        public void addOnHoverEnterDelegate(HookHandler handler)
        {
            onHoverEnter += handler;
        }

        public void addOnHoverLeaveDelegate(HookHandler handler)
        {
            onHoverLeave += handler;
        }

        // parts drawn over the ground stand in depth by their layer and y
        public void updateUpPartsPosition(int layer, float y)
        {
            var position = transform.position;
            transform.position = new UnityEngine.Vector3(position.x, position.y, GraphicComponent.zCoordFromLayerAndY(layer, y));
        }

        public float getSequenceDuration(Str sequence)
        {
            // Gives the duration in seconds: 24 frames at 12 fps gives 2. An unknown sequence
            // gives 0 instead of throwing.
            return frames.ContainsKey(sequence) ? frames[sequence] / fps[sequence] : 0f;
        }

        public void setSequence(Str sequence, SequenceSwitchType switchType)
        {
            // Unlike getSequenceDuration, an unknown name throws, and the current sequence stays
            // unchanged.
            if (!frames.ContainsKey(sequence))
            {
                throw new SequenceNotFoundException(sequence);
            }
            currentSequence = sequence;
            currentFps = fps.ContainsKey(sequence) ? fps[sequence] : 0f;
            time = 0f;
            playing = true;
            // The previous sequence's hook is dropped, so setEndAnimationHook must be called after
            // setSequence.
            endAnimationHook = null;
        }

        public Str getDefaultSequence()
        {
            return defaultSequence;
        }

        /// <summary>
        /// withDirection is not read, so the plain name is returned either way.
        /// </summary>
        public Str getCurrentSequenceName(bool withDirection)
        {
            return currentSequence;
        }

        public float getCurrentSequenceFPS()
        {
            return currentFps;
        }

        /// <summary>
        /// Changes only the rate. The time already accumulated is kept, and the next loop length
        /// uses the new fps.
        /// </summary>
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
            // The top of the mesh is the position's Y plus the height from the description, which
            // is 0 when absent.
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

        public bool isActive()
        {
            return gameObject.activeSelf;
        }

        public bool isActiveDeeply()
        {
            return gameObject.activeSelf && enabledAnimation;
        }

        public void _update()
        {
            // Real delta goes in as the first argument and the game-clock difference as the
            // gameplay delta. update advances only by the gameplay delta.
            var now = GameClock.GetTime(true);
            update(GameClock.GetRealDeltaTime(), now - lastGameTime);
            lastGameTime = now;
        }

        public void update(float deltaTime, float deltaTimeForGameplay)
        {
            // Nothing advances when stopped, when fps is 0 or less (which also avoids dividing by
            // zero), or when the current sequence is unknown.
            if (!playing || currentFps <= 0f || !frames.ContainsKey(currentSequence))
            {
                return;
            }
            time += deltaTimeForGameplay;
            var loop = frames[currentSequence] / currentFps;
            // The while loop handles deltas longer than one loop. With a 1 s loop and time at 2.5,
            // the hook runs twice and 0.5 remains.
            while (playing && time >= loop)
            {
                time -= loop;
                // A pending finalization takes precedence over the end hook. Playback stops, the
                // callback is cleared before it is invoked, and the leftover time is kept.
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

        public bool _sys_stopFinalization(ActionCallback onFinalized, SequenceSwitchType switchType)
        {
            // When nothing is playing or the object is inactive, the callback runs at once and
            // true is returned. Otherwise the callback is stored for the end of the current loop,
            // replacing any earlier pending one.
            if (!playing || !isActive())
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
