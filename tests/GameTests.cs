/*
 * Tests a 2D player-and-weapon game with xunit. Each test publishes player input events on the
 * shared EventBus, advances the engine by whole frames, and checks positions, velocities, tags,
 * clips and components. Most tests first build a player with a per-instance id and give it a
 * weapon by touching a spawned pickup, so later events can be addressed to that player alone. The
 * assembly attribute turns off parallel test runs, so tests cannot interleave their frames or
 * events on the static state.
 */
using System.Collections.Generic;
using StandardEvents;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine's clock and scene and the EventBus are static: each test starts from an empty scene and uses player ids of its own.
public class GameTests
{
    /// <summary>
    /// Shared by every instance. xunit builds a new GameTests for each test case, so each test
    /// moves this counter on by two.
    /// </summary>
    static int lastId = 100;
    /// <summary>
    /// The first instance gets 102 and the next 104. Ids stay even, so id + 1, used as a stranger
    /// in OtherPlayersEventsAreIgnored, is odd and never any test's own id.
    /// </summary>
    readonly int id = lastId += 2;

    /// <summary>
    /// Runs before each test, after the id initializer, so every test begins with the scene
    /// unloaded.
    /// </summary>
    public GameTests() => Engine.UnloadScene();

    GameObject Player()
    {
        // The player's colour (1, 0.5, 0) is the one the aim test later expects on the weapon's
        // sprite.
        GameObject player = Scene.Player(id, Vector2.zero, new Color(1, 0.5f, 0));
        Scene.Frames(1);
        return player;
    }

    /// <summary>
    /// The player and the pickup both sit at the origin. The weapon comes back as the return value
    /// and the player through the out parameter.
    /// </summary>
    GameObject Holding(GameObject pickupPrefab, out GameObject player)
    {
        player = Player();
        Scene.Touch(player, Scene.Spawn(pickupPrefab, Vector2.zero));
        return player.GetComponent<PlayerWeapon>().currWeapon;
    }

    /// <summary>
    /// Passes when the two vectors differ by less than 0.001 in length. On failure the message
    /// shows both vectors.
    /// </summary>
    static void Near(Vector2 expected, Vector2 actual) =>
        Assert.True((expected - actual).magnitude < 1e-3f, $"expected {expected}, got {actual}");

    void Shoot(bool on) => EventBus.Publish(new OnShootSwitchEvent(id, on));

    void Aim(float x, float y) => EventBus.Publish(new AimDirectionEvent(id, new Vector2(x, y)));

    /// <summary>
    /// Turns the local up axis by the object's rotation, so an unturned object gives (0, 1), the
    /// starting direction these tests rely on.
    /// </summary>
    static Vector2 Pointing(GameObject g) => g.transform.rotation * Vector3.up;

    /// <summary>
    /// Returns every active object tagged Foam in the scene, which is why the counts depend on each
    /// test starting empty.
    /// </summary>
    static GameObject[] Foam() => GameObject.FindGameObjectsWithTag("Foam");

    static Vector2 Velocity(GameObject g) => g.GetComponent<Rigidbody2D>().velocity;

    [Fact]
    public void TouchingAPickupHoldsANewWeaponThatFollowsWithoutTurning()
    {
        GameObject player = Player();
        GameObject pickup = Scene.Spawn(Scene.FoamerPickup, Vector2.zero);
        Scene.Touch(player, pickup);
        GameObject weapon = player.GetComponent<PlayerWeapon>().currWeapon;
        player.transform.position = new Vector2(3, 4);
        player.transform.rotation = Quaternion.LookRotation(Vector3.forward, new Vector2(1, 0));
        Scene.Frames(1);
        // Unity's overloaded == treats a destroyed object as null, so this checks that the pickup
        // was destroyed.
        Assert.True(pickup == null);
        Assert.Same(player, weapon.GetComponent<WeaponBase>().owner);
        Near(new Vector2(3, 4), weapon.transform.position);
        Near(new Vector2(0, 1), Pointing(weapon));
    }

    [Fact]
    public void APlayerHoldingAWeaponPicksUpNoOther()
    {
        GameObject weapon = Holding(Scene.FoamerPickup, out GameObject player);
        GameObject pickup = Scene.Spawn(Scene.VacuumPickup, Vector2.zero);
        Scene.Touch(player, pickup);
        Assert.True(pickup != null);
        Assert.Same(weapon, player.GetComponent<PlayerWeapon>().currWeapon);
    }

