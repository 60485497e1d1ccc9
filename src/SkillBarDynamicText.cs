/*
 * Passes the end of the floating skill-text animation to the SkillBar two parents up, which then
 * shows the next queued message.
 */
using UnityEngine;

public class SkillBarDynamicText : MonoBehaviour {
    SkillBar skillBar;
    Animator animator;

    public void Awake()
    {
        skillBar = transform.parent.transform.parent.GetComponent<SkillBar>();
        animator = GetComponent<Animator>();
        animator.enabled = false;
    }

    public void EndText()
    {
        skillBar.TextAnimationEnded();
    }
}
