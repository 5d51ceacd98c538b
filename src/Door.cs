/*
 * The door stays open only while Open keeps being called; the animator's opened flag is true for
 * 0.1 seconds after each call.
 */
using UnityEngine;
using UnityEngine.Events;

public class Door : MonoBehaviour
{
    [SerializeField] private Animator animator;

    private float timeSinceOpened = 10;

    private void Update() {

        timeSinceOpened += Time.deltaTime;        

        animator.SetBool("opened", timeSinceOpened < 0.1f);
    }

    public void Open() {
        
        timeSinceOpened = 0;

    }
}
