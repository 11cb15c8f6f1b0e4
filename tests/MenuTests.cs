using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Splines;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    int quits;

    /// <summary>
    /// Counts Application.Quit calls, which the stub only raises as the quitting event.
    /// </summary>
    public MenuTests() => Application.quitting += () => quits++;

    string SavePath => Path.Combine(dataPath, "SaveData.json");

    // Quits and starts the game again on the given scene.
    static void Relaunch(int scene)
    {
        Scenes.Install();
        SceneManager.LoadScene(scene);
        // Outside a frame, LoadScene loads at once, so this frame is the new scene's first one to
        // run before the test inspects it.
        Engine.Frame();
    }

    [Fact]
    public void StartMenuOffersContinueOnlyWithASave()
    {
        // With a save present the continue button is interactable at full alpha, and ContinueGame
        // goes to scene 2. Without one, the button is off at alpha 0.5.
        MainManager.Instance.Save();
        Relaunch(0);
        var start = Scenes.Canvas.GetComponent<StartController>();
        Assert.True(Scenes.Canvas.GetComponentInChildren<Button>().interactable);
        Assert.Equal(1, Scenes.Canvas.GetComponentInChildren<TextMeshProUGUI>().color.a);
        start.ContinueGame();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Engine.Frame();

        SceneManager.LoadScene(0);
        Engine.Frame();
        // NewGame is expected to delete the save and start at scene 1.
        Scenes.Canvas.GetComponent<StartController>().NewGame();
        Assert.False(File.Exists(SavePath));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        Relaunch(0);
        start = Scenes.Canvas.GetComponent<StartController>();
        Assert.False(Scenes.Canvas.GetComponentInChildren<Button>().interactable);
        Assert.Equal(0.5f, Scenes.Canvas.GetComponentInChildren<TextMeshProUGUI>().color.a);
        start.About();
        Assert.True(Scenes.About.activeSelf && !Scenes.Menu.activeSelf);
        start.AboutExit();
        Assert.True(Scenes.Menu.activeSelf && !Scenes.About.activeSelf);
        start.Exit();
        Assert.Equal(1, quits);
    }

    [Fact]
    public void IntroPlaysOnlyWithoutASave()
    {
        // The intro plays on a fresh start with no save file. With a save it stays paused.
        Assert.Equal(PlayState.Playing, Scenes.Intro.state);
        MainManager.Instance.Save();
        Relaunch(1);
        Assert.Equal(PlayState.Paused, Scenes.Intro.state);
    }

    [Fact]
    public void PauseMenuStopsTimeAndOffersAboutExitYesAndNo()
    {
        var menu = Scenes.Canvas.GetComponent<MenuController>();
        Send("OnMenu");
        // While paused, time scale 0 keeps the player at x 0 despite a move input over 0.2 s.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Scenes.Menu.activeSelf);
        Send("OnMove", 1);
        Engine.Run(0.2f);
        Assert.Equal(0, Scenes.Player.transform.position.x);
        Send("OnMenu");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Scenes.Menu.activeSelf);

        Send("OnMenu");
        menu.RetryGame();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Scenes.Menu.activeSelf);
        Send("OnMenu");
        Assert.Equal(0, Time.timeScale);

        menu.About();
        Assert.True(Scenes.About.activeSelf && !Scenes.Menu.activeSelf);
        menu.AboutExit();
        Assert.True(Scenes.Menu.activeSelf && !Scenes.About.activeSelf);
        menu.Exit();
        Assert.True(Scenes.ExitQuestion.activeSelf && !Scenes.Menu.activeSelf);
        // No quits without writing the save (one quit, no file). Yes saves first and then quits.
        menu.No();
        Assert.Equal(1, quits);
        Assert.False(File.Exists(SavePath));
        menu.Yes();
        Assert.Equal(2, quits);
        Assert.True(File.Exists(SavePath));
    }

    [Fact]
    public void SaveReloadsTheSceneWithEverythingSavedAndLoadFallsBackToDefaults()
    {
        var manager = MainManager.Instance;
        // Every kind of saved state is changed here: position, facing, health 100 - 30 = 70,
        // damage, camera, enemy, block, gem and two flags. The asserts below expect all of it back
        // after Save reloads the scene.
        Place(5);
        Scenes.Player.GetComponent<PlayerController>().look = -1;
        manager.PlayerLiveDec(30);
        manager.PlayerDamage = 12;
        Scenes.MainCamera.transform.position = new Vector3(4, 1, -10);
        Scenes.Enemy.transform.position = new Vector3(11, 0);
        Scenes.Enemy.GetComponent<EnemyData>().EnemyLive = 17;
        Scenes.Enemy.GetComponent<SplineAnimate>().NormalizedTime = 0.25f;
        Scenes.Block.transform.position = new Vector3(36, 0);
        Scenes.Gem.transform.position = new Vector3(14, 0);
        Scenes.Gem.SetActive(false);
        manager.GameEvents["Plosina1"] = true;
        manager.GameEvents["Lebka"] = true;
        Scenes.Canvas.GetComponent<MenuController>().Save();

        Assert.True(File.Exists(SavePath));
        // MainManager.Instance is read again, not kept from before the reload.
        manager = MainManager.Instance;
        AssertNear(new Vector3(5, 0), Scenes.Player.transform.position);
        Assert.Equal(-1, Scenes.Player.GetComponent<PlayerController>().look);
        Assert.Equal(70, manager.PlayerLive);
        Assert.Equal(12, manager.PlayerDamage);
        AssertNear(new Vector3(4, 1, -10), Scenes.MainCamera.transform.position);
        AssertNear(new Vector3(11, 0), Scenes.Enemy.transform.position);
        Assert.Equal(17, Scenes.Enemy.GetComponent<EnemyData>().EnemyLive);
        Assert.Equal(0.25f, Scenes.Enemy.GetComponent<SplineAnimate>().NormalizedTime);
        Assert.True(Scenes.Enemy.activeSelf);
        AssertNear(new Vector3(36, 0), Scenes.Block.transform.position);
        AssertNear(new Vector3(14, 0), Scenes.Gem.transform.position);
        Assert.False(Scenes.Gem.activeSelf);
        Assert.True(manager.GameEvents["Plosina1"] && manager.GameEvents["Lebka"]);

        // EventsObjects replays what the flags stand for.
        Engine.Frame();
        // One frame after loading, the flags are expected to have moved the platform to x 17,
        // shown the skull and destroyed the wall.
        AssertNear(new Vector3(17, 0), Scenes.Platform.transform.position);
        Assert.True(Scenes.Skull.activeSelf);
        Assert.True(Scenes.Wall == null);

        // With a save file, Load undoes the 50 damage (20 back to 70). Without one, it falls back
        // to the defaults of 100 health, the origin and cleared flags.
        MainManager.Instance.PlayerLiveDec(50);
        Scenes.Canvas.GetComponent<MenuController>().Load();
        Assert.Equal(70, MainManager.Instance.PlayerLive);

        File.Delete(SavePath);
        Scenes.Canvas.GetComponent<MenuController>().Load();
        Assert.Equal(100, MainManager.Instance.PlayerLive);
        AssertNear(Vector3.zero, Scenes.Player.transform.position);
        Assert.False(MainManager.Instance.GameEvents["Plosina1"]);
    }

    [Fact]
    public void DoorAndLeverRayGoToTheNextLevelAndRestartGoesToTheMenu()
    {
        // Standing at x -6, one frame is enough to move to build index 2.
        Place(-6);
        Engine.Frame();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        // The manager kept from the first level saves this level's player.
        Place(3);
        MainManager.Instance.Save();
        // The saved player x is read straight from the JSON file.
        Assert.Equal(3, JsonUtility.FromJson<SaveObjects>(File.ReadAllText(SavePath)).PlayerSaveData.Position.x);

        Engine.Frame();
        Place(-4.8f);
        Scenes.Player.GetComponent<PlayerController>().look = -1;
        // At x -4.8 facing left, the action input is expected to load scene 0.
        Send("OnAction");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        SceneManager.LoadScene(1);
        // LoadScene(1) outside a frame takes effect at once, so this Canvas is scene 1's.
        Scenes.Canvas.GetComponent<Restart>().RestartHry();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }
}
