/*
 * Plays a scripted run through the start menu and the first level, printing what the scripts
 * computed after each step. Scenes.Install must come before LoadScene(0), because its sceneLoaded
 * handler is what builds each scene. The player is driven only through Send, which hands input
 * messages to its scripts. Walk and Engine.Run advance time one fixed frame at a time, and each
 * printed line reads state straight from the objects Scenes keeps in static fields.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays one short run as a player would, with the engine's part done by the stand-in: input
/// messages, button clicks and animation events. One line a step with what the scripts computed.
/// </summary>
public static class Program
{
    /// <summary>
    /// SendMessage calls the named method on every script of the player, and the float reaches the
    /// handler through InputValue.Get. OnMove gets -1, 0 or 1 from Walk, and messages sent without
    /// a value get 0.
    /// </summary>
    static void Send(string message, float value = 0) => Scenes.Player.SendMessage(message, new InputValue(value));

    // Holds the stick toward the target for half the way, reverses it for the other half, then
    // taps it so the player faces the way it walked.
    static void Walk(float to)
    {
        float from = Scenes.Player.transform.position.x, direction = Math.Sign(to - from);
        // The frame count for each half is round(sqrt(distance / 0.004)), then turned into
        // seconds. Walking from 0 to 6 gives sqrt(1500) ≈ 38.7, so 39 frames or 0.78 s, which
        // Engine.Run turns back into 39 frames. When the target equals the position, direction is
        // 0 and both halves run no frames.
        float seconds = (float)Math.Round(Math.Sqrt(Math.Abs(to - from) / 0.004)) * Time.fixedDeltaTime;
        Send("OnMove", direction);
        Engine.Run(seconds);
        Send("OnMove", -direction);
        Engine.Run(seconds);
        Send("OnMove", direction);
        Send("OnMove", 0);
        Engine.Run(0.1f);
    }

    /// <summary>
    /// Returns the first TMP_Text found from the canvas downward, which in the level is the lives
    /// text, the canvas's first child.
    /// </summary>
    static string Hud() => Scenes.Canvas.GetComponentInChildren<TMP_Text>().text;

    static string Flags() => string.Join(", ", MainManager.Instance.GameEvents.Select(flag => $"{flag.Key}={flag.Value}"));

    public static void Main()
    {
        Application.quitting += () => Console.WriteLine("Application quits.");
        Scenes.Install();
        SceneManager.LoadScene(0);
        Engine.Frame();
        Console.WriteLine($"Start menu: Continue interactable={Scenes.Canvas.GetComponentInChildren<Button>().interactable}");

        Scenes.Canvas.GetComponent<StartController>().NewGame();
        Engine.Frame();
        Console.WriteLine($"New Game: scene {SceneManager.GetActiveScene().name}, intro playing={Scenes.Intro.state}, HUD {Hud()}");

        Walk(6);
        Console.WriteLine($"Hermelina at x={Scenes.Player.transform.position.x:F2}: info panel shown={Scenes.InfoPanel.activeSelf}; {Flags()}");
        Walk(9.6f);
        var spider = Scenes.Enemy.GetComponent<EnemyData>();
        Console.WriteLine($"Spider touched: HUD {Hud()}, spider lives {spider.EnemyLive}");
        Send("OnActionMode");
        Send("OnAction");
        // Called by hand at the point where an animation event would call it during the swing.
        Scenes.Player.GetComponent<PlayerController>().PlayHammerSound();
        Engine.Run(0.1f);
        Console.WriteLine($"Hammer hit: attacking={PlayerState.IsAttacking}, spider lives {spider.EnemyLive}, spider shown={Scenes.Enemy.activeSelf}");
        Send("OnActionMode");
        Walk(13);
        Console.WriteLine($"Gem picked: HUD {Hud()}, gem shown={Scenes.Gem.activeSelf}");
        Walk(16);
        Send("OnAction");
        Engine.Run(0.1f);
        Console.WriteLine($"Lever pulled: now named {Scenes.LeverPlatform.name}, platform at {Scenes.Platform.transform.position}; {Flags()}");

        Send("OnMenu");
        Engine.Frame();
        Console.WriteLine($"Paused: time scale {Time.timeScale}, menu shown={Scenes.Menu.activeSelf}");
        Scenes.Canvas.GetComponent<MenuController>().Save();
        Engine.Frame();
        Console.WriteLine($"Saved and reloaded: player at {Scenes.Player.transform.position}, HUD {Hud()}, spider shown={Scenes.Enemy.activeSelf}, "
            + $"gem shown={Scenes.Gem.activeSelf}, platform at {Scenes.Platform.transform.position}; {Flags()}");

        Send("OnMenu");
        Scenes.Canvas.GetComponent<MenuController>().Exit();
        Console.WriteLine($"Exit asked: question shown={Scenes.ExitQuestion.activeSelf}");
        Scenes.Canvas.GetComponent<MenuController>().Yes();
        Console.WriteLine($"Save file: {File.ReadAllText(MainManager.Instance.saveDataPath)}");
    }
}
