/*
 * Runtime IMGUI workbench for building and previewing float tweens on targetTransform. Text fields
 * set duration, start and end values, side columns pick which transform axis a setter drives and
 * which static ease method shapes the curve, and buttons play, chain, save and load tweens. Every
 * button builds a fresh FloatTween from the current field values, so edits never change a tween
 * already played or queued in _currentChain. Start must run first, because Initialize binds the
 * default X-position setter and the first registry ease group, whose Name DrawEaseSelection reads.
 * Each played tween goes through PlayTween, which resets the target and makes ResetTarget the
 * finish callback, so the object returns to a fixed pose before and after every preview.
 */
using System;
using System.Collections.Generic;
using ni.utils.types;
using ni.tween.ease;
using ni.utils.math;
using UnityEngine;
using Hashing;
using Game.Units;
using Game.Systems;
using ni.utils;

namespace TweenEditor
{
    public class TweenEditorBehaviour : MonoBehaviour
    {
        /// <summary>
        /// File name used by save and load; load sanitises it and prefixes "Tweens/", and the text
        /// field caps it at 25 characters.
        /// </summary>
        protected string tweenName = "Test";

        protected float duration = 2f;

        protected float startValue = -10f;

        protected float endValue = 10f;

        /// <summary>
        /// Starts as the linear ease; replaced by clicking a static method in the ease column or by
        /// loading a single tween.
        /// </summary>
        private EaseFunction _currentEaseFunction = new EaseFunction(LinearEase.EaseNone);

        /// <summary>
        /// Only picks which three axis buttons DrawSetterGroups shows; the setter itself is chosen
        /// by those buttons.
        /// </summary>
        private string _currentPropertyBeingTween = "position";

        /// <summary>
        /// Tweens queued for "play chain"; each entry is its own FloatTween snapshot or a loaded
        /// tween, so later field edits do not change it.
        /// </summary>
        private List<ITween> _currentChain = new List<ITween>();

        /// <summary>
        /// Delegate bound to one setter instance's ApplyValue; TweenSerializer gets that setter
        /// back from the delegate's Target when saving.
        /// </summary>
        private TweenCallback _currentlyTweeningFunction;

        /// <summary>
        /// Type whose static methods are listed as ease buttons.
        /// </summary>
        private Type _currentEaseGroup;

        public Transform targetTransform;

        /// <summary>
        /// Tween now playing, kept so ResetTarget can stop it before another one starts.
        /// </summary>
        private ITween _testingTween;

        private void Start() => this.Initialize();

        private void Update() => this.UpdateTweens();

        private void OnGUI() => this.DrawGui();

        /// <summary>
        /// Needs targetTransform assigned in the inspector and at least one type in
        /// EaseRegistry.EaseTypes, since index 0 is read directly.
        /// </summary>
        private void Initialize()
        {
            this._currentlyTweeningFunction = new PositionXSetter(this.targetTransform).ApplyValue;
            this._currentEaseGroup = EaseRegistry.EaseTypes[0];
        }

        /// <summary>
        /// Fields, playback and file buttons use the default layout and stack downward in this call
        /// order, while the setter and ease columns sit in fixed areas, so only the order of the
        /// default-layout calls changes what appears where.
        /// </summary>
        protected virtual void DrawGui()
        {
            this.DrawFields();
            this.DrawSetterGroups();
            this.DrawEaseSelection();
            this.DrawPlaybackButtons();
            this.DrawFileButtons();
        }

        private void DrawFileButtons()
        {
            // GUILayout.Button returns true only in the frame the button is clicked, so each block
            // below runs once per click.
            if (GUILayout.Button("Save Tween", new GUILayoutOption[]
            {
        
            }))
            {
                TweenSerializer.SaveTween(new FloatTween(this.duration, this.startValue, this.endValue, this._currentEaseFunction, this._currentlyTweeningFunction, false), this.tweenName);
            }
            // The button is evaluated before the count test so it is drawn every frame; with the
            // operands swapped it would vanish while the chain is empty.
            if (GUILayout.Button("Save chain", new GUILayoutOption[]
            {

            }) && this._currentChain.Count > 0)
            {
                TweenSerializer.SaveTween(new TweenChain(this._currentChain.ToArray(), false), this.tweenName);
            }
            if (GUILayout.Button("Load File", new GUILayoutOption[]
            {

            }))
            {
                // Loaded setters are bound to targetTransform, so a loaded tween drives this
                // object.
                var _tween = TweenSerializer.LoadTween("Tweens/" + NameUtils.Sanitize(this.tweenName), this.targetTransform, false);
                // A single tween copies its parameters back into the fields so the GUI shows them;
                // the return skips the chain check.
                if (_tween is FloatTween)
                {
                    this.duration = (_tween as FloatTween).GetDuration();
                    this.startValue = (_tween as FloatTween).GetStartValue();
                    this.endValue = (_tween as FloatTween).GetFinishValue();
                    this._currentEaseFunction = (_tween as FloatTween).GetEaseFunction();
                    this._currentlyTweeningFunction = (_tween as FloatTween).GetSetter();
                    return;
                }
                // A loaded chain replaces the whole queued chain; any other result, including null
                // for an unknown class, leaves the editor unchanged.
                if (_tween is TweenChain)
                {
                    this._currentChain = (_tween as TweenChain).GetTweens();
                }
            }
        }

