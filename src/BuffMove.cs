/*
 * A buff move asset that raises outgoing damage. It attaches a BuffEffect to the chosen ally, or
 * to each member of the caster's own team when isTeamBuff is set. AttackMove applies the effect
 * when the holder attacks, and it expires after buffDuration turn ends through
 * TurnBasedEffect.FinalizeTurn.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Moves/Buff Move")]
public class BuffMove : TurnBasedMove
{
    public int buffAmount;
    public int buffDuration;
    public bool isTeamBuff;

    public override bool PerformMove(TurnBasedMatch match, TurnBasedCharacter source, TurnBasedCharacter target)
    {
        if (!IsValidMove(match, source, target))
            return false;

        if (isTeamBuff)
        {
            foreach(var player in match.GetTeam(source, false))
            {
                // Each player gets its own instance so that each duration counts down separately
                // on its holder.
                player.activeEffects.Add(new BuffEffect() { buffAmount = buffAmount, moveDuration = buffDuration });
            }
        }
        else
            target.activeEffects.Add(new BuffEffect() { buffAmount = buffAmount, moveDuration = buffDuration });

        return true;
    }

    public override bool IsValidMove(TurnBasedMatch match, TurnBasedCharacter source, TurnBasedCharacter target)
    {
        return MoveUtility.P2PValidityCheck(match, source, target, isTeamBuff);

    }
    public override string BackupMoveName()
    {
        if (isTeamBuff)
            return "Team";

        return null;
    }
    /// <summary>
    /// Only the outgoing hook is overridden; with buffAmount 3, a 10-damage attack becomes 13.
    /// </summary>
    private class BuffEffect : TurnBasedEffect
    {
        public int buffAmount;

        public override int ModifyDamageOutput(int damage)
        {
            return damage + buffAmount;
        }
    }
}
