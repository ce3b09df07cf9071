/*
 * Starts the assigned match through the first PlayerController found when this object starts.
 */
using UnityEngine;

public class BossBattleStart : MonoBehaviour
{
    public TurnBasedMatch match;

    private void Start()
    {
        FindObjectOfType<PlayerController>().StartMatch(match);
    }
}
