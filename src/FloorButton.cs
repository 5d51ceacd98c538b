/*
 * Works as a pressure button: while any collider stays in its trigger, it fires its UnityEvent
 * every physics step and restarts a timer. Update uses that timer to sink the button and show the
 * pressed material, then raises it and restores the default material about 0.1 seconds after
 * contact ends.
 */
using UnityEngine;
using UnityEngine.Events;

public class FloorButton : MonoBehaviour
{

    [SerializeField] private GameObject button;

    [SerializeField] private Material pressedMaterial;

    [SerializeField] private UnityEvent action;

    private float timeSincePress = 0;

    private Material defaultMaterial;
    private Renderer buttonRenderer;

    void Start()
    {

        defaultMaterial = button.GetComponent<Renderer>().material;
        buttonRenderer = button.GetComponent<Renderer>();

    }

    void Update()
    {

        timeSincePress += Time.deltaTime;

        if (timeSincePress < 0.1f) {
            // The pressed local height is -6 * 0.7 = -4.2; the rest height in the else branch is
            // -1.8.
            button.transform.localPosition = Vector3.Lerp(button.transform.localPosition, Vector3.up * -6f * 0.7f, Time.deltaTime * 10);
            buttonRenderer.material = pressedMaterial;
        } else {
            button.transform.localPosition = Vector3.Lerp(button.transform.localPosition, Vector3.up * -1.8f, Time.deltaTime * 10);
            buttonRenderer.material = defaultMaterial;

        }

    }

    private void OnTriggerStay(Collider other) {
        timeSincePress = 0;
        action.Invoke();
    }
}
