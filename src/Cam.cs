/*
 * Each frame, eases this camera toward the midpoint of the two Movement instances plus a fixed
 * offset, unless either hand is missing or following is off.
 */
using UnityEngine;

public class Cam : MonoBehaviour
{
    public static Cam instance;
    [SerializeField] private float speed = 1;
    [SerializeField] private Vector3 offset;

    public bool following = true;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (!Movement.instances[0] || !Movement.instances[1] || !following) return;

        var middle = Vector3.Lerp(Movement.instances[0].transform.position, Movement.instances[1].transform.position, 0.5f);
        // Lerp by deltaTime*speed closes part of the gap each frame instead of snapping; LevelEnd
        // clears following to freeze the camera.
        transform.position = Vector3.Lerp(transform.position, middle + offset, Time.deltaTime * speed);
    }

}
