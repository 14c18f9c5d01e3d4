/*
 * Acts as one end of a portal for foam. A Foam object entering this trigger is moved next to
 * DestObj, and its velocity is re-expressed in DestObj's orientation with the local y mirrored,
 * then optionally reversed. Both visuals are shown while foam enters and hidden when foam exits.
 */
using UnityEngine;

public class SendsOnContact : MonoBehaviour
{
    [SerializeField] private GameObject DestObj;
    [SerializeField] private GameObject SelfVisual;
    [SerializeField] private GameObject DestVisual;

    [SerializeField] private bool reverse;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Foam"))
        {
            // The velocity is brought into this portal's local frame, so the mirroring below works
            // relative to the portal's own axes.
            Vector2 localDir = Unrotate(collision.gameObject.GetComponent<Rigidbody2D>().velocity.normalized);
            Vector2 mirroredDir = new Vector2(localDir.x, -localDir.y);
            // The unit direction is rotated into DestObj's frame and added to its position,
            // placing the foam one unit from DestObj's centre.
            collision.gameObject.transform.position =
                    Rotate(mirroredDir) + (Vector2)DestObj.transform.position;
            // Speed is preserved. For example, local direction (0.6, 0.8) at speed 5 becomes (3,
            // -4) before rotation into DestObj's frame.
            Vector2 localVelocity = new Vector2(localDir.x, -localDir.y).normalized * collision.gameObject.GetComponent<Rigidbody2D>().velocity.magnitude;
            collision.gameObject.GetComponent<Rigidbody2D>().velocity = Rotate(localVelocity);
            if (reverse)
            {
                collision.gameObject.GetComponent<Rigidbody2D>().velocity = -collision.gameObject.GetComponent<Rigidbody2D>().velocity;
            }
            SelfVisual.SetActive(true);
            DestVisual.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Foam"))
        {
            // Any foam leaving hides both visuals, even if other foam is still inside.
            SelfVisual.SetActive(false);
            DestVisual.SetActive(false);
        }
    }

    private Vector2 Unrotate(Vector2 vec)
    {
        return Quaternion.Inverse(this.transform.rotation) * vec;
    }

    private Vector2 Rotate(Vector2 vec)
    {
        return DestObj.transform.rotation * vec;
    }
}
