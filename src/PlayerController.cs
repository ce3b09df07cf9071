/*
 * Links each party member to a move dropdown and a target label, starts the match, and turns mouse
 * clicks into selection and targeting. StartMatch must run first: it stores the match, wires the
 * dropdown and death and revive listeners, revives each character and begins the match. Update
 * does nothing until the match reports it has begun. A left click picks the acting party member, a
 * right click sets that member's target, and each frame every label is rebuilt from its
 * character's target or move. FinalizeTurn refreshes the labels and asks the match to resolve the
 * turn.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///This class is responsible for the ui aspecs of player input.
/// It is also, ideally, the first step towards removing the player from the game.
///  Only announce selection and dispatch changes due to input!
/// </summary>
public class PlayerController : MonoBehaviour
{
    [System.Serializable]
    public struct UIPair
    {
        public TurnBasedCharacter character;
        public TMP_Dropdown dropdown;
        public TMP_Text targetText;
    }

    public MatchUI matchUI;
    public List<UIPair> managedPlayers = new List<UIPair>();

    private bool hasInitialized;

    public GameObject TemplarRing;
    public GameObject InquisitorRing;
    public GameObject ClericRing;
    public GameObject PaladinRing;

    /// <summary>
    /// The party member that right clicks will retarget; it stays null until the first valid left
    /// click.
    /// </summary>
    [SerializeField] TurnBasedCharacter selection;

    private TurnBasedMatch match;
    public void StartMatch(TurnBasedMatch match)
    {
        this.match = match;
        Initialize();
        // Characters are handed over in managedPlayers order, and Initialize runs first so each
        // one is revived before the match begins.
        match.BeginMatch(managedPlayers.Select(x => x.character).ToList(), matchUI);
        updateTargetTexts(managedPlayers);
    }

    public void FinalizeTurn()
    {
        updateTargetTexts(managedPlayers);
        Debug.Log("Finalizing Turn");
        // The labels are refreshed even when no match has been started.
        if (match == null)
            return;
        
        match.PerformMatch();
        
    }

    public void updateTargetTexts(List<UIPair> managedPlayers)
    {
        for (int i = 0; i < managedPlayers.Count; i++)
            ValidateTarget(managedPlayers[i].character, managedPlayers[i].targetText);
    }

    private void Initialize()
    {
        if (hasInitialized)
            return;

        for (int i = 0; i < managedPlayers.Count; i++)
        {
            Debug.Log("Initializing " + managedPlayers[i].character.gameObject.name);
            InitController(managedPlayers[i]);
        }
    }

    /// <summary>
    /// Sets up the character and move list selection for the player
    /// </summary>
    private void InitController(UIPair pair)
    {
        // Options are added in moveset order, so a dropdown index equals a moveset index, which
        // lets the listener write i straight into MoveIndex.
        pair.dropdown.ClearOptions();
        List<string> moveSet;
        moveSet = new List<string>();

        foreach(var move in pair.character.moveset)
        { moveSet.Add(move.name); }
        pair.dropdown.AddOptions(moveSet);

        // The lambda captures this pair, so each dropdown updates only its own character and
        // label.
        pair.dropdown.onValueChanged.AddListener(i =>
        {
            pair.character.MoveIndex = i;
            ValidateTarget(pair.character, pair.targetText);
        });

        // These handlers are subscribed before the Revive call below, so that revive immediately
        // leaves the dropdown interactable.
        pair.character.onDeath += x => {
            pair.dropdown.interactable = false;
        };

        pair.character.onRevive += x => {
            pair.dropdown.interactable = true;
        };

        // With no argument, Revive resets health to defaultHealth and clears queued damage and
        // healing.
        pair.character.Revive();
    }

    private void ValidateTarget(TurnBasedCharacter character, TMP_Text targetText)
    {
 

        targetText.text = GetTargetText(character);
    }

    /// <summary>
    /// The priority is the chosen target's name or a death notice, then the move's backup label,
    /// then a prompt; a team heal with no target shows "Team".
    /// </summary>
    private string GetTargetText(TurnBasedCharacter character)
    {
        if (character.target != null)
        {
            if (character.target.isDead) 
                return "Target Died!";

            return (character.target.gameObject.name);
        }
        var move = character.MoveToPerform;
        if (move.BackupMoveName() != null)
            return move.BackupMoveName();

        return "Select Target";
    }

    // Hijack of original controller:
    public void Update()
    {
        if (match == null || !match.MatchHasBegun)
            return;

        // Left click selects a living party member. The rings are matched by GameObject name.
        if (Input.GetMouseButtonDown(0))
        {
            // A left click on anything other than a living active player keeps the previous
            // selection, and the ring switch below still runs for it.
            TurnBasedCharacter character = GetSelection();

            if (character != null && match.activePlayers.Contains(character) && !character.isDead)
            {
                selection = character;
                Debug.Log("Selected " + selection.gameObject.name);
            }
            // A selection whose name matches none of the four leaves the rings as they were.
            if(selection != null && selection.gameObject.name == "Templar")
            {
                TemplarRing.SetActive(true);
                InquisitorRing.SetActive(false);
                ClericRing.SetActive(false);
                PaladinRing.SetActive(false);
            }
            if (selection != null && selection.gameObject.name == "Inquisitor")
            {
                TemplarRing.SetActive(false);
                InquisitorRing.SetActive(true);
                ClericRing.SetActive(false);
                PaladinRing.SetActive(false);
            }
            if (selection != null && selection.gameObject.name == "Cleric")
            {
                TemplarRing.SetActive(false);
                InquisitorRing.SetActive(false);
                ClericRing.SetActive(true);
                PaladinRing.SetActive(false);
            }
            if (selection != null && selection.gameObject.name == "Paladin")
            {
                TemplarRing.SetActive(false);
                InquisitorRing.SetActive(false);
                ClericRing.SetActive(false);
                PaladinRing.SetActive(true);
            }
        }

        // Any character under the cursor, ally or enemy, living or dead, becomes the target;
        // whether it suits the move is checked only when the move is performed.
        if (Input.GetMouseButtonDown(1) && selection != null && !selection.isDead)
        {
            TurnBasedCharacter character = GetSelection();

            if (character != null)
            {
                Debug.Log("Selected " + character.gameObject.name);
                selection.target = character;
                TMP_Text targetText = managedPlayers.Find(x => x.character == selection).targetText;

                targetText.text = (character.gameObject.name);

                if (character.isDead)
                    targetText.text = "target died!";

                ValidateTarget(selection, targetText);
            }
        }

        if (selection != null && selection.target != null && selection.target.isDead )
        {
            TMP_Text targetText = managedPlayers.Find(x => x.character == selection).targetText;

            targetText.text = "target died!";
        }
        // Rebuilding every frame keeps the labels in step with deaths and move changes made
        // elsewhere.
        updateTargetTexts(managedPlayers);

    }

    public TurnBasedCharacter GetSelection()
    {
        // GetComponentInParent searches the hit object and its ancestors, so clicks on child
        // colliders still find the character.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, Mathf.Infinity))
        {
            return hit.collider.gameObject.GetComponentInParent<TurnBasedCharacter>();
        }
        return null;
    }
}
