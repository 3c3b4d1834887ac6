// The host: does for the first scene what the Unity player does. It makes src/ the project root, puts a GameObject with
// Launcher into the scene, and runs frames of 1/60 s until Application.Quit() or the frame count it is given (600 by
// default). "tween-editor" picks the tween editor's scene instead: the editor and a target with a material, and each further argument
// is the label of a button clicked in its own frame. "level <n>" loads level n through the level loader after the first
// frame, as the level-select map does (a last number is the frame count). A level loaded at the end is shown with its workers. Each argument
// "x,y" is a mouse click at that screen point in its own frame. At the end it shows the open windows and their texts.
using System;
using System.IO;
using System.Linq;
using BehaviorTree.Composites;
using Game.Units;
using Game.Work;
using ni.animation.mesh;
using ni.core;
using ni.game.based;
using ni.game.based.ui;
using TMPro;
using TweenEditor;
using UnityEngine;
using Object = UnityEngine.Object;

// Walk up from the binary's directory to the first ancestor that holds src/Assets. That ancestor
// is treated as the project root.
var root = new DirectoryInfo(AppContext.BaseDirectory);
while (!Directory.Exists(Path.Combine(root.FullName, "src", "Assets")))
{
    root = root.Parent;
}
Application.dataPath = Path.Combine(root.FullName, "src", "Assets");
bool quit = false;
// Application.Quit() raises quitting. The flag stops both the click loop and the frame loop in the
// launcher mode.
Application.quitting += () => quit = true;

bool tweenEditor = args.FirstOrDefault() == "tween-editor";
bool level = args.FirstOrDefault() == "level";
// A bare number as the first argument is the frame count, so "300" runs 300 frames. In the
// tween-editor and level modes the first argument is the mode name, so the default of 600 stays.
int frames = !tweenEditor && !level && args.Length > 0 && int.TryParse(args[0], out var count) ? count : 600;
int frame = 0;
if (tweenEditor)
{
    var target = new GameObject("Target").transform;
    target.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
    new GameObject("Tween Editor").AddComponent<TweenEditorBehaviour>().targetTransform = target;
    foreach (var label in args.Skip(1))
    {
        // The frame runs before the queue call, so each queued click or text is handled by the
        // following frame. The first frame runs with nothing queued.
        FrameLoop.RunFrame(1f / 60f);
        // "label=value" types value into the field labelled "label: ". Anything else is a button
        // label. The limit of 2 lets the value itself contain '='.
        var typed = label.Split('=', 2);
        if (typed.Length == 2)
        {
            GUILayout.QueueText(typed[0] + ": ", typed[1]);
        }
        else
        {
            GUILayout.QueueClick(label);
        }
        frame++;
    }
    // frame already counts the label frames, so the total stays at frames unless more labels than
    // frames were given.
    for (; frame < frames; frame++)
    {
        FrameLoop.RunFrame(1f / 60f);
    }
    Console.WriteLine("Target: position " + target.position + ", scale " + target.localScale);
}
else
{
    new GameObject("Launcher").AddComponent<Launcher>();
    // The launcher gets one frame before any level loads, as with the map.
    FrameLoop.RunFrame(1f / 60f);
    frame++;
    // args[1] has to parse as an int. Otherwise int.Parse throws before any further frame runs.
    var loaded = level ? (EELevelObject)LevelObject.loadLevel(int.Parse(args[1]), typeof(EELevelObject)) : null;
    // The last argument counts as frames only when there are more than two arguments. "level 3"
    // keeps 600, and a trailing "x,y" fails TryParse and also keeps it.
    if (level && args.Length > 2 && int.TryParse(args[^1], out var levelFrames))
    {
        frames = levelFrames;
    }
    // Any argument containing a comma is a click. A quit during the clicks skips the remaining
    // ones.
    foreach (var point in args.Where(arg => arg.Contains(',')).TakeWhile(arg => !quit))
    {
        var xy = point.Split(',');
        Input.QueueClick(new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0f));
        FrameLoop.RunFrame(1f / 60f);
        frame++;
    }
    for (; frame < frames && !quit; frame++)
    {
        FrameLoop.RunFrame(1f / 60f);
    }
    // The current level is read again after the frames, since the game may have loaded another
    // level or none.
    loaded = LevelObject.getLevelObject() as EELevelObject;
    if (loaded != null)
    {
        Console.WriteLine("Level " + loaded.getLevelNum() + ": " + string.Join(", ", Enumerable.Range(0, GameModeRules.layerCount()).Select(i => loaded.getEntities(i).Count + " entities on layer " + i))
            + "; " + loaded.getTasksCount() + " task(s); spot graph of " + loaded.getSpotGraph().getNodesCount() + " spots; clock " + (GameClock.GetGameDeltaTime() > 0f ? "running" : "paused"));
        // Workers are found through their MeshAnimators. An entity counts only when it has a
        // WorkerComponent.
        Console.WriteLine("Workers: " + string.Join("; ", Object.FindObjectsOfType<MeshAnimator>().Select(animator => animator.getEntity())
            .Where(entity => entity?.getComponent<WorkerComponent>(WorkerComponent.WorkerComponentTypeId) != null).Select(worker =>
        {
            var position = worker.getComponent<PositionComponent>(PositionComponent.PositionComponentTypeId);
            var work = worker.getComponent<WorkerComponent>(WorkerComponent.WorkerComponentTypeId).CurrentWork;
            // The progress bar comes from the work entity's blackboard. Without one no percentage
            // is printed; a value of 0.25 prints "25% done".
            var bar = work == null ? null : UnitWorkNode.GetProgressBar(work.myEntity.getComponent<Blackboard>(Blackboard.BlackboardTypeId));
            return worker + " at " + position.X.ToString("F1") + "," + position.Y.ToString("F1") + ", "
                + (worker.getComponent<PathFollowComponent>(PathFollowComponent.PathFollowComponentTypeId).IsFollowing ? "walking" : "standing")
                + ", playing " + worker.getComponent<MeshComponent>(MeshComponent.MeshComponentTypeId).MeshAnimator.getCurrentSequenceName(false)
                + (work == null ? ", no work" : ", work at " + work.myEntity + (bar == null ? "" : " " + (bar.getValue() * 100f).ToString("F0") + "% done"));
        })));
    }
    Console.WriteLine("Windows: " + string.Join(", ", Object.FindObjectsOfType<UIWindowBase>().Select(window => window.name))
        + "; texts: " + string.Join(" | ", Object.FindObjectsOfType<TextMeshPro>().Select(text => text.text).Where(text => text.Length > 0)));
}
// frame counts every frame run in either mode, including the click and label frames.
Console.WriteLine("Ran " + frame + " frames, " + GameClock.GetTime().ToString("F1") + " s; on screen: " + string.Join(" | ", GUI.labels));
