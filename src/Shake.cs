/*
 * Jitters thing: every period seconds it sets thing one unit along this object's forward direction
 * from its starting local position, then one unit the other way, alternating. Movement enables it
 * at full jump charge.
 */
using UnityEngine;

public class Shake : MonoBehaviour
{
    
    [SerializeField] private GameObject thing;
    [SerializeField] private float period;
    
    Vector3 thingDefaultPosition;
    float timer = 0;
    int phase = 0;

    void Start()
    {

        thingDefaultPosition = thing.transform.localPosition;

    }

    void Update()
    {

        timer += Time.deltaTime;

        if (timer > period) {

            if (phase == 0) {
                thing.transform.localPosition = thingDefaultPosition + transform.forward;
                phase = 1;
            } else if (phase == 1) {
                thing.transform.localPosition = thingDefaultPosition - transform.forward;
                phase = 0;
            }

            timer = 0;

        }

    }

}
