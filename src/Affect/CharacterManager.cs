/*
 * Keeps the characters in a list and passes both time deltas to each one on every update, so each
 * character appraises its own queued events.
 */
using System.Collections.Generic;
using BehaviorTree.Nodes;

namespace Affect
{
    public class CharacterManager
    {

        public void AddCharacter(Character character)
        {
            this.emotionalSimulations.Add(character);
        }

        public void update(float deltaTime, float gameplayDeltaTime)
        {
            // Walks from the most recently added character back to the first.
            for (int i = this.emotionalSimulations.Count - 1; i >= 0; i--)
            {
                var character = this.emotionalSimulations[i];
                character.update(deltaTime, gameplayDeltaTime);
            }
        }

        private List<Character> emotionalSimulations = new List<Character>();
    }
}
