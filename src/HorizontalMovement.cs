/*
 * Sets a rigidbody's velocity every physics step to a constant speed along the x axis. When it
 * touches or enters any object whose layer is in layerMask, it turns away from that object: it
 * heads left if the object lies to its right, otherwise right.
 */
using UnityEngine;

public class HorizontalMovement : MonoBehaviour
{

    [SerializeField] private Rigidbody rb;

    [SerializeField] private bool left;

    [SerializeField] private float speed;

    [SerializeField] private LayerMask layerMask;

    void Start()
    {
        
    }

    private void FixedUpdate() {
        if (left) {
            rb.velocity = Vector3.left * speed;
        } else {
            rb.velocity = Vector3.right * speed;
        }
    }

    private void OnTriggerEnter(Collider collision) {

        if (layerMask.isLayerInLayerMask(collision.gameObject.layer)) {
            left = collision.gameObject.transform.position.x > transform.position.x;
        }

    }

    private void OnCollisionEnter(Collision collision) {

        if (layerMask.isLayerInLayerMask(collision.gameObject.layer)) {
            left = collision.gameObject.transform.position.x > transform.position.x;
        }

    }
}
