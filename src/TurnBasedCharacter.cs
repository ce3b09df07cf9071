/*
 * A combatant whose damage and healing are queued during a turn and settled in FinalizeTurn. The
 * queued amounts pass through each active effect and are applied to health with clamping; effects
 * then tick down and expired ones are removed, and the character dies at zero health. It also
 * holds its moveset, selected move index and current target, and raises onDeath and onRevive so
 * the UI can react.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TurnBasedCharacter : MonoBehaviour
{
    public List<TurnBasedMove> moveset = new List<TurnBasedMove>();
    public int maxHealth;
    public int defaultHealth;
    [HideInInspector] public TurnBasedCharacter target;
    [HideInInspector] public List<TurnBasedEffect> activeEffects = new List<TurnBasedEffect>();

    private int currentHealth;
    public int CurrentHealth
    {
        get => currentHealth;
        // Code inside this class writes the field directly, so only outside writes go through this
        // clamp.
        set => currentHealth = Math.Clamp(value, 0, maxHealth);
    }

    public bool isDead => currentHealth <= 0;

    public Action<TurnBasedCharacter> onDeath;
    public Action<TurnBasedCharacter> onRevive;

    private int damageDealt;
    private int healingDealt;

    private int _moveIndex;
    public int MoveIndex
    {
        get => _moveIndex;
        set => _moveIndex = Math.Clamp(value, 0, moveset.Count);
    }
    public TurnBasedMove MoveToPerform => moveset[_moveIndex];
    public bool PerformMove(TurnBasedMatch match)
    {
        // The move's own validity check decides the result; false means the move was skipped.
        return MoveToPerform != null && MoveToPerform.PerformMove(match, this, target);
    }

    public void ApplyDamage(int damageDealt)
    {
        // Negative amounts are dropped, so hits can only add to the queued damage.
        this.damageDealt += Math.Max(0, damageDealt);
    }

    public void ApplyHealing(int healingDealt)
    {
        // Dead characters ignore healing, so only Revive brings them back.
        if (isDead)
            return;

        this.healingDealt += healingDealt;
    }

    public void FinalizeTurn()
    {
        // Each effect sees the amounts already changed by the effects before it, so list order
        // matters.
        for (int i = 0; i < activeEffects.Count; i++)
        {
            healingDealt = activeEffects[i].ModifyHealingReceived(healingDealt);
            damageDealt = activeEffects[i].ModifyDamageReceived(damageDealt);
        }

        // With health 20, 5 healing and 12 damage, the result is 20 + 5 - 12 = 13, then clamped to
        // the range 0 to maxHealth.
        currentHealth += healingDealt;
        // A defence can take the total below zero, but damage never heals.
        currentHealth -= Math.Max(0, damageDealt);

        currentHealth = Math.Clamp(currentHealth, 0, maxHealth);

        damageDealt = 0;
        healingDealt = 0;

        // Effects tick after health is settled, so an effect with one turn left still acts this
        // turn and is then removed.
        activeEffects.RemoveAll(x => !x.FinalizeTurn(this));

        if (isDead)
            OnDeath();
    }

    /// <summary>
    /// Clears any queued damage and healing so that nothing from before the revive carries over,
    /// and shows the object again if OnDeath hid it.
    /// </summary>
    public void Revive(int? overrideHealth = null)
    {
        damageDealt = 0;
        healingDealt = 0;
        if (overrideHealth != null)
            currentHealth = overrideHealth.Value;
        else
            currentHealth = defaultHealth;
        gameObject.SetActive(true);

        onRevive?.Invoke(this);
    }

    public void OnDeath()
    {
        onDeath?.Invoke(this);
        activeEffects.Clear();
        // onDeath handlers run before the hide, and if one of them revives the character, isDead
        // is false and the object stays visible.
        if (isDead) gameObject.SetActive(false);
        
    }
}
