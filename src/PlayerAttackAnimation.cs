/*
 * Triggers the target's hit reaction on each AttackStart call: hit_1 the first time and hit_2 on
 * every later call, since atkTimes is never reset.
 */
using UnityEngine;

public class PlayerAttackAnimation : MonoBehaviour
{
    public GameObject target;

    private int atkTimes;

    public void AttackStart()
    {
        Debug.Log("Attack Start");

        atkTimes++;

        Animator targetAnimation = target.GetComponent<Animator>();
        
        if (atkTimes == 1)
        {
            targetAnimation.SetTrigger("hit_1");
        } else if (atkTimes >= 2)
        {
            targetAnimation.SetTrigger("hit_2");
        }
    }
}
