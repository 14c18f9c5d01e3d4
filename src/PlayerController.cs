using UnityEngine;

/// <summary>
/// Names the player and the side it faces; the side follows the player's own move input.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public int playerID;
    public bool facing_right = true;

    private void Awake()
    {
        EventBus.Subscribe<StandardEvents.MoveDirectionEvent>(Face);
    }

    void Face(StandardEvents.MoveDirectionEvent e)
    {
        if (e.playerID == playerID)
        {
            // A move with no sideways part keeps the side it faced.
            if (e.dir.x > 0)
            {
                facing_right = true;
            }
            else if (e.dir.x < 0)
            {
                facing_right = false;
            }
        }
    }
}
