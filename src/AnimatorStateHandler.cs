/*
 * Plays one pair of inspector-set events per pass through the animator state it is attached to,
 * advancing a counter on each exit, and sets a bool parameter once the final pass is entered.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimatorStateHandler : StateMachineBehaviour
{
    private int currentLoopCount;
    public AnimatorEvents[] animatorEvents;
    public string moveParameter = "move";

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo,
        int       layerIndex)
    {
        if (currentLoopCount < animatorEvents.Length)
            animatorEvents[currentLoopCount].onStateEnterEvents.Invoke();

        // With three entries, the third entry (count 2) sets the flag; with an empty array it is
        // set on the first entry.
        if (currentLoopCount >= animatorEvents.Length - 1)
            animator.SetBool(moveParameter, true);
    }

    public override void OnStateExit
    (Animator animator,
     AnimatorStateInfo
         stateInfo,
     int layerIndex)
    {
        if (currentLoopCount < animatorEvents.Length)
        {
            animatorEvents[currentLoopCount].onStateExitEvents.Invoke();
            currentLoopCount++;
        }
    }
}

[System.Serializable]
public class AnimatorEvents
{
    public UnityEvent onStateEnterEvents;
    public UnityEvent onStateExitEvents;
}
