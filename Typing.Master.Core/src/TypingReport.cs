using System;
using System.Collections.Generic;
using System.Linq;

namespace Typing.Master.Core
{
    /// <summary>
    /// Counters of the running practice and the scores worked out from them for the report.
    /// </summary>
    public static class TypingReport
    {
        public static int TotalWordTyped { get; set; }
        public static int Backspace { get; set; }
        /// <summary>
        /// What the user typed in an essay; empty for key, word and paragraph lessons.
        /// </summary>
        public static string TotalTypedContent { get; set; } = string.Empty;
        public static List<MiniSummary> WrongCharList { get; set; } = new List<MiniSummary>();
        /// <summary>
        /// When the practice began; Reset sets it.
        /// </summary>
        public static DateTime StartTime { get; set; } = DateTime.Now;

        public static double Completed { get; private set; }
        public static double Accuracy { get; private set; }
        /// <summary>
        /// Words per minute.
        /// </summary>
        public static double Speed { get; private set; }
        /// <summary>
        /// Time spent, as "mm:ss".
        /// </summary>
        public static string Time { get; private set; } = string.Empty;
        public static int TotalWords { get; private set; }

        /// <summary>
        /// Clears the counters and starts the clock of a new practice.
        /// </summary>
        public static void Reset()
        {
            TotalWordTyped = 0;
            Backspace = 0;
            TotalTypedContent = string.Empty;
            WrongCharList = new List<MiniSummary>();
            StartTime = DateTime.Now;
        }

        public static void WrongChar(string typed, string required)
        {
            WrongCharList.Add(new MiniSummary { PressedChar = typed, RequiredChar = required });
        }

        /// <summary>
        /// Scores the practice against the lesson's text. A typed essay is scored by words:
        /// share of the lesson's words typed, share of typed words found in the lesson, words per
        /// minute. Other lessons by keystrokes: those typed less the wrong ones, 100% completed
        /// when the lesson is over, and five correct keystrokes a word.
        /// </summary>
        public static void CalculateTypingReport(string lessonContent)
        {
            TimeSpan elapsed = DateTime.Now - StartTime;
            double minutes = Math.Max(elapsed.TotalMinutes, 1.0 / 60);
            string[] lessonWords = Words(lessonContent);
            TotalWords = lessonWords.Length;
            Time = $"{(int)elapsed.TotalMinutes:D2}:{elapsed.Seconds:D2}";

            if (!string.IsNullOrWhiteSpace(TotalTypedContent))
            {
                string[] typedWords = Words(TotalTypedContent);
                var known = new HashSet<string>(lessonWords, StringComparer.Ordinal);
                Completed = Percent(typedWords.Length, lessonWords.Length);
                Accuracy = Percent(typedWords.Count(known.Contains), typedWords.Length);
                Speed = Math.Round(typedWords.Length / minutes, 2);
            }
            else
            {
                int correct = Math.Max(0, TotalWordTyped - WrongCharList.Count);
                Completed = LessonList.IsLessonOver ? 100 : Percent(correct, (lessonContent ?? string.Empty).Length);
                Accuracy = Percent(correct, TotalWordTyped);
                Speed = Math.Round(correct / 5.0 / minutes, 2);
            }
        }

        private static string[] Words(string text)
        {
            return (text ?? string.Empty).Split(new[] { ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// part / whole as a percentage, at most 100; 0 when whole is 0.
        /// </summary>
        private static double Percent(int part, int whole)
        {
            return whole == 0 ? 0 : Math.Round(Math.Min(100.0, part * 100.0 / whole), 2);
        }
    }
}
