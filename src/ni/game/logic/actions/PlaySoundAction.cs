/*
 * Records each started entity and label pair in one shared set, and plays the sound through
 * ErrorLog.Instance.
 */
using System.Collections.Generic;
using Game.Work;
using ni.utils.str;
using TweenEditor;

namespace ni.game.logic.actions
{
    public class PlaySoundAction
    {
        private static readonly HashSet<KeyValuePair<Entity, Str>> playing = new HashSet<KeyValuePair<Entity, Str>>();

        // count 0 plays the sound in a loop until it is stopped by its label
        public static void processAudioSource(Entity entity, string path, int count, float delayBetweenSounds, Str label, int channel)
        {
            // KeyValuePair compares by entity and label, so starting the same pair twice leaves
            // one entry, and one stop removes it.
            playing.Add(new KeyValuePair<Entity, Str>(entity, label));
            ErrorLog.Instance.PlaySound(path, count == 0, count);
        }

        public static void stopAudioSource(Entity entity, Str label)
        {
            playing.Remove(new KeyValuePair<Entity, Str>(entity, label));
        }
    }
}
