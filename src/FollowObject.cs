using UnityEngine;

/// <summary>
/// Moves its object to the target each frame, and copies the target's rotation unless staticRotation
/// is set.
/// </summary>
public class FollowObject : MonoBehaviour
{
    public GameObject target;
    public bool staticRotation;

    void Update()
    {
        transform.position = target.transform.position;
        if (!staticRotation)
        {
            transform.rotation = target.transform.rotation;
        }
    }
}