        private void DrawPlaybackButtons()
        {
            if (GUILayout.Button("play current tween", new GUILayoutOption[]
            {
            }))
            {
                this.PlayTween(new FloatTween(this.duration, this.startValue, this.endValue, this._currentEaseFunction, this._currentlyTweeningFunction, false));
            }
            if (GUILayout.Button("add current to chain", new GUILayoutOption[]
            {

            }))
            {
                // Adds a snapshot of the current field values; editing the fields afterwards
                // builds a different tween.
                this._currentChain.Add(new FloatTween(this.duration, this.startValue, this.endValue, this._currentEaseFunction, this._currentlyTweeningFunction, false));
            }
            if (GUILayout.Button("load name to chain", new GUILayoutOption[]
            {

            }))
            {
                // Appends whatever the named file holds, which may be a whole chain nested as one
                // entry.
                this._currentChain.Add(TweenSerializer.LoadTween("Tweens/" + NameUtils.Sanitize(this.tweenName), this.targetTransform, false));
            }
            if (GUILayout.Button("play chain", new GUILayoutOption[]
            {

            }) && this._currentChain.Count > 0)
            {
                // ToArray copies the list, so clearing or extending _currentChain while the chain
                // plays does not alter the playing chain.
                this.PlayTween(new TweenChain(this._currentChain.ToArray(), false));
            }
            if (GUILayout.Button("clear chain", new GUILayoutOption[]
            {

            }))
            {
                // Clearing also stops any playing tween and restores the target pose.
                this._currentChain.Clear();
                this.ResetTarget();
            }
        }

        /// <summary>
        /// Called from Update every frame; virtual so subclasses can add per-frame work around the
        /// tween tick.
        /// </summary>
        public virtual void UpdateTweens()
        {
            ErrorLog.Update();
            TweenUtils.update();
        }

        /// <summary>
        /// Shared by "clear chain", by PlayTween before starting, and as every played tween's
        /// finish callback, where it stops and forgets the tween that just ended.
        /// </summary>
        private void ResetTarget()
        {
            if (this._testingTween != null)
            {
                TweenUtils.Stop(this._testingTween);
                this._testingTween = null;
            }
            // Fixed pose: position (-10, -4, 0), unit scale and a white _Color on the renderer's
            // shared material.
            this.targetTransform.position = new Vector3(-10f, -4f, 0f);
            this.targetTransform.localScale = new Vector3(1f, 1f, 1f);
            (this.targetTransform).GetComponent<Renderer>().sharedMaterial.SetColor("_Color", Color.white);
        }

        private void PlayCurrentTween()
        {
            this.PlayTween(new FloatTween(this.duration, this.startValue, this.endValue, this._currentEaseFunction, this._currentlyTweeningFunction, false));
        }

        /// <summary>
        /// Resetting first stops the previous test tween, so only one preview runs at a time and
        /// each starts from the same pose.
        /// </summary>
        private void PlayTween(ITween tween)
        {
            this.ResetTarget();
            this._testingTween = tween;
            // On finish the target snaps back, so a preview does not leave the object at its end
            // value.
            this._testingTween.SetOnFinish(new Callback(this.ResetTarget));
            TweenUtils.Play(this._testingTween);
        }

        private void DrawFields()
        {
            // A fixed 100-pixel-wide area at x = 125 holds only the chain length; everything after
            // EndArea goes back to the default layout at the top left.
            GUILayout.BeginArea(new Rect(125f, 0f, 100f, (float)Screen.height));
            GUILayout.Label(string.Concat(new object[]
            {
            "Current Chain Length: ",
            this._currentChain.Count
            }), new GUILayoutOption[]
            {
                
            });
            GUILayout.EndArea();
            GUILayout.Label("Name: ", new GUILayoutOption[]
            {
                
            });
            this.tweenName = GUILayout.TextField(this.tweenName, 25, new GUILayoutOption[]
            {
                
            });
            GUILayout.Label("duration: ", new GUILayoutOption[]
            {
                
            });
            // The value is printed and re-parsed every frame, so the field always shows the stored
            // float; ParseToFloat decides what text that does not parse becomes.
            this.duration = NIMathUtils.ParseToFloat(GUILayout.TextField(this.duration.ToString(), 25, new GUILayoutOption[]
            {
                
            }));
            GUILayout.Label("startValue: ", new GUILayoutOption[]
            {
                
            });
            this.startValue = NIMathUtils.ParseToFloat(GUILayout.TextField(this.startValue.ToString(), 25, new GUILayoutOption[]
            {
                
            }));
            GUILayout.Label("endValue: ", new GUILayoutOption[]
            {
                
            });
            this.endValue = NIMathUtils.ParseToFloat(GUILayout.TextField(this.endValue.ToString(), 25, new GUILayoutOption[]
            {
                
            }));
        }