    [Theory, InlineData(-1), InlineData(1)]
    public void DroppingThrowsThePickupToTheFacingSideAndBlocksPickUpForTheCooldown(int side)
    {
        GameObject weapon = Holding(Scene.FoamerPickup, out GameObject player);
        // This velocity flows into the expected throw. With side 1 the thrown pickup moves at (3,
        // 4.75), which is the player's (0.5, 1) plus (2.5, 3.75).
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(0.5f, 1);
        EventBus.Publish(new MoveDirectionEvent(id, new Vector2(side, 0)));
        EventBus.Publish(new OnDropWeaponEvent(id));
        // Index 0 assumes the dropped pickup is the only object tagged Foamer.
        GameObject thrown = GameObject.FindGameObjectsWithTag("Foamer")[0];
        Assert.True(weapon == null);
        Near(new Vector2(1.2f * side, 0), thrown.transform.position);
        Near(new Vector2(2.5f * side + 0.5f, 4.75f), Velocity(thrown));
        // An immediate touch picks nothing up. Fifty-one frames later the same touch works, so the
        // cooldown ends somewhere in between.
        Scene.Touch(player, thrown);
        Assert.False(player.GetComponent<PlayerWeapon>().hasWeapon);
        Scene.Frames(51);
        Scene.Touch(player, thrown);
        Assert.True(player.GetComponent<PlayerWeapon>().hasWeapon);
    }

    [Fact]
    public void AimTurnsTheWeaponAtItsTurnSpeedInTheOwnersColourWithItsCrosshair()
    {
        GameObject weapon = Holding(Scene.FoamerPickup, out _);
        Aim(0.6f, -0.8f);
        Scene.Frames(1);
        // 1000 degrees a second for 0.02 s: 20 degrees clockwise.
        Near(new Vector2(0.342f, 0.940f), Pointing(weapon));
        // The target (0.6, -0.8) is about 143 degrees clockwise from up. At 20 degrees a frame it
        // is reached within eight frames, so eleven in all is enough.
        Scene.Frames(10);
        Near(new Vector2(0.6f, -0.8f), Pointing(weapon));
        Assert.Equal(new Color(1, 0.5f, 0), weapon.GetComponent<SpriteRenderer>().color);
        // The crosshair is found by its clone name as a child of the weapon.
        Assert.NotNull(weapon.transform.Find("Crosshair(Clone)"));
    }

    [Fact]
    public void OtherPlayersEventsAreIgnored()
    {
        GameObject weapon = Holding(Scene.FoamerPickup, out GameObject player);
        // Odd, so no test's player owns it.
        int other = id + 1;
        EventBus.Publish(new AimDirectionEvent(other, new Vector2(1, 0)));
        EventBus.Publish(new OnShootSwitchEvent(other, true));
        EventBus.Publish(new MoveDirectionEvent(other, new Vector2(-1, 0)));
        EventBus.Publish(new OnDropWeaponEvent(other));
        Scene.Frames(5);
        Near(new Vector2(0, 1), Pointing(weapon));
        Assert.Empty(Foam());
        // Still facing right, so the stranger's leftward move did not flip this player.
        Assert.True(player.GetComponent<PlayerController>().facing_right);
        Assert.Same(weapon, player.GetComponent<PlayerWeapon>().currWeapon);
    }

    [Fact]
    public void ShootSwitchStartsAndStopsOneBulletAFrame()
    {
        Holding(Scene.FoamerPickup, out _);
        Shoot(true);
        Scene.Frames(3);
        Shoot(false);
        Scene.Frames(3);
        // Three frames with the switch on leave three foam objects. The three frames after release
        // add none.
        Assert.Equal(3, Foam().Length);
    }

