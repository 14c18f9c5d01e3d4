/*
 * Shared base for held weapons. It listens on EventBus for aim and shoot events, keeps only those
 * whose playerID matches the owner's PlayerController, and stores aimDir and shooting for
 * subclasses. Each frame it turns the weapon toward the aim at a capped rate and tints its sprite
 * to match the owner's. Both shown subclasses call the base Start and Update first.
 */
using UnityEngine;

//The base class for all weapons, declare shared stuff here
public class WeaponBase : MonoBehaviour
{
    public GameObject owner;
    public GameObject pickupPrefab;
    public GameObject crossHairPrefab;

    protected Vector2 aimDir = Vector2.zero;
    private Quaternion targetRotation = Quaternion.identity;
    public float baseTurnSpeed = 1000f;
    /// <summary>
    /// Zero until the first aim event, so the weapon does not rotate before then.
    /// </summary>
    private float turnSpeed;

    protected bool shooting;

    protected virtual void Awake()
    {
        // Subscribed in Awake and unsubscribed in OnDestroy, so destroyed weapons stop receiving
        // events.
        EventBus.Subscribe<StandardEvents.AimDirectionEvent>(SetRotation);
        EventBus.Subscribe<StandardEvents.OnShootSwitchEvent>(SwitchShootingStatus);
    }

    protected virtual void OnDestroy()
    {
        EventBus.Unsubscribe<StandardEvents.AimDirectionEvent>(SetRotation);
        EventBus.Unsubscribe<StandardEvents.OnShootSwitchEvent>(SwitchShootingStatus);
    }

    // Start is called before the first frame update
    protected virtual void Start()
    {
        if (crossHairPrefab != null)
        {
            GameObject obj = Instantiate(crossHairPrefab, transform.position, Quaternion.identity);
            // Parented to the weapon so the crosshair turns with it.
            obj.transform.SetParent(transform);
        }
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        // RotateTowards caps the turn in degrees per second. At 1000, a 90 degree turn takes 0.09
        // s.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, turnSpeed * Time.deltaTime);
        if(GetComponentInChildren<SpriteRenderer>() != null)//matches the weapon sprite renderr to the player
        {
            // Needs a non-null owner that has a SpriteRenderer among its children.
            GetComponentInChildren<SpriteRenderer>().color = owner.GetComponentInChildren<SpriteRenderer>().color;
        }
    }

    protected virtual void SetRotation(StandardEvents.AimDirectionEvent e)
    {
        if (owner != null)
        {
            if (owner.GetComponent<PlayerController>().playerID == e.playerID)
            {
                aimDir = e.dir;
                // Forward stays on Z and up is set to the aim, so the weapon's local up points
                // along the aim in the 2D plane.
                targetRotation = Quaternion.LookRotation(Vector3.forward, e.dir);
                turnSpeed = baseTurnSpeed;
            }
        }
    }
    protected virtual void SwitchShootingStatus(StandardEvents.OnShootSwitchEvent e)
    {
        if (owner != null)
        {
            // The owner must carry a PlayerController, or this lookup fails.
            if (owner.GetComponent<PlayerController>().playerID == e.playerID)
            {
                shooting = e.shooting;
            }
        }
    }
}
