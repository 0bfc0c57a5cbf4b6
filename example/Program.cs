/*
 * Drives the game from text. Main installs Level.Build, records each loaded scene's name, loads
 * Level1, runs one frame and prints the first state. Each input line is split into words and
 * dispatched as a command. One frame runs only when the command does not throw, and the state line
 * is printed either way. Touch and Overlay are public so that the tests reuse them. State gathers
 * the overlay panels, the player's masks, the door's animator flags and the enemy into one line
 * joined by " | ".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part for the game: loads a level built from the game's classes, then reads one
/// command a line from standard input, runs a frame after each and prints what the game shows.
/// </summary>
public static class Program
{
    /// <summary>
    /// Set only by the sceneLoaded handler and read only by State.
    /// </summary>
    private static string sceneName;

    public static void Main()
    {
        Host.BuildScene = Level.Build;
        // Subscribed before the first LoadScene so that Level1's name is recorded.
        SceneManager.sceneLoaded += (scene, mode) => sceneName = scene.name;
        SceneManager.LoadScene("Level1");
        Host.RunFrame();
        Console.WriteLine(State());

        // The loop ends when ReadLine returns null at the end of input.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Returns absent past the last word, so "enter Sign" touches with Word(2, "Player") =
            // "Player".
            string Word(int i, string absent = null) => i < words.Length ? words[i] : absent;
            try
            {
                switch (Word(0))
                {
                    // A blank line just runs a frame; "e" runs one with RunFrame(true).
                    case null:
                    case "e":
                        break;
                    case "enter":
                    case "exit":
                        Touch(Word(0) == "enter", Word(1), Word(2, "Player"));
                        break;
                    case "send":
                        // For example, "send Door OpenDoor true" passes the bool true. An unknown
                        // object name makes Find return null, and the call then throws into the
                        // catch below.
                        GameObject.Find(Word(1)).SendMessage(Word(2), Parse(Word(3)));
                        break;
                    case "load":
                        SceneManager.LoadScene(Word(1));
                        break;
                    default:
                        // Throwing here skips the frame, but the state is still printed after the
                        // catch.
                        throw new ArgumentException("unknown command: " + line);
                }
                Host.RunFrame(Word(0) == "e");
            }
            catch (Exception e)
            {
                // GetBaseException reports the innermost exception's message.
                Console.WriteLine("error: " + e.GetBaseException().Message);
            }
            Console.WriteLine(State());
        }
    }

    /// <summary>
    /// The trigger contact that the physics engine reports: other's collider enters or leaves.
    /// </summary>
    public static void Touch(bool enter, string trigger, string other = "Player")
    {
        Collider2D collider = GameObject.Find(other).GetComponent<Collider2D>();
        GameObject.Find(trigger).SendMessage(enter ? "OnTriggerEnter2D" : "OnTriggerExit2D", collider);
    }

    /// <summary>
    /// A part of the message overlay by its path below the canvas, such as "PromptPanel", or null
    /// where there is no overlay.
    /// </summary>
    public static GameObject Overlay(string path)
    {
        // The null-conditional operators give null when there is no MESSAGE_BoxManager object, as
        // on the main menu, or when the path is absent.
        return GameObject.Find("MESSAGE_BoxManager")?.transform.Find("MessageCanvas/" + path)?.gameObject;
    }

    private static object Parse(string value)
    {
        // Int is tried before bool, and anything else is passed as a string: "5" gives 5, "true"
        // gives true, and a missing word (null) gives null.
        if (int.TryParse(value, out int number)) return number;
        if (bool.TryParse(value, out bool flag)) return flag;
        return value;
    }

    private static string Panel(string label, string panel, string text)
    {
        GameObject go = Overlay(panel);
        // A null part is dropped by the Where in State, so on the menu only the scene is printed.
        if (go == null) return null;
        // Once the panel exists, its text child is expected to exist and to carry a Text
        // component.
        return $"{label} {(go.activeSelf ? "shown" : "hidden")} \"{Overlay(panel + "/" + text).GetComponent<Text>().text}\"";
    }

    private static string State()
    {
        var parts = new List<string>
        {
            "scene " + sceneName,
            Panel("message", "MessagePanel", "MessageText"),
            Panel("prompt", "PromptPanel", "PromptText"),
        };

        GameObject player = GameObject.Find("Player");
        if (player != null)
        {
            PlayerStats stats = player.GetComponent<PlayerStats>();
            // Index i - 1 holds ability i, matching the mask numbering in the loop below.
            bool[] unlocked = { stats.ability1_unlocked, stats.ability2_unlocked, stats.ability3_unlocked, stats.ability4_unlocked };
            parts.Add("player " + player.transform.position);
            for (int i = 1; i <= 4; i++)
            {
                // The mask is found by the tag that Level gives it.
                bool on = GameObject.FindGameObjectWithTag("Mask" + i).GetComponent<MaskScript>().isAbilityActive;
                parts.Add($"mask{i} {(unlocked[i - 1] ? "unlocked" : "locked")} {(on ? "on" : "off")}");
            }
            parts.Add("ActivatedMask " + player.GetComponent<Animator>().GetInteger("ActivatedMask"));
        }

        GameObject door = GameObject.Find("Door");
        if (door != null)
        {
            Animator animator = door.GetComponent<Animator>();
            parts.Add($"door isOpen {animator.GetBool("isOpen")} finishedOpenning {animator.GetBool("finishedOpenning")}"
                + $" simulated {door.GetComponent<Rigidbody2D>().simulated}");
        }

        // The ?. skips the enemy part when there is no Enemy1.
        EnemyScript enemy = GameObject.Find("Enemy1")?.GetComponent<EnemyScript>();
        if (enemy != null)
        {
            parts.Add($"Enemy1 shouldMove {enemy.shouldMove} at {enemy.transform.position}");
        }
        return string.Join(" | ", parts.Where(p => p != null));
    }
}
