/*
 * Makes the child buttons act as a single-choice group. The selected button is marked by being
 * made non-interactable, and clicking another button moves the selection to it. Init runs from
 * Awake, and does nothing unless forceSingle is set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ToggleButtonGroup : MonoBehaviour
{
    public bool forceSingle = true;
    public int defaultSelection;

    private int _selection;
    public Button[] buttons;

    public int selection
    {
        get { return _selection; }
        // Re-enables the previously selected button if its index is in range, then disables the
        // new one. The new value must be a valid index into buttons.
        set
        {
            if (_selection > -1 && _selection < buttons.Length)
            {
                buttons[_selection].interactable = true;
            }

            _selection = value;
            buttons[_selection].interactable = false;
        }
    }

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        if (!forceSingle)
            return;

        buttons = GetComponentsInChildren<Button>();

        for (int i = 0; i < buttons.Length; i++)
        {
            Button b = buttons[i];
            b.interactable = i != defaultSelection;

            // Copies the loop counter so each listener keeps its own index. Otherwise every
            // closure would share i and see its final value.
            int index = i;
            b.onClick.AddListener(() =>
            {
                OnClick(index);
            });
        }

        _selection = defaultSelection;
    }

    void OnClick(int index)
    {
        selection = index;
    }
}
