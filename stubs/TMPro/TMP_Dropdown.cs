// Stand-in for TextMeshPro: a dropdown of plain text options. Setting value to another option
// fires onValueChanged.
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_Dropdown : MonoBehaviour
    {
        public List<string> options = new List<string>();
        public bool interactable = true;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        [SerializeField] private int choice;

        public int value
        {
            get => choice;
            set
            {
                if (value == choice)
                    return;
                choice = value;
                onValueChanged.Invoke(value);
            }
        }

        public void ClearOptions() => options.Clear();

        public void AddOptions(List<string> options) => this.options.AddRange(options);
    }
}
