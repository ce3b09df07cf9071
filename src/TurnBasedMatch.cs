/*
 * Runs one turn-based battle. BeginMatch must run first: it stores the players and UI, spawns
 * random enemies, creates a health tag for each character and sets MatchHasBegun. Each
 * PerformMatch call then runs one turn as a coroutine. The turn checks for a finished match,
 * checks every living player's chosen move, applies player moves and then randomly chosen enemy
 * moves, plays each animation in turn, refreshes the health tags and checks again for victory or
 * defeat. Moves reach the activePlayers and activeEnemies lists through GetTeam.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TurnBasedMatch : MonoBehaviour
{
    /// <summary>
    /// Set only by BeginMatch; until then IterateMatch returns at once.
    /// </summary>
    public bool MatchHasBegun { get; private set; }
    public Vector2Int spawnCountRange;
    public List<TurnBasedCharacter> enemyPrefabs;
    public List<Transform> playerLocations, enemyLocations, summonLocations;
    [HideInInspector] public List<TurnBasedCharacter> activeEnemies, activePlayers;
    private MatchUI matchUI;
    public GameObject VictoryScreen;
    public GameObject LoseScreen;
    public bool IsBoss;
    public float MoveTime;

    /// <summary>
    /// Holds every tag made by AddTag so each can be refreshed at the end of a turn; cleared when
    /// the match is won.
    /// </summary>
    private List<HealthTag> healthTags = new List<HealthTag>();

    public void BeginMatch(List<TurnBasedCharacter> playerCharacters, MatchUI ui)
    {
        // The UI must be stored before spawning, because SpawnEnemy and AddTag read its groups and
        // tag prefab.
        this.matchUI = ui;
        // The caller's list object itself is kept, so later changes to it show up here.
        this.activePlayers = playerCharacters;
        activeEnemies = new List<TurnBasedCharacter>();
        // Integer Random.Range excludes its upper bound: with x = 2 and y = 5 this spawns 2, 3 or
        // 4 enemies.
        int numToSpawn = UnityEngine.Random.Range(spawnCountRange.x, spawnCountRange.y);
        for (int i = 0; i < numToSpawn; i ++)
        {
            // Prefabs are drawn with repetition, so one type can appear several times.
            TurnBasedCharacter enemy = enemyPrefabs[UnityEngine.Random.Range(0, enemyPrefabs.Count)];

            SpawnEnemy(enemy);
        }
        for (int i = 0; i < activePlayers.Count; i ++)
        {
            AddTag(activePlayers[i], matchUI.playerGroup.transform);
            // Player i goes to playerLocations[i], so there must be at least as many locations as
            // players.
            activePlayers[i].transform.position = playerLocations[i].position;
        }
        MatchHasBegun = true;
    }

    /// <summary>
    /// Creates a health tag under the given UI group, links it to the character, shows its current
    /// state and records it for the end-of-turn refresh.
    /// </summary>
    public void AddTag(TurnBasedCharacter character, Transform parent)
    {
        HealthTag newHealthTag = Instantiate(matchUI.healthTagPrefab, parent);
        newHealthTag.character = character;
        newHealthTag.UpdateTag();
        healthTags.Add(newHealthTag);
    }

    public void SpawnEnemy(TurnBasedCharacter characterPrefab, bool isSummon = false)
    {
        // The instance is parented to the match and joins activeEnemies before Revive and
        // placement, so win checks and enemy targeting include it.
        TurnBasedCharacter instance = Instantiate(characterPrefab, transform);
        activeEnemies.Add(instance);
        instance.Revive();
        // Summons use their own set of spots; ordinary spawns use enemyLocations.
        SetRandPos(isSummon ? summonLocations : enemyLocations, activeEnemies, instance);

        // Strips the suffix Unity appends to the names of instantiated copies.
        instance.name = instance.name.Replace("(Clone)", "");
        AddTag(instance, matchUI.enemyGroup.transform);
    }

    /// <summary>
    /// Puts the character on the first position no listed character stands on exactly; if every
    /// position is taken, on a random one, which is then shared. With three spots and the first two
    /// occupied, it takes the third.
    /// </summary>
    public static void SetRandPos(List<Transform> positions, List<TurnBasedCharacter> characters, TurnBasedCharacter character)
    {
        foreach (Transform t in positions)
        {
            if(characters.Find(x=>x.transform.position == t.position) == null)
            {
                character.transform.position = t.position;
                return;
            }
        }
        character.transform.position = positions[UnityEngine.Random.Range(0, positions.Count)].position;
    }

    void DisableText()
    {
        matchUI.invalidText.enabled = false;
    }

    void ShowInvalid()
    {
        // Cancels a pending DisableText so each new invalid turn shows the message for the full
        // two seconds.
        CancelInvoke();
        Debug.LogError("Not all moves are valid!");
        matchUI.invalidText.enabled = true;
        Invoke("DisableText", 2f);
    }

    void showWon()
    {
        // Regular wins clean up here: every enemy and every tag object under both UI groups is
        // destroyed; boss wins only show the victory screen.
        if (!IsBoss)
        {
            BattleTimer timer = FindObjectOfType<BattleTimer>();
            timer.BattleWonRegularEnemies();

            foreach (TurnBasedCharacter enemy in activeEnemies)
            {
                Destroy(enemy.gameObject);
            }

            foreach (Transform t in matchUI.playerGroup.transform)
            {
                Destroy(t.gameObject);
            }

            foreach (Transform t in matchUI.enemyGroup.transform)
            {
                Destroy(t.gameObject);
            }

            // Emptied because its tags were just destroyed, so none of them stays listed for a
            // later refresh.
            healthTags.Clear();
        }
        else
        {
            BossBattleWon();
            healthTags.Clear();
        }
    }

    public void PerformMatch()
    {
        // One call runs one full turn; the coroutine spans all the animation waits.
        StartCoroutine(IterateMatch());
    }

    public void BossBattleWon()
    {
        VictoryScreen.SetActive(true);
    }

    /// <param name="anyDead">Is either team completely dead?</param>
    /// <param name="playersDead">Are all player units completely dead?</param>
    /// <param name="enemiesDead">Are all enemy units completely dead?</param>
    public void ValidateMatch(out bool anyDead, out bool playersDead, out bool enemiesDead)
    {
        // An empty team counts as dead, because the flag starts true and only a living member
        // clears it.
        playersDead = true;
        foreach (TurnBasedCharacter player in activePlayers)
        {
            if (!player.isDead)
                playersDead = false;
        }
        enemiesDead = true;
        foreach (TurnBasedCharacter enemy in activeEnemies)
        {
            if (!enemy.isDead)
                enemiesDead = false;
        }
        anyDead = playersDead || enemiesDead;
    }

    IEnumerator IterateMatch()
    {
        if (!MatchHasBegun) yield break;

        // first, check if any one team is completely dead

        ValidateMatch(out var anyDead, out var playersDead, out var enemiesDead);

        // Both screens show if both teams are dead. Returning here also means both teams have a
        // living member below, so the averages never divide by zero.
        if (playersDead) LoseScreen.SetActive(true);
        if (enemiesDead) showWon();
        if (anyDead) yield break;

        // Every living player's move is checked before any is made.
        for (int i = 0; i < activePlayers.Count; i ++)
            if (!activePlayers[i].isDead)
                if (activePlayers[i].MoveToPerform == null || !activePlayers[i].MoveToPerform.IsValidMove(this, activePlayers[i], activePlayers[i].target))
                {
                    // Stops the whole turn at the first invalid player move, so no player's move
                    // is queued.
                    ShowInvalid();
                    yield break;
                } 
        
        // Make all player moves first
        for (int i = 0; i < activePlayers.Count; i ++)
            if (!activePlayers[i].isDead)
                activePlayers[i].PerformMove(this);

        // Make all enemy moves.
        List<TurnBasedCharacter> allCharacters = new List<TurnBasedCharacter>();
        // Every character on either side, dead or alive and including the enemy itself, is a
        // candidate target.
        allCharacters.AddRange(activePlayers);
        allCharacters.AddRange(activeEnemies);
        for (int i = 0; i < activeEnemies.Count; i ++)
        {
            // A fresh copy for each enemy, so each one draws from the full roster.
            List<TurnBasedCharacter> possibleTargets = new List<TurnBasedCharacter>(allCharacters);
            TurnBasedCharacter enemy = activeEnemies[i];
            // Dead enemies make no move, as dead players make none.
            if (enemy.isDead)
                continue;
            // Picks a random move from the enemy's moveset for this turn.
            enemy.MoveIndex = UnityEngine.Random.Range(0, enemy.moveset.Count);
            TurnBasedMove move = enemy.MoveToPerform;
            int index = UnityEngine.Random.Range(0, possibleTargets.Count);
            TurnBasedCharacter randTarget = possibleTargets[index];
            possibleTargets.RemoveAt(index);
            // Draws targets without replacement until the move accepts one; if none passes, the
            // last one drawn is kept. With four candidates all rejected, all four are drawn and
            // the fourth becomes the target.
            while (possibleTargets.Count > 0 && !move.IsValidMove(this, enemy, randTarget))
            {
                index = UnityEngine.Random.Range(0, possibleTargets.Count);
                randTarget = possibleTargets[index];
                possibleTargets.RemoveAt(index);
            }
            enemy.target = randTarget;

            // Each enemy move is applied as soon as it is chosen, after all player moves and
            // before any animation plays.
            enemy.PerformMove(this);
        }

        // The averages include dead characters; moves with a backup name aim their animation at
        // the opposing side's centre.
        Vector3 playerCenter = Vector3.zero;
        foreach (TurnBasedCharacter player in activePlayers)
        {
            playerCenter += player.transform.position;
        }
        playerCenter /= activePlayers.Count;

        Vector3 enemyCenter = Vector3.zero;
        foreach (TurnBasedCharacter enemy in activeEnemies)
        {
            enemyCenter += enemy.transform.position;
        }
        enemyCenter /= activeEnemies.Count;

        foreach (TurnBasedCharacter player in activePlayers)
        {
            // Only those alive at the start of the turn made a move, so only their animations play.
            bool wasDead = player.isDead;
            player.FinalizeTurn();
            if (wasDead)
                continue;
            // A move without a backup name plays at its target; the others play at the enemy
            // centre.
            Vector3 pos = (player.MoveToPerform.BackupMoveName() == null) ? player.target.transform.position : enemyCenter;
            player.MoveToPerform.PlayAnimation(pos, Quaternion.identity);
            // Each living character adds MoveTime to the turn: three players and two enemies at
            // MoveTime 0.5 take 2.5 seconds.
            yield return new WaitForSeconds(MoveTime);
        }

        // Wait to do enemy moves, show all animations.
        foreach (TurnBasedCharacter enemy in activeEnemies)
        {
            bool wasDead = enemy.isDead;
            enemy.FinalizeTurn();
            if (wasDead)
                continue;
            Vector3 pos = (enemy.MoveToPerform.BackupMoveName() == null) ? enemy.target.transform.position : playerCenter;
            enemy.MoveToPerform.PlayAnimation(pos, Quaternion.identity);
            yield return new WaitForSeconds(MoveTime);
        }

        // Tags refresh once, after every animation, so they show the state after the whole turn.
        foreach (HealthTag tag in healthTags)
            tag.UpdateTag();

        ValidateMatch(out anyDead, out playersDead, out enemiesDead);

        if (playersDead) LoseScreen.SetActive(true);
        // The same end check as at the start, now on this turn's result; if neither side is wiped
        // out, the next PerformMatch call runs another turn.
        if (enemiesDead) showWon();
    }

    /// <summary>
    /// Returns the live list itself: the character's own side, or the opposing side when
    /// inverseTeam is set. It returns null if the character is in neither list.
    /// </summary>
    public List<TurnBasedCharacter> GetTeam(TurnBasedCharacter character, bool inverseTeam = false)
    {
        if (activePlayers.Contains(character)) 
        {
            return (inverseTeam) ? activeEnemies : activePlayers;
        }
        else if (activeEnemies.Contains(character)) 
        {
            return (inverseTeam) ? activePlayers : activeEnemies;
        }
        else return null;
    }
}
