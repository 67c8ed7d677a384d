/*
 * Provides the Home-license picker: four fixed slot buttons, each showing the slot's stored name
 * or a placeholder for an empty slot. Show loads the fixed slot ids and takes over the screen only
 * while no user is logged in. Choosing a slot selects it through mainController, and an empty slot
 * then opens the rename overlay so it gets a name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UserMenuHome : MonoBehaviour
{
    public UserHomeController mainController;
    public GameObject mainMenuContainer;
    public GameObject userMenuContainer;
    public Button[] userButtons;
    public Image[] buttonImages;
    public Sprite userSprite;
    public Sprite addUserSprite;
    public RectTransform listButtonPrefab;
    public InputOverlay inputOverlay;
    public WarningOverlay warningOverlay;
    public KeyCodeOverlay keyCodeOverlay;

    public Text licenseTitleLabel;
    public Text licenseHolderLabel;

    public UnityEvent onSelectUser;

    string[] users;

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

    public void Show()
    {
        users = UserManager.GetHomeUsers();
        UpdateUsers();

        if (string.IsNullOrEmpty(UserManager.User))
        {
            mainMenuContainer.SetActive(false);
            userMenuContainer.SetActive(true);
        }
    }

    public void Hide()
    {
        mainMenuContainer.SetActive(true);
        userMenuContainer.SetActive(false);
    }

    /// <summary>
    /// Does nothing until Show has loaded the slot ids. Listeners are replaced on each call so a
    /// button never fires for an outdated slot state.
    /// </summary>
    public void UpdateUsers()
    {
        if (users == null)
            return;

        string[] userNames = UserManager.GetHomeUserNames();

        for (int i = 0; i < userNames.Length; ++i)
        {
            string user = users[i];

            bool isNewUser = string.IsNullOrEmpty(userNames[i]);
            // An empty stored name marks an unused slot. Its button gets the add sprite and 75%
            // opacity.
            string name = isNewUser ? "Neuer Benutzer..." : userNames[i];

            if (i < userButtons.Length)
            {
                userButtons[i].GetComponentInChildren<Text>().text = name;
                buttonImages[i].sprite = isNewUser ? addUserSprite : userSprite;
                Color col = buttonImages[i].color;
                col.a = isNewUser ? 0.75f : 1f;
                buttonImages[i].color = col;

                userButtons[i].onClick.RemoveAllListeners();
                // The closure captures this iteration's locals, so each button keeps its own slot
                // id and label.
                userButtons[i].onClick.AddListener(() => {
                    OnUserSelected(isNewUser, user, name);
                });
            }
        }
    }

    /// <summary>
    /// For an empty slot, the placeholder label becomes the alias until the rename overlay stores a
    /// real name. Hide then shows the main menu again.
    /// </summary>
    void OnUserSelected(bool newUser, string user, string name)
    {
        mainController.SelectUser(user, name);

        if (newUser)
        {
            mainController.ShowChangeNameOverlay();
        }

        Hide();
    }
}
