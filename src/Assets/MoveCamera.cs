using UnityEngine;

public class MoveCamera : MonoBehaviour
{
    public Transform cameraPosition;

    // Update is called once per frame
    void Update()
    {
        // Follows position only; rotation is not copied.
        transform.position = cameraPosition.position;
    }
}
