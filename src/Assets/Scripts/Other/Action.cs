/*
 * Records one social event: a tag, the character that acts, the character acted on, and two
 * growing sequences of Str values, stimuli and consequences. Each sequence keeps its first two
 * entries in plain fields and puts the rest in a List created on the third add, with a separate
 * counter for the total. The Add methods append in order and the Get methods read back by the same
 * zero-based index, so callers should read only indices below the matching count.
 */
using BehaviorTree.Nodes;
using ni.utils.str;
using System.Collections.Generic;

namespace Affect
{
    public class SocialEvent
    {
        private Str tag;
        private Character source;
        private Character target;
        private Str stimulus0;
        private Str stimulus1;
        /// <summary>
        /// Created on the third AddStimulus call and holds stimulus number 2 onward, so its element
        /// k is stimulus k+2.
        /// </summary>
        private List<Str> stimulusArray;
        /// <summary>
        /// Total stimuli added, counting the two inline fields; AddStimulus also uses it to choose
        /// the slot.
        /// </summary>
        private int stimulusCount = 0;

        private Str consequence0;
        private Str consequence1;
        private List<Str> consequenceArray;
        private int consequencesCount = 0;

        public SocialEvent(Str tag, Character source, Character target)
        {
            this.tag = tag;
            this.source = source;
            this.target = target;
        }

        public Str GetName()
        {
            return this.tag;
        }

        public void SetName(Str tag)
        {
            this.tag = tag;
        }

        public Character GetActor()
        {
            return this.source;
        }

        public void SetActor(Character source)
        {
            this.source = source;
        }

        public Character GetTarget()
        {
            return this.target;
        }

        public void SetTarget(Character target)
        {
            this.target = target;
        }

        public void AddStimulus(Str stimulus)
        {
            // The count before the increment picks the slot: 0 or 1 goes to an inline field, 2 and
            // above to the list. For example, the fourth call sees count 3 and appends at list
            // index 1.
            switch (this.stimulusCount)
            {
                case 0:
                    this.stimulus0 = stimulus;
                    break;
                case 1:
                    this.stimulus1 = stimulus;
                    break;
                default:
                    if (this.stimulusArray == null)
                    {
                        this.stimulusArray = new List<Str>();
                    }

                    this.stimulusArray.Add(stimulus);
                    break;
            }

            // The increment must come after the store, because the switch reads the old count.
            ++this.stimulusCount;
        }

        /// <summary>
        /// Uses the same two-fields-then-list scheme as AddStimulus, with its own counter and list.
        /// </summary>
        public void AddConsequence(Str consequence)
        {
            switch (this.consequencesCount)
            {
                case 0:
                    this.consequence0 = consequence;
                    break;
                case 1:
                    this.consequence1 = consequence;
                    break;
                default:
                    if (this.consequenceArray == null)
                    {
                        this.consequenceArray = new List<Str>();
                    }

                    this.consequenceArray.Add(consequence);
                    break;
            }

            ++this.consequencesCount;
        }

        /// <summary>
        /// Reverses AddStimulus's mapping, so GetStimulus(3) returns stimulusArray[1]. Indices 0
        /// and 1 return the inline fields without checking the count, so they yield the field's
        /// unassigned default if fewer items were added.
        /// </summary>
        public Str GetStimulus(int i)
        {
            switch (i)
            {
                case 0:
                    return this.stimulus0;
                case 1:
                    return this.stimulus1;
                default:
                    if (this.stimulusArray != null)
                    {
                        return this.stimulusArray[i - 2];
                    }

                    // Reached only when no third stimulus was ever added; the message reports the
                    // requested index and the current count.
                    throw new System.IndexOutOfRangeException("Index = " + i + " but count = " + this.stimulusCount);
            }
        }

        /// <summary>
        /// Mirrors GetStimulus: index i of 2 or more reads consequenceArray[i - 2].
        /// </summary>
        public Str GetConsequence(int i)
        {
            switch (i)
            {
                case 0:
                    return this.consequence0;
                case 1:
                    return this.consequence1;
                default:
                    if (this.consequenceArray != null)
                    {
                        return this.consequenceArray[i - 2];
                    }

                    throw new System.IndexOutOfRangeException("Index = " + i + " but count = " + this.consequencesCount);
            }
        }

        public int StimulusCount()
        {
            return this.stimulusCount;
        }

        public int ConsequenceCount()
        {
            return this.consequencesCount;
        }

    }
}
