/*
 * A defence move asset that reduces incoming damage. It attaches a DefenseEffect to one living
 * ally, or to each member of the caster's own team when isTeamDefense is set. At each turn end the
 * effect subtracts defenseAmount from the damage queued against the holder, for defenseDuration
 * turns.
 */
using UnityEngine;
[CreateAssetMenu (menuName = "Moves/Defence Move")]
public class DefenceMove : TurnBasedMove
{
    public int defenseAmount;
    public int defenseDuration;
    public bool isTeamDefense;

    public override bool PerformMove(TurnBasedMatch match, TurnBasedCharacter source, TurnBasedCharacter target)
    {
        if (!IsValidMove(match, source, target))
            return false;

        if (isTeamDefense)
        {
            foreach (var player in match.GetTeam(source, false))
            {
                player.activeEffects.Add(new DefenseEffect() { defenseAmount = defenseAmount, moveDuration=defenseDuration });
            }
        }
        else
            target.activeEffects.Add(new DefenseEffect() { defenseAmount = defenseAmount, moveDuration = defenseDuration });

        return true;
    }

    public override bool IsValidMove(TurnBasedMatch match, TurnBasedCharacter source, TurnBasedCharacter target)
    {
        return MoveUtility.P2PValidityCheck(match, source, target, isTeamDefense);
    }
    public override string BackupMoveName()
    {
        if (isTeamDefense)
            return "Team";

        return null;
    }
    private class DefenseEffect : TurnBasedEffect
    {
        public int defenseAmount;

        /// <summary>
        /// With 3 damage and an amount of 5 the result is -2, which FinalizeTurn floors at zero;
        /// effects run in list order, so a later debuff adds to the already-reduced value.
        /// </summary>
        public override int ModifyDamageReceived(int damage)
        {
            return damage - defenseAmount;
        }
    }
}