    [Fact]
    public void FoamerSpraysFromTheNozzleAndJetsItsOwnerOppositeTheAim()
    {
        Holding(Scene.FoamerPickup, out GameObject player);
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Aim(0.6f, -0.8f);
        // Fifteen frames give the weapon time to finish turning to the aim before it shoots.
        Scene.Frames(15);
        Shoot(true);
        Scene.Frames(1);
        // The foam appears at 0.8 times the aim from the origin, (0.48, -0.64), and moves at 10
        // times the aim, (6, -8).
        Near(new Vector2(0.48f, -0.64f), Foam()[0].transform.position);
        Near(new Vector2(6, -8), Velocity(Foam()[0]));
        // Aiming down: vertical speed set to 8 once a burst, and one jet push.
        Near(new Vector2(-0.12f, 8.16f), body.velocity);
        Scene.Frames(1);
        // Each further frame adds (-0.12, 0.16), which is 0.2 against the aim.
        Near(new Vector2(-0.24f, 8.32f), body.velocity);
        Aim(1, 0);
        Scene.Frames(1);
        // After the aim changes to (1, 0), the next frame adds (-0.4, 0) and leaves the vertical
        // speed unchanged.
        Near(new Vector2(-0.64f, 8.32f), body.velocity);
    }

    [Fact]
    public void TheExtraJumpComesBackOnlyAfterMoreThanAQuarterSecondWithoutShooting()
    {
        Holding(Scene.FoamerPickup, out GameObject player);
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Aim(0, -1);
        // Each pair is a pause and the speed expected from one shot after it. At 0.02 s a frame,
        // 12 frames (0.24 s) give only the 0.2 push, while 14 frames (0.28 s) and the first 15
        // bring back the jump to 8, for 8.2 in all.
        foreach ((int pauseFrames, float speed) in new[] { (15, 8.2f), (12, 0.2f), (14, 8.2f) })
        {
            Scene.Frames(pauseFrames);
            // Zeroing the velocity leaves only what this single shot adds.
            body.velocity = Vector2.zero;
            Shoot(true);
            Scene.Frames(1);
            Shoot(false);
            Near(new Vector2(0, speed), body.velocity);
        }
    }

    [Fact]
    public void FoamLeavesThreeTimesAsFastOnlyWhenTheOwnerMovesAlongTheAim()
    {
        Holding(Scene.FoamerPickup, out GameObject player);
        Aim(1, 0);
        Scene.Frames(10);
        Shoot(true);
        // In both cases the player moves at 1 along the aim. Only the upward part changes, from
        // 0.5 to 1.5, and that alone drops the foam speed from 30 to 10.
        foreach ((float up, float speed) in new[] { (0.5f, 30f), (1.5f, 10f) })
        {
            player.GetComponent<Rigidbody2D>().velocity = new Vector2(1, up);
            Scene.Frames(1);
            Near(new Vector2(speed, 0), Velocity(Foam()[Foam().Length - 1]));
        }
    }

    [Theory, InlineData("Foamer"), InlineData("Vacuum")]
    public void ShootingSoundsStartThenLoopThenStop(string weaponName)
    {
        GameObject weapon = Holding(weaponName == "Foamer" ? Scene.FoamerPickup : Scene.VacuumPickup, out _);
        AudioSource audio = weapon.GetComponent<AudioSource>();
        Shoot(true);
        Scene.Frames(3);
        // After three frames the start clip is still the one playing.
        Assert.Same(Scene.StartClip, audio.clip);
        // The start clip is 0.1 s long; the loop follows 0.05 s before its end.
        Scene.Frames(1);
        Assert.Same(Scene.LoopClip, audio.clip);
        Assert.True(audio.loop);
        Shoot(false);
        Scene.Frames(1);
        // Releasing the switch swaps in the stop clip and turns looping off.
        Assert.Same(Scene.StopClip, audio.clip);
        Assert.False(audio.loop);
    }

