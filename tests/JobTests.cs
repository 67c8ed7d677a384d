using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The program's jobs, each from the start, through the host's scenes and commands.</summary>
public class JobTests
{
    const string Grundformen = "VarioMenu/list/listContent/listButtonPrefab(Clone)#0";
    const string FormenImRaum = "VarioMenu/list/listContent/listButtonPrefab(Clone)#1";
    const string Rotation = "VarioMenu/list/listContent/listButtonPrefab(Clone)#2";

    static string[] Place(string grid, params int[] fields)
    {
        return fields.Select(i => "click VarioController/" + grid + "/varioFields[" + i + "]").ToArray();
    }

    [Fact]
    public void StartAsksForTheKeyThenTheLicenceSetsUpHome()
    {
        using (Session s = new Session("Name: Test Schule\nABCDE-FGHIJ-KLMNO-PQRST\n"))
        {
            string start = s.Do("show");
            Assert.Contains("DemoController/welcomeOverlay: overlay", start);
            Assert.Contains("KeyCodeOverlay/nameInput: input \"Test Schule\"", start);
            Assert.Contains("KeyCodeOverlay/keyCodeInputs[3]: input \"PQRST\"", start);
            Assert.DoesNotContain("usernameLabel", start);

            string home = s.Do("call LicensingManager.CheckLicense", "show");
            Assert.DoesNotContain("KeyCodeOverlay: overlay", home);
            Assert.Contains("LicensingManager/licenseTitleLabel: \"<b>Profi-Version</b>\\nlizensiert für:\"", home);
            Assert.Contains("LicensingManager/licenseHolderLabel: \"Test Schule\"", home);
            Assert.Contains("HomeHelp/Text: \"<b>Hilfe</b>\\nWählen Sie eine Gruppe", home);
            Assert.Contains("UserHomeController/switchUserButton: button; \"Anmelden\"", home);

            s.Restart();
            Assert.Contains("licenseHolderLabel: \"Test Schule\"", s.Do("show"));
        }
    }

    [Fact]
    public void NoKeyKeepsTheKeyOverlayOpen()
    {
        using (Session s = new Session())
        {
            string shown = s.Do("type KeyCodeOverlay/nameInput Test", "call LicensingManager.CheckLicense", "show");
            Assert.Contains("KeyCodeOverlay: overlay", shown);
            Assert.DoesNotContain("licenseTitleLabel", shown);
        }
    }

    [Fact]
    public void ProUsersAreCreatedSelectedAndLoggedOff()
    {
        using (Session s = new Session().Licensed())
        {
            s.Do("call UserMenu.Show", "call UserMenu.ShowNewGroupOverlay", "click InputOverlay/okayButton");
            Assert.Contains("Bitte wählen Sie einen gültigen Gruppennamen!", s.Do("show"));
            s.Do("type InputOverlay/inputField a/b", "click InputOverlay/okayButton");
            Assert.Contains("Name enthält ungültige Zeichen!", s.Do("show"));
            s.Do("type InputOverlay/inputField Klasse", "click InputOverlay/okayButton",
                "call UserMenu.ShowNewGroupOverlay", "type InputOverlay/inputField Klasse", "click InputOverlay/okayButton");
            Assert.Contains("Gruppe \"Klasse\" existiert bereits", s.Do("show"));

            s.Do("click WarningOverlay/okayButton", "call UserMenu.ShowNewNameOverlay", "type InputOverlay/inputField Anna", "click InputOverlay/okayButton",
                "call UserMenu.ShowNewNameOverlay", "type InputOverlay/inputField Ben", "click InputOverlay/okayButton",
                "call UserMenu.ShowNewNameOverlay", "type InputOverlay/inputField Ben", "click InputOverlay/okayButton");
            string shown = s.Do("show");
            Assert.Contains("Benutzername \"Ben\" existiert bereits", shown);
            Assert.Contains("UserMenu/groupListView/listContent/listButtonPrefab(Clone): [x]; \"Klasse\"", shown);
            Assert.Contains("UserHomeController/usernameLabel: \"Ben\"", shown);

            shown = s.Do("click " + Session.PathOf(shown, "Anna"), "show");
            Assert.Contains("UserHomeController/usernameLabel: \"Anna\"", shown);
            Assert.Contains("switchUserButton: button; \"Benutzer wechseln\"", shown);
            Assert.Equal("Klasse", UserManager.Group);
            s.Do("call UserManager.RenameUser Klasse Anna Anni");
            Assert.Equal(("Anni", null), (DataManager.GetUserConfig("Klasse", "Anna").userName, DataManager.GetUserConfig(null, "Anna").userName));

            shown = s.Do("call UserHomeController.OnLogUserOut", "show");
            Assert.DoesNotContain("usernameLabel", shown);
            Assert.DoesNotContain("statisticsButton", shown);
            Assert.Contains("switchUserButton: button; \"Anmelden\"", shown);
        }
    }

