/*
 * Attaches to an object but does nothing, since Start and Update are empty.
 */
using UnityEngine;

public class ChainLink : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
