using UnityEngine;

public class TurnWindmill : MonoBehaviour
{
    [SerializeField] private float speed;

    // Update is called once per frame
    void Update()
    {
        // speed is in degrees per frame, so the spin rate follows the frame rate.
        transform.Rotate(0, 0, speed);
    }
}