    [Fact]
    public void HomeSlotsGetNamesAndAreRenamed()
    {
        using (Session s = new Session().Licensed())
        {
            Assert.Contains("UserMenuHome/userButtons[0]: button; \"Neuer Benutzer...\"", s.Do("call UserHomeController.Setup Home", "show"));
            s.Do("click UserMenuHome/userButtons[0]", "type InputOverlay/inputField a/b", "click InputOverlay/okayButton");
            Assert.Contains("Name enthält ungültige Zeichen!", s.Do("show"));
            string shown = s.Do("type InputOverlay/inputField Mia", "click InputOverlay/okayButton", "show");
            Assert.Contains("UserMenuHome/userButtons[0]: button; \"Mia\"", shown);
            Assert.Contains("UserHomeController/usernameLabel: \"Mia\"", shown);
            Assert.Contains("UserMenuHome/userButtons[1]: button; \"Neuer Benutzer...\"", shown);

            s.Do("call UserHomeController.ShowChangeNameOverlay", "type InputOverlay/inputField  ", "click InputOverlay/okayButton");
            Assert.Contains("Bitte wählen Sie einen gültigen Benutzernamen!", s.Do("show"));
            shown = s.Do("type InputOverlay/inputField Mia B", "click InputOverlay/okayButton", "show");
            Assert.Contains("UserHomeController/usernameLabel: \"Mia B\"", shown);
            Assert.Equal(new[] { "Mia B", null, null, null }, UserManager.GetHomeUserNames());
        }
    }

    [Fact]
    public void VarioMenuListsDatasetsAndRemembersTheUsersSettings()
    {
        using (Session s = new Session().LoggedIn())
        {
            string menu = s.Do("call UserHomeController.OnVario", "click " + FormenImRaum, "show");
            Assert.Contains(Grundformen + ": [ ]; \"001   Grundformen\"", menu);
            Assert.Contains(FormenImRaum + ": [x]; \"002   Formen im Raum\"", menu);
            Assert.Contains("VarioMenu/titleText: \"Formen im Raum\"", menu);
            Assert.Contains("VarioMenu/countText: \"1 Beispiel von 5 Aufgaben\"", menu);
            Assert.Contains("VarioMenu/countInput: input \"1\"", menu);
            Assert.Contains("VarioMenu/toggleStandard: [x]", menu);

            Assert.Contains("Scene VarioExercise", s.Do("click VarioMenu/toggleOrderRandom", "click VarioMenu/toggleShowGridOn", "call VarioMenu.OnClickStart", "show"));
            Assert.Contains("Scene UserHome", s.Do("key Escape", "key Escape", "show"));
            menu = s.Do("call UserHomeController.OnVario", "show");
            Assert.Contains(FormenImRaum + ": [x]", menu);
            Assert.Contains("VarioMenu/toggleOrderRandom: [x]", menu);
            Assert.Contains("VarioMenu/toggleShowGridOn: [x]", menu);
            Assert.Contains("VarioMenu/toggleTemplateRight: [x]", menu);
        }
    }

