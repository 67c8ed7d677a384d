/*
 * Counts, for each of sixteen icons, how often it was placed correctly, placed wrongly, or left
 * out across a batch of answered exercises. Each exercise and its answer are 16-character strings,
 * one character per tile of the 4×4 grid. A character is either a hex digit naming an icon index
 * (0–F) or '_' for an empty tile. SetIcons fills the icon images in element order, and Evaluate
 * writes the tallies into the same elements by index, so element i always stands for icon i.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PaletteStatistics : MonoBehaviour
{
    public Color neutralColor;
    public Color correctColor;
    public Color wrongColor;

    public PaletteStatisticsElement[] elements;

    /// <summary>
    /// Assumes icons holds at least as many sprites as there are elements.
    /// </summary>
    public void SetIcons(Sprite[] icons)
    {
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].icon.sprite = icons[i];
        }
    }

    /// <summary>
    /// Pairs exercises[i] with answers[i], so exercises must be at least as long as answers. Hex
    /// parsing means a character that is neither '_' nor a hex digit throws a FormatException.
    /// </summary>
    public void Evaluate(string[] exercises, string[] answers)
    {
        int[] totalCount = new int[16];
        int[] missedCount = new int[16];
        int[] wrongCount = new int[16];
        int[] correctCount = new int[16];

        for (int i = 0; i < answers.Length; i++)
        {
            string exercise = exercises[i];
            string answer = answers[i];

            // An answer of sixteen underscores means nothing was placed, so it adds nothing, not
            // even misses.
            if ("________________" == answer)
                continue;

            for (int j = 0; j < 16; ++j)
            {
                char answerChar = answer[j];
                char expectedChar = exercise[j];

                if (expectedChar != '_')
                {
                    // Every expected icon counts toward its total, whatever was answered.
                    totalCount[Convert.ToInt32(exercise[j].ToString(), 16)]++;

                    if (answerChar == expectedChar)
                    {
                        correctCount[Convert.ToInt32(answer[j].ToString(), 16)]++;
                    }
                    else if (answerChar != '_' && answerChar != expectedChar)
                    {
                        wrongCount[Convert.ToInt32(answer[j].ToString(), 16)]++;
                        missedCount[Convert.ToInt32(exercise[j].ToString(), 16)]++;
                    }
                    else if (answerChar == '_')
                    {
                        missedCount[Convert.ToInt32(exercise[j].ToString(), 16)]++;
                    }
                }
                else
                {
                    // A tile meant to stay empty only counts against the icon that was wrongly put
                    // there.
                    if (answerChar != '_')
                    {
                        wrongCount[Convert.ToInt32(answer[j].ToString(), 16)]++;
                    }
                }
            }
        }

        for (int i = 0; i < elements.Length; ++i)
        {
            PaletteStatisticsElement element = elements[i];

            element.Correct = correctCount[i];
            element.Wrong = wrongCount[i];
            element.Missed = missedCount[i];
            // Labels stay hidden for icons that never appeared in the exercises and were never
            // placed wrongly.
            element.ShowLabels(totalCount[i] > 0 || (wrongCount[i] > 0));
        }
    }
}
