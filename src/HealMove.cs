/*
 * A heal move asset that queues HealAmount on one living ally, or on each member of the caster's
 * own team when isTeamHeal is set. ApplyHealing ignores dead characters, and the amount reaches
 * health at the holder's turn end, capped at maxHealth.
 */
using UnityEngine;
[CreateAssetMenu(menuName = "Moves/Heal Move")]
public class HealMove : TurnBasedMove
{
    public int HealAmount;
    public bool isTeamHeal;

    public override bool PerformMove(TurnBasedMatch match, TurnBasedCharacter source, TurnBasedCharacter target)
    {
        if (!IsValidMove(match, source, target))
            return false;

        if (isTeamHeal)
        {
            foreach (var player in match.GetTeam(source, false))
            {
                player.ApplyHealing(HealAmount);
            }
        }
        else
            target.ApplyHealing(HealAmount);

        return true;
    }

    public override bool IsValidMove(TurnBasedMatch match, TurnBasedCharacter source, TurnBasedCharacter target)
    {
        return MoveUtility.P2PValidityCheck(match, source, target, isTeamHeal);
    }
    public override string BackupMoveName()
    {
        if (isTeamHeal)
            return "Team";

        return null;
    }
}
