/*
 * Counts a random delay down every frame; once it reaches zero, it hides the field player, shows
 * the battle objects and starts the turn-based match. BattleWonRegularEnemies undoes those swaps
 * and rearms the countdown.
 */
using UnityEngine;

public class BattleTimer : MonoBehaviour
{
    public float TimerDuration;
    public GameObject Player1;
    public GameObject BC;
    public GameObject MatchCanvas;
    public TurnBasedMatch match;
    public bool BattleStarted;

    private void Start()
    {
    }

    public void StartTimer()
    {
        // With int arguments, Random.Range excludes the maximum, so the delay is 15 to 29 seconds.
        TimerDuration = Random.Range(15, 30);
    }

    public void BattleWonRegularEnemies()
    {
        Player1.SetActive(true);
        BC.SetActive(false);
        MatchCanvas.SetActive(false);
        StartTimer();
        BattleStarted = false;
    }

    private void Update()
    {
        TimerDuration -= Time.deltaTime;
        // The timer keeps going negative during a battle, so BattleStarted is what keeps the match
        // from being started again on every frame.
        if (TimerDuration <= 0f && !BattleStarted)
        {
            Player1.SetActive(false);
            BC.SetActive(true);
            MatchCanvas.SetActive(true);
            FindObjectOfType<PlayerController>().StartMatch(match);
            BattleStarted = true;
        }
    }
}
