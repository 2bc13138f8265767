/*
 * Turns what the character is asked to do into a velocity each frame and hands that frame's
 * displacement to Controller2D. CharacterFsm walks the character with SetDirectionalInput, sending
 * (±0.2, 0) from its moveSpeed, a fraction of this component's moveSpeed in units per second, and
 * (0, 0) to stop; the input is kept until the next call. Stat.TakePush knocks the character back
 * with Push, a velocity that runs down to zero over pushTime. Characters stand on a flat platform
 * line, so only x changes and the y of a push is not used.
 */
using UnityEngine;

[RequireComponent(typeof(Controller2D))]
public class CharacterMove : MonoBehaviour
{
    /// <summary>
    /// Units per second at an input of 1; CharacterFsm's input of 0.2 walks at 1.2 units per second.
    /// </summary>
    public float moveSpeed = 6f;
    /// <summary>
    /// Seconds a push takes to run down to zero; a push of 4 (Stat doubles the skill's 2) covers
    /// 4 * pushTime / 2 units.
    /// </summary>
    public float pushTime = 0.5f;

    Controller2D controller;
    Vector2 directionalInput;
    Vector2 velocity;
    float pushVelocityX;
    float pushDeceleration;

    void Start()
    {
        controller = GetComponent<Controller2D>();
    }

    public void SetDirectionalInput(Vector2 input)
    {
        directionalInput = input;
    }

    /// <summary>
    /// A new push replaces one still running; the force's x is the starting velocity.
    /// </summary>
    public void Push(Vector2 pushForce)
    {
        pushVelocityX = pushForce.x;
        pushDeceleration = Mathf.Abs(pushForce.x) / pushTime;
    }

    void Update()
    {
        if (pushVelocityX > 0)
        {
            pushVelocityX = Mathf.Max(0, pushVelocityX - pushDeceleration * Time.deltaTime);
        }
        else if (pushVelocityX < 0)
        {
            pushVelocityX = Mathf.Min(0, pushVelocityX + pushDeceleration * Time.deltaTime);
        }

        velocity.x = directionalInput.x * moveSpeed + pushVelocityX;
        velocity.y = 0;

        controller.Move(velocity * Time.deltaTime);
    }
}
