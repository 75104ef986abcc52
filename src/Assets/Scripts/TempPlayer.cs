using UnityEngine;

public class TempPlayer : MonoBehaviour
{
    public float LinearSpeed = 2f;


    // Update is called once per frame
    private void Update()
    {
        Vector3 vector = Vector3.zero;
        vector.x += Input.GetAxis("Horizontal");
        vector.z += Input.GetAxis("Vertical");

        vector *= Time.deltaTime * LinearSpeed;

        transform.position = transform.position + vector;
    }
}
