/*
 * Each frame, casts a ray up to 800 units forward against layerMask, ignoring triggers, and draws
 * the beam to the hit point. A Movement object that is hit is destroyed and game over is shown.
 * With no hit, the beam is drawn a fixed 80 units long.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{

    [SerializeField] private LineRenderer lineRenderer;
    [SerializeField] private LayerMask layerMask;

    void Start()
    {
        
    }

    void Update()
    {
        
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, 800, layerMask, QueryTriggerInteraction.Ignore)) {
            
            lineRenderer.SetPositions(new Vector3[] {transform.position, hit.point});

            Movement movement = hit.transform.GetComponent<Movement>();
            if (movement) {
                Destroy(hit.transform.gameObject);
                UI.instance.ShowGameOver();
            }

        } else {

            lineRenderer.SetPositions(new Vector3[] {transform.position, transform.position + transform.forward * 80});

        }

    }

}
