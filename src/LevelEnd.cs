/*
 * Ends a level when any Movement object enters this trigger. A coroutine freezes both hands, grows
 * a cylinder under their midpoint and pushes them upward for four seconds, then loads the next
 * scene in build order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class LevelEnd : MonoBehaviour
{

    [SerializeField] private GameObject cylinder;

    private Coroutine routine = null;

    private void OnTriggerEnter(Collider other) {
        // routine stays non-null after the first start, so later entries never start a second
        // animation.
        if (other.GetComponent<Movement>() && routine == null) {

            routine = StartCoroutine(endLevelAnimation());

        }
    }

    private IEnumerator endLevelAnimation()
    {
        
        cylinder.SetActive(true);

        // Width in x and z starts at zero so the cylinder visibly widens, while its height is
        // kept.
        cylinder.transform.localScale = new Vector3(0, cylinder.transform.localScale.y, 0);

        List<Rigidbody> rbs = new List<Rigidbody>();

        foreach (Movement movement in Movement.instances)
        {
            movement.enabled = false;
            rbs.Add(movement.GetComponent<Rigidbody>());
        }

        // Disabling Movement stops input but not physics, so leftover velocity is cleared here.
        foreach (Rigidbody rb in rbs)
        {
            rb.velocity = Vector3.zero;
        }

        float timeLeft = 4;

        Cam.instance.following = false;

        while (timeLeft > 0) {

            Vector3 position = Vector3.Lerp(Movement.instances[0].transform.position, Movement.instances[1].transform.position, 0.5f);

            position.y = cylinder.transform.position.y;

            cylinder.transform.position = position;

            // Eases the width toward 3 by deltaTime*10 each frame and keeps the height unchanged.
            cylinder.transform.localScale = Vector3.Lerp(cylinder.transform.localScale, new Vector3(3, cylinder.transform.localScale.y, 3), Time.deltaTime * 10);

            timeLeft -= Time.deltaTime;

            foreach (Rigidbody rb in rbs)
            {
                // Scaling by deltaTime gives about 8000 units of force per second of elapsed time,
                // split over however many frames run.
                rb.AddForce(Vector3.up * Time.deltaTime * 8000);
            }

            yield return null;

        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);

    }
}