    [Fact]
    public void VacuumStoresAProjectileThatEntersItsRangeAndFiresItBackOnRelease()
    {
        GameObject vacuum = Holding(Scene.VacuumPickup, out GameObject player);
        GameObject range = vacuum.transform.Find("SuckRange").gameObject;
        player.transform.position = new Vector2(2, 3);
        // The aim (0, 2) is not a unit vector, yet the released projectile leaves at (0, 10).
        Aim(0, 2);
        Shoot(true);
        Scene.Frames(1);
        Assert.True(range.activeSelf && vacuum.GetComponent<ParticleSystem>().isPlaying);
        GameObject projectile = Scene.Spawn(Scene.Projectile, new Vector2(5, 5));
        // Touching the suck range stores the projectile and deactivates it.
        Scene.Touch(projectile, range);
        Assert.Same(projectile, vacuum.GetComponent<VacuumWeapon>().storedProjectile);
        Assert.False(projectile.activeSelf);
        Shoot(false);
        Scene.Frames(1);
        Assert.True(projectile.activeSelf);
        // The projectile comes back at the player's position, not where it was stored from.
        Near(new Vector2(2, 3), projectile.transform.position);
        Near(new Vector2(0, 10), Velocity(projectile));
        // The vacuum's owner becomes the projectile's owner.
        Assert.Same(player, projectile.GetComponent<ProjectileBase>().owner);
        Shoot(true);
        Scene.Frames(1);
        // Shooting again turns the range back on after the release.
        Assert.True(range.activeSelf);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void PortalSendsFoamBesideItsTurnedDestination(bool reverse)
    {
        GameObject selfVisual = new GameObject("Visual"), destVisual = new GameObject("Visual");
        GameObject portal = Scene.Portal(Vector2.zero, new Vector2(10, 0), new Vector2(-1, 0), reverse, selfVisual, destVisual);
        // Turns the portal to face right, which gives the frame change traced in the next comment.
        portal.transform.rotation = Quaternion.LookRotation(Vector3.forward, new Vector2(1, 0));
        GameObject foam = Scene.Spawn(Scene.Foam, new Vector2(-0.5f, 0));
        foam.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 4);
        Scene.Touch(foam, portal);
        // (0.6, 0.8) is (-0.8, 0.6) in the portal's frame, mirrored (-0.8, -0.6), turned at the destination (0.6, -0.8).
        Near(new Vector2(10.6f, -0.8f), foam.transform.position);
        // Speed 5 along (0.6, -0.8) gives (3, -4). Reverse flips the velocity's sign but not the
        // position.
        Near(new Vector2(3, -4) * (reverse ? -1 : 1), Velocity(foam));
        Assert.True(selfVisual.activeSelf && destVisual.activeSelf);
        // Leaving the portal hides both visuals that entering had shown.
        Scene.Touch(foam, portal, "OnTriggerExit2D");
        Assert.False(selfVisual.activeSelf || destVisual.activeSelf);
    }

    [Fact]
    public void ObjectsNotTaggedFoamPassAPortalUntouched()
    {
        GameObject selfVisual = new GameObject("Visual"), destVisual = new GameObject("Visual");
        GameObject portal = Scene.Portal(Vector2.zero, new Vector2(10, 0), new Vector2(-1, 0), false, selfVisual, destVisual);
        GameObject projectile = Scene.Spawn(Scene.Projectile, new Vector2(-0.5f, 0));
        projectile.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 4);
        Scene.Touch(projectile, portal);
        Scene.Touch(projectile, portal, "OnTriggerExit2D");
        Near(new Vector2(-0.5f, 0), projectile.transform.position);
        Near(new Vector2(3, 4), Velocity(projectile));
        // Both visuals stay active here, unlike the foam case, where exit hid them.
        Assert.True(selfVisual.activeSelf && destVisual.activeSelf);
    }

    [Fact]
    public void TheCameraFrameIsDrawnThroughTheEffectMaterial()
    {
        Camera camera = Scene.ScreenCamera(new Color(0.5f, 1, 1), new Color(0.5f, 0.25f, 1));
        camera.Render();
        // Each expected channel is the product of the two colours' channels: 0.5 × 0.5, 1 × 0.25
        // and 1 × 1.
        Assert.All(camera.targetTexture.pixels, p => Assert.Equal(new Color(0.25f, 0.25f, 1), p));
    }

    [Fact]
    public void EventBusDeliversEachEventToTheSubscribersOfItsTypeInOrder()
    {
        List<string> heard = new List<string>();
        EventBus.Subscribe<OnJumpEvent>(e => heard.Add("first " + e.playerID));
        EventBus.Subscribe<OnJumpEvent>(e => heard.Add("second " + e.playerID));
        EventBus.Subscribe<OnPauseEvent>(e => heard.Add("pause"));
        EventBus.Publish(new OnJumpEvent(id));
        // The pause subscriber adds nothing, and the two jump subscribers run in the order they
        // subscribed.
        Assert.Equal(new[] { "first " + id, "second " + id }, heard);
    }
}
