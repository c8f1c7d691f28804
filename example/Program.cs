// The game's start: this program plays the host's part (what Unity and the scene file do) for the first
// scene, "Splash Screen", presses Play as its button does, and prints where the game goes.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The first argument, if given, is the folder for the save files; otherwise a fixed folder under
// the system temp path is used, and this same folder is the one listed at the end.
string dataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game-example-data");
Host.Reset(dataPath);
// Runs with each loaded scene's name; every name is printed, but only "Splash Screen" gets the
// objects below.
Host.SceneBuilder = scene =>
{
    Console.WriteLine($"Scene loaded: {scene}");
    if (scene != "Splash Screen") return;
    var camera = new GameObject("Main Camera");
    camera.tag = "MainCamera";
    // An aspect of 9/16 = 0.5625 gives a portrait view.
    camera.AddComponent<Camera>().aspect = 9f / 16f;
    var characters = ScriptableObject.CreateInstance<CharacterManager>();
    characters._characters = new Character[7];
    // Indexes 0 to 4 get "Adventure" and 5 and 6 get "Arcade", so CharacterManager's adventure
    // list is [0, 1, 2, 3, 4] and its arcade list is [5, 6].
    for (int i = 0; i < 7; i++)
    {
        characters._characters[i] = ScriptableObject.CreateInstance<Character>();
        characters._characters[i]._name = (CharacterName)i;
        characters._characters[i]._charType = i < 5 ? "Adventure" : "Arcade";
    }
    new GameObject("GameManager").AddComponent<GameManager>()._characterManager = characters;
    new GameObject("Splash Transition Panel", typeof(Animator)).AddComponent<SplashScreenTransitionPanel>();
    new GameObject("Play Bttn", typeof(RectTransform), typeof(Button));
    var fbButton = new GameObject("FB Bttn", typeof(RectTransform), typeof(Button));
    new GameObject("Text", typeof(RectTransform), typeof(Text)).transform.SetParent(fbButton.transform);
    new GameObject("Icon", typeof(RectTransform), typeof(Image)).transform.SetParent(fbButton.transform);
    new GameObject("Logo", typeof(Animator));
};

Host.Launch("Splash Screen");
Host.Frame(10);
Console.WriteLine("Pressing Play");
UnityEngine.Object.FindObjectOfType<GameManager>().PlayGame();
// Each frame, a set "Appear" trigger on the panel's Animator is consumed and answered with
// panel.Load(); waiting stops once the active scene is no longer "Splash Screen", or at the
// 1000-frame limit.
Host.FramesUntil(() =>
{
    var panel = UnityEngine.Object.FindObjectOfType<SplashScreenTransitionPanel>();
    if (panel != null && panel.GetComponent<Animator>().ConsumeTrigger("Appear")) panel.Load();
    return SceneManager.GetActiveScene().name != "Splash Screen";
}, 1000);
Console.WriteLine($"The game went to: {SceneManager.GetActiveScene().name}");
Console.WriteLine($"Save files in {dataPath}:");
foreach (string file in Directory.GetFiles(dataPath))
    Console.WriteLine($"  {Path.GetFileName(file)} ({new FileInfo(file).Length} bytes)");
