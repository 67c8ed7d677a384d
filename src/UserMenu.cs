/*
 * Provides the Pro-license picker, listing groups and the users of the selected group as toggle
 * buttons in two list views. Show reads every group's user folder once into the users dictionary,
 * and later redraws come from that cache. Only creating a user re-reads its group from disk. Group
 * and user choices go through mainController, whose SelectGroup calls back into UpdateUsers here.
 * The cache must therefore hold a group before it is selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UserMenu : MonoBehaviour
{
    public UserHomeController mainController;
    public ListView groupListView;
    public ListView userListView;
    public RectTransform listButtonPrefab;
    public GameObject userMenuContainer;
    public InputOverlay inputOverlay;
    public WarningOverlay warningOverlay;

    public UnityEvent onSelectUser;

    string[] groups;
    /// <summary>
    /// Caches each group's user names so that switching groups redraws without reading the disk
    /// again.
    /// </summary>
    Dictionary<string, string[]> users;

    void Awake()
    {
        if (onSelectUser == null)
            onSelectUser = new UnityEvent();


    }

    // Start is called before the first frame update
    void Start()
    {
        mainController.onUsersUpdated.AddListener(UpdateUsers);
    }

    /// <summary>
    /// The cache is filled after UpdateGroups because UpdateGroups refreshes the groups array it
    /// iterates.
    /// </summary>
    public void Show()
    {
        groupListView.Init();
        userListView.Init();

        users = new Dictionary<string, string[]>();

        UpdateGroups();
        foreach (var group in groups)
        {
            users.Add(group, UserManager.GetUsers(group));
        }
        UpdateUsers();

        userMenuContainer.SetActive(true);
    }

    public void Hide()
    {
        userMenuContainer.SetActive(false);
    }

    /// <summary>
    /// When no group is selected yet, this picks the first group on disk, or "Default" when there
    /// are none. With no groups on disk the list then stays empty.
    /// </summary>
    private void UpdateGroups()
    {
        groups = UserManager.GetGroups();

        if (string.IsNullOrEmpty(mainController.SelectedGroup))
        {
            if (groups.Length > 0)
            {
                mainController.SelectGroup(groups[0]);
            }
            else
            {
                mainController.SelectGroup("Default");
            }
        }

        groupListView.Clear();
        RectTransform groupToSelect = null;
        for (int i = 0; i < groups.Length; ++i)
        {
            string name = groups[i];
            RectTransform newChild = groupListView.Add(listButtonPrefab);
            if (mainController.SelectedGroup != "" && mainController.SelectedGroup == name)
            {
                groupToSelect = newChild;
                groupToSelect.GetComponent<CustomToggle>().IsOn = true;
            }

            newChild.GetComponentInChildren<Text>().text = name;
            // Each closure captures its own loop-body name, so every toggle reports the group it
            // was built for.
            newChild.GetComponentInChildren<CustomToggle>().onValueChanged.AddListener(delegate (bool value) { OnGroupSelected(value, name); });
        }

        groupListView.Layout();

        if (groupToSelect != null && groupListView != null)
        {
            groupToSelect.GetComponent<CustomToggle>().IsOn = true;
            groupListView.ScrollTo(groupToSelect);
        }
    }

    /// <summary>
    /// Returns without drawing until Show has built the cache and a cached group is selected.
    /// </summary>
    public void UpdateUsers()
    {
        if (mainController.SelectedGroup == "" || users == null || !users.ContainsKey(mainController.SelectedGroup))
            return;

        string[] groupUsers = users[mainController.SelectedGroup];

        RectTransform userToSelect = null;

        userListView.Clear();
        for (int i = 0; i < groupUsers.Length; ++i)
        {
            string name = groupUsers[i];
            RectTransform newChild = userListView.Add(listButtonPrefab);
            // Scrolls to the selected user only if the login came from this same group, so a user
            // with the same name in another group is not targeted.
            if (mainController.SelectedUser != "" && mainController.SelectedUser == name && mainController.SelectedGroup == UserManager.Group)
                userToSelect = newChild;

            newChild.GetComponentInChildren<Text>().text = name;
            newChild.GetComponentInChildren<CustomToggle>().onValueChanged.AddListener(delegate (bool value) { OnUserSelected(value, name); });
        }

        userListView.Layout();

        if (userToSelect != null)
        {
            userListView.ScrollTo(userToSelect);
        }
    }

    /// <summary>
    /// Toggles also fire with false when they turn off, and those events are ignored so only the
    /// newly chosen group is applied.
    /// </summary>
    void OnGroupSelected(bool selected, string name)
    {
        if (!selected)
            return;

        mainController.SelectGroup(name);
    }

    void OnUserSelected(bool selected, string name)
    {
        if (!selected)
            return;

        mainController.SelectUser(name);
        Hide();
    }

    /// <summary>
    /// Clears earlier OK listeners so that only group creation runs when OK is pressed.
    /// </summary>
    public void ShowNewGroupOverlay()
    {
        inputOverlay.Title = "Neue Gruppe erstellen...";
        inputOverlay.PlaceholderText = "Neuer Gruppenname";
        inputOverlay.Text = "";
        inputOverlay.okayButton.onClick.RemoveAllListeners();
        inputOverlay.okayButton.onClick.AddListener(() =>
        {
            inputOverlay.Hide();
            CreateNewGroup(inputOverlay.inputField.text);
        });
        inputOverlay.Show();
    }

    /// <summary>
    /// Clears earlier OK listeners so that only user creation runs when OK is pressed.
    /// </summary>
    public void ShowNewNameOverlay()
    {
        inputOverlay.Title = "Neuen Benutzer erstellen...";
        inputOverlay.PlaceholderText = "Neuer Benutzername";
        inputOverlay.Text = "";
        inputOverlay.okayButton.onClick.RemoveAllListeners();
        inputOverlay.okayButton.onClick.AddListener(() =>
        {
            inputOverlay.Hide();
            CreateNewUser(inputOverlay.inputField.text);
        });
        inputOverlay.Show();
    }

    /// <summary>
    /// Trims the name and rejects it if empty. Duplicate and invalid names show a warning and
    /// reopen the overlay.
    /// </summary>
    public void CreateNewGroup(string groupName)
    {
        groupName = groupName.Trim();
        if (groupName != "")
        {
            try
            {
                UserManager.AddGroup(groupName);
                // The empty cache entry must exist before SelectGroup. Otherwise UpdateUsers would
                // find no entry for the new group and draw nothing.
                users.Add(groupName, new string[] { });
                mainController.SelectGroup(groupName);
                UpdateGroups();
            }
            catch (DuplicateException e)
            {
                warningOverlay.Show("Gruppe \"" + groupName + "\" existiert bereits:\nBitte wählen Sie einen neuen Namen!");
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
            warningOverlay.Show("Bitte wählen Sie einen gültigen Gruppennamen!");
            ShowNewGroupOverlay();
        }
    }

    /// <summary>
    /// Adds the user to the currently selected group. Errors are handled the same way as in
    /// CreateNewGroup.
    /// </summary>
    public void CreateNewUser(string userName)
    {
        userName = userName.Trim();
        if (userName != "")
        {
            try
            {
                UserManager.AddUser(mainController.SelectedGroup, userName);
                // Re-reads the group from disk so the cached list includes the new folder. The
                // indexer assignment also adds the key if it was missing.
                users[mainController.SelectedGroup] = UserManager.GetUsers(mainController.SelectedGroup);
                // When no groups were listed before, this re-reads the group list from disk so it
                // reflects the folders as they now are.
                if (groups.Length < 1)
                    UpdateGroups();
                UpdateUsers();
                mainController.SelectUser(userName);
            }
            catch (DuplicateException e)
            {
                warningOverlay.Show("Benutzername \"" + userName + "\" existiert bereits:\nBitte wählen Sie einen neuen Namen!");
                inputOverlay.Show();
            }
            catch (InvalidNameException e)
            {
                warningOverlay.Show("Name enthält ungültige Zeichen!\nErlaubt sind Buchstaben, Zahlen, Leerzeichen, \"_\" oder \"-\"");
                inputOverlay.Show();
            }
        } else
        {
            warningOverlay.Show("Bitte wählen Sie einen gültigen Benutzernamen!");
            ShowNewNameOverlay();
        }
    }
}