        private void DrawEaseSelection()
        {
            // Two 100-pixel columns at the right edge: groups at width - 250, methods of the
            // chosen group at width - 125.
            GUILayout.BeginArea(new Rect((float)(Screen.width - 250), 0f, 100f, (float)Screen.height));
            GUILayout.Label("Ease Groups", new GUILayoutOption[]
            {
                
            });
            foreach (var item in EaseRegistry.EaseTypes)
            {
                if (GUILayout.Button(item.Name, new GUILayoutOption[]
                {
                    
                }))
                {
                    this._currentEaseGroup = item;
                }
            }
            GUILayout.EndArea();
            GUILayout.BeginArea(new Rect((float)(Screen.width - 125), 0f, 100f, (float)Screen.height));
            GUILayout.Label("Ease Types", new GUILayoutOption[]
            {
                
            });
            GUILayout.Label(this._currentEaseGroup.Name, new GUILayoutOption[]
            {
                
            });
            // GetMethods also returns public instance methods such as ToString; the IsStatic test
            // comes first, so only static methods get a button.
            foreach (var method in this._currentEaseGroup.GetMethods())
            {
                if (method.IsStatic && GUILayout.Button(method.Name, new GUILayoutOption[]
                {
                    
                }))
                {
                    // CreateDelegate needs the method's signature to match EaseFunction and throws
                    // otherwise; a valid pick plays at once so the curve can be judged.
                    this._currentEaseFunction = (EaseFunction)global::System.Delegate.CreateDelegate(typeof(EaseFunction), method);
                    this.PlayCurrentTween();
                }
            }
            GUILayout.EndArea();
        }

        private void DrawSetterGroups()
        {
            // The column at width - 500 picks the property; the axis buttons for that property are
            // drawn in the column at width - 375.
            GUILayout.BeginArea(new Rect((float)(Screen.width - 500), 0f, 100f, (float)Screen.height));
            GUILayout.Label("Tween Action Group", new GUILayoutOption[]
            {
                
            });
            if (GUILayout.Button("position", new GUILayoutOption[]
            {
                
            }))
            {
                this._currentPropertyBeingTween = "position";
            }
            if (GUILayout.Button("rotation", new GUILayoutOption[]
            {
                
            }))
            {
                this._currentPropertyBeingTween = "rotation";
            }
            if (GUILayout.Button("scale", new GUILayoutOption[]
            {
                
            }))
            {
                this._currentPropertyBeingTween = "scale";
            }
            GUILayout.EndArea();
            GUILayout.BeginArea(new Rect((float)(Screen.width - 375), 0f, 100f, (float)Screen.height));
            var _property = this._currentPropertyBeingTween;
            if (_property != null)
            {
                switch (_property)
                {
                    case "position":
                        if (GUILayout.Button("set X position", new GUILayoutOption[]
                        {
                            
                        }))
                        {
                            // Each click builds a new setter bound to targetTransform and keeps
                            // only its ApplyValue delegate.
                            this._currentlyTweeningFunction = new PositionXSetter(this.targetTransform).ApplyValue;
                        }
                        if (GUILayout.Button("set Y position", new GUILayoutOption[]
                        {
                            
                        }))
                        {
                            this._currentlyTweeningFunction = new PositionYSetter(this.targetTransform).ApplyValue;
                        }
                        if (GUILayout.Button("set Z position", new GUILayoutOption[]
                        {
                            
                        }))
                        {
                            this._currentlyTweeningFunction = new PositionZSetter(this.targetTransform).ApplyValue;
                        }
                        break;
                    case "rotation":
                        if (GUILayout.Button("set X rotation", new GUILayoutOption[]
                        {
                        }))
                        {
                            this._currentlyTweeningFunction = new RotationXSetter(this.targetTransform).ApplyValue;
                        }
                        if (GUILayout.Button("set Y rotation", new GUILayoutOption[]
                        {
                            
                        }))
                        {
                            this._currentlyTweeningFunction = new RotationYSetter(this.targetTransform).ApplyValue;
                        }
                        if (GUILayout.Button("set Z rotation", new GUILayoutOption[]
                        {
                            
                        }))
                        {
                            this._currentlyTweeningFunction = new RotationZSetter(this.targetTransform).ApplyValue;
                        }
                        break;
                    case "scale":
                        if (GUILayout.Button("set X scale", new GUILayoutOption[]
                        {
                            
                        }))
                        {
                            this._currentlyTweeningFunction = new ScaleXSetter(this.targetTransform).ApplyValue;
                        }
                        if (GUILayout.Button("set Y scale", new GUILayoutOption[]
                        {
                            
                        }))
                        {
                            this._currentlyTweeningFunction = new ScaleYSetter(this.targetTransform).ApplyValue;
                        }
                        if (GUILayout.Button("set Z scale", new GUILayoutOption[]
                        {
                            
                        }))
                        {
                            this._currentlyTweeningFunction = new ScaleZSetter(this.targetTransform).ApplyValue;
                        }
                        break;
                }
            }
            GUILayout.EndArea();
        }

        public delegate TweenCallback SetterFactory(object target);
    }
}
