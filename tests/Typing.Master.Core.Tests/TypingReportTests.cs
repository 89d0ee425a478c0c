/*
 * Checks that TypingReport, which keeps its results in static members, derives completion,
 * accuracy, speed and time from typed text or keystroke counts; each test calls Reset first so
 * values left by an earlier test don't leak in.
 */
using System;
using Xunit;

namespace Typing.Master.Core.Tests
{
    public class TypingReportTests
    {
        [Fact]
        public void TypedEssayIsScoredByWords()
        {
            TypingReport.Reset();
            TypingReport.StartTime = DateTime.Now.AddMinutes(-2);
            TypingReport.TotalTypedContent = "the cat sat\non teh\n";

            // The asserted figures match five typed words of seven (71.43), four of those five
            // matching (80) and five words over two minutes (2.5).
            TypingReport.CalculateTypingReport("the cat sat on the mat now\n");

            Assert.Equal(7, TypingReport.TotalWords);
            Assert.Equal(71.43, TypingReport.Completed);
            Assert.Equal(80, TypingReport.Accuracy);
            Assert.Equal(2.5, TypingReport.Speed, 1);
            Assert.Equal("02:00", TypingReport.Time);
        }

        [Fact]
        public void FinishedKeyLessonIsCompleteAndScoredByCorrectKeystrokes()
        {
            TypingReport.Reset();
            TypingReport.StartTime = DateTime.Now.AddMinutes(-1);
            LessonList.IsLessonOver = true;
            TypingReport.TotalWordTyped = 55;
            for (int i = 0; i < 5; i++)
                TypingReport.WrongChar("k", "j");

            // 50 correct of 55 keystrokes gives 90.91, and 10 equals those 50 divided by five over
            // one minute.
            TypingReport.CalculateTypingReport("ff jj fj jf");

            Assert.Equal(100, TypingReport.Completed);
            Assert.Equal(90.91, TypingReport.Accuracy);
            Assert.Equal(10, TypingReport.Speed, 1);
            Assert.Equal(4, TypingReport.TotalWords);
        }

        [Fact]
        public void UnfinishedKeyLessonIsCompletedByItsShareOfTheLesson()
        {
            TypingReport.Reset();
            LessonList.IsLessonOver = false;
            TypingReport.TotalWordTyped = 6;
            TypingReport.WrongChar("d", "f");

            // The expected values match 5 correct keystrokes out of the lesson's 11 characters
            // (45.45) and out of 6 typed (83.33).
            TypingReport.CalculateTypingReport("ff jj fj jf");

            Assert.Equal(45.45, TypingReport.Completed);
            Assert.Equal(83.33, TypingReport.Accuracy);
        }
    }
}
