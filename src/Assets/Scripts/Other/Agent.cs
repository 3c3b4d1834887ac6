/*
 * A character holds an identity (id, race and faction), a personality and three tables keyed by
 * tag: praiseworthiness, desirability and relations. AddEvent queues social events, and every
 * update appraises each queued event. An appraisal builds an action vector from the event's
 * praiseworthiness. For each consequence or stimulus it then adds a fortune vector and a
 * compound-emotion vector, using the bounded PadVector.Add. Finally it combines the result with
 * the personality's baseline and maps that to a mood octant. The tables, the identity and the
 * personality are written to and read from JSON, but the event queue is not.
 */
using Affect;
using ni.serialization;
using ni.utils.str;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorTree.Nodes
{
    public class Character : ISerializable
    {
        /// <summary>
        /// The identity tag; getRelation tries it first when another character looks this one up in
        /// its relation map.
        /// </summary>
        private Str id = Str.Empty;

        public Str GetName()
        {
            return this.id;
        }

        private Str race;

        public Str GetRace()
        {
            return this.race;
        }

        public void SetRace(Str race)
        {
            this.race = race;
        }

        private Str faction;

        public Str GetFaction()
        {
            return this.faction;
        }

        public void SetFaction(Str faction)
        {
            this.faction = faction;
        }

        private readonly Personality personality = new Personality();

        public Personality GetPersonality()
        {
            return this.personality;
        }

        /// <summary>
        /// Appraisal tables: praiseworthiness is keyed by event name, desirability by consequence
        /// or stimulus, and relations by a character's id, faction or race.
        /// </summary>
        private readonly ValueMap<Str, float> praiseworthinessMap = new ValueMap<Str, float>();
        private readonly ValueMap<Str, float> desirabilityMap = new ValueMap<Str, float>();
        private readonly ValueMap<Str, Relation> relationMap = new ValueMap<Str, Relation>();
        /// <summary>
        /// Filled only by AddEvent and read only by update, so nothing removes an event and each
        /// update appraises every queued event again.
        /// </summary>
        private readonly List<SocialEvent> events = new List<SocialEvent>();

        /// <summary>
        /// Writes each table as an array of objects that carry a tag field; the events list is not
        /// written.
        /// </summary>
        public void serialize(JsonSerializer serializer)
        {
            serializer.add("id", this.id);
            serializer.add("race", this.race);
            serializer.add("faction", this.faction);
            this.personality.serialize(serializer.addObject("personality"));

            var actions = serializer.addArray("actions");

            foreach (var tag in this.praiseworthinessMap.Keys)
            {
                var actionData = actions.addItem();
                actionData.add("tag", tag);
                actionData.add("praiseworthiness", this.praiseworthinessMap.get(tag));
            }

            var relations = serializer.addArray("relations");

            foreach (var tag in this.relationMap.Keys)
            {
                var relationData = relations.addItem();
                relationData.add("tag", tag);
                this.relationMap.get(tag).serialize(relationData);
            }

            var consequences = serializer.addArray("consequences");

            foreach (var tag in this.desirabilityMap.Keys)
            {
                var cons = consequences.addItem();
                cons.add("tag", tag);
                cons.add("desirability", this.desirabilityMap.get(tag));
            }
        }


        /// <summary>
        /// Reads back what serialize writes; an absent array is skipped, and a missing
        /// praiseworthiness or desirability value becomes 0.
        /// </summary>
        public void unSerialize(JsonSerializer serializer)
        {
            this.id = serializer.getStr("id");
            this.race = serializer.getStr("race");
            this.faction = serializer.getStr("faction");
            this.personality.unSerialize(serializer.getObject("personality"));

            var actions = serializer.getArray("actions");

            if (actions != null)
            {
                for (int i = 0; i < actions.size(); ++i)
                {
                    var actionData = actions.getItem(i);
                    this.praiseworthinessMap.put(actionData.getStr("tag"), actionData.getFloat("praiseworthiness", 0f));
                }
            }

            var relations = serializer.getArray("relations");

            if (relations != null)
            {
                for (int i = 0; i < relations.size(); i++)
                {
                    var relationData = relations.getItem(i);

                    var relation = new Relation();
                    relation.unSerialize(relationData);

                    this.relationMap.put(relationData.getStr("tag"), relation);
                }
            }

            var consequences = serializer.getArray("consequences");

            if (consequences != null)
            {
                for (int i = 0; i < consequences.size(); ++i)
                {
                    var cons = consequences.getItem(i);
                    this.desirabilityMap.put(cons.getStr("tag"), cons.getFloat("desirability", 0f));
                }
            }
        }

        public void AddEvent(SocialEvent action)
        {
            this.events.Add(action);
        }

        /// <summary>
        /// Falls back from the other character's id to its faction and then its race, and uses the
        /// first relation found; with none, liking counts as 0, which zeroes any vector later
        /// scaled by it.
        /// </summary>
        private double getRelation(Character agent)
        {
            var value = this.relationMap.get(agent.id);

            if (value == null)
            {
                value = this.relationMap.get(agent.faction);
            }

            if (value == null)
            {
                value = this.relationMap.get(agent.race);
            }

            return value == null ? 0 : value.GetLiking();
        }

        /// <summary>
        /// If this character is the actor, the result is Pride or Shame scaled by praiseworthiness
        /// alone; for another actor it is Admiration or Reproach, scaled also by liking for that
        /// actor. Praiseworthiness 0 picks Shame and gives a zero vector. Example: praiseworthiness
        /// -0.5 with liking 0.8 scales the Reproach pad by -0.4.
        /// </summary>
        private PadVector computeActionVector(SocialEvent action, double praiseworthiness, out EmotionType actionEmotion)
        {
            if (action.GetActor() == this)
            {

                if (praiseworthiness > 0)
                {
                    actionEmotion = EmotionType.Pride;
                }
                else
                {
                    actionEmotion = EmotionType.Shame;
                }

                return actionEmotion.GetPad().Scale(praiseworthiness);
            }

            double affinity = getRelation(action.GetActor());

            if (praiseworthiness > 0)
            {
                actionEmotion = EmotionType.Admiration;
            }
            else
            {
                actionEmotion = EmotionType.Reproach;
            }

            return actionEmotion.GetPad().Scale(praiseworthiness).Scale(affinity);
        }

        /// <summary>
        /// Only four pairings give a compound: Pride with Joy, Shame with Distress, Admiration with
        /// Joy, and Reproach with Distress. The Happy-for, Pity, Resentment and Gloating emotions
        /// from the other-actor branch never match, so they always give a zero vector here.
        /// </summary>
        private PadVector computeCompoundVector(EmotionType actionEmotion, EmotionType consequenceEmotion)
        {
            if (actionEmotion == EmotionType.Pride && consequenceEmotion == EmotionType.Joy)
            {
                return EmotionType.Gratification.GetPad();
            }

            if (actionEmotion == EmotionType.Shame && consequenceEmotion == EmotionType.Distress)
            {
                return EmotionType.Remorse.GetPad();
            }

            if (actionEmotion == EmotionType.Admiration && consequenceEmotion == EmotionType.Joy)
            {
                return EmotionType.Gratitude.GetPad();
            }

            if (actionEmotion == EmotionType.Reproach && consequenceEmotion == EmotionType.Distress)
            {
                return EmotionType.Anger.GetPad();
            }

            return new PadVector(0, 0, 0);
        }

        /// <summary>
        /// Used when this character is the actor: desirability 0 or above picks Joy, below 0 picks
        /// Distress, and the pad is returned unscaled; Appraise then scales it by praiseworthiness.
        /// </summary>
        private PadVector computeFortuneOfOthersVector(Str consequence, out EmotionType emotion)
        {
            var desirability = this.desirabilityMap.get(consequence);

            if (desirability >= 0.0)
            {
                emotion = EmotionType.Joy;
            }
            else
            {
                emotion = EmotionType.Distress;
            }


            return emotion.GetPad();
        }

        /// <summary>
        /// Liking for the target above 0 gives Happy-for or Pity; 0 or below gives Resentment or
        /// Gloating. Negative desirability is flipped, so liking alone sets the sign. Example:
        /// liking -0.5 and desirability -0.4 give Gloating scaled by 0.4 and then by -0.5; liking 0
        /// gives a zero vector.
        /// </summary>
        private PadVector computeFortuneOfOthersVector(SocialEvent action, Str consequence, out EmotionType emotion)
        {

            double desirability = this.desirabilityMap.get(consequence);
            var affinity = this.getRelation(action.GetTarget());

            if (affinity > 0)
            {
                if (desirability >= 0)
                {
                    emotion = EmotionType.HappyFor;
                }
                else
                {
                    emotion = EmotionType.Pity;
                    desirability = -desirability;
                }
            }
            else
            {
                if (desirability >= 0)
                {
                    emotion = EmotionType.Resentment;
                }
                else
                {
                    emotion = EmotionType.Gloating;
                    desirability = -desirability;
                }
            }

            return emotion.GetPad().Scale(desirability).Scale(affinity);
        }

        /// <summary>
        /// Builds the mood one event produces and writes each step and the result to the Unity log;
        /// no field of the character changes.
        /// </summary>
        public void Appraise(SocialEvent action)
        {
            Debug.Log("*******************************");

            double praiseworthiness = this.praiseworthinessMap.get(action.GetName());
            var actionVector = this.computeActionVector(action, praiseworthiness, out EmotionType actionEmotion);
            Debug.Log("actionEmotion = " + actionEmotion);

            var result = actionVector;
            // Taken before the loop, because result is the same object as actionVector and each
            // Add below overwrites it.
            var actionEmotionNorm = actionVector.Norm();

            Debug.Log("vecAction = " + actionVector);

            // The count is re-chosen on every iteration: consequences when this character is the
            // actor, stimuli otherwise.
            for (int i = 0; i < (action.GetActor() == this ? action.ConsequenceCount() : action.StimulusCount()); i++)
            {
                PadVector consequenceVector;
                EmotionType consequenceEmotion;

                if (action.GetActor() == this)
                {
                    consequenceVector =
                        this.computeFortuneOfOthersVector(action.GetConsequence(i), out consequenceEmotion)
                        .Scale(praiseworthiness);
                }
                else
                {
                    consequenceVector = this.computeFortuneOfOthersVector(action, action.GetStimulus(i),
                        out consequenceEmotion);
                }

                Debug.Log("emotion = " + consequenceEmotion);
                Debug.Log("vecConsequence = " + consequenceVector);

                var consequenceEmotionNorm = consequenceVector.Norm();

                Debug.Log("consequenceNorm = " + consequenceEmotionNorm);

                // Scaling by both norms makes the compound follow the strength of both parts; a
                // zero action or consequence vector cancels it.
                var compoundVector = this.computeCompoundVector(actionEmotion, consequenceEmotion).Scale(actionEmotionNorm)
                    .Scale(consequenceEmotionNorm);

                // Add writes into result itself and combines the components in tangent space, so
                // each stays inside (-1, 1) instead of summing freely.
                result = result.Add(consequenceVector, result);

                result = result.Add(compoundVector, result);
            }

            Debug.Log("result = " + result);

            // The mood is the baseline combined with the event vector; Add writes the combination
            // into result and leaves the baseline copy unchanged.
            var baseline = this.personality.GetBasePad();

            Debug.Log("baseline = " + baseline);

            result = baseline.Add(result, result);

            Debug.Log("mood = " + result);

            Debug.Log("mood = " + OctantMapper.GetOctant(result));
        }


        /// <summary>
        /// Appraises every queued event in order; neither time delta is used here.
        /// </summary>
        public void update(float deltaTime, float gameplayDeltaTime)
        {
            for (int i = 0; i < this.events.Count; i++)
            {
                var action = this.events[i];

                this.Appraise(action);
            }
        }

        /// <summary>
        /// Builds the character through unSerialize, so absent fields fall back as described there.
        /// </summary>
        public static Character FromJson(JsonSerializer data)
        {
            var agent = new Character();
            agent.unSerialize(data);

            return agent;
        }
    }
}
