/*
 * An attack move asset that deals fixed damage to one enemy target, or to every member of the team
 * returned by GetTeam(source, true) when isAllTargets is set. The base damage is first passed
 * through each of the attacker's active effects. The damage is only queued on each victim through
 * ApplyDamage and lands on health when that character finalizes its turn.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Moves/Attack Move")]
public class AttackMove : TurnBasedMove
{
    public int attackDamage;
    public bool isAllTargets;

    public override bool PerformMove(TurnBasedMatch match, TurnBasedCharacter source, TurnBasedCharacter target)
    {
        if (!IsValidMove(match, source, target))
            return false;

        int damageDealt = attackDamage;

       // Modifiers chain in list order, so a +2 buff on a base of 5 sends 7 to every victim.
       foreach (var effect in source.activeEffects)
        damageDealt = effect.ModifyDamageOutput(damageDealt);

        if (isAllTargets)
        {
            // Team-wide support moves call GetTeam with false, which MoveUtility treats as the
            // source's own team; here it is called with true.
            foreach(var enemy in match.GetTeam(source, true))
            {
                enemy.ApplyDamage(damageDealt);
            }
        }
        else
            target.ApplyDamage(damageDealt);
        


        return true;
    }

    public override bool IsValidMove(TurnBasedMatch match, TurnBasedCharacter source, TurnBasedCharacter target)
    {
        return MoveUtility.P2EValidityCheck(match, source, target, isAllTargets);
    }
    /// <summary>
    /// A non-null label tells PlayerController that no single target is needed; null makes it show
    /// "Select Target".
    /// </summary>
    public override string BackupMoveName()
    {
        if (isAllTargets)
         return "All Targets";
        
        return null;
    }
}
