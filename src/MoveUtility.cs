/// <summary>
/// Target checks shared by moves. Both methods require a non-null, living source, and multi-target
/// moves skip every target check. Otherwise P2P requires a living target on the source's own team
/// (GetTeam with false), and P2E a living target not on that team.
/// </summary>
public static class MoveUtility
{
    public static bool P2PValidityCheck(TurnBasedMatch match, TurnBasedCharacter source, TurnBasedCharacter target, bool isMultiTarget)
    {
        if (source == null || source.isDead)
            return false;
        if (isMultiTarget)
            return true;

        return target != null && !target.isDead && match.GetTeam(source, false).Contains(target);
    }

    public static bool P2EValidityCheck(TurnBasedMatch match, TurnBasedCharacter source, TurnBasedCharacter target, bool isMultiTarget)
    {
        if (source == null || source.isDead)
            return false;
        if (isMultiTarget)
            return true;
        
        return target != null && !target.isDead && !match.GetTeam(source, false).Contains(target);
    }
}
