using StandardEvents;
using UnityEngine;
using static System.Console;

// The start: does the engine's part for the game's scripts and prints what the game's own code did.
GameObject player = Scene.Player(1, new Vector2(0, 0), new Color(1, 0.5f, 0));
Scene.Player(2, new Vector2(10, 0), new Color(0, 0, 1));
PlayerWeapon hands = player.GetComponent<PlayerWeapon>();
Rigidbody2D body = player.GetComponent<Rigidbody2D>();

GameObject pickup = Scene.Spawn(Scene.FoamerPickup, new Vector2(0.5f, 0));
Scene.Touch(player, pickup);
GameObject foamer = hands.currWeapon;
player.transform.position = new Vector2(1, 2);
Scene.Frames(1);
WriteLine($"1. pickup gone: {pickup == null}; holds {foamer.name} at {(Vector2)foamer.transform.position}, player at {(Vector2)player.transform.position}");

EventBus.Publish(new AimDirectionEvent(1, new Vector2(0.6f, -0.8f)));
EventBus.Publish(new AimDirectionEvent(2, new Vector2(-1, 0)));
Scene.Frames(1);
Vector2 afterOne = foamer.transform.rotation * Vector3.up;
Scene.Frames(14);
WriteLine($"2. foamer points {afterOne} after a frame of {Scene.Frame} s at 1000 degrees a second, {(Vector2)(foamer.transform.rotation * Vector3.up)} after 15 (player 2's aim left ignored); "
    + $"colour {foamer.GetComponent<SpriteRenderer>().color}; crosshair child: {foamer.transform.Find("Crosshair(Clone)") != null}");

AudioSource audio = foamer.GetComponent<AudioSource>();
int bulletsBefore = GameObject.FindGameObjectsWithTag("Foam").Length;
EventBus.Publish(new OnShootSwitchEvent(1, true));
Scene.Frames(1);
GameObject[] bullets = GameObject.FindGameObjectsWithTag("Foam");
GameObject bullet = bullets[bullets.Length - 1];
WriteLine($"3. after a frame: bullet at {(Vector2)bullet.transform.position} flying {bullet.GetComponent<Rigidbody2D>().velocity}; player velocity {body.velocity}; sound {audio.clip.name}");
Scene.Frames(4);
WriteLine($"3. after five frames: {GameObject.FindGameObjectsWithTag("Foam").Length - bulletsBefore} bullets; player velocity {body.velocity}; sound {audio.clip.name}, looping {audio.loop}");
EventBus.Publish(new OnShootSwitchEvent(1, false));
Scene.Frames(1);
WriteLine($"3. released: sound {audio.clip.name}, looping {audio.loop}");

body.velocity = new Vector2(0.5f, 0);
EventBus.Publish(new MoveDirectionEvent(1, new Vector2(-1, 0)));
EventBus.Publish(new OnDropWeaponEvent(1));
GameObject[] dropped = GameObject.FindGameObjectsWithTag("Foamer");
GameObject thrown = dropped[dropped.Length - 1];
Scene.Touch(player, thrown);
WriteLine($"4. dropped: player at {(Vector2)player.transform.position} moving {body.velocity}, foamer pickup at {(Vector2)thrown.transform.position} thrown {thrown.GetComponent<Rigidbody2D>().velocity}; touched at once, held: {hands.hasWeapon}");
Scene.Frames(51);
Scene.Touch(player, thrown);
WriteLine($"4. touched after the cooldown: held {hands.currWeapon.name}, pickup gone: {thrown == null}");

EventBus.Publish(new OnDropWeaponEvent(1));
Scene.Frames(51);
Scene.Touch(player, Scene.Spawn(Scene.VacuumPickup, player.transform.position));
GameObject vacuum = hands.currWeapon;
EventBus.Publish(new AimDirectionEvent(1, new Vector2(1, 0)));
EventBus.Publish(new OnShootSwitchEvent(1, true));
Scene.Frames(2);
GameObject range = vacuum.transform.Find("SuckRange").gameObject;
WriteLine($"5. {vacuum.name} sucking: range on {range.activeSelf}, particles on {vacuum.GetComponent<ParticleSystem>().isPlaying}");
GameObject projectile = Scene.Spawn(Scene.Projectile, new Vector2(5, 2));
Scene.Touch(projectile, range);
Scene.Frames(1);
WriteLine($"5. projectile entered: stored {vacuum.GetComponent<VacuumWeapon>().storedProjectile == projectile}, active {projectile.activeSelf}, range on {range.activeSelf}");
EventBus.Publish(new OnShootSwitchEvent(1, false));
Scene.Frames(1);
WriteLine($"5. released: projectile at {(Vector2)projectile.transform.position} (player at {(Vector2)player.transform.position}) flying {projectile.GetComponent<Rigidbody2D>().velocity}, owner {projectile.GetComponent<ProjectileBase>().owner.name}");

foreach (bool reverse in new[] { false, true })
{
    GameObject selfVisual = new GameObject("Visual"), destVisual = new GameObject("Visual");
    GameObject portal = Scene.Portal(new Vector2(20, 0), new Vector2(30, 0), new Vector2(-1, 0), reverse, selfVisual, destVisual);
    GameObject foam = Scene.Spawn(Scene.Foam, new Vector2(19.5f, 0));
    foam.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 0);
    Scene.Touch(foam, portal);
    bool inside = selfVisual.activeSelf && destVisual.activeSelf;
    Scene.Touch(foam, portal, "OnTriggerExit2D");
    WriteLine($"6. foam flying (3.00, 0.00) into a portal at (20, 0) turned to (30, 0) facing left, reverse {reverse}: now at {(Vector2)foam.transform.position} flying {foam.GetComponent<Rigidbody2D>().velocity}; visuals on inside {inside}, after {selfVisual.activeSelf || destVisual.activeSelf}");
}

Camera camera = Scene.ScreenCamera(new Color(1, 1, 1), new Color(0.5f, 1, 0.25f));
camera.Render();
WriteLine($"7. white frame through the effect material: {camera.targetTexture.pixels[0]}");