    [Fact]
    public void VarioExerciseMarksCorrectWrongMisplacedAndMissingFields()
    {
        using (Session s = new Session())
        {
            s.Do("call Overlay.Hide", "call UserHomeController.OnVario", "call VarioMenu.OnClickStart", "click VarioController/palette/varioFields[0]");
            s.Do(Place("rightGrid", 0, 4));
            s.Do("click VarioController/palette/varioFields[1]");
            s.Do(Place("rightGrid", 5, 9, 9));
            string shown = s.Do("show");
            Assert.Contains("VarioController/leftGrid: grid 0___1_____2_____", shown);
            Assert.Contains("VarioController/rightGrid: grid 0___01__________", shown);
            Assert.Contains("VarioController/nextButton: button; \"Fertig\"", shown);

            shown = s.Do("call VarioController.Next", "show");
            Assert.Contains("VarioController/rightGrid: grid 0___01__________ (4=Wrong 5=Misplaced 10=Missing)", shown);
            Assert.Contains("VarioController/nextButton: button; \"Beenden\"", shown);
            Assert.Contains("resultView/correctCountLabel: \"0 von 1\"", s.Do("call VarioController.Next", "show"));
            Assert.Contains("Scene VarioMenu", s.Do("key Escape", "show"));
        }
    }

    [Fact]
    public void MentalRotationPaletteRotatesTheChosenIcon()
    {
        using (Session s = new Session())
        {
            string shown = s.Do("call Overlay.Hide", "call UserHomeController.OnVario", "click " + Rotation, "call VarioMenu.OnClickStart", "show");
            Assert.Contains("VarioController/paletteMR: palette of 4 icons", shown);
            Assert.DoesNotContain("VarioController/palette:", shown);

            s.Do("click VarioController/paletteMR/varioFields[0]", "click VarioController/rightGrid/varioFields[0]",
                "call VarioPaletteController.Rotate", "call VarioPaletteController.Rotate", "click VarioController/rightGrid/varioFields[2]",
                "click VarioController/paletteMR/varioFields[1]", "call VarioPaletteController.Rotate", "click VarioController/rightGrid/varioFields[9]",
                "call VarioPaletteController.Select 2", "click VarioController/rightGrid/varioFields[3]", "call VarioPaletteController.Rotate", "click VarioController/rightGrid/varioFields[4]");
            Assert.Contains("VarioController/rightGrid: grid 0_289____5______ (2=Wrong 3=Misplaced 4=Misplaced 9=Wrong 14=Missing)", s.Do("call VarioController.Next", "show"));
        }
    }

    [Fact]
    public void UsersResultIsSavedAfterTenPlacementsWithAWarningAtTheLimit()
    {
        using (Session s = new Session().LoggedIn())
        {
            s.Do("call UserHomeController.OnVario", "call VarioMenu.OnClickStart");
            s.Do(Place("rightGrid", 0, 1, 2, 3, 4, 5, 6, 7, 8));
            s.Do("call VarioController.Next", "call VarioController.Next");
            Assert.Null(DataManager.Load("Klasse", "Anna").data);

            VarioStatisticsData full = new VarioStatisticsData();
            for (int i = 0; i < 499; i++)
                full.AddData(new VarioStatisticsEntry());
            DataManager.Save("Klasse", "Anna", full);
            s.Do("key Escape", "call VarioMenu.OnClickStart");
            s.Do(Place("rightGrid", 0, 1, 2, 3, 4, 5, 6, 7, 8, 9));
            s.Do("call VarioController.Next", "call VarioController.Next");
            VarioStatisticsEntry saved = DataManager.Load("Klasse", "Anna").data.Last();
            Assert.Equal(500, saved.nr);
            Assert.Equal("Grundformen", saved.datasetName);
            Assert.Equal(new[] { "0000000000______" }, saved.answers);

            Assert.Contains("Das Limit der Statistikeinträge für den Benutzer \"Anna\" ist erreicht!", s.Do("key Escape", "show"));
            Assert.Contains("Scene VarioMenu", s.Do("key Escape", "show"));
        }
    }

