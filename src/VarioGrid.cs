/*
 * Maps a row of VarioFields to and from a string with one character per field: a hex digit for a
 * visible field's value, '_' for a hidden one. SetValues and GetValues load and read the editable
 * grid, while Test marks each field against a solution string and locks it.
 */
using UnityEngine;
using UnityEngine.UI;

public class VarioGrid : MonoBehaviour {

    public RawImage background;
    public VarioField[] varioFields;

    public void Test(string solution, VarioPalette palette)
    {
        char[] chars = solution.ToCharArray();
        for (int i = 0; i < varioFields.Length; i++)
        {
            char c = chars[i];
            VarioField field = varioFields[i];
            
            // Shows the expected icon in the overlay for every field the solution fills, e.g. 'a'
            // selects icon 10.
            if (c != '_')
            {
                int val = System.Convert.ToInt32(c.ToString(), 16);
                field.GetIconOverlay().sprite = palette.icons[val];
            }

            field.SetInteractable(false);

            // Visible with '_' is MISPLACED, visible with another digit WRONG, matching CORRECT;
            // hidden with a digit is MISSING, and hidden with '_' keeps its state.
            if (field.IsVisible())
            {
                if (c == '_')
                {
                    field.SetState(VarioField.State.MISPLACED);
                }
                else if (field.GetValue() != System.Convert.ToInt32(c.ToString(), 16))
                {
                    field.SetState(VarioField.State.WRONG);
                }
                else
                {
                    field.SetState(VarioField.State.CORRECT);
                }
            }
            else if(c != '_')
            {
                field.SetState(VarioField.State.MISSING);
            }
        }
    }

    public string GetValues()
    {
        string val = "";
        for (int i = 0; i < varioFields.Length; i++)
        {
            if(varioFields[i].IsVisible())
            {
                int vfval = varioFields[i].GetValue();
                // Values 0 to 15 give one hex digit, e.g. 11 becomes 'b'; larger values would give
                // more than one character.
                val += System.Convert.ToString(vfval, 16);
            }
            else
            {
                val += "_";
            }
        }
        return val;
    }

    public void SetValues(string question)
    {
        for (int i = 0; i < varioFields.Length; i++)
        {
            char c = question[i];
            VarioField field = varioFields[i];
            field.SetVisible(c != '_');
            // State resets to NORMAL before any new value is set.
            field.SetState(VarioField.State.NORMAL);
            if (c != '_')
            {
                field.SetValue(System.Convert.ToInt32(c.ToString(), 16));
            }
        }
    }

    public void Clear()
    {
        for (int i = 0; i < varioFields.Length; i++)
        {
            varioFields[i].Reset();
        }
    }

    public void SetBackground(Texture2D texture)
    {
        background.texture = texture;
    }
}
