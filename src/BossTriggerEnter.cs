/*
 * Picks one of three boss scenes at start. When an object tagged Player enters the trigger, it
 * loads that scene and hides the dungeon camera and the player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BossTriggerEnter : MonoBehaviour
{
    public GameObject DungeonCam;
    public GameObject Player;
    private float BossRand;

    private void Start()
    {
        // The int overload of Range excludes 4, so BossRand is 1, 2 or 3, and each value matches
        // one scene index below.
        BossRand = Random.Range(1, 4);
        Debug.Log(BossRand);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("Transfer To Boss Arena");
            if (BossRand == 1f)
            {
                SceneManager.LoadScene(2);
            }
            if (BossRand == 2f)
            {
                SceneManager.LoadScene(3);
            }
            if (BossRand == 3f)
            {
                SceneManager.LoadScene(4);
            }
            DungeonCam.SetActive(false);
            Player.SetActive(false);
        }
    }
}
