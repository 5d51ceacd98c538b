/*
 * Controls one of two player hands, with input names ending in handIndex. Holding the action
 * button on the floor charges a jump, stops walking and drives the charge circle, sounds and
 * shake; releasing it jumps with force proportional to the charge. Pressing the button near a Hold
 * grabs it, and releasing the button lets go. Falling below y -100 shows game over.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Movement : MonoBehaviour
{

    [SerializeField] private Rigidbody rb;

    [SerializeField] private float force;
    [SerializeField] private float maxforce;
    [SerializeField] private float jumpForce;

    [SerializeField] private Animator animator;
    [SerializeField] private Shake shake;

    [SerializeField] GameObject raycastCenter;
    [SerializeField] GameObject raycastTarget;

    [SerializeField] GameObject chargeUI;
    [SerializeField] Image chargeCircle;

    [SerializeField] float maxJumpCharge;

    /// <summary>
    /// Must be 1 or 2: Awake stores this object in instances[handIndex-1], and input names get the
    /// value appended, e.g. Horizontal2.
    /// </summary>
    [SerializeField] private int handIndex = 1;

    [SerializeField] AudioSource audioSource;
    [SerializeField] AudioSource jumpChargeSound;
    [SerializeField] AudioSource maxChargeSound;

    private string horizontalAxis = "Horizontal";
    private string verticalAxis = "Vertical";
    private string actionButton = "Action";

    private List<Hold> potentialHolds = new List<Hold>();

    private bool holding = false;
    /// <summary>
    /// Seconds the action button has been held on the floor; any nonzero value blocks walking in
    /// FixedUpdate and mutes the walking sound.
    /// </summary>
    private float timeLoading = 0;
    private Hold hold;

    public static Movement[] instances = new Movement[2];


    /// <summary>
    /// Saved in Start so letGo can restore them after grab freezes and reparents the body.
    /// </summary>
    private RigidbodyConstraints OGconstraints;
    private Transform OGparent;

    void Awake()
    {
        instances[handIndex-1] = this;
    }

    void Start()
    {

        OGconstraints = rb.constraints;
        OGparent = transform.parent;

    }

    void Update()
    {

        bool moving = Input.GetAxisRaw(horizontalAxis+handIndex) != 0 || Input.GetAxisRaw(verticalAxis+handIndex) != 0;

        animator.SetBool("moving", moving);

        if (moving && timeLoading == 0) {

            if (!audioSource.isPlaying) {
                audioSource.Play();
            }

        } else {
            audioSource.Stop();
        }

        bool onFloor = canJump();

        // This release check runs before the charge branch, which resets timeLoading to 0 on the
        // release frame, so the jump still uses the full charge. For example, jumpForce 500 with
        // 0.5 s charged adds an upward force of 250.
        if (Input.GetButtonUp(actionButton+handIndex) && onFloor && !holding) {
            rb.AddForce(Vector3.up * jumpForce * timeLoading);
            jumpChargeSound.Stop();
        }

        if (Input.GetButton(actionButton+handIndex) && onFloor && !holding) {
            
            animator.SetBool("loading", true);
            chargeUI.SetActive(true);
            chargeCircle.fillAmount = timeLoading / maxJumpCharge;

            if (timeLoading < maxJumpCharge) {

                timeLoading += Time.deltaTime;

                if (!jumpChargeSound.isPlaying) {
                    jumpChargeSound.Play();
                }

                maxChargeSound.Stop();

                shake.enabled = false;

            } else {

                jumpChargeSound.Stop();

                if (!maxChargeSound.isPlaying) {
                    maxChargeSound.Play();
                }

                shake.enabled = true;
            }


        } else {
            animator.SetBool("loading", false);
            chargeUI.SetActive(false);
            
            jumpChargeSound.Stop();
            maxChargeSound.Stop();
            shake.enabled = false;

            timeLoading = 0;

        }



        // Once grab sets holding, the button no longer charges a jump until letGo.
        if (Input.GetButtonDown(actionButton+handIndex) && potentialHolds.Count > 0) {
            grab();
        }

        if (Input.GetButtonUp(actionButton+handIndex) && hold) {
            letGo();
        }

        if (transform.position.y < -100) {
            UI.instance.ShowGameOver();
        }

    }

    /// <summary>
    /// Snaps the hand to the height of the first nearby Hold, freezes all motion and takes the
    /// hold's parent so the hand moves with that object.
    /// </summary>
    private void grab() {

        hold = potentialHolds[0];

        transform.position = new Vector3(transform.position.x, hold.transform.position.y, transform.position.z);

        rb.constraints = RigidbodyConstraints.FreezeAll;

        transform.parent = hold.transform.parent;

        animator.SetBool("holding", true);

        holding = true;

    }

    private void FixedUpdate() {
        
        if (timeLoading > 0 || holding) {
            return;
        }

        Vector3 hInput = (Vector3.right * Input.GetAxisRaw(horizontalAxis+handIndex)) * force;
        Vector3 vInput = (Vector3.forward * Input.GetAxisRaw(verticalAxis+handIndex)) * force;

        // An axis force is dropped only when the velocity already exceeds maxforce in the pushed
        // direction. For example, with maxforce 5 and x velocity 6, input to the right adds no
        // force, while input to the left still applies.
        if (rb.velocity.x > maxforce && hInput.x > 0) hInput = Vector3.zero;
        if (rb.velocity.x < -maxforce && hInput.x < 0) hInput = Vector3.zero;
        if (rb.velocity.z > maxforce && vInput.z > 0) vInput = Vector3.zero;
        if (rb.velocity.z < -maxforce && vInput.z < 0) vInput = Vector3.zero;

        Vector3 finalForce = hInput + vInput;

        rb.AddForce(finalForce);

    }

    /// <summary>
    /// The ray starts one unit above raycastCenter and is as long as the center-to-target distance,
    /// so it ends one unit above raycastTarget.
    /// </summary>
    private bool canJump() {

        float distance = Vector3.Distance(raycastCenter.transform.position, raycastTarget.transform.position);
        return Physics.Raycast(raycastCenter.transform.position + Vector3.up, Vector3.down, distance);

    }

    public void letGo() {

        if (!hold) return;

        animator.SetBool("holding", false);

        holding = false;

        rb.constraints = OGconstraints;

        transform.parent = OGparent;

    }

    private void OnTriggerEnter(Collider other) {
        
        Hold h = other.GetComponent<Hold>();

        if (h && !potentialHolds.Contains(h)) {
            potentialHolds.Add(h);
        }

    }

    private void OnTriggerExit(Collider other) {
        
        Hold h = other.GetComponent<Hold>();

        if (potentialHolds.Contains(h)) {
            potentialHolds.Remove(h);
        }

    }

}
