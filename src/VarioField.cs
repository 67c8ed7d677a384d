/*
 * One clickable grid cell that shows a palette icon, optional shadow and bevel effects, and
 * answer-state animations. It stores an int value and raises VarioFieldValueEvent on every
 * SetValue so listeners pick the icon; visibility and clickability are separate flags set by the
 * grid and palette code.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class VarioField : MonoBehaviour {

    public GameObject shadow;
    public GameObject bevel;
    public bool showEffects = true;

    public Image icon;
    public Image iconOverlay;
    public Image overlay;
    public Sprite overlayNormal;
    public Sprite overlayWrong;

    private Button button;
    private bool isVisible;
    private int value;

    private Animator animator;

    private void Awake()
    {
        button = GetComponent<Button>();
        animator = GetComponent<Animator>();

        // With effects off, shadow and bevel are destroyed once; later if (shadow) checks then
        // read false through Unity's destroyed-object test, so SetVisible skips them.
        if (!showEffects)
        {
            if (shadow) { Destroy(shadow); }
            if (bevel) { Destroy(bevel); }
        }
    }

    public void SetIcon(Sprite icon)
    {
        this.icon.sprite = icon;
    }

    public void SetInteractable(bool interactable)
    {
        // Disables the Button component itself rather than its interactable flag.
        button.enabled = interactable;
    }

    public bool IsInteractable()
    {
        return button.enabled;
    }

    public void SetVisible(bool visible)
    {
        isVisible = visible;
        icon.gameObject.SetActive(visible);

        if (showEffects)
        {
            if (shadow) { shadow.SetActive(visible); }
            if (bevel) { bevel.SetActive(visible); }
        }
    }

    public Button GetButton()
    {
        return button;
    }

    public enum State
    {
        NORMAL, CORRECT, MISSING, MISPLACED, WRONG
    }

    public void SetState(State state)
    {
        if(state == State.WRONG)
        {
            animator.SetTrigger("Wrong");
        }
        else if(state == State.MISPLACED)
        {
            animator.SetTrigger("Misplaced");
        }
        else if(state == State.MISSING)
        {
            animator.SetTrigger("Missing");
        }
        else if(state == State.CORRECT)
        {
            // CORRECT plays the same Normal trigger as NORMAL.
            animator.SetTrigger("Normal");
        }
        else if(state == State.NORMAL)
        {
            animator.SetTrigger("Normal");
        }
    }

    public void Reset()
    {
        // Hides the icon and re-enables clicks but leaves the stored value untouched.
        overlay.sprite = overlayNormal;
        SetInteractable(true);
        SetVisible(false);
    }

    public Image GetOverlay()
    {
        return overlay;
    }

    public Image GetIcon()
    {
        return icon;
    }

    public Image GetIconOverlay()
    {
        return iconOverlay;
    }

    public delegate void VarioFieldValueEventHandler(VarioField field, int value);
    public event VarioFieldValueEventHandler VarioFieldValueEvent;

    public void SetValue(int value)
    {
        this.value = value;
        if(VarioFieldValueEvent != null)
        {
            // Only the value sent to listeners is clamped: SetValue(20) stores 20 but reports 15.
            VarioFieldValueEvent(this, Mathf.Clamp(value, 0, 15));
        }
    }

    public int GetValue()
    {
        return value;
    }

    public bool IsVisible()
    {
        return isVisible;
    }
}
