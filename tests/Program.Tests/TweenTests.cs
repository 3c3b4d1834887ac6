/*
 * Runs the tween system end to end: float tweens, sequences and chains stepped through TweenUtils,
 * the setters that write tween values into a Transform or a material colour, their JSON round
 * trip, saving and loading tween files, the ease registry, and the editor behaviour driven by
 * queued GUI clicks. Every test moves time through one helper, which advances GameClock and only
 * then calls TweenUtils.update, so each update reads the new time. Tests that write files first
 * point Application.dataPath into a fresh temporary folder and delete that folder in a finally
 * block, so saved tweens never outlive their test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.Units;
using Hashing;
using ni.serialization;
using ni.tween.ease;
using TweenEditor;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// xUnit runs a collection marked DisableParallelization by itself, never beside another
    /// collection, which the shared static state below needs; the class exists only to carry the
    /// attribute.
    /// </summary>
    [CollectionDefinition("Tweens", DisableParallelization = true)]
    public class TweenCollection
    {
    }

    // TweenUtils, GameClock, the frame loop and Application.dataPath are static: these tests run alone
    [Collection("Tweens")]
    public class TweenTests
    {
        /// <summary>
        /// Each frame moves GameClock by deltaTime before TweenUtils.update runs; with the default
        /// 0.25 a tween of duration 1 from 0 to 10 steps 2.5, 5, 7.5, 10 and ends on the fourth
        /// frame.
        /// </summary>
        private static void Frames(int count, float deltaTime = 0.25f)
        {
            for (int i = 0; i < count; i++)
            {
                GameClock.Update(deltaTime);
                TweenUtils.update();
            }
        }

        /// <summary>
        /// Builds a fresh GameObject whose MeshRenderer has a Standard material with _Color set to
        /// white, so MaterialColorSetter has a known start colour and two targets begin identical.
        /// </summary>
        private static Transform Target()
        {
            var gameObject = new GameObject("Target");
            gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            gameObject.transform.GetComponent<Renderer>().sharedMaterial.SetColor("_Color", Color.white);
            return gameObject.transform;
        }

        /// <summary>
        /// Points Application.dataPath at root/Assets inside a new GUID-named temp folder, where
        /// TweenSerializer then writes its Resources/Tweens files; the caller owns root and must
        /// delete it.
        /// </summary>
        private static string TempRoot()
        {
            string root = Path.Combine(Path.GetTempPath(), "tweens-" + Guid.NewGuid().ToString("N"));
            Application.dataPath = Path.Combine(root, "Assets");
            return root;
        }

        [Fact]
        public void FloatTweensAndSequencesRunFromTweenUtilsAndFireTheirCallbacks()
        {
            var values = new List<float>();
            int done = 0;
            var tween = new FloatTween(1f, 0f, 10f, LinearEase.EaseNone, v => values.Add((float)v), false);
            tween.setOnComplete(() => done++);
            tween.play();
            // The same tween is added twice: the four recorded values and the single completion
            // below show that a duplicate add does not step it twice per frame.
            TweenUtils.addTween(tween);
            TweenUtils.addTween(tween);
            // Six frames give 1.5 seconds against a duration of 1, so the last two frames check
            // that a finished tween records nothing more.
            Frames(6);
            Assert.Equal(new[] { 2.5f, 5f, 7.5f, 10f }, values);
            Assert.Equal(1, done);
            Assert.True(tween.IsComplete());

            var log = new List<string>();
            // With duration 0.5 and 0.25 per frame, easeInQuadratic from 0 to 1 gives 1·0.5² =
            // 0.25 and then 1; easeOutQuadratic from 1 to 0 gives 1 − 1·0.5·(2 − 0.5) = 0.25 and
            // then 0.
            var first = new FloatTween(0.5f, 0f, 1f, PribeRex.easeInQuadratic, v => log.Add("a" + v), false);
            var last = new FloatTween(0.5f, 1f, 0f, PribeRex.easeOutQuadratic, v => log.Add("b" + v), false);
            ITween sequence = new SequentialTween(new ITween[] { first, new DelayTween(2), last }, false);
            sequence.setFinishListener(() => log.Add("end"));
            // Running the same sequence twice shows that start() rewinds every child and the
            // finish listener fires again; 14 frames leave room past both tweens and the delay.
            for (int run = 0; run < 2; run++)
            {
                log.Clear();
                sequence.start();
                TweenUtils.addTween(sequence);
                Frames(14);
                Assert.Equal(new[] { "a0.25", "a1", "b0.25", "b0", "end" }, log);
            }
        }

        [Fact]
        public void TweenUtilsToleratesChangesFromCallbacksAndRunsOnRealTimeWhilePaused()
        {
            // removeTween must take null without throwing.
            TweenUtils.removeTween(null);
            var seen = new List<string>();
            var late = new FloatTween(1f, 0f, 1f, LinearEase.EaseNone, v => seen.Add("late"), false);
            var added = new FloatTween(1f, 0f, 1f, LinearEase.EaseNone, v => seen.Add("added"), false);
            var first = new FloatTween(0.25f, 0f, 1f, LinearEase.EaseNone, v => seen.Add("first"), false);
            // This callback runs from inside TweenUtils.update and changes its tween list: late is
            // removed before it gets its first step, and added only starts stepping on the next
            // frame, as the seen list checks.
            first.SetOnComplete(() =>
            {
                TweenUtils.removeTween(late);
                TweenUtils.Play(added);
            });
            TweenUtils.Play(first);
            TweenUtils.Play(late);
            // With the clock paused, tweens still advance on frame time while the time read
            // through GetTime(true) stays where it was.
            GameClock.setPause(true);
            try
            {
                float gameTime = GameClock.GetTime(true);
                Frames(1);
                Assert.Equal(new[] { "first" }, seen);
                Frames(1);
                Assert.Equal(new[] { "first", "added" }, seen);
                Assert.Equal(gameTime, GameClock.GetTime(true));
            }
            finally
            {
                GameClock.setPause(false);
                // Stops added so it cannot keep running into the next test.
                TweenUtils.Stop(added);
            }

            var cycle = new List<float>();
            int finished = 0;
            // Looping tween of duration 0.5: two frames per cycle give 0.5, 1, then start over at
            // 0.5, 1; a loop never raises its completion callback, and after Stop the two extra
            // frames record nothing.
            var loop = new FloatTween(0.5f, 0f, 1f, LinearEase.EaseNone, v => cycle.Add((float)v), true);
            loop.SetOnComplete(() => finished++);
            TweenUtils.Play(loop);
            Frames(4);
            TweenUtils.Stop(loop);
            Frames(2);
            Assert.Equal(new[] { 0.5f, 1f, 0.5f, 1f }, cycle);
            Assert.Equal(0, finished);
            Assert.False(loop.IsPlaying());
        }

        [Fact]
        public void SettersDriveTransformsAndMaterialColourAndSerializeTheirTypeAndTarget()
        {
            var target = Target();
            // Position setters write world position components and scale setters write localScale;
            // ScaleZSetter also has a factory that returns the apply delegate itself.
            new PositionXSetter(target).ApplyValue(1f);
            new PositionYSetter(target).ApplyValue(2f);
            new PositionZSetter(target).ApplyValue(3f);
            new ScaleXSetter(target).ApplyValue(4f);
            new ScaleYSetter(target).ApplyValue(5f);
            ScaleZSetter.CreateScaleZSetter(target)(6f);
            Assert.Equal(new Vector3(1f, 2f, 3f), target.position);
            Assert.Equal(new Vector3(4f, 5f, 6f), target.localScale);
            // Each rotation setter writes one Euler component of localRotation; the read-back is
            // compared to three decimals because the quaternion round trip is inexact.
            new RotationXSetter(target).ApplyValue(30f);
            new RotationYSetter(target).ApplyValue(40f);
            new RotationZSetter(target).ApplyValue(50f);
            var euler = target.localRotation.eulerAngles;
            Assert.Equal(30f, euler.x, 3);
            Assert.Equal(40f, euler.y, 3);
            Assert.Equal(50f, euler.z, 3);

            var material = target.GetComponent<Renderer>().sharedMaterial;
            var red = new Color(1f, 0f, 0f, 1f);
            // The setter blends from the material's current colour toward its target: white to red
            // at 0.5 gives (1, 0.5, 0.5, 1).
            var colour = new MaterialColorSetter(target.gameObject, red);
            colour.ApplyValue(0.5f);
            Assert.Equal(new Color(1f, 0.5f, 0.5f, 1f), material.GetColor("_Color"));

            var json = new JsonSerializer();
            // Serialization stores the setter's full type name under tweenSetterType and the
            // target colour, packed by ColorToUInt, as a decimal string under targetColor.
            colour.serialize(json);
            Assert.Equal("Game.Units.MaterialColorSetter", json.getString("tweenSetterType", ""));
            Assert.Equal(TweenValueHelpers.ColorToUInt(red).ToString(), json.getString("targetColor", ""));
            // Resetting to white and binding a fresh setter through SetTarget shows the target
            // colour comes back from the JSON alone: applying 1 lands exactly on red.
            material.SetColor("_Color", Color.white);
            var loaded = new MaterialColorSetter().SetTarget(material);
            loaded.unSerialize(json);
            loaded.ApplyValue(1f);
            Assert.Equal(red, material.GetColor("_Color"));
            var scale = new JsonSerializer();
            new ScaleYSetter(target).serialize(scale);
            Assert.Equal("Game.Units.ScaleYSetter", scale.getString("tweenSetterType", ""));
        }

        [Fact]
        public void RotationXTweensPastNinetyDegreesKeepYAndZ()
        {
            var target = Target();
            target.localRotation = Quaternion.Euler(0f, 40f, 50f);
            // X goes from 0 to 180 over one second; past 90 Unity reports a different Euler triple
            // for the same rotation, and the Y and Z the setter keeps must not drift with it.
            var tween = new FloatTween(1f, 0f, 180f, LinearEase.EaseNone, new RotationXSetter(target).ApplyValue, false);
            tween.play();
            TweenUtils.addTween(tween);
            Frames(5);
            // The expected angles come from Unity's own reading of Euler(180, 40, 50), so Y and Z
            // are compared in the same normalized form, to two decimals.
            var expected = Quaternion.Euler(180f, 40f, 50f).eulerAngles;
            var euler = target.localRotation.eulerAngles;
            Assert.Equal(expected.y, euler.y, 2);
            Assert.Equal(expected.z, euler.z, 2);
        }

        [Fact]
        public void SavedTweensAndChainsLoadOntoATargetAndPlayTheSame()
        {
            string root = TempRoot();
            try
            {
                var original = Target();
                var copy = Target();
                // The tweens are built on original; once saved and loaded they must drive copy
                // instead, and the two targets are compared every frame while both run side by
                // side.
                var single = new FloatTween(1f, 1f, 3f, PribeRex.easeOutQuadratic, new ScaleYSetter(original).ApplyValue, false);
                var chain = new TweenChain(new ITween[]
                {
                    new FloatTween(0.5f, -2f, 4f, LinearEase.EaseNone, new PositionXSetter(original).ApplyValue, false),
                    new FloatTween(0.5f, 0f, 1f, EaseFunctions.easeOut, new MaterialColorSetter(original, new Color(0f, 0f, 1f, 1f)).ApplyValue, false),
                }, false);
                TweenSerializer.SaveTween(single, "single");
                TweenSerializer.SaveTween(chain, "chain");
                // SaveTween writes under Assets/Resources/Tweens with a .txt extension, while
                // LoadTween takes the Resources-relative path without one.
                Assert.True(File.Exists(Path.Combine(root, "Assets", "Resources", "Tweens", "chain.txt")));

                foreach (var pair in new[] { (single as ITween, "single"), (chain, "chain") })
                {
                    var loaded = TweenSerializer.LoadTween("Tweens/" + pair.Item2, copy, false);
                    Assert.IsType(pair.Item1.GetType(), loaded);
                    // The saved tween and its loaded copy are started together so every frame's
                    // values can be matched one to one.
                    TweenUtils.Play(pair.Item1);
                    TweenUtils.Play(loaded);
                    for (int frame = 0; frame < 5; frame++)
                    {
                        Frames(1);
                        Assert.Equal(original.localScale, copy.localScale);
                        Assert.Equal(original.position, copy.position);
                        Assert.Equal(original.GetComponent<Renderer>().sharedMaterial.GetColor("_Color"), copy.GetComponent<Renderer>().sharedMaterial.GetColor("_Color"));
                    }
                    // Five frames cover the 1-second single tween and the chain of two 0.5-second
                    // tweens, so the loaded one must be complete.
                    Assert.True(loaded.IsComplete());
                }
                // The final values are the end values: scale Y 3, position X 4 and blue.
                Assert.Equal(3f, copy.localScale.y);
                Assert.Equal(4f, copy.position.x);
                Assert.Equal(new Color(0f, 0f, 1f, 1f), copy.GetComponent<Renderer>().sharedMaterial.GetColor("_Color"));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void EaseRegistryListsTheEaseClassesWhoseMethodsAreEaseFunctions()
        {
            // Exactly these three classes are registered; FindEaseType matches by simple class
            // name and returns null for an unknown one.
            var names = EaseRegistry.EaseTypes.Select(t => t.Name).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "EaseFunctions", "LinearEase", "PribeRex" }, names);
            Assert.Equal(typeof(PribeRex), EaseRegistry.FindEaseType("PribeRex"));
            Assert.Null(EaseRegistry.FindEaseType("Nothing"));
            // Every public static method of a registered class must bind to EaseFunction, or
            // CreateDelegate throws; each takes (time, begin, change, duration), so time 0 gives
            // begin 2 and time equal to duration gives 2 + 4 = 6, checked to five decimals.
            foreach (var method in EaseRegistry.EaseTypes.SelectMany(t => t.GetMethods()).Where(m => m.IsStatic))
            {
                var ease = (EaseFunction)Delegate.CreateDelegate(typeof(EaseFunction), method);
                Assert.Equal(2f, ease(0f, 2f, 4f, 1f));
                Assert.Equal(6f, ease(1f, 2f, 4f, 1f), 5);
            }
            // Midpoints with begin 2, change 4, duration 1: quadratic in gives 2 + 4·0.25 = 3,
            // easeOut gives 2 + 4·0.75 = 5, linear gives 2 + 4·0.5 = 4.
            Assert.Equal(3f, PribeRex.easeInQuadratic(0.5f, 2f, 4f, 1f));
            Assert.Equal(5f, EaseFunctions.easeOut(0.5f, 2f, 4f, 1f));
            Assert.Equal(4f, LinearEase.EaseNone(0.5f, 2f, 4f, 1f));
            Assert.Equal(new Color(0.5f, 1f, 0f, 1f), EaseRegistry.LerpColor(new Color(0f, 1f, 1f, 1f), new Color(1f, 0f, -2f, 0f), 0.5f));
        }

        [Fact]
        public void TweenEditorPlaysSavesLoadsAndChainsThroughItsButtons()
        {
            string root = TempRoot();
            try
            {
                var target = Target();
                var editor = new GameObject("Tween Editor").AddComponent<TweenEditorBehaviour>();
                editor.targetTransform = target;
                // Queues button labels for the next GUI pass and runs one 0.25 frame, so the
                // editor handles every queued label within that single frame.
                void Click(params string[] labels)
                {
                    foreach (var label in labels)
                    {
                        GUILayout.QueueClick(label);
                    }
                    FrameLoop.RunFrame(0.25f);
                }
                void Run(int frames)
                {
                    for (int i = 0; i < frames; i++)
                    {
                        FrameLoop.RunFrame(0.25f);
                    }
                }

                // A first frame lets the editor build its GUI before any click is queued.
                Run(1);
                Click("Load File");
                // Both labels go into one frame: the scale group is opened and its X setter chosen
                // in the same GUI pass, making ScaleXSetter the current setter, as Hop.txt later
                // shows.
                Click("scale", "set X scale");
                Click("play current tween");
                Run(4);
                Assert.Equal(0f, target.localScale.x);
                Assert.Equal(new Vector3(-10f, -4f, 0f), target.position);
                Run(4);
                Assert.Equal(1f, target.localScale.x);

                // QueueText fills the labelled text fields on the next GUI pass, giving the tween
                // a name and an end value before Save Tween writes Hop.txt.
                GUILayout.QueueText("Name: ", "Hop");
                GUILayout.QueueText("endValue: ", "30");
                Click("Save Tween");
                string file = Path.Combine(root, "Assets", "Resources", "Tweens", "Hop.txt");
                Assert.Contains("Game.Units.ScaleXSetter", File.ReadAllText(file));
                Click("PribeRex");
                Click("easeInQuadratic");
                Run(4);
                Assert.Equal(0f, target.localScale.x);
                Click("Load File");
                Click("play current tween");
                Run(4);
                Assert.Equal(10f, target.localScale.x);

                // The current tween and the one saved under the current name go into a chain,
                // which Save chain writes over Hop.txt, as the TweenChain check at the end shows;
                // after clear chain, Load File brings that chain back to play.
                Click("add current to chain");
                Click("load name to chain");
                Click("Save chain");
                Click("clear chain");
                Click("Load File");
                Click("play chain");
                Run(12);
                Assert.Equal(10f, target.localScale.x);
                Run(4);
                Assert.Equal(1f, target.localScale.x);
                Assert.Contains("TweenChain", File.ReadAllText(file));
                // The editor's GameObject is destroyed so it does not keep drawing during later
                // tests.
                UnityEngine.Object.Destroy(editor.gameObject);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
