/*
 * Lets the user pick a palette value from a set of VarioFields and announces each pick through
 * PaletteSelectionEvent with the field and value. Start fixes each field's value and click
 * handler; Shuffle reorders positions, which Select indexes by slot, while SelectValue indexes
 * varioFields directly without raising the event. With mentalRotation set, buttons stand for
 * values i*4, and Rotate steps through the four values of the current block.
 */
using UnityEngine;

public class PaletteSelectionEventArgs
{
    public PaletteSelectionEventArgs(VarioField field, int value)
    {
        Field = field;
        Value = value;
    }

    public VarioField Field { get; private set; }
    public int Value { get; private set; }
}

public class VarioPaletteController : MonoBehaviour
{

    public Transform selectionBorder;
    public VarioField[] varioFields;
    private VarioField[] positions;
    public int[] order;
    public bool mentalRotation;

    public delegate void PaletteSelectionEventHandler(VarioPaletteController controller, PaletteSelectionEventArgs args);
    public event PaletteSelectionEventHandler PaletteSelectionEvent;

    private VarioField _selectedField;
    private VarioField selectedField
    {
        get { return _selectedField; }
        // The previously selected field is made clickable again and the new one locked; assigning
        // null would throw.
        set
        {
            if(_selectedField) { _selectedField.SetInteractable(true); }
            _selectedField = value;
            _selectedField.SetInteractable(false);
        }
    }
    private int selectedIndex;

    private void Start()
    {
        positions = new VarioField[varioFields.Length];
        for (int i = 0; i < varioFields.Length; i++)
        {
            VarioField field = varioFields[i];
            field.SetValue(i);
            positions[i] = field;
            // With mentalRotation, button 2 stands for value 8.
            int value = mentalRotation ? i * 4 : i;
            field.GetButton().onClick.AddListener(() => OnClick(value, field));
        }
    }

    private void OnClick(int value, VarioField field)
    {
        // Hidden fields ignore clicks.
        if (!field.IsVisible()) { return; }

        if (PaletteSelectionEvent != null)
        {
            PaletteSelectionEvent(this, new PaletteSelectionEventArgs(field, value));
        }

        selectionBorder.position = field.transform.position;
        selectedField = field;
        selectedIndex = value;
    }

    public void Select(int index)
    {
        VarioField field = positions[index];
        // positions is filled in Start, so Select must not run earlier.
        int value = mentalRotation ? field.GetValue() * 4 : field.GetValue();

        if (PaletteSelectionEvent != null)
        {
            PaletteSelectionEvent(this, new PaletteSelectionEventArgs(field, value));
        }

        selectionBorder.position = field.transform.position;
        selectedField = field;
        selectedIndex = value;
    }

    public void SelectValue(int value)
    {
        // No event is raised, so this only moves the highlight and the stored selection.
        VarioField field = varioFields[value];

        selectionBorder.position = field.transform.position;
        selectedField = field;
        selectedIndex = value;
    }

    public void SetIcons(Sprite[] icons)
    {
        if (mentalRotation)
        {
            // Shows icons 0, 4, 8 and 12 in the first four fields; the palette needs at least 13
            // icons.
            for (int i = 0; i < 4; i++)
            {
                varioFields[i].SetIcon(icons[i * 4]);
                varioFields[i].SetVisible(true);
            }

        }
        else
        {
            for (int i = 0; i < varioFields.Length; i++)
            {
                if (i < icons.Length)
                {
                    varioFields[i].SetIcon(icons[i]);
                    varioFields[i].SetVisible(true);
                }
                else
                {
                    // Fields beyond the icon count are reset and hidden.
                    varioFields[i].Reset();
                }
            }
        }
    }

    public void Rotate()
    {
        // Keeps the value inside its block of four: from 6, first is 4 and the result 7; from 7 it
        // wraps to 4.
        int first = Mathf.FloorToInt(selectedIndex * 0.25f) * 4;
        selectedIndex = (selectedIndex + 1) % 4 + first;
        if (PaletteSelectionEvent != null)
        {
            // The event carries no field, since no button was clicked.
            PaletteSelectionEvent(this, new PaletteSelectionEventArgs(null, selectedIndex));
        }
    }

    public void Shuffle()
    {
        order = new int[varioFields.Length];
        for (int i = 0; i < varioFields.Length; i++)
        {
            // Fisher–Yates shuffle: slot i swaps with a random slot from i on, moving both the
            // transforms and the positions entries so positions[i] stays the field now at slot i.
            int rand = Random.Range(i, varioFields.Length);

            Vector3 temp = positions[i].transform.position;
            positions[i].transform.position = positions[rand].transform.position;
            positions[rand].transform.position = temp;
            VarioField tempField = positions[i];
            positions[i] = positions[rand];
            positions[rand] = tempField;
        }
    }

    public VarioField GetSelectedField()
    {
        return selectedField;
    }
}
