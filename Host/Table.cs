/*
 * What the Unity editor would have set by hand in each scene: the catalogues, the mental-rotation
 * palette, the toggles' groups, the help texts and the few listeners that the code relies on.
 */
using System.Linq;
using UnityEngine;

public static class Table
{
    public static void UserHome()
    {
        HomeHelp help = Scenes.Root<HomeHelp>();
        help.ProText = "<b>Hilfe</b>\nWählen Sie eine Gruppe und einen Benutzer oder legen Sie neue an. Die Ergebnisse angemeldeter Benutzer werden in der Statistik gespeichert.";
        help.HomeText = "<b>Hilfe</b>\nWählen Sie einen der vier Benutzer oder geben Sie einem freien Platz einen Namen. Die Ergebnisse angemeldeter Benutzer werden in der Statistik gespeichert.";
        Scenes.Root<UserHomeController>().editorButton.onClick.AddListener(() => Scenes.Root<LoadScene>().Load("VarioEditor"));
    }

    public static void VarioMenu()
    {
        VarioMenu menu = Scenes.Root<VarioMenu>();
        menu.catalogue = Resources.Load<Catalogue>("VarioCatalogue");
        Pair(menu.toggleOrder, menu.toggleOrderRandom);
        Pair(menu.toggleTemplateLeft, menu.toggleTemplateRight);
        Pair(menu.toggleShowGridOff, menu.toggleShowGridOn);
        Pair(menu.toggleStandard, menu.toggleCustom);
        menu.toggleStandard.onTurnOn.AddListener(menu.OnChoseStandard);
        menu.toggleCustom.onTurnOn.AddListener(menu.OnChoseCustom);
    }

    public static void VarioExercise()
    {
        VarioController controller = Scenes.Root<VarioController>();
        VarioPaletteController rotation = controller.paletteMR;
        rotation.mentalRotation = true;
        foreach (VarioField field in rotation.varioFields.Skip(4))
            Engine.DestroyNow(field.gameObject);
        rotation.varioFields = rotation.varioFields.Take(4).ToArray();
        ResultView(controller.resultView);
    }

    public static void PuzzleMenu()
    {
        PuzzleMenu menu = Scenes.Root<PuzzleMenu>();
        menu.catalogue = Resources.Load<Catalogue>("PuzzleCatalogue");
        Pair(menu.toggleOrder, menu.toggleOrderRandom);
        Pair(menu.toggleTemplateLeft, menu.toggleTemplateRight);
        Pair(menu.toggleShowGridOff, menu.toggleShowGridOn);
    }

    public static void PuzzleExercise()
    {
        ResultView(Scenes.Root<PuzzleController>().resultView);
    }

    public static void Statistics()
    {
        VarioStatisticsController statistics = Scenes.Root<VarioStatisticsController>();
        Scenes.Fill(statistics.listButtonPrefab.gameObject.AddComponent<VarioStatisticsListButton>());
        Group(statistics.tabsToggleGroup, statistics.tabs);
        Group(statistics.showToggleGroup, statistics.showVarioStatisticsToggle, statistics.showPuzzleStatisticsToggle);
        Group(statistics.overviewTabs, statistics.overviewTab);
        ResultView(statistics.resultView);
    }

    public static void Editor()
    {
        VarioEditor editor = Scenes.Root<VarioEditor>();
        editor.palettesCatalogue = Resources.Load<Catalogue>("PaletteCatalogue");
        editor.backgroundsCatalogue = Resources.Load<Catalogue>("BackgroundCatalogue");
    }

    static void ResultView(VarioResultView view)
    {
        Group(view.positionsToggleGroup, view.showMissedToggle, view.showPlacedToggle);
    }

    static void Group(CustomToggleGroup group, params CustomToggle[] toggles)
    {
        foreach (CustomToggle toggle in toggles)
            toggle.group = group;
    }

    /// <summary>Two toggles of which one is on: a group of their own beside them.</summary>
    static void Pair(CustomToggle first, CustomToggle second)
    {
        GameObject group = new GameObject(first.name + "Group");
        group.transform.SetParent(first.transform.parent, false);
        Group(group.AddComponent<CustomToggleGroup>(), first, second);
    }
}
