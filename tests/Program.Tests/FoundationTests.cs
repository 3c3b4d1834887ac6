/*
 * Checks engine-independent building blocks against hand-worked numbers: an order-statistic tree
 * and a sorted object set with floor, ceiling and rank queries, a radix sort, and the character
 * model that turns personality, relations and social events into pleasure-arousal-dominance moods.
 * It also covers decaying values that end emotions, an action stack and steering helpers.
 * Characters are built from JSON by CharacterJson, and Appraise runs one CharacterManager update
 * while capturing Console output, since these tests read each appraisal from that printed log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Affect;
using BehaviorTree.Nodes;
using Game.Systems;
using ni.serialization;
using ni.utils.str;
using SortedSets;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class FoundationTests
    {
        /// <summary>
        /// Visitor that records what each visited node holds: the key of a tree node or the value
        /// of a set node. Callers sort Seen before comparing because visit order is not what is
        /// asserted.
        /// </summary>
        private class Keys : INodeCallback, INodeVisitor
        {
            public readonly List<object> Seen = new List<object>();

            public void Visit(RankNode node) => this.Seen.Add(node.Key);

            public void Visit(ValueNode node) => this.Seen.Add(node.Value);
        }

        /// <summary>
        /// Exposes ActiveEmotion's primary and secondary setters so a test can build an emotion
        /// from two chosen decaying values.
        /// </summary>
        private class TwoPartEmotion : ActiveEmotion
        {
            public TwoPartEmotion(DecayingValue primary, DecayingValue secondary)
            {
                this.SetPrimary(primary);
                this.SetSecondary(secondary);
            }
        }

        [Fact]
        public void OrderedTreeAnswersRanksIndexesAndNeighbours()
        {
            var tree = new OrderedTree();
            foreach (var key in new[] { 50, 20, 70, 10, 30, 60, 80 })
            {
                tree.Add(key);
            }

            Assert.Equal(7, tree.Count);
            Assert.Equal(30, tree.Find(30).Key);
            Assert.Null(tree.Find(35));
            // Sorted, the keys are 10, 20, 30, 50, 60, 70, 80, so 30 has rank and index 2. A
            // missing key gives the bitwise complement of its insertion point, as with
            // Array.BinarySearch: 35 would go at 3, 5 at 0 and 90 at 7.
            Assert.Equal(2, tree.RankOfKey(30));
            Assert.Equal(2, tree.IndexOf(30));
            Assert.Equal(~3, tree.IndexOf(35));
            Assert.Equal(~0, tree.IndexOf(5));
            Assert.Equal(~7, tree.IndexOf(90));
            Assert.Equal(60, tree.KeyAt(4));
            // KeyAt past the last index (7 with 7 keys) returns null instead of throwing.
            Assert.Null(tree.KeyAt(7));
            Assert.Equal(10, tree.MinValue());
            Assert.Equal(80, tree.MaxValue());
            Assert.Equal(60, tree.Successor(tree.Find(50)).Key);
            Assert.Equal(30, tree.Predecessor(tree.Find(50)).Key);
            Assert.Null(tree.Successor(tree.MaxNode()));
            // FindCeiling(low, high) returns the smallest key at or above low only if it does not
            // exceed high. 60 fits under 100 but not under 58, and a low above the high bound also
            // yields null.
            Assert.Equal(60, tree.FindCeiling(55, 100).Key);
            Assert.Null(tree.FindCeiling(55, 58));
            Assert.Null(tree.FindCeiling(60, 58));
            // Both ends of the range are inclusive, so it holds 20, 30 and 50.
            Assert.Equal(3, new TreeRange(tree, 20, 50).Size);
            Assert.True(tree.TryFind(60, out var existing));
            Assert.Equal(60, existing.Key);

            // Removing 50 shifts 60 from index 4 to 3.
            tree.Remove(50);
            Assert.Equal(6, tree.Count);
            Assert.Equal(3, tree.IndexOf(60));

            var visit = new Keys();
            tree.VisitAll(visit);
            Assert.Equal(new object[] { 10, 20, 30, 60, 70, 80 }, visit.Seen.OrderBy(k => k));
        }

        [Fact]
        public void OrderedTreeKeepsRanksThroughRotationsAndRemovals()
        {
            var tree = new OrderedTree();
            var expected = new List<int>();
            for (int i = 0; i < 200; i++)
            {
                tree.Add(i * 3);
                expected.Add(i * 3);
            }

            // TryFind on a missing key returns false yet inserts the key and hands back the new
            // node, which is why 1000 joins the expected list.
            Assert.False(tree.TryFind(1000, out var added));
            Assert.Equal(1000, added.Key);
            expected.Add(1000);
            // Removes the keys i × 3 for i = 0, 7, …, 196, which is 29 keys from 0 to 588, leaving
            // gaps the ranks must close over.
            for (int i = 0; i < 200; i += 7)
            {
                tree.Remove(i * 3);
                expected.Remove(i * 3);
            }

            Assert.Equal(expected.Count, tree.Count);
            // Each of the 172 remaining keys (200 + 1 − 29) must sit at its sorted index both
            // through KeyAt and through RankOfKey.
            for (int i = 0; i < expected.Count; i++)
            {
                Assert.Equal(expected[i], tree.KeyAt(i));
                Assert.Equal(i, tree.RankOfKey(expected[i]));
            }

            Assert.Equal(-1, tree.RankOfNode(null));
            // 0 was removed, so the smallest keys are 3 and 6, and 4 would be inserted at index 1.
            Assert.Equal(~1, tree.IndexOf(4));
        }

        [Fact]
        public void SortedObjectSetFindsFloorsCeilingsAndNeighbours()
        {
            var set = new SortedObjectSet();
            foreach (var value in new[] { 40, 10, 30, 20, 50 })
            {
                set.Add(value);
            }

            Assert.Equal(5, set.Count);
            Assert.Equal(30, set.Find(30).Value);
            // Floor is the greatest value at or below the key, so 35 floors to 30. LowerBound is
            // strictly below, so 30 gives 20, and Ceiling with a null upper bound has no cap.
            Assert.Equal(30, set.Floor(30).Value);
            Assert.Equal(30, set.Floor(35).Value);
            Assert.Equal(20, set.LowerBound(30).Value);
            Assert.Equal(40, set.Ceiling(35, null).Value);
            Assert.Equal(10, set.MinValue());
            Assert.Equal(50, set.MaxValue());
            Assert.NotNull(set.RootNode());
            Assert.Equal(40, set.Successor(set.Find(30)).Value);
            Assert.Equal(20, set.Predecessor(set.Find(30)).Value);
            Assert.True(set.TryFind(20, out var found));
            Assert.Equal(20, found.Value);

            var visit = new Keys();
            set.VisitAll(visit);
            Assert.Equal(new object[] { 10, 20, 30, 40, 50 }, visit.Seen.OrderBy(v => v));

            // After 30 is removed, the successor of 20 is 40.
            set.Remove(30);
            Assert.Null(set.Find(30));
            Assert.Equal(40, set.Successor(set.Find(20)).Value);

            // Clear leaves no root, and MinValue on the empty set is null.
            set.Clear();
            Assert.Equal(0, set.Count);
            Assert.Null(set.RootNode());
            Assert.Null(set.MinValue());
        }

        [Fact]
        public void SortedObjectSetEndsAndComparerOrder()
        {
            var set = new SortedObjectSet();
            set.Add(10);
            set.Add(20);
            // At the ends, nothing lies at or below 5, nothing lies strictly below the minimum 10,
            // and nothing lies at or above 25.
            Assert.Null(set.Floor(5));
            Assert.Null(set.LowerBound(10));
            Assert.Null(set.Ceiling(25, null));
            // The ceiling of 15 is 20. An upper bound of 18 rejects it, a lower bound already
            // above the upper bound yields null, and an upper bound equal to 20 accepts it.
            Assert.Null(set.Ceiling(15, 18));
            Assert.Null(set.Ceiling(20, 15));
            Assert.Equal(20, set.Ceiling(15, 20).Value);
            Assert.Null(set.Successor(set.MaxNode()));
            Assert.Null(set.Predecessor(set.MinNode()));

            // The comparer orders int arrays by their first element, descending, so MinValue is
            // the largest number and MaxValue the smallest.
            var descending = new SortedObjectSet(Comparer<object>.Create((a, b) => ((int[])b)[0].CompareTo(((int[])a)[0])));
            var values = new[] { new[] { 2 }, new[] { 4 }, new[] { 1 }, new[] { 3 } };
            foreach (var value in values)
            {
                descending.Add(value);
            }

            Assert.Same(values[1], descending.MinValue());
            Assert.Same(values[2], descending.MaxValue());
            // Lookups and removal go through the comparer, not reference equality, so fresh arrays
            // find and remove the stored ones. In descending order, the entry strictly before 0 is
            // the one holding 1.
            Assert.Same(values[0], descending.Ceiling(new[] { 2 }, null).Value);
            Assert.Same(values[2], descending.LowerBound(new[] { 0 }).Value);
            descending.Remove(new[] { 4 });
            Assert.Same(values[3], descending.MinValue());
        }

        [Fact]
        public void RadixSortSortsIntsAndUints()
        {
            // The values straddle 256, 65536 and 16777216 and include a duplicate 3, so order must
            // hold across both the low and the high bits.
            var ints = new[] { 70000, 3, 255, 256, 0, 16777216, 42, 3 };
            RadixSort.Sort(ints);
            Assert.Equal(new[] { 0, 3, 3, 42, 255, 256, 70000, 16777216 }, ints);
            // Negative values, including int.MinValue, must come before the positives, with
            // int.MaxValue last.
            var signed = new[] { 5, -1, int.MaxValue, -300, 0, int.MinValue };
            RadixSort.Sort(signed);
            Assert.Equal(new[] { int.MinValue, -300, -1, 0, 5, int.MaxValue }, signed);

            // Values at and above 2147483648 must sort as large unsigned numbers after the smaller
            // ones, not as negatives.
            var uints = new[] { 4000000000u, 1u, 65536u, 0u, 2147483648u };
            RadixSort.Sort(uints);
            Assert.Equal(new[] { 0u, 1u, 65536u, 2147483648u, 4000000000u }, uints);
        }

        /// <summary>
        /// Builds a character JSON with all five personality traits at 0, one praiseworthy action
        /// with the given tag, a relation of the given liking toward both alice and carl, and one
        /// desirable food consequence. Only id and liking vary across these tests.
        /// </summary>
        private static JsonSerializer CharacterJson(string id, double liking, string tag = "help")
        {
            var json = new JsonSerializer();
            json.add("id", id);
            json.add("race", "human");
            var personality = json.addObject("personality");
            foreach (var trait in new[] { "o", "c", "e", "a", "n" })
            {
                personality.add(trait, 0.0);
            }

            var action = json.addArray("actions").addItem();
            action.add("tag", tag);
            action.add("praiseworthiness", 0.8);
            var relations = json.addArray("relations");
            foreach (var other in new[] { "alice", "carl" })
            {
                var relation = relations.addItem();
                relation.add("tag", other);
                relation.add("l", liking);
            }

            var consequence = json.addArray("consequences").addItem();
            consequence.add("tag", "food");
            consequence.add("desirability", 0.7);
            return json;
        }

        /// <summary>
        /// Hands the event to the observer, runs one 0.02 s update of a manager holding only that
        /// observer, and returns what was written to Console. Console.Out is swapped back in
        /// finally so a throwing update does not leave output redirected.
        /// </summary>
        private static string Appraise(Character observer, SocialEvent socialEvent)
        {
            var manager = new CharacterManager();
            manager.AddCharacter(observer);
            observer.AddEvent(socialEvent);
            var log = new StringWriter();
            var console = Console.Out;
            Console.SetOut(log);
            try
            {
                manager.update(0.02f, 0.02f);
            }
            finally
            {
                Console.SetOut(console);
            }

            return log.ToString();
        }

        [Fact]
        public void CharacterAppraisesSocialEventsIntoAMood()
        {
            var alice = Character.FromJson(CharacterJson("alice", 0.5));
            var carl = Character.FromJson(CharacterJson("carl", 0.5));
            var friend = Character.FromJson(CharacterJson("bob", 0.9));
            // bob likes alice and carl at 0.9 and watches alice help carl, with food as the
            // stimulus.
            var seen = new SocialEvent(Str.create("help"), alice, carl);
            seen.AddStimulus(Str.create("food"));

            string log = Appraise(friend, seen);
            Assert.Contains("actionEmotion = Admiration", log);
            Assert.Contains("emotion = HappyFor", log);
            Assert.Contains("mood = Dependent", log);

            // The same event seen with liking −0.9 becomes resentment and a disdainful mood.
            var enemy = Character.FromJson(CharacterJson("bob", -0.9));
            log = Appraise(enemy, seen);
            Assert.Contains("emotion = Resentment", log);
            Assert.Contains("mood = Disdainful", log);

            // When the observer is the actor, the action yields pride and the outcome yields joy.
            var self = Character.FromJson(CharacterJson("alice", 0.5));
            var own = new SocialEvent(Str.create("help"), self, carl);
            own.AddStimulus(Str.create("gift"));
            own.AddConsequence(Str.create("food"));
            log = Appraise(self, own);
            Assert.Contains("actionEmotion = Pride", log);
            Assert.Contains("emotion = Joy", log);
            Assert.Contains("mood = Exuberant", log);

            // An event between characters the observer has no relation with is resented despite
            // bob's 0.9 liking for alice and carl.
            var stranger = Character.FromJson(CharacterJson("dan", 0.5));
            var unknown = new SocialEvent(Str.create("help"), stranger, stranger);
            unknown.AddStimulus(Str.create("food"));
            Assert.Contains("emotion = Resentment", Appraise(Character.FromJson(CharacterJson("bob", 0.9)), unknown));
            // A consequence alone, with no stimulus, is still enough for joy.
            var giver = Character.FromJson(CharacterJson("alice", 0.5));
            var gift = new SocialEvent(Str.create("help"), giver, carl);
            gift.AddConsequence(Str.create("food"));
            Assert.Contains("emotion = Joy", Appraise(giver, gift));
        }

        [Fact]
        public void CharacterPersonalityAndRelationSurviveJsonText()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            var json = new JsonSerializer();
            var character = Character.FromJson(CharacterJson("dora", 0.5));
            // Writes a personality, a relation and a whole character into one JSON object, saves
            // it as text, and reads each part back through JsonSerializer.create.
            new Personality(0.1, 0.2, 0.3, 0.4, 0.5).serialize(json.addObject("personality"));
            var relation = new Relation();
            relation.SetLiking(0.25f);
            relation.SetTrust(-0.5f);
            relation.serialize(json.addObject("relation"));
            character.serialize(json.addObject("character"));
            File.WriteAllText(path, json.serialize());
            try
            {
                var read = JsonSerializer.create(path, true);
                var personality = new Personality();
                personality.unSerialize(read.getObject("personality"));
                Assert.Equal(0.3, personality.GetExtraversion(), 6);
                Assert.Equal(0.5, personality.GetNeuroticism(), 6);
                Assert.Equal(0.204, personality.GetBasePad().GetPleasure(), 6);

                var relationRead = new Relation();
                relationRead.unSerialize(read.getObject("relation"));
                Assert.Equal(0.25f, relationRead.GetLiking());
                Assert.Equal(-0.5f, relationRead.GetTrust());
                // Fear was never set and reads back as 0.
                Assert.Equal(0f, relationRead.GetFear());

                var characterRead = Character.FromJson(read.getObject("character"));
                Assert.Same(Str.create("dora"), characterRead.GetName());
                Assert.Same(Str.create("human"), characterRead.GetRace());
                var seen = new SocialEvent(Str.create("help"), Character.FromJson(CharacterJson("alice", 0)), Character.FromJson(CharacterJson("carl", 0)));
                seen.AddStimulus(Str.create("food"));
                // Identical appraisal logs for the original and the reread character show that the
                // round trip kept everything the appraisal uses.
                Assert.Equal(Appraise(character, seen), Appraise(characterRead, seen));
            }
            finally
            {
                File.Delete(path);
            }

            // Once the file is deleted, create returns null rather than throwing.
            Assert.Null(JsonSerializer.create(path, true));
        }

        [Fact]
        public void EmotionMathsPadPrototypesAndOctants()
        {
            var basePad = new Personality(1, 0, 0, 1, 0).GetBasePad();
            Assert.Equal(0.59, basePad.GetPleasure(), 9);
            Assert.Equal(0.45, basePad.GetArousal(), 9);
            Assert.Equal(-0.07, basePad.GetDominance(), 9);

            Assert.Equal(2.0, Prototype.PresetOne.Similarity(new Personality(1, 0, 1, 0, 0)), 9);
            Assert.Equal(0.0, Prototype.PresetZero.Similarity(new Personality(1, 1, 1, 1, 1)), 9);
            Assert.Equal(25, Prototype.GetInstanceCount());

            // Add does not sum components directly. The expected values fit each component being
            // mapped through tan(x·π/2), summed and mapped back with (2/π)·atan. Pleasures 0.5 and
            // 0.5 give tan(π/4) + tan(π/4) = 2 and then (2/π)·atan(2), while dominances −0.5 and
            // 0.5 cancel to 0.
            var sum = new PadVector(0.5, 0, -0.5).Add(new PadVector(0.5, 0, 0.5), null);
            Assert.Equal(2 / Math.PI * Math.Atan(2), sum.GetPleasure(), 9);
            Assert.Equal(0.0, sum.GetDominance(), 9);
            // Scale multiplies plainly. The overload taking an output writes into it and returns
            // that same instance, leaving the source at (0.5, 1, 1.5).
            var scaled = new PadVector(1, 2, 3).Scale(0.5);
            var output = new PadVector(9, 9, 9);
            Assert.Same(output, scaled.Scale(2, output));
            Assert.Equal(3.0, output.GetDominance(), 9);
            Assert.Equal(1.5, scaled.GetDominance(), 9);
            // (0.5, 1, 1.5) and (−0.5, 0, 1.5) differ by 1, 1 and 0, so the squared distance is 2.
            Assert.Equal(2.0, scaled.DistanceSquared(new PadVector(-0.5, 0, 1.5)), 9);
            Assert.Equal(Math.Sqrt(2) * Math.Tanh(Math.PI / 4), new PadVector(0.5, -0.5, 0).Norm(), 9);
            Assert.Equal(Math.Pow(Math.Tanh(Math.PI / 2), 2), SquashedMath.SquashedSquare(1), 9);
            var copy = new PadVector();
            // GetPad fills the caller's vector rather than returning a new one.
            EmotionType.Joy.GetPad(copy);
            Assert.Equal(0.4, copy.GetPleasure(), 9);
        }

        /// <summary>
        /// Of these cases only the all-zero vector is Neutral. Otherwise a zero component falls on
        /// the positive side: (0, 0, 0.1) is Exuberant, (−0.1, 0, 0) is Hostile and (0.1, −0.1, 0)
        /// is Relaxed.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 0, MoodOctant.Neutral)]
        [InlineData(0, 0, 0.1, MoodOctant.Exuberant)]
        [InlineData(0.1, 0.1, -0.1, MoodOctant.Dependent)]
        [InlineData(0.1, -0.1, 0, MoodOctant.Relaxed)]
        [InlineData(0, -0.1, -0.1, MoodOctant.Docile)]
        [InlineData(-0.1, 0, 0, MoodOctant.Hostile)]
        [InlineData(-0.1, 0.1, -0.1, MoodOctant.Anxious)]
        [InlineData(-0.1, -0.1, 0.1, MoodOctant.Disdainful)]
        [InlineData(-0.1, -0.1, -0.1, MoodOctant.Bored)]
        public void OctantBoundaries(double pleasure, double arousal, double dominance, MoodOctant octant)
        {
            Assert.Equal(octant, OctantMapper.GetOctant(new PadVector(pleasure, arousal, dominance)));
        }

        [Fact]
        public void DecayingValuesDrainRecoverAndEndAnEmotion()
        {
            // The limit is normal × (1 − ratio) = 10 × 0.5 = 5. The rejection cases below fit the
            // same rule, since a ratio of 1 gives a limit of 0.
            var value = new DecayingValue(10, 0.5, 86400, 2, 1);
            Assert.Equal(5, value.GetLimit());
            Assert.Equal(1, value.GetRateInSeconds(), 9);
            // After update(2, 1) the value has drained from 10 to 8, a depletion of 2/10 = 0.2.
            value.update(2, 1);
            Assert.Equal(8, value.GetCurrent(), 9);
            Assert.Equal(0.2, value.GetDepletion(), 9);
            // Recovery takes the value from 8 to 9, and a large recovery stops at the normal value
            // of 10.
            value.Recover(0.5);
            Assert.Equal(9, value.GetCurrent(), 9);
            value.Recover(10);
            Assert.Equal(10, value.GetCurrent(), 9);

            var emotion = new TwoPartEmotion(new DecayingValue(10, 0.5, 86400, 1, 1), new DecayingValue(2, 0.5, 86400, 1, 1));
            // Both parts drain by 0.5 in update(0.25), to 9.5 and 1.5, for a combined 11. The
            // primary fraction is its depletion, 0.5/10 = 0.05.
            emotion.update(0.25);
            Assert.True(emotion.IsActive());
            Assert.Equal(9.5, emotion.PrimaryValue(), 9);
            Assert.Equal(1.5, emotion.SecondaryValue(), 9);
            Assert.Equal(11, emotion.CombinedValue(), 9);
            Assert.Equal(0.05, emotion.PrimaryFraction(), 9);
            emotion.RecoverSecondary(1);
            Assert.Equal(0, emotion.SecondaryFraction(), 9);
            // update(0.6) drains 1.2 more, so the primary reaches 9.5 − 1.2 = 8.3, still above its
            // limit of 5. The refilled secondary would fall from 2 to 0.8, below its limit of 1,
            // and the emotion is no longer active.
            emotion.update(0.6);
            Assert.False(emotion.IsActive());
            Assert.Equal(8.3, emotion.PrimaryValue(), 9);
            // Elapsed time stays at 0.25 + 0.6 = 0.85 after the further update(1), so an inactive
            // emotion stops accumulating time.
            emotion.update(1);
            Assert.Equal(0.85, emotion.GetElapsed(), 9);
            Assert.Equal(10, emotion.PrimaryNormal());
        }

        /// <summary>
        /// Each case breaks one rule. The second shows that a limit ratio of 1 leaves a limit of 10
        /// × (1 − 1) = 0.
        /// </summary>
        [Theory]
        [InlineData(0, 0.5, 1, "myNormal must be positive: 0")]
        [InlineData(10, 1, 1, "myLimit must be positive: 0")]
        [InlineData(10, 0.5, 0, "myRateInSeconds must be positive: 0")]
        public void DecayingValueRejectsParameters(double normal, double limitRatio, double rate, string message)
        {
            var error = Assert.Throws<InvalidParameterException>(() => new DecayingValue(normal, limitRatio, rate, 1, 1));
            Assert.Equal(message, error.Message);
        }

        [Fact]
        public void ActionHistoryRunsTheTopAction()
        {
            var runs = new List<string>();
            ActionHistory.ActionDelegate walk = () => runs.Add("walk");
            ActionHistory.ActionDelegate eat = () => runs.Add("eat");
            ActionHistory.ActionDelegate sleep = () => runs.Add("sleep");
            var history = new ActionHistory();
            // Updating an empty history runs nothing.
            history.update();
            history.PushAction(walk);
            history.PushAction(eat);
            // Pushing the same delegate twice in a row keeps one entry, so after a single pop walk
            // is on top.
            history.PushAction(eat);
            history.update();
            Assert.Same(eat, history.PopAction());
            Assert.Same(walk, history.PeekAction());
            history.update();
            // ReplaceAction swaps the top entry, so walk is gone once sleep is popped. On an empty
            // history it acts as a push.
            history.ReplaceAction(sleep);
            history.update();
            Assert.Same(sleep, history.PopAction());
            Assert.Null(history.PeekAction());
            Assert.Equal(new[] { "eat", "walk", "sleep" }, runs);
            history.ReplaceAction(walk);
            Assert.Same(walk, history.PeekAction());
        }

        /// <summary>
        /// Compares vectors within 1e-4 in length because the steering results come from float
        /// arithmetic.
        /// </summary>
        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected + " but was " + actual);
        }

        [Fact]
        public void SteeringForcesAndHelpers()
        {
            var mover = new GameObject("mover").transform;
            // Rotation turns by the given fraction of the remaining angle. A fraction of 1 reaches
            // 90° for (0, 3), and 0.5 toward (−1, 0) at 180° stops halfway, at 135°.
            SteeringMath.RotateTowards(new Vector2(0, 3), mover, 1f);
            Assert.Equal(90f, mover.rotation.eulerAngles.z, 3);
            SteeringMath.RotateTowards(new Vector2(-1, 0), mover, 0.5f);
            Assert.Equal(135f, mover.rotation.eulerAngles.z, 3);

            // The value moves toward the target by at most the step of 2 and is then capped at 5:
            // 0 goes to 2, 4 goes to 5 instead of 6, and 4 goes down to 2.
            Assert.Equal(2f, SteeringMath.ClampedApproach(0, 10, 5, 2));
            Assert.Equal(5f, SteeringMath.ClampedApproach(4, 10, 5, 2));
            Assert.Equal(2f, SteeringMath.ClampedApproach(4, 1, 5, 2));

            // Seek drops z: (3, 4) normalized is (0.6, 0.8), and times 2 it becomes (1.2, 1.6).
            Near(new Vector3(1.2f, 1.6f, 0), SteeringMath.Seek(Vector3.zero, new Vector3(3, 4, 7), 2));
            Near(new Vector3(0.6f, 0.8f, 0), SteeringMath.SteerTowards(Vector3.zero, new Vector3(3, 4, 0), 1, 10, 2));
            // Raising the third argument from 1 to 6, past the distance of 5, drops the force to
            // zero.
            Near(Vector3.zero, SteeringMath.SteerTowards(Vector3.zero, new Vector3(3, 4, 0), 6, 10, 2));

            // A point 1 unit away pushes along +x, and at 3 units away the force is zero.
            Near(new Vector3(2, 0, 0), SteeringMath.RepelFromPoint(new Vector3(1, 0, 0), 0.5f, Vector3.zero, 0.5f, 2, 2));
            Near(Vector3.zero, SteeringMath.RepelFromPoint(new Vector3(3, 0, 0), 0.5f, Vector3.zero, 0.5f, 2, 2));

            var body = new GameObject("body");
            body.transform.localScale = new Vector3(1, 2, 1);
            body.AddComponent<SphereCollider>().radius = 0.25f;
            var rigidbody = body.AddComponent<Rigidbody>();
            rigidbody.position = new Vector3(-1, 0, 0);
            // The collider radius of 0.25 times the scale of 2 gives a world radius of 0.5.
            Assert.Equal(0.5f, SteeringMath.GetWorldRadius(body.transform));
            // The body is read at its Rigidbody position (−1, 0, 0), which gives the same push as
            // the point case.
            Near(new Vector3(2, 0, 0), SteeringMath.RepelFromBodies(Vector3.zero, 0.5f, new[] { rigidbody }, 2, 2));
            Near(Vector3.zero, SteeringMath.RepelFromBodies(new Vector3(5, 0, 0), 0.5f, new[] { rigidbody }, 2, 2));

            Near(new Vector3(1.5f, 1, 0), SteeringMath.OffsetFromSurface(new Vector3(2, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 0, 0), 0.5f));
            Near(new Vector3(1.5f, 0, 0), SteeringMath.OffsetFromSurface(new Vector3(0, 2, 0), new Vector3(1, 0, 0), new Vector3(1, 0, 0), 0.5f));

            // GetAngle is measured in radians from +x, so straight up is π/2, and AngleToDirection
            // maps it back to (0, 1, 0).
            Assert.Equal((float)Math.PI / 2, SteeringMath.GetAngle(new Vector2(0, 2)), 5);
            Near(new Vector3(0, 1, 0), SteeringMath.AngleToDirection((float)Math.PI / 2));
        }

        [Fact]
        public void RaycastAlongRaysHitsTheFirstSphere()
        {
            // The sphere's centre lies 10 units along +x from the origin and its surface 9, so the
            // rightward ray hits (499, 100, 0) with normal −x.
            var wall = new GameObject("wall");
            wall.transform.position = new Vector3(500, 100, 0);
            wall.AddComponent<SphereCollider>().radius = 1f;
            var origin = new Vector3(490, 100, 0);
            var rays = new[] { new Vector3(0, 1, 0), new Vector3(1, 0, 0) };

            Assert.True(SteeringMath.RaycastAlongRays(origin, rays, 20, 10, out var hit));
            Near(new Vector3(499, 100, 0), hit.point);
            Near(new Vector3(-1, 0, 0), hit.normal);
            // OffsetFromHit backs off 0.5 along the normal from the hit point: 499 − 0.5 = 498.5.
            Near(new Vector3(498.5f, 100, 0), SteeringMath.OffsetFromHit(origin, hit, 0.5f));

            // With 8 in place of 10 as the fourth argument, the 9-unit gap is not covered, and an
            // inactive collider is not hit either.
            Assert.False(SteeringMath.RaycastAlongRays(origin, rays, 20, 8, out _));
            wall.SetActive(false);
            Assert.False(SteeringMath.RaycastAlongRays(origin, rays, 20, 10, out _));
        }

        [Fact]
        public void WanderAndWobbleStayOnTheirCircles()
        {
            var position = new Vector3(1, 2, 0);
            var heading = new Vector3(0, 1, 0);
            // Each jittered target lies on a circle of radius 1.2 centred 2 units ahead along the
            // heading, at (1, 4, 0).
            var wander = new RandomWander(1.2f, 2f, 40f);
            wander.PickRandomDirection();
            for (int i = 0; i < 5; i++)
            {
                var target = wander.Jitter(position, heading, 0.1f);
                Assert.Equal(1.2f, (target - (position + heading * 2f)).magnitude, 3);
            }

            // Wobble targets lie on a circle of radius 4 centred 1.5 to the right of the position,
            // at (2.5, 2, 0).
            var wobble = new WobbleSteering(4f, 1.5f, 0.4f);
            for (int i = 0; i < 5; i++)
            {
                var target = wobble.Wobble(position, 0f);
                Assert.Equal(4f, (target - new Vector3(2.5f, 2, 0)).magnitude, 3);
            }

            // With both last arguments at 0 and an angle of π/2, the target is 1.5 + 4 = 5.5
            // straight above (1, 2, 0).
            Near(new Vector3(1, 7.5f, 0), new WobbleSteering(4f, 1.5f, 0f, 0f).Wobble(position, (float)Math.PI / 2));
        }
    }
}
