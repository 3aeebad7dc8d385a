// The start: plays the host's part that Unity plays for the game. It loads the menu scene and reads
// one command a line: click NAME, press NAME, wait SECONDS, show, quit.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
SceneManager.LoadScene("Command");
// The first frame runs before any touch can come.
Host.Step();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Trim().Split(' ', 2);
    string argument = words.Length > 1 ? words[1].Trim() : "";
    switch (words[0])
    {
        case "click":
            if (!Host.Click(argument)) Console.WriteLine("no active, interactable button named " + argument);
            break;
        case "press":
            if (!Host.Press(argument)) Console.WriteLine("no active EventTrigger named " + argument);
            break;
        case "wait":
            Host.Wait(float.Parse(argument, CultureInfo.InvariantCulture));
            break;
        case "show":
            Console.Write(Host.Dump());
            break;
        case "quit":
            return;
        case "":
            break;
        default:
            Console.WriteLine("commands: click NAME, press NAME, wait SECONDS, show, quit");
            break;
    }
}
