using UnityEngine;

/// <summary>
/// Builds in code what the game's scene and prefabs would hold, setting serialized fields as loading
/// would, and delivers triggers as physics would. Art is blank and the clips are silent.
/// </summary>
public static class Scene
{
    public const float Frame = 0.02f;
    public static readonly AudioClip StartClip = AudioClip.Create("start", 4410, 1, 44100, false);
    public static readonly AudioClip LoopClip = AudioClip.Create("loop", 44100, 1, 44100, false);
    public static readonly AudioClip StopClip = AudioClip.Create("stop", 4410, 1, 44100, false);
    public static readonly GameObject FoamerPickup = Body("FoamerPickup", "Foamer");
    public static readonly GameObject VacuumPickup = Body("VacuumPickup", "Vacuum");
    public static readonly GameObject Foam = Body("Foam", "Foam");
    public static readonly GameObject Projectile = MakeProjectile();
    static readonly GameObject Crosshair = new GameObject("Crosshair", true);
    static readonly GameObject Foamer = MakeFoamer();
    static readonly GameObject Vacuum = MakeVacuum();

    public static GameObject Player(int id, Vector2 position, Color color)
    {
        GameObject g = new GameObject("Player" + id);
        g.transform.position = position;
        g.AddComponent<PlayerController>().playerID = id;
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<Collider2D>();
        g.AddComponent<SpriteRenderer>().color = color;
        PlayerWeapon hands = g.AddComponent<PlayerWeapon>();
        Engine.SetField(hands, "foamer", Foamer);
        Engine.SetField(hands, "vacuum", Vacuum);
        return g;
    }

    public static GameObject Spawn(GameObject prefab, Vector2 position) => Object.Instantiate(prefab, position, Quaternion.identity);

    /// <summary>
    /// A portal at position whose foam comes out at destination, turned so that its up axis is destinationUp.
    /// </summary>
    public static GameObject Portal(Vector2 position, Vector2 destination, Vector2 destinationUp, bool reverse, GameObject selfVisual, GameObject destVisual)
    {
        GameObject dest = new GameObject("Destination");
        dest.transform.position = destination;
        dest.transform.rotation = Quaternion.LookRotation(Vector3.forward, destinationUp);
        GameObject portal = new GameObject("Portal");
        portal.transform.position = position;
        portal.AddComponent<Collider2D>();
        SendsOnContact sends = portal.AddComponent<SendsOnContact>();
        Engine.SetField(sends, "DestObj", dest);
        Engine.SetField(sends, "SelfVisual", selfVisual);
        Engine.SetField(sends, "DestVisual", destVisual);
        Engine.SetField(sends, "reverse", reverse);
        return portal;
    }

    public static Camera ScreenCamera(Color background, Color effect)
    {
        GameObject g = new GameObject("Camera");
        Camera camera = g.AddComponent<Camera>();
        camera.backgroundColor = background;
        camera.targetTexture = new RenderTexture(4, 4, 0);
        g.AddComponent<ShaderHandler>().effectMaterial = new Material { color = effect };
        return camera;
    }

    /// <summary>
    /// Delivers the trigger message to both objects' scripts, each with the other's collider.
    /// </summary>
    public static void Touch(GameObject a, GameObject b, string message = "OnTriggerEnter2D")
    {
        a.SendMessage(message, b.GetComponent<Collider2D>());
        b.SendMessage(message, a.GetComponent<Collider2D>());
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Step(Frame);
    }

    static GameObject Body(string name, string tag)
    {
        GameObject g = new GameObject(name, true) { tag = tag };
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<Collider2D>();
        return g;
    }

    static GameObject MakeProjectile()
    {
        GameObject g = Body("Projectile", "Untagged");
        g.AddComponent<ProjectileBase>();
        return g;
    }

    static GameObject PrefabChild(GameObject parent, string name, Vector2 offset)
    {
        GameObject g = new GameObject(name, true);
        g.transform.SetParent(parent.transform);
        g.transform.position = offset;
        return g;
    }

    static T Weapon<T>(GameObject pickup) where T : WeaponBase, new()
    {
        GameObject g = new GameObject(typeof(T).Name, true);
        g.AddComponent<FollowObject>();
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<AudioSource>();
        T weapon = g.AddComponent<T>();
        weapon.pickupPrefab = pickup;
        weapon.crossHairPrefab = Crosshair;
        Engine.SetField(weapon, "startShootSound", StartClip);
        Engine.SetField(weapon, "shootLoopSound", LoopClip);
        Engine.SetField(weapon, "stopShootSound", StopClip);
        return weapon;
    }

    static GameObject MakeFoamer()
    {
        FoamerWeapon foamer = Weapon<FoamerWeapon>(FoamerPickup);
        Engine.SetField(foamer, "bullet", Foam);
        Engine.SetField(foamer, "nozzle", PrefabChild(foamer.gameObject, "Nozzle", new Vector2(0, 0.8f)));
        return foamer.gameObject;
    }

    static GameObject MakeVacuum()
    {
        VacuumWeapon vacuum = Weapon<VacuumWeapon>(VacuumPickup);
        GameObject range = PrefabChild(vacuum.gameObject, "SuckRange", new Vector2(0, 1.5f));
        range.AddComponent<Collider2D>();
        Engine.SetField(vacuum, "suckRange", range);
        Engine.SetField(vacuum, "suckParticles", vacuum.gameObject.AddComponent<ParticleSystem>());
        return vacuum.gameObject;
    }
}
