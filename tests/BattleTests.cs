/*
 * Plays whole encounters through the Play host and then inspects the live scene objects. Encounter
 * clicks Start and Close and waits 30 before the test's own commands, while Play.Scene loads a
 * numbered scene directly. The tests cover moves and targets chosen by dropdowns and clicks, the
 * order and spacing of a turn's animations and damage, the effect of each move, the return to
 * exploring, victory and defeat, and the lifetime and material of the move effect prefabs.
 * Engine.Live and Engine.ActiveObjects give the objects that are still present, and a destroyed
 * object compares equal to null.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleTests
{
    /// <summary>
    /// The three fixed commands run before the caller's commands, so every test's commands act on
    /// an encounter that has already started.
    /// </summary>
    private static Host Encounter(params string[] commands) => Play.Start(7, new[] { "click Start", "click Close", "wait 30" }.Concat(commands).ToArray());

    private static TurnBasedCharacter Member(string name) => Play.Find<TurnBasedCharacter>(name);

    private static string Target(string name) => Play.Find<TMP_Text>(name + "Target").text;

    /// <summary>
    /// Reads the health bar as a value from 0 to 1 from the tag's child named Slider. Single fails
    /// the test if the tag has no such child or has more than one.
    /// </summary>
    private static float TagValue(HealthTag tag) => tag.transform.Cast<Transform>().Single(x => x.name == "Slider").GetComponent<Slider>().normalizedValue;

    [Fact]
    public void DropdownsSetMovesClicksSelectAndTargetAndTheTargetTextsFollow()
    {
        // Console output is captured while the first commands run, so any exception text written
        // to it fails the test. The console is put back before the asserts.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Host host = Encounter("left Cultist", "choose Templar 1", "choose Cleric 1");
        Console.SetOut(console);
        Assert.DoesNotContain("Exception", output.ToString());
        // Choosing move 1 sets the Templar's MoveIndex. The target texts follow each character's
        // move: All Targets for the Templar, Team for the Cleric, and Select Target for the
        // Inquisitor, who has chosen nothing.
        Assert.Equal(1, Member("Templar").MoveIndex);
        Assert.Equal("All Targets", Target("Templar"));
        Assert.Equal("Team", Target("Cleric"));
        Assert.Equal("Select Target", Target("Inquisitor"));

        // Left clicks select a party member, and the last one clicked, the Templar, is the only
        // one whose ring is shown. A right click then sets the selected member's target. The
        // command's 2 picks the Cultist that is second in Engine.Live order, which is
        // ElementAt(1).
        Play.Run(host, "choose Templar 0", "left Templar", "left Paladin", "left Templar", "right Cultist 2");
        Assert.True(Play.Find<Transform>("TemplarRing") != null);
        Assert.DoesNotContain(Engine.ActiveObjects(), x => x.name is "InquisitorRing" or "ClericRing" or "PaladinRing");
        TurnBasedCharacter cultist = Engine.Live<TurnBasedCharacter>().Where(x => x.name == "Cultist").ElementAt(1);
        Assert.Same(cultist, Member("Templar").target);
        Assert.Equal("Cultist", Target("Templar"));

        // Killing the target changes the Templar's text to Target Died! after only a short wait.
        cultist.CurrentHealth = 0;
        Play.Run(host, "wait 0.02");
        Assert.Equal("Target Died!", Target("Templar"));
    }

    [Fact]
    public void ATurnRunsTheMovesThenTheAnimationsMoveTimeApartThenTheTags()
    {
        // With only the Templar's move chosen, End Turn shows InvalidText and changes nobody's
        // health. The text is hidden again by the end of the 2-second wait.
        Host host = Encounter("choose Templar 1", "click End Turn");
        TMP_Text invalid = Play.Find<TMP_Text>("InvalidText");
        Assert.True(invalid.enabled);
        Assert.All(Engine.Live<TurnBasedCharacter>(), x => Assert.Equal(x.maxHealth, x.CurrentHealth));
        Play.Run(host, "wait 2");
        Assert.False(invalid.enabled);

        TurnBasedMatch match = Object.FindObjectOfType<TurnBasedMatch>();
        // The average position of all enemies, where an effect aimed at every enemy is expected to
        // appear.
        Vector3 enemyCenter = match.activeEnemies.Aggregate(Vector3.zero, (sum, x) => sum + x.transform.position) / match.activeEnemies.Count;
        Play.Run(host, "choose Templar 1", "choose Inquisitor 2", "choose Paladin 1", "left Cleric", "right Templar", "click End Turn");
        // Right after End Turn, only the first effect, Whirlwind, exists, and it sits at the
        // enemies' centre. The Doom effect has not appeared yet.
        GameObject whirlwind = Engine.ActiveObjects().Single(x => x.name == "Whirlwind Effect(Clone)");
        Assert.Equal(enemyCenter, whirlwind.transform.position);
        Assert.DoesNotContain(Engine.ActiveObjects(), x => x.name == "Doom Effect(Clone)");

        // Each later move's effect appears one wait of 1 after the one before it. The Mend effect
        // appears at its target, the Templar. Every slider is still full at this point, so health
        // changes come after the animations.
        Play.Run(host, "wait 1");
        Assert.Contains(Engine.ActiveObjects(), x => x.name == "Doom Effect(Clone)");
        Play.Run(host, "wait 1");
        Assert.Equal(Member("Templar").transform.position, Engine.ActiveObjects().Single(x => x.name == "Mend Effect(Clone)").transform.position);
        Assert.All(Engine.Live<Slider>(), x => Assert.Equal(1f, x.normalizedValue));

        // After enough time for each enemy's share of the turn plus 2, every enemy has lost 8 in
        // total (6 and 2). Each tag's slider now matches the current health divided by the
        // maximum.
        Play.Run(host, "wait " + (match.activeEnemies.Count + 2));
        Assert.All(match.activeEnemies, x => Assert.Equal(x.maxHealth - 6 - 2, x.CurrentHealth));
        Assert.All(Engine.Live<HealthTag>(), x => Assert.Equal(x.character.CurrentHealth / (float)x.character.maxHealth, TagValue(x)));
    }

    [Fact]
    public void MovesQueueDamageHealingAndEffectsThatFinalizeTurnApplies()
    {
        // Scene 2 is loaded with no commands, and the moves below are performed by calling
        // PerformMove directly.
        Play.Scene(2);
        TurnBasedMatch match = Object.FindObjectOfType<TurnBasedMatch>();
        TurnBasedCharacter templar = Member("Templar"), inquisitor = Member("Inquisitor"), cleric = Member("Cleric"), paladin = Member("Paladin"), lich = match.activeEnemies[0];

        // Bless adds 4 to the Templar's attacks and Condemn 4 to what the Lich takes, for two turns.
        Assert.True(Move(paladin, "Bless").PerformMove(match, paladin, templar));
        // Lich starts at 150. After one FinalizeTurn it has 130, which is Slash's damage with
        // Bless's 4 and Condemn's 4 added, 20 in all.
        Assert.True(Move(inquisitor, "Condemn").PerformMove(match, inquisitor, lich));
        Assert.True(Move(templar, "Slash").PerformMove(match, templar, lich));
        lich.FinalizeTurn();
        Assert.Equal(150 - 20, lich.CurrentHealth);
        // Whirlwind needs no target, so null is passed. It takes the Lich from 130 to 116, a loss
        // of 14 with the same two bonuses. Both effects then run out.
        Assert.True(Move(templar, "Whirlwind").PerformMove(match, templar, null));
        lich.FinalizeTurn();
        Assert.Equal(130 - 14, lich.CurrentHealth);
        Assert.Empty(lich.activeEffects);

        // Bulwark takes 3 from what each ally takes and heals none, Prayer heals each 8 and Rally adds 2 to
        // their attacks.
        cleric.CurrentHealth = 30;
        inquisitor.CurrentHealth = 30;
        Assert.True(Move(paladin, "Bulwark").PerformMove(match, paladin, null));
        Assert.True(Move(cleric, "Prayer").PerformMove(match, cleric, null));
        Assert.True(Move(paladin, "Rally").PerformMove(match, paladin, null));
        // Cleric takes 10, Bulwark reduces that to 7, and Prayer heals 8, so 30 becomes 31.
        // Inquisitor takes no damage, so only the 8 of healing applies and 30 becomes 38.
        cleric.ApplyDamage(10);
        cleric.FinalizeTurn();
        Assert.Equal(30 + 8 - 7, cleric.CurrentHealth);
        inquisitor.FinalizeTurn();
        Assert.Equal(30 + 8, inquisitor.CurrentHealth);
        // Rally is found on every party member as an effect that turns 10 outgoing damage into 12.
        Assert.All(match.activePlayers, x => Assert.Contains(x.activeEffects, y => y.ModifyDamageOutput(10) == 12));

        // Guard and Mend on one ally; health stays between 0 and its maximum, and the dead are hidden.
        Assert.True(Move(paladin, "Guard").PerformMove(match, paladin, templar));
        Assert.True(Move(cleric, "Mend").PerformMove(match, cleric, templar));
        // With Guard and Mend in place, the Templar ends the turn at its maximum health. Damage of
        // 1000 then stops at 0, hides the object, and turns off the Templar's move dropdown.
        templar.ApplyDamage(10);
        templar.FinalizeTurn();
        Assert.Equal(templar.maxHealth, templar.CurrentHealth);
        templar.ApplyDamage(1000);
        templar.FinalizeTurn();
        Assert.Equal(0, templar.CurrentHealth);
        Assert.False(templar.gameObject.activeSelf);
        Assert.False(Play.Find<TMP_Dropdown>("TemplarMoves").interactable);

        // Raise Dead summons at the summon spots until five enemies stand.
        while (Move(lich, "Raise Dead").PerformMove(match, lich, null)) { }
        // The loop repeats Raise Dead until PerformMove returns false. It ends with five enemies:
        // the Lich plus summoned Skeletons, each standing on one of the summon spots.
        Assert.Equal(5, match.activeEnemies.Count);
        Assert.All(match.activeEnemies.Skip(1), x => Assert.Contains(match.summonLocations, y => y.position == x.transform.position));
        Assert.All(match.activeEnemies.Skip(1), x => Assert.Equal("Skeleton", x.name));
    }

    /// <summary>
    /// First throws if the character has no move with that name, which fails the test.
    /// </summary>
    private static TurnBasedMove Move(TurnBasedCharacter character, string name) => character.moveset.First(x => x.name == name);

    [Fact]
    public void WinningAnEncounterReturnsToExploringAndTheNextEncounterIsFresh()
    {
        Host host = Encounter("choose Templar 1", "choose Inquisitor 2", "choose Paladin 1");
        BattleTimer timer = Object.FindObjectOfType<BattleTimer>();
        MatchUI ui = Object.FindObjectOfType<MatchUI>();
        List<TurnBasedCharacter> first = timer.match.activeEnemies.ToList();
        // Every enemy is left at 1 health, so the chosen moves can finish the encounter.
        first.ForEach(x => x.CurrentHealth = 1);
        // The dead make no move and play no animation, and the Cleric comes back for the next encounter.
        TurnBasedCharacter cleric = Member("Cleric");
        cleric.CurrentHealth = 0;
        first[0].CurrentHealth = 0;

        // After End Turn and a wait of 8, play is back to exploring: Player1 is active, and the
        // battle objects and the battle flag are off. The enemy that was dead has no target. Every
        // enemy from the first encounter has been destroyed, and both UI groups have no children
        // left.
        Play.Run(host, "click End Turn", "wait 8");
        Assert.True(timer.Player1.activeSelf);
        Assert.Null(first[0].target);
        Assert.False(timer.BC.activeSelf || timer.MatchCanvas.activeSelf || timer.BattleStarted);
        Assert.InRange(timer.TimerDuration, 7f, 29f);
        Assert.All(first, x => Assert.True(x == null));
        Assert.Empty(ui.playerGroup.transform.Cast<Transform>().Concat(ui.enemyGroup.transform.Cast<Transform>()));

        // Another 30 starts a new encounter with more than one enemy, all at full health. There is
        // one HealthTag for each of the four party members and each enemy, and the Cleric is
        // active again.
        Play.Run(host, "wait 30");
        Assert.True(timer.BattleStarted && timer.BC.activeSelf && timer.match.activeEnemies.Count > 1);
        Assert.All(timer.match.activeEnemies, x => Assert.Equal(x.maxHealth, x.CurrentHealth));
        Assert.Equal(4 + timer.match.activeEnemies.Count, Engine.Live<HealthTag>().Count());
        Assert.True(cleric.gameObject.activeSelf);
    }

    [Fact]
    public void TheBossDeadShowsVictoryAndThePartyDeadShowsDefeat()
    {
        // Scene 3 is loaded with all four party moves chosen. The first enemy, left at 1 health,
        // dies during the turn, and within a wait of 6 the victory screen shows while the lose
        // screen stays hidden.
        Host host = Play.Scene(3, "choose Templar 1", "choose Inquisitor 2", "choose Cleric 1", "choose Paladin 1");
        TurnBasedMatch match = Object.FindObjectOfType<TurnBasedMatch>();
        match.activeEnemies[0].CurrentHealth = 1;
        Play.Run(host, "click End Turn", "wait 6");
        Assert.True(match.VictoryScreen.activeSelf);
        Assert.False(match.LoseScreen.activeSelf);

        // Scene 4 is loaded with every party member dead. End Turn shows the lose screen with no
        // wait.
        host = Play.Scene(4);
        match = Object.FindObjectOfType<TurnBasedMatch>();
        match.activePlayers.ForEach(x => x.CurrentHealth = 0);
        Play.Run(host, "click End Turn");
        Assert.True(match.LoseScreen.activeSelf);
        Assert.False(match.VictoryScreen.activeSelf);
    }

    [Fact]
    public void MoveAnimationsAppearSwitchOnSpinAndGo()
    {
        Host host = Play.Scene(3);
        TurnBasedMove slash = Member("Templar").moveset[0];
        // PlayAnimation places the effect copy at the given point. The first object of its
        // DelayActive is a child of that copy.
        slash.PlayAnimation(new Vector3(1f, 0f, 2f), Quaternion.identity);
        GameObject effect = Engine.ActiveObjects().Single(x => x.name == "Slash Effect(Clone)");
        GameObject spark = effect.GetComponent<DelayActive>().m_activeObj[0];
        Assert.Equal(new Vector3(1f, 0f, 2f), effect.transform.position);
        Assert.Same(effect.transform, spark.transform.parent);

        // At 0.1 the child is still off and the effect has not turned. By 0.4 the child is on and
        // the effect has turned about y.
        Play.Run(host, "wait 0.1");
        Assert.False(spark.activeSelf);
        Assert.Equal(0f, effect.transform.eulerAngles.y);
        Play.Run(host, "wait 0.3");
        Assert.True(spark.activeSelf);
        Assert.True(effect.transform.eulerAngles.y > 0f);
        // By 1.1 the copy has been destroyed, and == null is true for a destroyed object.
        Play.Run(host, "wait 0.7");
        Assert.True(effect == null);

        // A copy made directly with Instantiate, not through PlayAnimation, still exists after 1.4
        // and is gone by 1.6.
        GameObject kept = Object.Instantiate(slash.attackAnimation);
        Play.Run(host, "wait 1.4");
        Assert.False(kept == null);
        Play.Run(host, "wait 0.2");
        Assert.True(kept == null);
    }

    [Fact]
    public void ScaleFactorApplyToMaterialScalesTheNoiseOfItsOwnMaterial()
    {
        Host host = Play.Scene(3);
        GameObject prefab = Member("Templar").moveset[0].attackAnimation;
        // The renderer's material is a copy owned by this instance, so changing it leaves the
        // prefab's sharedMaterial as it was.
        Material material = Object.Instantiate(prefab).GetComponent<ParticleSystemRenderer>().material;

        // The factor is static and read while frames run. At 0.8 the copy's _NoiseScale becomes
        // 3.2, which is 0.8 times the prefab's 4. At 0.3 and at 2 the test expects 1.
        VariousEffectsScene.m_gaph_scenesizefactor = 0.8f;
        Play.Run(host, "wait 0.04");
        Assert.Equal(3.2f, material.GetFloat("_NoiseScale"), 0.001f);
        VariousEffectsScene.m_gaph_scenesizefactor = 0.3f;
        Play.Run(host, "wait 0.02");
        Assert.Equal(1f, material.GetFloat("_NoiseScale"));
        VariousEffectsScene.m_gaph_scenesizefactor = 2f;
        Play.Run(host, "wait 0.02");
        Assert.Equal(1f, material.GetFloat("_NoiseScale"));
        // The prefab's shared material still holds 4 after every change.
        Assert.Equal(4f, prefab.GetComponent<ParticleSystemRenderer>().sharedMaterial.GetFloat("_NoiseScale"));
        // The factor is static, so it is set back to 1 for the tests that follow.
        VariousEffectsScene.m_gaph_scenesizefactor = 1f;
    }
}
