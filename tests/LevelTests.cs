using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void EventBusHandsTheSenderToListenersUntilTheyStop()
    {
        GameObject received = null;
        UnityAction<GameObject> listener = sender => received = sender;
        EventManager.Instance.StartListening("Test", listener);
        EventManager.Instance.TriggerEvent("Test", Scenes.Player);
        Assert.Same(Scenes.Player, received);

        received = null;
        EventManager.Instance.StopListening("Test", listener);
        EventManager.Instance.TriggerEvent("Test", Scenes.Player);
        Assert.Null(received);

        // Console output is sent to a StringWriter because the stub's Debug.LogWarning writes to
        // Console with a "Warning: " prefix. The real writer is put back before the assert, so
        // later output is not captured even if the check fails.
        TextWriter console = Console.Out, log = new StringWriter();
        Console.SetOut(log);
        EventManager.Instance.TriggerEvent("NoSuchEvent");
        Console.SetOut(console);
        Assert.Contains("Warning: Udalost NoSuchEvent", log.ToString());
    }

    [Fact]
    public void LivesShowOnTheHudInColourBands()
    {
        var text = Scenes.Canvas.GetComponentInChildren<TMP_Text>();
        var bar = Scenes.Canvas.GetComponentInChildren<Slider>();
        var fill = Scenes.Canvas.GetComponentInChildren<Image>();
        // Worked through from full health: 24 damage leaves "76/100" and a slider of 0.76
        // (compared to 4 decimals), still green. One more point (75) turns the bar yellow, 25 more
        // (50) turns it red. Adding 60 is expected to stop at "100/100", so healing caps at the
        // maximum.
        MainManager.Instance.PlayerLiveDec(24);
        Assert.Equal("76/100", text.text);
        Assert.Equal(0.76f, bar.value, 4);
        Assert.Equal(Color.green, fill.color);
        MainManager.Instance.PlayerLiveDec(1);
        Assert.Equal(Color.yellow, fill.color);
        MainManager.Instance.PlayerLiveDec(25);
        Assert.Equal(Color.red, fill.color);
        MainManager.Instance.PlayerLiveInc(60);
        Assert.Equal("100/100", text.text);
        Assert.Equal(Color.green, fill.color);
    }

    [Fact]
    public void DamageNumbersRiseFadeAndGoAndAKillHidesTheEnemy()
    {
        var prefabs = Scenes.Player.GetComponentInChildren<PlayerCollider>();
        var playerNumber = UnityEngine.Object.Instantiate(prefabs.PlayerDamagePrefab, new Vector3(0, 2), Quaternion.identity).GetComponent<PlayerDamage>();
        var enemyNumber = UnityEngine.Object.Instantiate(prefabs.EnemyDamagePrefab, new Vector3(0, 2), Quaternion.identity).GetComponent<EnemyDamage>();
        // In both numbers the shown text is the second argument negated, so 5 becomes "-5".
        playerNumber.StartDamage(90, 5, Scenes.Enemy);
        enemyNumber.StartDamage(10, 7, Scenes.Enemy);
        Assert.Equal("-5", playerNumber.GetComponent<TMP_Text>().text);
        Assert.Equal("-7", enemyNumber.GetComponent<TMP_Text>().text);
        // After 0.5 s both numbers are expected about 0.5 higher than y 2 and about half faded.
        // After another 0.9 s (1.4 s in all) both must compare equal to null, meaning they
        // destroyed themselves.
        Engine.Run(0.5f);
        foreach (Component number in new Component[] { playerNumber, enemyNumber })
        {
            Assert.InRange(number.transform.position.y, 2.4f, 2.6f);
            Assert.InRange(number.GetComponent<TMP_Text>().color.a, 0.4f, 0.6f);
        }
        Engine.Run(0.9f);
        Assert.True(playerNumber == null && enemyNumber == null);

        // A number started with 0 as its first argument is expected to hide the enemy and destroy
        // itself within the same call. It also leaves a ParticleDestroy object at (10, 0.3).
        var killer = UnityEngine.Object.Instantiate(prefabs.EnemyDamagePrefab, Scenes.Enemy.transform.position, Quaternion.identity).GetComponent<EnemyDamage>();
        killer.StartDamage(0, 7, Scenes.Enemy);
        Assert.False(Scenes.Enemy.activeSelf);
        Assert.True(killer == null);
        Assert.Equal(new Vector3(10, 0.3f), UnityEngine.Object.FindObjectOfType<ParticleDestroy>().transform.position);
    }

    [Fact]
    public void StoneRainStartsParticlesThenSoundAfterAThirdOfASecond()
    {
        var stones = UnityEngine.Object.FindObjectOfType<Kameny>();
        stones.StartStoneRain();
        Assert.True(stones.GetComponent<ParticleSystem>().isPlaying);
        // 0.28 s falls just short of a third of a second and 0.32 s passes it, so the sound's
        // delay is bracketed from both sides.
        Engine.Run(0.28f);
        Assert.False(stones.GetComponent<AudioSource>().isPlaying);
        Engine.Run(0.04f);
        Assert.True(stones.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void ParticlesPlayAndAreRemovedAfterOneSecond()
    {
        var particles = new GameObject("Particles");
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<ParticleDestroy>();
        Engine.Frame();
        Assert.True(particles.GetComponent<ParticleSystem>().isPlaying);
        // Created, then one frame, then 0.96 s: the particles still exist. 0.06 s more (past 1 s)
        // and they are gone.
        Engine.Run(0.96f);
        Assert.True(particles != null);
        Engine.Run(0.06f);
        Assert.True(particles == null);
    }

    [Fact]
    public void CameraFollowsWithinFloorLimitsAndCutscenesAndTheBackgroundTrailsIt()
    {
        Transform camera = Scenes.MainCamera.transform;
        var roll = Scenes.MainCamera.GetComponent<CameraRoll>();
        Place(20);
        Engine.Run(3);
        AssertNear(new Vector3(20, 0, -10), camera.position);
        // The background is expected at x 2 while the camera is at x 20, a tenth of its position.
        Assert.Equal(2, UnityEngine.Object.FindObjectOfType<Paralax>().transform.position.x, 2);

        Place(45);
        Engine.Run(3);
        // A target at x 45 leaves the camera at 35, so 35 is the limit on this floor.
        Assert.Equal(35, camera.position.x, 2);

        roll.CameraMoveOn("Kameny");
        Engine.Run(3);
        // A cutscene target overrides the player. CameraBack returns to the limited follow
        // position, 35.
        AssertNear(new Vector3(20, 4, -10), camera.position);
        roll.CameraBack();
        Engine.Run(3);
        AssertNear(new Vector3(35, 0, -10), camera.position);

        // A floor up: y over 5 moves the camera to 10.
        Scenes.Player.GetComponent<Rigidbody2D>().gravityScale = 0;
        Scenes.Player.transform.position = new Vector3(10, 6);
        // Gravity is off here so the player stays at y 6 for all three seconds instead of falling
        // back below 5.
        Engine.Run(3);
        AssertNear(new Vector3(10, 10, -10), camera.position);
    }

    [Fact]
    public void MapStartClearsTheThreeByThreeCellsAndKeepsTheRest()
    {
        var map = UnityEngine.Object.FindObjectOfType<MapController>();
        // The array covers 11 columns (x 10 to 20) by 3 rows (y -3 to -1), row by row: index = (x
        // - 10) + (y + 3) * 11. For example, cell (16, -2) is 6 + 11 = 17. Only x 15 to 17 in
        // every row are expected to be empty.
        Assert.Equal(11 * 3, map.tileBase.Length);
        for (int x = 10; x <= 20; x++)
            for (int y = -3; y <= -1; y++)
                Assert.Equal(x >= 15 && x <= 17, map.tileBase[x - 10 + (y + 3) * 11] == null);
    }
}
