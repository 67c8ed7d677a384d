using System;
using System.Text.RegularExpressions;
using System.IO;

public class ExportCSV
{
	const string DELIMITER = ";";

	public static void CheckFilename(string name)
	{
		// Check for invalid characters
		if (Regex.IsMatch(name, @"[^\p{L}0-9-_ ()]"))
			throw new InvalidNameException();
	}

	public static void Export(StatisticsEntry[] entries, string filename)
	{
		CheckFilename(filename);

		string exportPath = DataManager.GetExportPath();
		string path = Path.Combine (exportPath, filename + ".csv");
		if (!Directory.Exists(exportPath))
			Directory.CreateDirectory(exportPath);

		// Write header
		string csv = "";
		string header = "Datum" + DELIMITER + Text("Datensatz") + DELIMITER + Text("Reihenfolge") + DELIMITER + Text("Vorlage") + DELIMITER + Text("Raster") + DELIMITER + Text("Aufgaben") +
						DELIMITER + Text("Bearbeitet") + DELIMITER + Text("R Seiten") + DELIMITER + Text("Icons") + DELIMITER + Text("R Pos.+Icon") + DELIMITER + Text("R Pos.") + DELIMITER + Text("F Pos.") + DELIMITER + Text("Auslassungen");
		csv += header;
		// Write data
		foreach (var e in entries)
		{
			VarioResults r = e.summary;
			DateTime time = DateTime.Parse(e.date);
			string line = time.ToString("yyyy-MM-dd") + DELIMITER +
						  Text(e.datasetName) + DELIMITER +
						  (e.settings.randomOrder ? "zufall" : "fest") + DELIMITER +
						  (e.settings.templateOnLeft ? "li" : "re") + DELIMITER +
						  (e.settings.showGrid ? "j" : "n") + DELIMITER +
						  e.settings.exerciseCount + DELIMITER +
						  e.answers.Length + DELIMITER +
						  r.correctCount + DELIMITER +
						  r.iconsTotalCount + DELIMITER +
						  r.iconAndPositionCorrectCount + DELIMITER +
						  r.positionCorrectCount + DELIMITER +
						  r.positionWrongCount + DELIMITER +
						  r.forgottenCount;
			csv += "\n" + line;
		}

		File.WriteAllText(path, csv);
	}

	static string Text(string text)
	{
		return string.Format("\"{0}\"", text);
	}
}
