using UnityEngine;

/// <summary>
/// A projectile that a vacuum can suck up and fire back.
/// </summary>
public class ProjectileBase : MonoBehaviour
{
    [SerializeField] private float speed = 10f;
    // The one that launched it last.
    public GameObject owner;

    public void Launch(Vector2 dir)
    {
        GetComponent<Rigidbody2D>().velocity = dir.normalized * speed;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A vacuum's suck range is a child of the vacuum and is active only while it sucks; a vacuum
        // that holds nothing stores the projectile, hidden, until it fires it.
        Transform parent = collision.transform.parent;
        VacuumWeapon vacuum = parent != null ? parent.GetComponent<VacuumWeapon>() : null;
        if (vacuum != null && vacuum.storedProjectile == null)
        {
            vacuum.storedProjectile = gameObject;
            gameObject.SetActive(false);
        }
    }
}
