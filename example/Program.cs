using StandardEvents;
using UnityEngine;
using static System.Console;

// The start: does the engine's part for the game's scripts and prints what the game's own code did.
GameObject player = Scene.Player(1, new Vector2(0, 0), new Color(1, 0.5f, 0));
Scene.Player(2, new Vector2(10, 0), new Color(0, 0, 1));
PlayerWeapon hands = player.GetComponent<PlayerWeapon>();
Scene.Frames(1);

GameObject pickup = Scene.Spawn(Scene.FoamerPickup, new Vector2(0.5f, 0));
Scene.Touch(player, pickup);
GameObject foamer = hands.currWeapon;
player.transform.position = new Vector2(1, 2);
Scene.Frames(1);
WriteLine($"1. pickup gone: {pickup == null}; holds {foamer.name} at {At(foamer)}, player at {At(player)}");

EventBus.Publish(new AimDirectionEvent(1, new Vector2(0.6f, -0.8f)));
EventBus.Publish(new AimDirectionEvent(2, new Vector2(-1, 0)));
Scene.Frames(1);
Vector2 afterOne = foamer.transform.rotation * Vector3.up;
Scene.Frames(14);
WriteLine($"2. foamer points {afterOne} after a frame, {(Vector2)(foamer.transform.rotation * Vector3.up)} after 15 (player 2's aim ignored); "
    + $"colour {foamer.GetComponent<SpriteRenderer>().color}; crosshair child: {foamer.transform.Find("Crosshair(Clone)") != null}");

AudioSource audio = foamer.GetComponent<AudioSource>();
EventBus.Publish(new OnShootSwitchEvent(1, true));
for (int frame = 1; frame <= 5; frame++)
{
    Scene.Frames(1);
    GameObject[] bullets = GameObject.FindGameObjectsWithTag("Foam");
    WriteLine($"3. frame {frame}: {bullets.Length} bullets, the last at {At(bullets[^1])} flying {Velocity(bullets[^1])}; player velocity {Velocity(player)}; sound {audio.clip.name}");
}
EventBus.Publish(new OnShootSwitchEvent(1, false));
Scene.Frames(1);
WriteLine($"3. released: sound {audio.clip.name}");

player.GetComponent<Rigidbody2D>().velocity = new Vector2(0.5f, 0);
EventBus.Publish(new MoveDirectionEvent(1, new Vector2(-1, 0)));
EventBus.Publish(new OnDropWeaponEvent(1));
GameObject thrown = GameObject.FindGameObjectsWithTag("Foamer")[0];
Scene.Touch(player, thrown);
WriteLine($"4. dropped facing left: pickup at {At(thrown)} thrown {Velocity(thrown)}; touched at once, held: {hands.hasWeapon}");
Scene.Frames(51);
Scene.Touch(player, thrown);
WriteLine($"4. touched after the cooldown: held {hands.currWeapon.name}");

EventBus.Publish(new OnDropWeaponEvent(1));
Scene.Frames(51);
Scene.Touch(player, Scene.Spawn(Scene.VacuumPickup, new Vector2(1, 2)));
GameObject vacuum = hands.currWeapon;
GameObject range = vacuum.transform.Find("SuckRange").gameObject;
EventBus.Publish(new AimDirectionEvent(1, new Vector2(1, 0)));
EventBus.Publish(new OnShootSwitchEvent(1, true));
Scene.Frames(1);
WriteLine($"5. {vacuum.name} sucking: range on {range.activeSelf}, particles on {vacuum.GetComponent<ParticleSystem>().isPlaying}");
GameObject projectile = Scene.Spawn(Scene.Projectile, new Vector2(5, 2));
Scene.Touch(projectile, range);
WriteLine($"5. projectile entered: stored {vacuum.GetComponent<VacuumWeapon>().storedProjectile == projectile}, active {projectile.activeSelf}");
EventBus.Publish(new OnShootSwitchEvent(1, false));
Scene.Frames(1);
WriteLine($"5. released: projectile at {At(projectile)} flying {Velocity(projectile)}, owner {projectile.GetComponent<ProjectileBase>().owner.name}");

foreach (bool reverse in new[] { false, true })
{
    GameObject selfVisual = new GameObject("Visual"), destVisual = new GameObject("Visual");
    GameObject portal = Scene.Portal(new Vector2(20, 0), new Vector2(30, 0), new Vector2(-1, 0), reverse, selfVisual, destVisual);
    GameObject foam = Scene.Spawn(Scene.Foam, new Vector2(19.5f, 0));
    foam.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 0);
    Scene.Touch(foam, portal);
    bool inside = selfVisual.activeSelf && destVisual.activeSelf;
    Scene.Touch(foam, portal, "OnTriggerExit2D");
    WriteLine($"6. foam at 3 a second into a portal whose destination (30, 0) faces left, reverse {reverse}: now at {At(foam)} flying {Velocity(foam)}; visuals on inside {inside}, after {selfVisual.activeSelf || destVisual.activeSelf}");
}

Camera camera = Scene.ScreenCamera(new Color(1, 1, 1), new Color(0.5f, 1, 0.25f));
camera.Render();
WriteLine($"7. a white frame through the effect material: {camera.targetTexture.pixels[0]}");

static Vector2 At(GameObject g) => g.transform.position;
static Vector2 Velocity(GameObject g) => g.GetComponent<Rigidbody2D>().velocity;
