/*
 * Tank-style movement for a CharacterController: the vertical axis drives speed along the object's
 * facing, the horizontal axis turns it, and a constant downward speed pulls it toward the ground.
 * The animator's IsRunning flag follows whether vertical input is non-zero.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float moveSpeed;
    public float rotateSpeed;
    public float acceleration;
    public float gravity;

    public bool invertX;
    public bool invertZ;
    private float move;

    public Animator animator;

    private CharacterController _body;

    private CharacterController Body { get => _body ?? (_body = GetComponent<CharacterController>()); }

    void Update()
    {
        float h = Input.GetAxisRaw("Horizontal") * (invertX ? -1 : 1);
        float v = Input.GetAxisRaw("Vertical") * (invertZ ? -1 : 1);

        // Speed changes by at most acceleration per second, so with an acceleration of 10 going
        // from 0 to 5 takes 0.5 seconds.
        move = Mathf.MoveTowards(move, v * moveSpeed, acceleration * Time.deltaTime);

        animator.SetBool("IsRunning", v != 0);

        if (v == 0 && h == 0)
        {
            Body.Move(new Vector3(0, -gravity, 0) * Time.deltaTime);
        }

        Vector3 movement = transform.forward * move;
        // The vertical part is overwritten each frame, so gravity acts as a fixed fall speed, not
        // an accumulating acceleration.
        movement.y = -gravity;
        Body.Move(movement * Time.deltaTime);

        Vector3 euler = transform.eulerAngles;
        // Euler angles are in degrees, so a rotateSpeed of 90 turns a quarter circle per second at
        // full input.
        euler.y += h * rotateSpeed * Time.deltaTime;
        transform.eulerAngles = euler;

    }
}
