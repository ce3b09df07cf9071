/*
 * Shows a character's health fraction on a slider and its name in a label; both refresh only when
 * UpdateTag is called.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HealthTag : MonoBehaviour
{
    [SerializeField] private Slider slider;
    [SerializeField] private TMP_Text text;
    public TurnBasedCharacter character;

    public void UpdateTag()
    {
        // The cast avoids integer division, so 30 of 40 gives 0.75 rather than 0.
        slider.normalizedValue = character.CurrentHealth / (float)character.maxHealth;
        text.text = character.name;
    }
}
