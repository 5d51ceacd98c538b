/*
 * Marks a grabbable point: it tracks Movement objects inside its trigger and shows the halo while
 * at least one is there. Each Movement keeps its own list of nearby Hold objects and grabs from
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hold : MonoBehaviour
{

    [SerializeField] private GameObject halo;

    private List<Movement> closeHands = new List<Movement>();

    void Update()
    {
        if (closeHands.Count > 0) {
            halo.SetActive(true);
        } else {
            halo.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other) {

        Movement movement = other.GetComponent<Movement>();

        if (movement) {

            closeHands.Add(movement);

        }

    }

    private void OnTriggerExit(Collider other) {
        
        Movement movement = other.GetComponent<Movement>();

        if (movement) {

            closeHands.Remove(movement);

        }
    }
}
