/*
 * Watches the "Stop" animator state each frame and, once cooking time exceeds CookingTimeout while
 * Franek waits, hands over to FranekController.TakeDiner.
 */
using UnityEngine;

public class FranekAnimatorState : StateMachineBehaviour
{
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.IsName("Stop"))
        {
            // The controller sits on the parent of the object that carries the Animator.
            FranekController franek = animator.transform.parent.gameObject.GetComponent<FranekController>();
            if (franek != null)
            {
                // TakeDiner clears WaitingForCookingFinish, so this fires once per dish.
                if (franek.WaitingForCookingFinish && franek.CurrentCookingTime > franek.CookingTimeout)
                {
                    franek.TakeDiner();
                }
            }
        }
    }
}
