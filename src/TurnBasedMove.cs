/*
 * Abstract base for moves stored as assets: subclasses decide validity and effect, while
 * PlayAnimation spawns attackAnimation and destroys it after animationTime seconds. A null
 * BackupMoveName, the default, makes the match aim the animation at the target.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenu(menuName = "Moves/")]
public abstract class TurnBasedMove : ScriptableObject
{
    public GameObject attackAnimation;
    public float animationTime;

    public abstract bool PerformMove(TurnBasedMatch match, TurnBasedCharacter source, TurnBasedCharacter target);
    public abstract bool IsValidMove(TurnBasedMatch match, TurnBasedCharacter source, TurnBasedCharacter target);

    public void PlayAnimation(Vector3 position, Quaternion rotation)
    {
        GameObject anim = Instantiate(attackAnimation, position, rotation);
        EmptyBehavior behavior = anim.AddComponent<EmptyBehavior>();
        // A ScriptableObject cannot start coroutines, so the timer runs on the spawned object.
        behavior.StartCoroutine(DestroyObj(anim, animationTime));
    }

    static IEnumerator DestroyObj(GameObject anim, float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(anim);
    }

    public virtual string BackupMoveName()
    {
        return null;
    }
}
