/*
 * Drives the home screen for both the Pro and Home license types. Setup receives the license, then
 * Init mirrors the static selection state kept in UserManager into the buttons and the username
 * label. The group and user pickers, UserMenu and UserMenuHome, call back into SelectGroup,
 * SelectUser and UpdateUsers. UpdateUsers in turn dispatches to whichever picker matches the
 * license. Selecting, renaming and logging off all write UserManager's static state first and then
 * adjust the visible controls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class UserHomeController : MonoBehaviour
{
    public UserMenu userMenuController;
    public UserMenuHome userMenuHomeController;
    public Text varioTitleLabel;
    public Text usernameLabel;
    public RectTransform footer;
    public Button statisticsButton;
    public Button renameUserButton;
    public Button switchUserButton;
    public Button logOffButton;
    public Button editorButton;
    public InputOverlay inputOverlay;
    public WarningOverlay warningOverlay;

    const string SWITCH_USER_STRING = "Benutzer wechseln";
    const string LOG_IN_STRING = "Anmelden";

    public UnityEvent onSelectUser;
    public UnityEvent onUsersUpdated;

    public string SelectedGroup { get; private set; } = "";
    public string SelectedUser { get; private set; } = "";

    private KeyValidator.LicenseType license;

    /// <summary>
    /// Switches to full screen at the last resolution the display reports and the last quality
    /// level. It also makes sure both events exist before other components subscribe to them in
    /// their Start.
    /// </summary>
    void Awake()
    {
        Resolution[] res = Screen.resolutions;
        if (res.Length > 0)
        {
            Screen.SetResolution(res[res.Length - 1].width, res[res.Length - 1].height, true);
        }

        QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1);

        if (onSelectUser == null)
            onSelectUser = new UnityEvent();

        if (onUsersUpdated == null)
            onUsersUpdated = new UnityEvent();

        varioTitleLabel.text = "Variograph Plus Home (Demo)";
        // Moves the footer down by 35 units from its scene position.
        footer.anchoredPosition = new Vector2(footer.anchoredPosition.x, footer.anchoredPosition.y - 35f);
    }

    // Use this for initialization
    void Start()
    {
        statisticsButton.onClick.AddListener(OnStatistics);
    }

    /// <summary>
    /// An Invalid license returns before Init, so the controls stay as they are in the scene. A
    /// Home license first opens the slot picker. A Pro license goes straight to Init.
    /// </summary>
    public void Setup(KeyValidator.LicenseType license)
    {
        this.license = license;

        switch (license)
        {
            case KeyValidator.LicenseType.Invalid:
                {
                    return;
                }
            case KeyValidator.LicenseType.Home:
                {
                    userMenuHomeController.Show();
                    break;
                }
        }

        Init();
    }

    /// <summary>
    /// Reads UserManager's static state, which outlives scene loads, so returning to this scene
    /// restores the previous selection. Empty values leave the current SelectedGroup and
    /// SelectedUser unchanged.
    /// </summary>
    public void Init()
    {
        if (!string.IsNullOrEmpty(UserManager.Group))
        {
            SelectedGroup = UserManager.Group;
        }

        if (!string.IsNullOrEmpty(UserManager.User))
        {
            SelectedUser = UserManager.User;
            usernameLabel.text = UserManager.Username;
        }

        switchUserButton.gameObject.SetActive(license == KeyValidator.LicenseType.Pro);
        renameUserButton.gameObject.SetActive(license == KeyValidator.LicenseType.Home);

        bool userSelected = !string.IsNullOrEmpty(UserManager.User);
        // With no user selected, the switch button shows LOG_IN_STRING, and logging off,
        // statistics and the name label are hidden.
        switchUserButton.GetComponentInChildren<Text>().text = userSelected ? SWITCH_USER_STRING : LOG_IN_STRING;
        logOffButton.gameObject.SetActive(userSelected);
        statisticsButton.gameObject.SetActive(userSelected);
        usernameLabel.gameObject.SetActive(userSelected);
    }

    /// <summary>
    /// Only Home-license users are renamed here. The OK listeners are cleared first so that only
    /// this rename runs when OK is pressed.
    /// </summary>
    public void ShowChangeNameOverlay()
    {
        if (license == KeyValidator.LicenseType.Pro)
        {
            Debug.Log("Pro users cannot be renamed!");
            return;
        }

        inputOverlay.Title = "Wählen Sie einen neuen Benutzernamen...";
        inputOverlay.PlaceholderText = "Neuer Benutzername";
        // Pre-fills the field with the current name. Because of UserManager.Username's fallback,
        // this may be the slot id when no name has been set.
        inputOverlay.Text = string.IsNullOrEmpty(UserManager.Username) ? "" : UserManager.Username;
        inputOverlay.okayButton.onClick.RemoveAllListeners();
        inputOverlay.okayButton.onClick.AddListener(() =>
        {
            inputOverlay.Hide();
            RenameUser(SelectedUser, inputOverlay.inputField.text);
        });
        inputOverlay.Show();
    }

    /// <summary>
    /// Trims the name. A name that is empty after trimming shows a warning and reopens the overlay.
    /// On success, the lists are refreshed and the user is reselected with the new name as alias,
    /// which updates the label. Duplicate or invalid names show a warning and reopen the overlay,
    /// which still holds the typed text.
    /// </summary>
    public void RenameUser(string user, string newName)
    {
        newName = newName.Trim();
        if (newName != "")
        {
            try
            {
                // Passes a null group, which is how the Home slots are addressed in UserManager.
                UserManager.RenameUser(null, user, newName);

                UpdateUsers();
                SelectUser(user, newName);
            }
            catch (DuplicateException e)
            {
                warningOverlay.Show("Benutzername \"" + newName + "\" existiert bereits:\nBitte wählen Sie einen neuen Namen!");
                inputOverlay.Show();
            }
            catch (InvalidNameException e)
            {
                warningOverlay.Show("Name enthält ungültige Zeichen!\nErlaubt sind Buchstaben, Zahlen, Leerzeichen, \"_\" oder \"-\"");
                inputOverlay.Show();
            }
        }
        else
        {
            warningOverlay.Show("Bitte wählen Sie einen gültigen Benutzernamen!");
            ShowChangeNameOverlay();
        }
    }

    /// <summary>
    /// Setting the group first matters: the pickers' UpdateUsers reads SelectedGroup to decide
    /// which users to list.
    /// </summary>
    public void SelectGroup(string name)
    {
        SelectedGroup = name;
        UpdateUsers();
    }

    /// <summary>
    /// With the default empty alias, UserManager.Username falls back to the user id, so the label
    /// shows the id.
    /// </summary>
    public void SelectUser(string name, string alias = "")
    {
        SelectedUser = name;
        UserManager.Group = SelectedGroup;
        UserManager.User = name;
        UserManager.Username = alias;

        onSelectUser.Invoke();
        OnUserChanged();
    }

    public void UpdateUsers()
    {
        switch (license)
        {
            case KeyValidator.LicenseType.Pro:
                {
                    userMenuController.UpdateUsers();
                    break;
                }
            case KeyValidator.LicenseType.Home:
                {
                    userMenuHomeController.UpdateUsers();
                    break;
                }
        }
    }

    public void OnPuzzle()
    {
        SceneManager.LoadScene("VarioPuzzleMenu");
    }

    public void OnVario()
    {
        SceneManager.LoadScene("VarioMenu");
    }

    public void OnStatistics()
    {
        SceneManager.LoadScene("VarioStatistics");
    }

    /// <summary>
    /// Clears the shared selection for every license. In the Home case, UserMenuHome.Show then sees
    /// no user and opens the slot picker again. In the Pro case, only the buttons go back to the
    /// logged-out state.
    /// </summary>
    public void OnLogUserOut()
    {
        UserManager.Group = "";
        UserManager.User = "";
        UserManager.Username = "";

        switch (license)
        {
            case KeyValidator.LicenseType.Invalid:
                {
                    return;
                }
            case KeyValidator.LicenseType.Home:
                {
                    userMenuHomeController.Show();
                    break;
                }
            case KeyValidator.LicenseType.Pro:
                {
                    switchUserButton.GetComponentInChildren<Text>().text = LOG_IN_STRING;
                    logOffButton.gameObject.SetActive(false);
                    statisticsButton.gameObject.SetActive(false);
                    usernameLabel.gameObject.SetActive(false);
                    break;
                }
        }
    }

    /// <summary>
    /// Brings the controls to the logged-in state after any selection. This shows the alias (or the
    /// id) and the buttons that Init or OnLogUserOut may have hidden.
    /// </summary>
    void OnUserChanged()
    {
        usernameLabel.text = UserManager.Username;
        switchUserButton.GetComponentInChildren<Text>().text = SWITCH_USER_STRING;

        if (!logOffButton.gameObject.activeSelf || !usernameLabel.gameObject.activeSelf)
        {
            logOffButton.gameObject.SetActive(true);
            usernameLabel.gameObject.SetActive(true);
        }

        if (!statisticsButton.gameObject.activeSelf)
        {
            statisticsButton.gameObject.SetActive(true);
        }
    }

    public void Quit()
    {
        Application.Quit();
    }
}