    [Fact]
    public void ResultsShowCountsPaletteStatisticsAndHeatmaps()
    {
        using (Session s = new Session())
        {
            s.Do("call Overlay.Hide", "call UserHomeController.OnVario", "call VarioMenu.OnClickStart", "click VarioController/palette/varioFields[0]");
            s.Do(Place("rightGrid", 0, 4, 7));
            string results = s.Do("call VarioController.Next", "call VarioController.Next", "show");
            Assert.Contains("resultView/iconsTotalCountLabel: \"3\"", results);
            Assert.Contains("resultView/iconsPlacedCountLabel: \"3\"", results);
            Assert.Contains("resultView/iconsAndPositionsPercentageLabel: \"33%\"", results);
            Assert.Contains("resultView/positionsCorrectPercentageLabel: \"33%\"", results);
            Assert.Contains("resultView/positionsWrongCountLabel: \"1\"", results);
            Assert.Contains("resultView/forgottenPercentageLabel: \"33%\"", results);
            Assert.Contains("resultView/answerGrid: grid 0___0__0________ (4=Wrong 7=Misplaced 10=Missing)", results);
            Assert.Contains("resultView/answerGridLabel: \"1 / 1\"", results);
            Assert.Contains("resultView/nextAnswerButton: button (disabled)", results);
            Assert.Contains("paletteStatistics/elements[0]/wrongCountLabel: \"+2\"", results);
            Assert.Contains("paletteStatistics/elements[1]/missedCountLabel: \"-1\"", results);
            Assert.Contains("gridStatisticsCorrect/elements[4]/label: \"0/1\"", results);
            Assert.Contains("gridStatisticsPositions/elements[10]/label: \"1\"", results);
            Assert.DoesNotContain("gridStatisticsPositions/elements[7]/label", results);

            results = s.Do("click VarioController/resultView/showPlacedToggle", "show");
            Assert.Contains("resultView/showMissedToggle: [ ]", results);
            Assert.Contains("gridStatisticsPositions/elements[7]/label: \"1\"", results);
        }
    }

    [Fact]
    public void PuzzleMenuListsPuzzlesAndStartsTheChosenOne()
    {
        using (Session s = new Session())
        {
            string menu = s.Do("call Overlay.Hide", "call UserHomeController.OnPuzzle", "click PuzzleMenu/list/listContent/listButtonPrefab(Clone)#1", "show");
            Assert.Contains("PuzzleMenu/list/listContent/listButtonPrefab(Clone)#0: [ ]; \"001   Tiere\"", menu);
            Assert.Contains("PuzzleMenu/titleText: \"Landschaften\"", menu);
            Assert.Contains("PuzzleMenu/countText: \"1 Beispiel von 2 Aufgaben\"", menu);
            Assert.Contains("Scene VarioPuzzleExercise", s.Do("call PuzzleMenu.OnClickStart", "show"));
            Assert.Equal("Puzzle/Landschaften", PuzzleSettings.instance.dataset);
            Assert.Contains("Scene VarioPuzzleMenu", s.Do("key Escape", "show"));
            Assert.Contains("Scene UserHome", s.Do("key Escape", "show"));
        }
    }

    [Fact]
    public void PuzzleIsTestedAgainstTheImagesTileOrder()
    {
        using (Session s = new Session())
        {
            s.Do("call Overlay.Hide", "call UserHomeController.OnPuzzle", "call PuzzleMenu.OnClickStart");
            Assert.Contains("PuzzleController/paletteController: palette of 16 icons", s.Do("show"));
            for (int i = 0; i < 15; i++)
                s.Do("click PuzzleController/paletteController/varioFields[" + i + "]", "click PuzzleController/rightGrid/varioFields[" + i + "]");
            string shown = s.Do("call PuzzleController.Next", "show");
            Assert.Contains("PuzzleController/rightGrid: grid 0123456789abcde_ (15=Missing)", shown);
            Assert.Contains("PuzzleController/nextButton: button; \"Beenden\"", shown);
            shown = s.Do("call PuzzleController.Next", "show");
            Assert.Contains("resultView/iconsAndPositionsCountLabel: \"15\"", shown);
            Assert.Contains("resultView/forgottenCountLabel: \"1\"", shown);
        }
    }

