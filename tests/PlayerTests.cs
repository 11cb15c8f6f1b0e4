/*
 * Runs the level's player through the engine's frame loop by sending it input messages and placing
 * it at chosen floor positions, then checks velocities, PlayerState flags, scene objects and
 * MainManager game events. SceneTest builds a fresh level for each test. The static helpers all
 * act on the same Scenes.Player. Input goes in through Send, and anything driven by physics or
 * triggers is only checked after Engine.Frame or Engine.Run. Most tests cover PlayerController;
 * the last one swaps in PlayerController1 and repeats the core moves.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

public class PlayerTests : SceneTest
{
    /// <summary>
    /// Looked up on every use rather than stored, so it always reaches the Rigidbody2D of the
    /// player in the level the current test built.
    /// </summary>
    static Rigidbody2D body => Scenes.Player.GetComponent<Rigidbody2D>();

    /// <summary>
    /// Sets the game event that unlocks hammer mode; before it is set, OnActionMode leaves the
    /// hammer hidden.
    /// </summary>
    static void GetHammer() => MainManager.Instance.GameEvents["GetHammer"] = true;

    // Hides and shows the hammer again, so that it enters what it overlaps anew.
    static void SwingAgain()
    {
        Send("OnActionMode");
        // The pause runs frames with the hammer hidden, so that showing it again counts as a new
        // entry.
        Engine.Run(0.04f);
        Send("OnActionMode");
    }

    // Grips the block at the floor's left end, where nothing lies below, and pushes on that way.
    static void PushBlockOffTheLeftEnd()
    {
        Send("OnMove", -1);
        Send("OnMove", 0);
        // Clears the left velocity from the turn, so the player does not drift after Place.
        body.velocity = Vector2.zero;
        Place(-9.6f);
        // Puts the block one unit left of the player, the same gap the grip test uses.
        Scenes.Block.transform.position = new Vector3(-10.6f, 0);
        // Runs one frame so the player's contact with the block exists before OnAction tries to
        // grip it.
        Engine.Frame();
        Send("OnAction");
        Send("OnMove", -1);
        Engine.Run(0.2f);
    }

    [Fact]
    public void PlayerWalksUpToTheCapTurnsLeftAndJumpsOnlyFromTheGround()
    {
        Send("OnMove", 1);
        Engine.Frame();
        // One frame of input adds 0.2, so reaching the cap of 10 takes 50 frames; the 1.2 s run
        // leaves margin.
        Assert.Equal(0.2f, body.velocity.x, 4);
        Engine.Run(1.2f);
        Assert.Equal(10, body.velocity.x, 4);
        Send("OnMove", -1);
        Engine.Frame();
        // Turning left rotates the player, so its local right axis points along negative x.
        Assert.Equal(-1, (Scenes.Player.transform.rotation * Vector3.right).x, 4);

        Send("OnJump");
        Engine.Frame();
        // A jump sets 10 upward, and one frame of gravity then takes 9.81 × 0.02 = 0.1962, leaving
        // 9.8038.
        Assert.Equal(10 - 0.1962f, body.velocity.y, 4);
        Engine.Run(0.1f);
        float rising = body.velocity.y;
        Send("OnJump");
        Engine.Frame();
        // A jump in the air has no effect, so only the usual gravity step applies.
        Assert.Equal(rising - 0.1962f, body.velocity.y, 4);
        while (body.velocity.y >= 0) Engine.Frame();
        float falling = body.velocity.y;
        Engine.Frame();
        // Once the player is falling, each frame takes 0.1962 + 0.3924 = 0.5886, three times the
        // rising step.
        Assert.Equal(falling - 0.1962f - 0.3924f, body.velocity.y, 4);
    }

    [Fact]
    public void HammerModeIsLockedUntilGetHammerAndNotWhileGripping()
    {
        Send("OnActionMode");
        Engine.Frame();
        Assert.False(PlayerState.Attack);
        Assert.False(Scenes.Hammer.activeSelf);

        GetHammer();
        Send("OnActionMode");
        Engine.Frame();
        Assert.True(PlayerState.Attack);
        Assert.True(Scenes.Hammer.activeSelf);
        Send("OnActionMode");
        Engine.Frame();
        Assert.False(PlayerState.Attack);
        Assert.False(Scenes.Hammer.activeSelf);

        // The flag is set directly, and the check follows at once without a frame, so the grip
        // check happens inside the OnActionMode handler itself.
        PlayerState.IsGrip = true;
        Send("OnActionMode");
        Assert.False(PlayerState.Attack);
    }

    [Fact]
    public void AnAttackLastsHalfASecondAndItsSoundShakesTheCameraOnlyUpAndDown()
    {
        GetHammer();
        Send("OnActionMode");
        Send("OnAction");
        Assert.True(PlayerState.IsAttacking);
        // The attack still holds at 0.46 s and has ended by 0.52 s, which brackets the half
        // second.
        Engine.Run(0.46f);
        Assert.True(PlayerState.IsAttacking);
        Engine.Run(0.06f);
        Assert.False(PlayerState.IsAttacking);

        Transform camera = Scenes.MainCamera.transform;
        Vector3 rest = camera.position;
        Scenes.Player.GetComponent<PlayerController>().PlayHammerSound();
        Assert.True(Scenes.Player.GetComponent<AudioSource>().isPlaying);
        bool shaken = false;
        // Over 20 frames the camera must never move in x and must leave its resting y at least
        // once.
        for (int frame = 0; frame < 20; frame++)
        {
            Engine.Frame();
            Assert.Equal(rest.x, camera.position.x, 4);
            shaken |= System.Math.Abs(camera.position.y - rest.y) > 0.001f;
        }
        Assert.True(shaken);
        Engine.Run(1.5f);
        // After 1.5 s the shake has died down, back to within two decimals of rest.
        Assert.Equal(rest.y, camera.position.y, 2);
    }

    [Fact]
    public void GripDragsTheBlockSlowlyStopsAtTheEdgeAndReleasesIntoBlockParent()
    {
        Transform block = Scenes.Block.transform, player = Scenes.Player.transform;
        Place(39.6f);
        // The block starts one unit right of the player, close enough for OnAction to grip it.
        block.position = new Vector3(40.6f, 0);
        Engine.Frame();
        Send("OnAction");
        Assert.True(PlayerState.IsGrip);
        // While gripped, the block is parented to the player and so moves with it.
        Assert.Same(player, block.parent);

        // No ground right of the player: a move that way is stopped.
        Send("OnMove", 1);
        Engine.Run(0.2f);
        Assert.Equal(39.6f, player.position.x, 4);
        Send("OnMove", -1);
        Engine.Run(0.5f);
        // Gripping caps the pull speed at 1.8, well below the free walk.
        Assert.Equal(-1.8f, body.velocity.x, 4);
        // The block keeps its one-unit offset, so it moved together with the player.
        Assert.Equal(1, block.position.x - player.position.x, 4);

        Send("OnAction");
        Assert.False(PlayerState.IsGrip);
        Assert.Same(MainManager.Instance.BlockParent, block.parent);
        Engine.Run(1);
        // Once released, the speed is no longer held at 1.8.
        Assert.Equal(-6, body.velocity.x, 4);

        PushBlockOffTheLeftEnd();
        Assert.Equal(-9.6f, player.position.x, 4);
    }

    [Fact]
    public void LeversPlayTheirCutscenes()
    {
        int platformPlays = 0, stonePlays = 0;
        Scenes.PlatformTimeline.played += director => platformPlays++;
        Scenes.StonesTimeline.played += director => stonePlays++;
        Place(16);
        Send("OnAction");
        // The second action does not replay the platform cutscene, since the lever's name has
        // changed to EventComplete.
        Send("OnAction");
        Assert.Equal(1, platformPlays);
        Assert.Equal("EventComplete", Scenes.LeverPlatform.name);
        Assert.True(MainManager.Instance.GameEvents["Plosina1"]);

        Place(19);
        Send("OnAction");
        // The first action on the stone lever sets the animator Trigger to 1; the second sets it
        // to -1.
        Assert.Equal(1, Scenes.LeverStones.GetComponent<Animator>().GetInteger("Trigger"));
        Send("OnAction");
        // The count of 2 shows that each of the two actions played the stones timeline.
        Assert.Equal(2, stonePlays);
        Assert.Equal(-1, Scenes.LeverStones.GetComponent<Animator>().GetInteger("Trigger"));
    }

    [Fact]
    public void TouchingAnEnemyCostsBothSidesAndFlashesIt()
    {
        var enemy = Scenes.Enemy.GetComponent<EnemyData>();
        Place(9.7f);
        Engine.Frame();
        Assert.Equal(99, MainManager.Instance.PlayerLive);
        // One touch costs the player 1 of 100 and the enemy 7 of its 30, and both losses show as
        // text.
        Assert.Equal(23, enemy.EnemyLive);
        Assert.Equal("99/100", Scenes.Canvas.GetComponentInChildren<TMP_Text>().text);
        Assert.Equal("-1", Object.FindObjectOfType<PlayerDamage>().GetComponent<TMP_Text>().text);
        Assert.Equal("-7", Object.FindObjectOfType<EnemyDamage>().GetComponent<TMP_Text>().text);
        Assert.Equal(Color.red, Scenes.Enemy.GetComponent<SpriteRenderer>().color);

        // A strong enemy still loses at least 1.
        Place(0);
        // Stepping away first ends the contact, so the next Place counts as a fresh touch.
        Engine.Frame();
        enemy.EnemyLive = 1000;
        Place(9.7f);
        Engine.Frame();
        // With 1000 life the enemy still loses exactly 1.
        Assert.Equal(999, enemy.EnemyLive);
    }

    [Fact]
    public void HammerHitsDamageTheEnemyAtLeastOneAndKillIt()
    {
        var enemy = Scenes.Enemy.GetComponent<EnemyData>();
        enemy.EnemyLive = 100;
        GetHammer();
        // At this spot the shown hammer overlaps the enemy, so OnActionMode alone lands a hit of
        // 10.
        Place(9);
        Send("OnActionMode");
        Engine.Run(0.04f);
        Assert.Equal(90, enemy.EnemyLive);
        Assert.Equal("-10", Object.FindObjectOfType<EnemyDamage>().GetComponent<TMP_Text>().text);
        Assert.True(Object.FindObjectOfType<ParticleDestroy>().GetComponent<ParticleSystem>().isPlaying);

        enemy.EnemyLive = 10000;
        SwingAgain();
        Engine.Run(0.04f);
        // Against 10000 life a hit still takes at least 1.
        Assert.Equal(9999, enemy.EnemyLive);

        enemy.EnemyLive = 5;
        SwingAgain();
        Engine.Run(0.04f);
        // A hit that drops life below zero deactivates the enemy.
        Assert.False(Scenes.Enemy.activeSelf);
    }

    [Fact]
    public void OnlyAnAttackingHammerBreaksTheWall()
    {
        GetHammer();
        Place(22);
        Send("OnActionMode");
        Engine.Run(0.04f);
        // Unity's overloaded == reports a destroyed object as null; here the wall survives a
        // hammer that is only shown.
        Assert.True(Scenes.Wall != null);

        SwingAgain();
        // OnAction starts the attack, and only an attacking hammer breaks the wall.
        Send("OnAction");
        Engine.Run(0.04f);
        Assert.True(Scenes.Wall == null);
        Assert.Equal(PlayState.Playing, Scenes.SkullTimeline.state);
        Assert.True(MainManager.Instance.GameEvents["Lebka"]);
    }

    [Fact]
    public void GemsHealOnlyBelowFullHealthAndThenHide()
    {
        Place(13);
        Engine.Frame();
        // At full health the gem is not used and stays active.
        Assert.True(Scenes.Gem.activeSelf);

        Place(0);
        Engine.Frame();
        MainManager.Instance.PlayerLive = 50;
        Place(13);
        Engine.Frame();
        // From 50 the gem heals 3 to reach 53, then hides.
        Assert.Equal(53, MainManager.Instance.PlayerLive);
        Assert.False(Scenes.Gem.activeSelf);
    }

    [Fact]
    public void HermelinaGivesTheHammerOnTheFirstVisitOnly()
    {
        Place(6);
        Engine.Frame();
        Assert.True(Scenes.InfoPanel.activeSelf);
        Assert.True(MainManager.Instance.GameEvents["GetHammer"]);
        Assert.True(MainManager.Instance.GameEvents["HermelinaPutHammer"]);
        Place(0);
        Engine.Frame();
        // Leaving the spot hides the info panel again.
        Assert.False(Scenes.InfoPanel.activeSelf);
        Place(6);
        Engine.Frame();
        // After the first visit, the events that are now set keep the panel hidden.
        Assert.False(Scenes.InfoPanel.activeSelf);
    }

    [Fact]
    public void InfoMarkerShowsWhileThePlayerIsInside()
    {
        var sprite = Scenes.Marker.GetComponentInChildren<SpriteRenderer>();
        var animator = Scenes.Marker.GetComponentInChildren<Animator>();
        Place(3);
        Engine.Frame();
        // Inside the marker, both the sprite and the animator's Active flag are on; outside, both
        // are off.
        Assert.True(sprite.enabled && animator.GetBool("Active"));
        Place(0);
        Engine.Frame();
        Assert.False(sprite.enabled || animator.GetBool("Active"));
    }

    [Fact]
    public void AlternateControllerWalksGripsPullsItsLeversAndJumps()
    {
        Object.Destroy(Scenes.Player.GetComponent<PlayerController>());
        Scenes.Player.AddComponent<PlayerController1>();
        // Its rays start at the player's origin, so the player's boxes must end below them.
        Scenes.Player.GetComponentInChildren<PlayerCollider>().gameObject.SetActive(false);
        var box = Scenes.Player.GetComponent<BoxCollider2D>();
        box.size = new Vector2(0.6f, 0.6f);
        // The box now spans from the player's origin up to 0.6 above it.
        box.offset = new Vector2(0, 0.3f);
        Scenes.LeverPlatform.name = "Paka_platform1";
        Send("OnMove", 1);
        Engine.Frame();
        Assert.Equal(0.2f, body.velocity.x, 4);
        Send("OnMove", -1);
        Engine.Frame();
        Send("OnMove", 1);
        Send("OnMove", 0);

        Place(35.9f);
        Engine.Frame();
        Send("OnAction");
        Assert.Same(Scenes.Player.transform, Scenes.Block.transform.parent);
        Send("OnAction");
        // This controller releases the block to no parent, unlike BlockParent in the main
        // controller.
        Assert.Null(Scenes.Block.transform.parent);

        Place(16);
        Send("OnAction");
        Assert.True(MainManager.Instance.GameEvents["Plosina1"]);
        Place(19);
        Send("OnAction");
        Assert.Equal(PlayState.Playing, Scenes.StonesTimeline.state);

        Send("OnActionMode");
        Engine.Frame();
        // This controller shows the hammer even though GetHammer was never called.
        Assert.True(Scenes.Hammer.activeSelf);
        Send("OnJump");
        Engine.Frame();
        Assert.Equal(10 - 0.1962f, body.velocity.y, 4);

        // Hides the hammer again before gripping the block at the left end.
        Send("OnActionMode");
        PushBlockOffTheLeftEnd();
        Assert.Equal(-9.6f, Scenes.Player.transform.position.x, 4);
    }
}
