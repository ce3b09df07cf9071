/*
 * Shows and hides a help panel. The first close while First is 0 starts the scene's BattleTimer,
 * then First becomes 1 so later closes leave the timer alone.
 */
using UnityEngine;

public class HelpMenu : MonoBehaviour
{
    public int First;
    public GameObject HelpCanvas;

    public void AHS()
    {
        HelpCanvas.SetActive(true);
    }

    public void DHS()
    {
        HelpCanvas.SetActive(false);
        if (First == 0)
        {
            FindObjectOfType<BattleTimer>().StartTimer();
            First = 1;
        }
    }
}
