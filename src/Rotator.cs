/*
 * Spins this object around its local axes at rotationSpeed degrees per second.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{

    public Vector3 rotationSpeed;

    void Update()
    {

        transform.Rotate(rotationSpeed * Time.deltaTime, Space.Self);
        
    }
}
