/*
 * Moves the object on the world X/Z plane from the horizontal and vertical input axes, at
 * LinearSpeed units per second.
 */
using UnityEngine;

public class TempPlayer : MonoBehaviour
{
    public float LinearSpeed = 2f;


    // Update is called once per frame
    private void Update()
    {
        Vector3 movement = Vector3.zero;
        movement.x += Input.GetAxis("Horizontal");
        movement.z += Input.GetAxis("Vertical");

        movement *= Time.deltaTime * LinearSpeed;

        transform.position = transform.position + movement;
    }
}
