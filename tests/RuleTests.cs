using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    static T Make<T>() where T : Component
    {
        Engine.building++;
        Component c;
        try { c = Scenes.Create(null, typeof(T).Name, typeof(T)); }
        finally { Engine.building--; }
        Engine.AwakeTree(c.gameObject);
        Engine.StartPass();
        return (T)c;
    }

    static VarioPalette Formen => Resources.Load<VarioPalette>("Palettes/Formen");

    static string[] Triggers(VarioGrid grid, int count) => grid.varioFields.Take(count).Select(f => f.GetComponent<Animator>().trigger).ToArray();

    [Fact]
    public void UserDataKeepsConfigsHomeSlotsApartAndStatisticsLimited()
    {
        using (new Session())
        {
            Assert.True(string.IsNullOrEmpty(DataManager.GetUserConfig(null, "User 1").userName));
            Assert.Empty(DataManager.Load(null, "User 1").data ?? new VarioStatisticsEntry[0]);
            Assert.Empty(DataManager.LoadPuzzleStatistics(null, "User 1").data ?? new PuzzleStatisticsEntry[0]);

            VarioSettingsData settings = new VarioSettingsData { dataset = "Grundformen", exerciseCount = 1, templateOnLeft = true, customTabSelected = true };
            DataManager.SetUserConfig(null, "User 1", new UserConfig { userName = "Anna", lastVarioSettings = settings });
            UserManager.AddGroup("Klasse");
            DataManager.SetUserConfig("Klasse", "User 1", new UserConfig { userName = "Ben" });
            UserConfig read = DataManager.GetUserConfig(null, "User 1");
            Assert.Equal(("Anna", "Grundformen", 1, true, true), (read.userName, read.lastVarioSettings.dataset,
                read.lastVarioSettings.exerciseCount, read.lastVarioSettings.templateOnLeft, read.lastVarioSettings.customTabSelected));
            Assert.Equal(new[] { "Klasse" }, UserManager.GetGroups());
            Assert.Equal(new[] { "Anna", null, null, null }, UserManager.GetHomeUserNames());

            VarioStatisticsData stats = new VarioStatisticsData();
            for (int i = 0; i < 501; i++)
                stats.AddData(new VarioStatisticsEntry { exercises = new[] { "0_______________" } });
            Assert.Equal(Enumerable.Range(2, 500), stats.data.Select(e => e.nr));
            DataManager.Save(null, "User 1", stats);
            PuzzleStatisticsData puzzle = new PuzzleStatisticsData();
            puzzle.AddData(new PuzzleStatisticsEntry { exercises = new[] { 3 } });
            DataManager.SavePuzzleStatistics(null, "User 1", puzzle);
            VarioStatisticsData loaded = DataManager.Load(null, "User 1");
            Assert.Equal((500, 2, "0_______________"), (loaded.data.Length, loaded.data[0].nr, loaded.data[0].exercises[0]));
            Assert.Equal(new[] { 3 }, DataManager.LoadPuzzleStatistics(null, "User 1").data.Single().exercises);
        }
    }

    [Fact]
    public void ToggleGroupKeepsOneOnAndFiresOnlyOnChange()
    {
        using (new Session())
        {
            CustomToggleGroup group = new GameObject("g").AddComponent<CustomToggleGroup>();
            List<string> log = new List<string>();
            CustomToggle[] t = new CustomToggle[3];
            for (int i = 0; i < 3; i++)
            {
                int n = i;
                t[i] = new GameObject("t").AddComponent<CustomToggle>();
                t[i].group = group;
                t[i].onValueChanged.AddListener(v => log.Add(n + (v ? "+" : "-")));
                t[i].onTurnOn.AddListener(() => log.Add(n + "on"));
            }
            t[0].IsOn = true;
            t[1].IsOn = true;
            t[1].IsOn = true;
            t[2].IsOn = false;
            Assert.Equal(new[] { "0+", "0on", "0-", "1+", "1on" }, log);
            Assert.Equal(new[] { false, true, false }, t.Select(x => x.IsOn));

            log.Clear();
            t[1].OnPointerClick(null);
            Assert.True(t[1].IsOn);
            group.allowNoSelection = true;
            t[1].OnPointerClick(null);
            t[2].group = null;
            t[2].IsOn = true;
            t[2].OnPointerClick(null);
            Assert.Equal(new[] { "1-", "2+", "2on", "2-" }, log);
            Assert.DoesNotContain(t, x => x.IsOn);
        }
    }

    [Fact]
    public void CustomDatasetsSaveLoadCachePreviewsAndDelete()
    {
        using (new Session())
        {
            VarioCustomData data = new VarioCustomData { nr = "007", name = "Test", background = "Backgrounds/Hell", palette = "Palettes/Formen",
                exercises = new[] { "0_______________", "_1______________" } };
            VarioCustomManager.Save(data);
            Assert.Equal(new[] { "Test" }, VarioCustomManager.GetCustomDatasets());
            VarioDataset set = VarioCustomManager.Load("Test");
            Assert.Equal(("Test", "007", 2, 16), (set.name, set.nr, set.exercises.Length, set.palette.icons.Length));
            Assert.NotNull(set.background);

            string file = Path.Combine(VarioCustomManager.GetPreviewPath(), "Test.png");
            Texture2D preview = VarioCustomManager.LoadPreview("Test");
            Assert.Equal((512, 512), (preview.width, preview.height));
            Color[] pixels = preview.GetPixels();
            Assert.True(pixels[470 * 512 + 40].g < 0.5f && pixels[40 * 512 + 470].g > 0.8f);
            Assert.True(File.Exists(file));
            File.WriteAllBytes(file, new Texture2D(1, 1).EncodeToPNG());
            Assert.Equal(1, VarioCustomManager.LoadPreview("Test").width);
            VarioCustomManager.CleanPreviews();
            Assert.Equal(512, VarioCustomManager.LoadPreview("Test").width);

            VarioCustomManager.Delete("Test");
            Assert.Empty(VarioCustomManager.GetCustomDatasets());
            Assert.False(File.Exists(file));
            data.name = "a/b";
            Assert.Throws<InvalidNameException>(() => VarioCustomManager.Save(data));
            Assert.Empty(VarioCustomManager.GetCustomDatasets());
        }
    }

    [Fact]
    public void GridTestMarksEachFieldAgainstSolution()
    {
        using (new Session())
        {
            VarioPalette palette = Formen;
            VarioGrid grid = Make<VarioGrid>();
            grid.SetValues("01_2____________");
            grid.Test("03__4___________", palette);
            Assert.Equal(new[] { "Normal", "Wrong", "Normal", "Misplaced", "Missing", "Normal" }, Triggers(grid, 6));
            Assert.Same(palette.icons[3], grid.varioFields[1].GetIconOverlay().sprite);
            Assert.Same(palette.icons[4], grid.varioFields[4].GetIconOverlay().sprite);
            Assert.DoesNotContain(grid.varioFields, f => f.IsInteractable());
        }
    }

    [Fact]
    public void ResultViewCountsPercentagesAndBrowsesAnswers()
    {
        using (new Session())
        {
            VarioPalette palette = Formen;
            VarioResultView view = Make<VarioResultView>();
            view.SetPalette(palette);
            string[] exercises = { "01______________", "0123____________" };
            string[] answers = { "01______________", "05_36___________" };
            VarioResults results = view.ShowResults(exercises, answers);
            Assert.Equal(new VarioResults { totalCount = 2, correctCount = 1, iconsTotalCount = 6, iconsPlacedCount = 6, iconAndPositionCorrectCount = 4,
                positionCorrectCount = 1, positionWrongCount = 1, forgottenCount = 1 }, results);
            Assert.Equal(new[] { "1 von 2", "50%", "67%", "17%" }, new[] { view.correctCountLabel, view.correctPercentageLabel,
                view.iconsAndPositionsPercentageLabel, view.forgottenPercentageLabel }.Select(l => l.text));

            Assert.Equal(("1 / 2", answers[0]), (view.answerGridLabel.text, view.answerGrid.GetValues()));
            Assert.False(view.previousAnswerButton.interactable);
            view.ShowNextAnswer();
            view.ShowNextAnswer();
            Assert.Equal(("2 / 2", answers[1]), (view.answerGridLabel.text, view.answerGrid.GetValues()));
            Assert.Equal(new[] { "Normal", "Wrong", "Missing", "Normal", "Misplaced" }, Triggers(view.answerGrid, 5));
            Assert.Same(palette.icons[5], view.answerGrid.varioFields[1].GetIcon().sprite);
            Assert.False(view.nextAnswerButton.interactable);
        }
    }

    [Fact]
    public void PaletteAndGridStatisticsTally()
    {
        using (new Session())
        {
            string[] exercises = { "012_____________", "5_______________" };
            string[] answers = { "0_34____________", "________________" };
            VarioPalette palette = Formen;
            PaletteStatistics stats = Make<PaletteStatistics>();
            stats.SetIcons(palette.icons);
            stats.Evaluate(exercises, answers);
            string Labels(PaletteStatisticsElement e) => e.correctCountLabel.gameObject.activeSelf
                ? e.correctCountLabel.text + " " + e.wrongCountLabel.text + " " + e.missedCountLabel.text : "hidden";
            Assert.Equal(new[] { "1 0 0", "0 0 -1", "0 0 -1", "0 +1 0", "0 +1 0", "hidden" }, stats.elements.Take(6).Select(Labels));
            Assert.Equal("hidden", Labels(stats.elements[15]));
            Assert.Same(palette.icons[15], stats.elements[15].icon.sprite);

            GridStatistics grid = Make<GridStatistics>();
            grid.SetData(exercises, answers);
            string[] Shown(GridStatistics.HeatmapMode mode)
            {
                grid.ShowHeatmap(mode);
                return grid.elements.Take(5).Select(e => e.label.text).ToArray();
            }
            Assert.Equal(new[] { "1/1", "0/1", "0/1", "", "" }, Shown(GridStatistics.HeatmapMode.Icons));
            Assert.Equal(new[] { "0", "1", "0", "", "" }, Shown(GridStatistics.HeatmapMode.Missed));
            Assert.Equal(new[] { "0", "0", "1", "1", "" }, Shown(GridStatistics.HeatmapMode.Positions));
        }
    }

    [Fact]
    public void PuzzlePaletteCutsImageRowByRowFromTop()
    {
        Texture2D image = Resources.Load<Texture2D>("Puzzle/Bilder/Katze");
        Sprite[] icons = VarioPalette.CreateFromImage(image).icons;
        Assert.Equal(16, icons.Length);
        Assert.All(icons, s => Assert.Equal((image, 16f, 16f), (s.texture, s.rect.width, s.rect.height)));
        Assert.Equal(new[] { (0f, 48f), (16f, 32f), (48f, 0f) }, new[] { 0, 5, 15 }.Select(i => (icons[i].rect.x, icons[i].rect.y)));
    }
}
