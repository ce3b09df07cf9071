/// <summary>
/// The base for timed modifiers on a character; each of the three hooks returns its value unchanged
/// unless overridden. FinalizeTurn decrements moveDuration and reports whether it is still above
/// zero, so a duration of 3 lasts through three turn ends, and 0 or less is removed at the first.
/// </summary>
public class TurnBasedEffect
{
    public int moveDuration; 

    public virtual int ModifyDamageReceived(int damage) => damage;
    public virtual int ModifyHealingReceived(int healing) => healing;
    public virtual int ModifyDamageOutput(int damage) => damage;

    public bool FinalizeTurn(TurnBasedCharacter target)
    {
        moveDuration--;
 
        if (moveDuration > 0)
        {
            return true;
        }
  
        return false;
    }
}