    [Fact]
    public void StatisticsListEntriesNewestFirstWithDetailsAndExport()
    {
        using (Session s = new Session().LoggedIn())
        {
            foreach (string dataset in new[] { Grundformen, FormenImRaum })
            {
                s.Do("call UserHomeController.OnVario", "click " + dataset, "call VarioMenu.OnClickStart");
                s.Do(Place("rightGrid", 0, 1, 2, 3, 4, 5, 6, 7, 8, 9));
                s.Do("call VarioController.Next", "call VarioController.Next", "key Escape", "key Escape");
            }
            s.Do("call UserHomeController.OnPuzzle", "call PuzzleMenu.OnClickStart", "click PuzzleController/paletteController/varioFields[3]");
            for (int i = 0; i < 10; i++)
                s.Do("click PuzzleController/rightGrid/varioFields[" + i + "]");
            s.Do("call PuzzleController.Next", "call PuzzleController.Next", "key Escape", "key Escape");

            string list = s.Do("click UserHomeController/statisticsButton", "show");
            Assert.Contains("VarioStatisticsController/entryCounterLabel: \"2/500\"", list);
            Assert.Contains("listButtonPrefab(Clone)#0/titleTextElement: \"Formen im Raum\"", list);
            Assert.Contains("listButtonPrefab(Clone)#1/titleTextElement: \"Grundformen\"", list);
            Assert.DoesNotContain("tabs[1]", list);

            string details = s.Do("click VarioStatisticsController/list/listContent/listButtonPrefab(Clone)#1/button", "show");
            Assert.Contains("VarioStatisticsController/settingsDatasetNameLabel: \"Grundformen\"", details);
            Assert.Contains("resultView/answerGrid: grid 0000000000______", details);

            list = s.Do("click VarioStatisticsController/showPuzzleStatisticsToggle", "show");
            Assert.Contains("VarioStatisticsController/entryCounterLabel: \"1/500\"", list);
            Assert.Contains("listButtonPrefab(Clone)#0/titleTextElement: \"Tiere\"", list);
            Assert.DoesNotContain("listButtonPrefab(Clone)#1/titleTextElement", list);

            s.Do("call VarioStatisticsController.ShowExportOverlay", "type VarioStatisticsController/filenameInput a/b", "call VarioStatisticsController.OnExport");
            Assert.Contains("Dateiname enthält ungültige Zeichen!", s.Do("show"));
            s.Do("type VarioStatisticsController/filenameInput Bericht", "call VarioStatisticsController.OnExport");
            string[] csv = File.ReadAllLines(Path.Combine(s.DataPath, "Export", "Bericht.csv"));
            Assert.StartsWith("Datum;\"Datensatz\";\"Reihenfolge\"", csv[0]);
            Assert.EndsWith(";\"Tiere\";fest;re;n;1;1;0;16;1;9;0;6", csv[1]);
            Assert.Equal(2, csv.Length);
        }
    }

    [Fact]
    public void EditorSavesLoadsAndStepsThroughExercises()
    {
        using (Session s = new Session())
        {
            s.Do("call Overlay.Hide", "call LoadScene.Load VarioEditor",
                "click VarioEditor/backgroundsList/listContent/listButtonPrefab(Clone)#1", "click VarioEditor/palettesList/listContent/listButtonPrefab(Clone)#1",
                "click VarioEditor/paletteController/varioFields[2]", "click VarioEditor/grid/varioFields[0]", "click VarioEditor/grid/varioFields[5]",
                "call VarioEditor.AddExercise", "click VarioEditor/grid/varioFields[3]", "call VarioEditor.AddExercise", "call VarioEditor.RemoveExercise");
            string shown = s.Do("key LeftArrow", "show");
            Assert.Contains("VarioEditor/grid: grid 2____2__________", shown);
            Assert.Contains("VarioEditor/list/listContent/listButtonPrefab(Clone)#0: [x]; \"Aufgabe 1\"", shown);
            Assert.DoesNotContain("Aufgabe 3", shown);
            Assert.Contains("VarioEditor/grid: grid ___2____________", s.Do("key RightArrow", "show"));

            s.Do("type VarioEditor/nameInput a/b", "click VarioEditor/grid/varioFields[15]", "call VarioEditor.Save");
            Assert.Contains("Name enthält ungültige Zeichen!", s.Do("show"));
            s.Do("type VarioEditor/nameInput Mein Satz", "call VarioEditor.Save", "call VarioEditor.New", "type VarioEditor/nameInput Mein Satz", "call VarioEditor.SaveAs");
            Assert.Contains("Datensatz \"Mein Satz\" existiert bereits", s.Do("show"));
            Assert.Equal(new[] { "2____2__________", "___2___________2" }, VarioCustomManager.LoadData("Mein Satz").exercises);

            s.Do("click VarioEditor/grid/varioFields[1]", "call VarioEditor.Load");
            Assert.Contains("VarioEditor/saveOverlay: overlay", s.Do("show"));
            shown = s.Do("click VarioEditor/saveOverlay/okayButton", "click VarioEditor/datasetsList/listContent/listButtonPrefab(Clone)", "show");
            Assert.Contains("VarioEditor/nameInput: input \"Mein Satz\"", shown);
            Assert.Contains("VarioEditor/grid: grid 2____2__________", shown);
            Assert.Contains("VarioEditor/list/listContent/listButtonPrefab(Clone)#1: [ ]; \"Aufgabe 2\"", shown);
            Assert.Contains("VarioEditor/backgroundsList/listContent/listButtonPrefab(Clone)#1: [x]; \"Dunkel\"", shown);
            Assert.Contains("VarioEditor/palettesList/listContent/listButtonPrefab(Clone)#1: [x]; \"Rotation\"", shown);
            Assert.Contains("Scene UserHome", s.Do("key Escape", "show"));
        }
    }

