/*
 * Moves its character by the displacement CharacterMove hands it each frame. Characters stand on a
 * flat platform line, so there is no gravity or collision solving here: the amount is simply added
 * to the position. The battle camera follows this component through CameraFollow.SetFocusArea.
 */
using UnityEngine;

public class Controller2D : MonoBehaviour
{
    /// <summary>
    /// moveAmount is this frame's displacement (velocity * Time.deltaTime), not a velocity.
    /// </summary>
    public void Move(Vector2 moveAmount)
    {
        transform.position = new Vector3(transform.position.x + moveAmount.x, transform.position.y + moveAmount.y, transform.position.z);
    }
}
