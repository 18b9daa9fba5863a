/*
 * Fires move_to_idle on this object's Animator, which is fetched again on each call.
 */
using UnityEngine;

public class score_move_to_idle : MonoBehaviour {
    Animator myAnim;

    void moveToIdle()
    {
        myAnim = GetComponent<Animator>();

        myAnim.SetTrigger("move_to_idle");
    }
}
