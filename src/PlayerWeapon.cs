/*
 * Lets a player hold one weapon at a time. Touching a pickup tagged Foamer or Vacuum while
 * empty-handed and off cooldown destroys the pickup and spawns the matching weapon prefab, which
 * then follows and is owned by this player. A drop event carrying this player's ID reverses that:
 * it spawns the weapon's pickup prefab beside the player and throws it, destroys the held weapon,
 * and starts the pickup cooldown.
 */
using UnityEngine;

public class PlayerWeapon : MonoBehaviour
{
    [SerializeField] private GameObject foamer;
    [SerializeField] private GameObject vacuum;
    public bool hasWeapon;
    public GameObject currWeapon;
    PlayerController playerController;

    public float throwForce = 2.5f;
    public float pickUpCD = 1f;
    float pickUpCooldownLeft;

    private void Awake()
    {
        // Every PlayerWeapon receives every drop event; DropWeapon compares the event's playerID
        // with its own player's ID.
        EventBus.Subscribe<StandardEvents.OnDropWeaponEvent>(DropWeapon);
    }

    // Start is called before the first frame update
    void Start()
    {
        playerController = GetComponent<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        // The countdown keeps going until it passes below zero, then stops. Pickup is allowed once
        // it is at or below zero.
        if (pickUpCooldownLeft >= 0)
        {
            pickUpCooldownLeft -= Time.deltaTime;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!hasWeapon)
        {
            if (collision.gameObject.CompareTag("Foamer") || collision.gameObject.CompareTag("Vacuum"))
            {
                if (pickUpCooldownLeft <= 0)
                {
                    if (collision.gameObject.CompareTag("Foamer"))
                    {
                        Destroy(collision.gameObject);
                        GetWeapon(foamer);
                    }
                    else if (collision.gameObject.CompareTag("Vacuum"))
                    {
                        Destroy(collision.gameObject);
                        GetWeapon(vacuum);
                    }
                }
            }
        }
    }

    void GetWeapon(GameObject weapon)
    {
        hasWeapon = true;
        currWeapon = Instantiate(weapon, transform.position, Quaternion.identity);
        // The weapon prefab must carry FollowObject and a WeaponBase. Setting owner is what lets
        // WeaponBase accept this player's aim and shoot events.
        currWeapon.GetComponent<FollowObject>().target = this.gameObject;
        currWeapon.GetComponent<FollowObject>().staticRotation = true;
        currWeapon.GetComponent<WeaponBase>().owner = this.gameObject;
    }

    void DropWeapon(StandardEvents.OnDropWeaponEvent e)
    {
        if (playerController.playerID == e.playerID)
        {
            if (currWeapon != null)
            {
                Vector2 dropPos = transform.position;
                // The pickup appears 1.2 units to the side the player faces.
                if (playerController.facing_right)//if facing right, drop weapon on the right
                {
                    dropPos += new Vector2(1.2f, 0);
                }
                else//vice-versa
                {
                    dropPos -= new Vector2(1.2f, 0);
                }

                GameObject g = Instantiate(currWeapon.GetComponent<WeaponBase>().pickupPrefab, dropPos, Quaternion.identity);
                if (g.GetComponent<Rigidbody2D>() != null)
                {//throw the object forward with some force
                    // This player must have a Rigidbody2D. Its velocity is added so the throw
                    // carries the player's motion.
                    Vector2 vel = this.GetComponent<Rigidbody2D>().velocity;
                    Vector2 finalV;
                    if (playerController.facing_right)//if facing right, drop weapon on the right
                    {
                        // With throwForce 2.5, facing right and standing still, the pickup leaves
                        // at (2.5, 3.75).
                        finalV = new Vector2(throwForce, throwForce * 1.5f) + vel;
                    }
                    else
                    {
                        finalV = new Vector2(-throwForce, throwForce * 1.5f) + vel;
                    }
                    g.GetComponent<Rigidbody2D>().velocity = finalV;
                }

                hasWeapon = false;
                // Destroying the weapon runs WeaponBase.OnDestroy, which unsubscribes it from aim
                // and shoot events.
                Destroy(currWeapon);
                currWeapon = null;
                // The cooldown blocks OnTriggerEnter2D from grabbing the thrown pickup straight
                // back.
                pickUpCooldownLeft = pickUpCD;
            }
        }
    }
}
