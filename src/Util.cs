/*
 * Tests a layer's bit in a LayerMask: OR-ing the bit in leaves the mask unchanged only if it was
 * already set.
 */
using UnityEngine;

public static class Util
{
    
    public static bool isLayerInLayerMask(this LayerMask mask, int layer) {
        return mask == (mask | (1<<layer));
    }

}
