using UnityEngine;

public class DungeonRoom : MonoBehaviour
{
    public Direction connections;
    public bool isBossRoom;
    public GameObject bossTrigger;

    private void Start()
    {
        // CreatePrefab sets isBossRoom after the room is made, so the trigger is switched here.
        bossTrigger.SetActive(isBossRoom);
    }
}
