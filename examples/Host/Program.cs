// The host: does for the first scene what the Unity player does. It makes src/ the project root, puts a GameObject with
// Launcher into the scene, and runs frames of 1/60 s until Application.Quit() or the frame count it is given (600 by
// default). "tween-editor" picks the tween editor's scene instead: the editor and a target with a material, and each further argument
// is the label of a button clicked in its own frame.
using System;
using System.IO;
using System.Linq;
using ni.core;
using TweenEditor;
using UnityEngine;

var root = new DirectoryInfo(AppContext.BaseDirectory);
while (!Directory.Exists(Path.Combine(root.FullName, "src", "Assets")))
{
    root = root.Parent;
}
Application.dataPath = Path.Combine(root.FullName, "src", "Assets");
bool quit = false;
Application.quitting += () => quit = true;

bool tweenEditor = args.FirstOrDefault() == "tween-editor";
int frames = !tweenEditor && args.Length > 0 ? int.Parse(args[0]) : 600;
int frame = 0;
if (tweenEditor)
{
    var target = new GameObject("Target").transform;
    target.gameObject.AddComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Standard"));
    new GameObject("Tween Editor").AddComponent<TweenEditorBehaviour>().targetTransform = target;
    foreach (var label in args.Skip(1))
    {
        FrameLoop.RunFrame(1f / 60f);
        GUILayout.QueueClick(label);
        frame++;
    }
    for (; frame < frames; frame++)
    {
        FrameLoop.RunFrame(1f / 60f);
    }
    Console.WriteLine("Target: position " + target.position + ", scale " + target.localScale);
}
else
{
    new GameObject("Launcher").AddComponent<Launcher>();
    for (; frame < frames && !quit; frame++)
    {
        FrameLoop.RunFrame(1f / 60f);
    }
}
Console.WriteLine("Ran " + frame + " frames, " + GameClock.GetTime().ToString("F1") + " s; on screen: " + string.Join(" | ", GUI.labels));
