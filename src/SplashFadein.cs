/*
 * Stops the animator running this state on the first update after the SplashAnim on the
 * SplashPanel-tagged object sets isEnd.
 */
using UnityEngine;

public class SplashFadein : StateMachineBehaviour
{
    private SplashAnim splashAnim;

    private void Awake()
    {
        GameObject anim = GameObject.FindGameObjectWithTag("SplashPanel");
        splashAnim = anim.GetComponent<SplashAnim>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (splashAnim != null && splashAnim.isEnd)
        {
            animator.Stop();
        }
    }
}
