/*
 * Ends the game for any object carrying Movement that hits this object or enters its trigger: that
 * object is destroyed and the shared UI shows game over.
 */
using UnityEngine;

public class Death : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision) {
        Movement movement = collision.gameObject.GetComponent<Movement>();
        if (movement) {
            Destroy(collision.gameObject);
            UI.instance.ShowGameOver();
        }
    }

    private void OnTriggerEnter(Collider collision) {
        Movement movement = collision.gameObject.GetComponent<Movement>();
        if (movement) {
            Destroy(collision.gameObject);
            UI.instance.ShowGameOver();

        }
    }
}
