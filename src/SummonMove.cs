/*
 * A summon move asset that asks the match to spawn summonPrefab through SpawnEnemy and ignores the
 * target.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Moves/Summon Move")]
public class SummonMove : TurnBasedMove
{
    public TurnBasedCharacter summonPrefab;
    public override bool PerformMove(TurnBasedMatch match, TurnBasedCharacter source, TurnBasedCharacter target)
    {
        if (!IsValidMove(match, source, target))
            return false;

        match.SpawnEnemy(summonPrefab, true);

        return true;
    }

    public override bool IsValidMove(TurnBasedMatch match, TurnBasedCharacter source, TurnBasedCharacter target)
    {
        // With 4 active enemies the move is allowed; at 5 it is refused.
        return match.activeEnemies.Count < 5 && !source.isDead;
    }
}
