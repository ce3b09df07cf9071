/*
 * Holds the match canvas's tag groups, health tag prefab and warning text.
 */
using TMPro;
using UnityEngine;

public class MatchUI : MonoBehaviour
{
    public GameObject playerGroup;
    public GameObject enemyGroup;
    public HealthTag healthTagPrefab;
    public TMP_Text invalidText;
}
