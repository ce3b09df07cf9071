/*
 * A debuff move asset that makes enemies take more damage. It attaches a DebuffEffect to one
 * target off the caster's team, or to each member of GetTeam(source, true) when isTeamDebuff is
 * set. The effect adds debuffAmount to the holder's queued damage at each of its turn ends until
 * debuffDuration runs out.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Moves/Debuff Move")]
public class DebuffMove : TurnBasedMove
{
    public int debuffAmount;
    public int debuffDuration;
    public bool isTeamDebuff;

    public override bool PerformMove(TurnBasedMatch match, TurnBasedCharacter source, TurnBasedCharacter target)
    {
        if (!IsValidMove(match, source, target))
            return false;

        if (isTeamDebuff)
        {
            foreach (var player in match.GetTeam(source, true))
            {
                player.activeEffects.Add(new DebuffEffect() { debuffAmount = debuffAmount, moveDuration =debuffDuration });
            }
        }
        else
            target.activeEffects.Add(new DebuffEffect() { debuffAmount = debuffAmount, moveDuration = debuffDuration});

        return true;
    }

    public override bool IsValidMove(TurnBasedMatch match, TurnBasedCharacter source, TurnBasedCharacter target)
    {
        return MoveUtility.P2EValidityCheck(match, source, target, isTeamDebuff);
    }
    public override string BackupMoveName()
    {
        if (isTeamDebuff)
            return "All Targets";

        return null;
    }
    /// <summary>
    /// TurnBasedCharacter.FinalizeTurn runs this hook every turn, so a holder with no queued damage
    /// still takes debuffAmount; 4 queued damage with an amount of 2 becomes 6.
    /// </summary>
    private class DebuffEffect : TurnBasedEffect
    {
        public int debuffAmount;

        public override int ModifyDamageReceived(int damage)
        {
            return damage + debuffAmount;
        }
    }
}
