/*
 * Drives a first-person character. Each frame, the keyboard axes move the CharacterController
 * relative to its facing, and gravity builds vertical speed while it is airborne. Mouse input
 * turns the body horizontally and tilts the camera vertically. Setting canMove to false stops both
 * walking and looking, but gravity still applies.
 */
using UnityEngine;


    [RequireComponent(typeof(CharacterController))]
    public class Script_PlayerController1stPerson: MonoBehaviour
    {
        public float walkingSpeed = 11.5f;
        public float gravity = 20.0f;
        public float lookSpeed = 2.0f;
        public float lookXLimit = 45f;

        public Camera playerCamera;
        private CharacterController characterController;

        private Vector3 moveDirection = Vector3.zero;

        [HideInInspector]
        public bool canMove = true;

        private float rotationX = 0;

        void Start()
        {
            characterController = GetComponent<CharacterController>();

            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        void Update()
        {
            Vector3 forward = transform.TransformDirection(Vector3.forward);
            Vector3 right = transform.TransformDirection(Vector3.right);
            float curSpeedX = canMove ? walkingSpeed * Input.GetAxis("Vertical") : 0;
            float curSpeedY = canMove ? walkingSpeed * Input.GetAxis("Horizontal") : 0;
            // Vertical speed is kept across frames so falling accelerates, while the horizontal
            // part is rebuilt from input every frame.
            float movementDirectionY = moveDirection.y;
            moveDirection = (forward * curSpeedX) + (right * curSpeedY);
            moveDirection.y = movementDirectionY;

            // While grounded, the vertical speed is left as it was rather than reset.
            if (!characterController.isGrounded)
            {
                moveDirection.y -= gravity * Time.deltaTime;
            }

            // Move the controller
            characterController.Move(moveDirection * Time.deltaTime);

            // Player and Camera rotation
            if (canMove)
            {
                rotationX += -Input.GetAxis("Mouse Y") * lookSpeed;
                // Pitch accumulates and is clamped, e.g. with lookXLimit 45 it stays between -45
                // and 45 degrees.
                rotationX = Mathf.Clamp(rotationX, -lookXLimit, lookXLimit);
                playerCamera.transform.localRotation = Quaternion.Euler(rotationX, 0, 0);
                transform.rotation *= Quaternion.Euler(0, Input.GetAxis("Mouse X") * lookSpeed, 0);
            }
        }
    }
