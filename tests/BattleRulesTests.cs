/*
 * Checks the battle rules on characters and matches built directly in code rather than loaded from
 * a scene. Character sets both health fields and calls Revive, and Match fills the two team lists
 * by hand. The tests cover how FinalizeTurn runs queued damage and healing through effects, clamps
 * health and kills, which targets the MoveUtility checks accept, which list GetTeam returns, and
 * where SetRandPos puts a character.
 */
using UnityEngine;

public class BattleRulesTests
{
    /// <summary>
    /// Test effects that change only the damage received. One doubles it and the other adds three,
    /// so the order in which effects are applied shows in the result.
    /// </summary>
    private class Doubling : TurnBasedEffect
    {
        public override int ModifyDamageReceived(int damage) => damage * 2;
    }

    private class PlusThree : TurnBasedEffect
    {
        public override int ModifyDamageReceived(int damage) => damage + 3;
    }

    private static TurnBasedCharacter Character(int health)
    {
        TurnBasedCharacter character = new GameObject("Character").AddComponent<TurnBasedCharacter>();
        character.maxHealth = health;
        character.defaultHealth = health;
        // The tests count on CurrentHealth being at the given value after this call.
        character.Revive();
        return character;
    }

    private static TurnBasedMatch Match(TurnBasedCharacter player, TurnBasedCharacter ally, TurnBasedCharacter enemy)
    {
        TurnBasedMatch match = new GameObject("Match").AddComponent<TurnBasedMatch>();
        // The lists are set directly, so the match holds exactly these three characters. Player
        // and ally are on one side, and enemy is on the other.
        match.activePlayers = new List<TurnBasedCharacter> { player, ally };
        match.activeEnemies = new List<TurnBasedCharacter> { enemy };
        return match;
    }

    [Fact]
    public void FinalizeTurnAppliesEffectsInOrderClampsRunsDurationsOutAndKills()
    {
        TurnBasedCharacter character = Character(100);
        // Effects run in list order, so 10 damage is doubled to 20 and then 3 is added, giving 23;
        // the other order would give 26. Durations count down at each FinalizeTurn, so the effect
        // with 1 is gone after this turn and the one with 2 remains.
        character.activeEffects.Add(new Doubling { moveDuration = 1 });
        character.activeEffects.Add(new PlusThree { moveDuration = 2 });
        character.ApplyDamage(10);
        character.FinalizeTurn();
        Assert.Equal(100 - 23, character.CurrentHealth);
        Assert.IsType<PlusThree>(Assert.Single(character.activeEffects));

        // From 77, healing of 50 would reach 127, but health stops at the maximum of 100. This
        // second FinalizeTurn also ends PlusThree's two turns.
        character.ApplyHealing(50);
        character.FinalizeTurn();
        Assert.Equal(100, character.CurrentHealth);
        Assert.Empty(character.activeEffects);

        bool died = false;
        character.onDeath += x => died = true;
        // Damage of 500 stops health at 0 rather than going below it, fires onDeath, sets isDead
        // and deactivates the object. Healing that comes after death is not applied.
        character.ApplyDamage(500);
        character.FinalizeTurn();
        Assert.Equal(0, character.CurrentHealth);
        Assert.True(died && character.isDead);
        Assert.False(character.gameObject.activeSelf);
        character.ApplyHealing(10);
        character.FinalizeTurn();
        Assert.Equal(0, character.CurrentHealth);
    }

    [Fact]
    public void ValidityChecksNeedALivingSourceAndALivingTargetOnTheRightSide()
    {
        TurnBasedCharacter player = Character(10), ally = Character(10), enemy = Character(10);
        TurnBasedMatch match = Match(player, ally, enemy);

        // The P2P check wants a living target on the source's side, and the P2E check wants one on
        // the other side. A null target passes only when the last argument is true.
        Assert.True(MoveUtility.P2PValidityCheck(match, player, ally, false));
        Assert.False(MoveUtility.P2PValidityCheck(match, player, enemy, false));
        Assert.False(MoveUtility.P2PValidityCheck(match, player, null, false));
        Assert.True(MoveUtility.P2PValidityCheck(match, player, null, true));
        Assert.True(MoveUtility.P2EValidityCheck(match, player, enemy, false));
        Assert.False(MoveUtility.P2EValidityCheck(match, player, ally, false));
        Assert.True(MoveUtility.P2EValidityCheck(match, player, null, true));
        // A dead target fails, and a dead source fails even where a null target would otherwise
        // pass.
        enemy.CurrentHealth = 0;
        Assert.False(MoveUtility.P2EValidityCheck(match, player, enemy, false));
        player.CurrentHealth = 0;
        Assert.False(MoveUtility.P2PValidityCheck(match, player, ally, true));
        Assert.False(MoveUtility.P2EValidityCheck(match, player, null, true));
    }

    [Fact]
    public void GetTeamGivesTheCharactersSideOrTheOtherAndNullForAStranger()
    {
        TurnBasedCharacter player = Character(10), ally = Character(10), enemy = Character(10);
        TurnBasedMatch match = Match(player, ally, enemy);

        // Same compares references, so GetTeam returns the match's own lists and not copies. With
        // the second argument true it gives the other side's list, and a character on neither side
        // gives null.
        Assert.Same(match.activePlayers, match.GetTeam(player));
        Assert.Same(match.activeEnemies, match.GetTeam(player, true));
        Assert.Same(match.activeEnemies, match.GetTeam(enemy));
        Assert.Same(match.activePlayers, match.GetTeam(enemy, true));
        Assert.Null(match.GetTeam(Character(10)));
    }

    [Fact]
    public void SetRandPosTakesTheFirstFreeSpotOrAnyWhenAllAreTaken()
    {
        // Three spots are placed at x = 0, 1 and 2. First stands on spot 0, so the test expects
        // second to be put on spot 1, the first free spot.
        List<Transform> spots = Enumerable.Range(0, 3).Select(i => new GameObject("Spot").transform).ToList();
        for (int i = 0; i < spots.Count; i++)
            spots[i].position = new Vector3(i, 0f, 0f);
        TurnBasedCharacter first = Character(10), second = Character(10);
        first.transform.position = spots[0].position;

        TurnBasedMatch.SetRandPos(spots, new List<TurnBasedCharacter> { first, second }, second);
        Assert.Equal(spots[1].position, second.transform.position);

        // Both remaining spots are taken, by first on spot 0 and second on spot 1. Crowded must
        // still be placed on one of them.
        TurnBasedCharacter crowded = Character(10);
        crowded.transform.position = new Vector3(9f, 9f, 9f);
        TurnBasedMatch.SetRandPos(spots.Take(2).ToList(), new List<TurnBasedCharacter> { first, second, crowded }, crowded);
        Assert.Contains(spots.Take(2), x => x.position == crowded.transform.position);
    }
}
