/*
 * Sits on the battle camera and keeps it on the character given to SetFocusArea: every frame, after
 * the characters have moved, the camera takes that character's x and keeps its own y and z. The
 * stage and dungeon managers recycle backgrounds and platforms by the camera's x. Once the
 * character is destroyed the camera stays where it is until the next SetFocusArea.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    Controller2D target;

    /// <summary>
    /// The camera moves onto the character at once, so scenery checks made before this frame's
    /// LateUpdate already see the new x.
    /// </summary>
    public void SetFocusArea(Controller2D target)
    {
        this.target = target;
        FollowTarget();
    }

    void LateUpdate()
    {
        FollowTarget();
    }

    void FollowTarget()
    {
        if (target != null)
        {
            transform.position = new Vector3(target.transform.position.x, transform.position.y, transform.position.z);
        }
    }
}
