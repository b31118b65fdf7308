using UnityEngine;

// Free-flying camera of the sector editor: the right mouse button held turns it, W/A/S/D move it,
// Q/E move it down and up, shift makes it fast.
public class CoolCamera : MonoBehaviour
{
    private const float SPEED = 200f;
    private const float FAST_FACTOR = 10f;
    private const float TURN_SPEED = 3f;

    private Camera mainCamera;
    private float yaw;
    private float pitch;

    // The camera this one steers; it sits on this object or below it.
    public void SetMainCamera(Camera camera)
    {
        mainCamera = camera;
        Vector3 angles = transform.rotation.eulerAngles;
        yaw = angles.y;
        pitch = angles.x;
    }

    private void Update()
    {
        if (mainCamera == null)
        {
            return;
        }
        if (Input.GetMouseButton(1))
        {
            yaw += Input.GetAxis("Mouse X") * TURN_SPEED;
            pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * TURN_SPEED, -89f, 89f);
            transform.rotation = Quaternion.Euler(pitch, yaw, 0f);
        }

        Vector3 move = Vector3.zero;
        if (Input.GetKey(KeyCode.W)) move += Vector3.forward;
        if (Input.GetKey(KeyCode.S)) move += Vector3.back;
        if (Input.GetKey(KeyCode.A)) move += Vector3.left;
        if (Input.GetKey(KeyCode.D)) move += Vector3.right;
        if (Input.GetKey(KeyCode.E)) move += Vector3.up;
        if (Input.GetKey(KeyCode.Q)) move += Vector3.down;
        float speed = SPEED * (Input.GetKey(KeyCode.LeftShift) ? FAST_FACTOR : 1f);
        transform.position += transform.rotation * move * speed * Time.deltaTime;
    }
}
