// The engine's part of the host: a console program that starts a game world in the menu scene,
// then reads the commands of shared/JOBS.md on standard input, one a line, and runs the frames
// they ask for. It ends at the end of its input, or once the game quits.
using System;
using System.Globalization;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    static void Main()
    {
        Start();
        string line;
        // The quit flag is read before each line, so once the game quits, the rest of the input
        // stays unread.
        while (!EngineHost.quitting && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// A new game world, in the menu scene.
    /// </summary>
    public static void Start()
    {
        // Parsing and printing use the invariant culture, so "0.5" reads as one half and numbers
        // print with a dot whatever the machine's settings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        EngineHost.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        EngineHost.Frame();
    }

    public static void Run(params string[] a_Lines)
    {
        foreach (string line in a_Lines)
        {
            // Runs of spaces count as one; a blank line, or one whose first word starts with #,
            // does nothing.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0 && !words[0].StartsWith("#"))
            {
                EngineHost.Call(() => Command(words));
            }
        }
    }

    static void Command(string[] a_Words)
    {
        switch (a_Words[0])
        {
            // Both values are required; the axes stay set until the next axis command, and no
            // frame runs here.
            case "axis":
                Input.SetAxis("Horizontal", float.Parse(a_Words[1]));
                Input.SetAxis("Vertical", float.Parse(a_Words[2]));
                break;
            case "press":
                Input.PressKey(Enum.Parse<KeyCode>(a_Words[1]));
                Frames(1);
                break;
            case "click":
                Input.PressMouseButton(0);
                Frames(1);
                break;
            // The wheel goes back to 0 after one frame, so one scroll acts on exactly one frame.
            case "scroll":
                Input.SetAxis("Mouse ScrollWheel", float.Parse(a_Words[1]));
                Frames(1);
                Input.SetAxis("Mouse ScrollWheel", 0);
                break;
            case "wait":
                Frames(int.Parse(a_Words[1]));
                break;
            case "button":
                // Only the buttons of the scene built last are in the map; any other name throws
                // KeyNotFoundException.
                Scenes.m_Buttons[a_Words[1]]();
                Frames(1);
                break;
            case "show":
                Show();
                break;
            default:
                throw new ArgumentException("Commande inconnue : " + a_Words[0]);
        }
    }

    static void Frames(int a_Count)
    {
        // Stops early once the game quits; a count of 0 or less runs no frame.
        for (int i = 0; i < a_Count && !EngineHost.quitting; i++)
        {
            EngineHost.Frame();
        }
    }

    static void Show()
    {
        Console.WriteLine($"Scène {SceneManager.activeSceneIndex}, échelle du temps {Time.timeScale}, curseur {(Cursor.visible ? "visible" : "caché")} {Cursor.lockState}");
        foreach (Text text in GameObject.FindObjectsOfType<Text>())
        {
            Console.WriteLine($"  {text.gameObject.name}: {text.text}");
        }
        foreach (Image image in GameObject.FindObjectsOfType<Image>())
        {
            Console.WriteLine($"  {image.gameObject.name}: {image.fillAmount:F2}");
        }
        foreach (CinemachineBrain brain in GameObject.FindObjectsOfType<CinemachineBrain>())
        {
            CinemachineVirtualCamera live = brain.ActiveVirtualCamera;
            Console.WriteLine($"Caméra: {live.gameObject.name}, regarde {(live.m_LookAt == null ? "devant elle" : live.m_LookAt.gameObject.name)}");
        }
        foreach (Unit unit in GameObject.FindObjectsOfType<Unit>())
        {
            Console.WriteLine($"{unit.gameObject.name} {unit.transform.position} pv {unit.currentHp} / {unit.maxHp}");
        }
    }
}
