/*
 * Keeps this component's object alive across scene loads.
 */
using UnityEngine;

public class Permanence : MonoBehaviour
{
    void Start()
    {
        
        DontDestroyOnLoad(this);

    }

    void Update()
    {
        
    }
}