    [Fact]
    public void CustomDatasetIsListedPreviewedPlayedAndDeleted()
    {
        using (Session s = new Session())
        {
            s.Do("call Overlay.Hide", "call LoadScene.Load VarioEditor", "click VarioEditor/grid/varioFields[0]",
                "type VarioEditor/nameInput Eigener", "call VarioEditor.Save", "key Escape");
            string menu = s.Do("call UserHomeController.OnVario", "click VarioMenu/toggleCustom", "show");
            Assert.Contains("VarioMenu/customList/listContent/listButtonPrefab(Clone): [x]; \"Eigener\"", menu);
            Assert.Contains("VarioMenu/titleText: \"Eigener\"", menu);
            Assert.Contains("VarioMenu/countText: \"1 Beispiel von 1 Aufgaben\"", menu);
            string preview = Path.Combine(VarioCustomManager.GetPreviewPath(), "Eigener.png");
            Texture2D shownPreview = new Texture2D(1, 1);
            shownPreview.LoadImage(File.ReadAllBytes(preview));
            Assert.Equal(512, shownPreview.width);

            Assert.Contains("VarioController/leftGrid: grid 0_______________", s.Do("call VarioMenu.OnClickStart", "show"));
            s.Do("call VarioCustomManager.Delete Eigener");
            Assert.False(File.Exists(preview));
            Assert.Empty(VarioCustomManager.GetCustomDatasets());
        }
    }

    [Fact]
    public void ControlsAndDemoHomeButtons()
    {
        using (Session s = new Session())
        {
            Assert.Contains("DemoHome/varioTitleLabel: \"Variograph Plus Home (Demo)\"", s.Do("show"));
            Assert.Equal(1, Scenes.Components<CustomCanvasScaler>().Single().matchWidthOrHeight);
            Assert.Contains("Scene VarioMenu", s.Do("call DemoHome.OnVario", "show"));
            Assert.Contains("Scene UserHome", s.Do("key Escape", "show"));
            Assert.Contains("Scene VarioPuzzleMenu", s.Do("call DemoHome.OnPuzzle", "show"));
            s.Do("key Escape", "call DemoHome.Quit");
            Assert.True(Application.quitting);
            Assert.Contains("Scene VarioEditor", s.Do("call LoadScene.Load VarioEditor", "show"));

            ToggleButtonGroup group = new GameObject("group").AddComponent<ToggleButtonGroup>();
            Button[] buttons = Enumerable.Range(0, 3).Select(i => (Button)Scenes.Create(group.transform, "b" + i, typeof(Button))).ToArray();
            group.Init();
            Assert.Equal(new[] { false, true, true }, buttons.Select(b => b.interactable));
            buttons[2].onClick.Invoke();
            Assert.Equal(2, group.selection);
            Assert.Equal(new[] { true, true, false }, buttons.Select(b => b.interactable));
        }
    }
}
