// The host's part, in place of Unity's player: loads "Menu", reads keys from standard input a line at a
// time, runs frames and prints what is on screen. See README.md for the input format and the key names.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.Start("Menu");
        Print();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "wait")
            {
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            }
            else if (words.Length > 1)
            {
                Input.SetAxis(words[0], float.Parse(words[1], CultureInfo.InvariantCulture));
            }
            else
            {
                Input.PressButton(words[0]);
                Engine.Frame();
            }
            Print();
        }
    }

    /// <summary>
    /// The active scene, then each active root object with its x, y and a slider's value.
    /// </summary>
    private static void Print()
    {
        Scene scene = SceneManager.GetActiveScene();
        Console.WriteLine("scene " + scene.name);
        foreach (GameObject root in scene.GetRootGameObjects())
        {
            if (root.activeInHierarchy)
            {
                Vector3 p = root.transform.position;
                Slider slider = root.GetComponent<Slider>();
                string value = slider ? FormattableString.Invariant($" slider {slider.value:0.#}") : "";
                Console.WriteLine(FormattableString.Invariant($"  {root.name} {p.x:F1}, {p.y:F1}") + value);
            }
        }
    }
}
