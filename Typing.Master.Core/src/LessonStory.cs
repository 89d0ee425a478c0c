using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Typing.Master.Core
{
    /// <summary>
    /// One row of lesson data: lessons 1–9 with chapters "n.1" to "n.5", and essays (lesson 10).
    /// </summary>
    public class LessonStory
    {
        public int ID { get; set; }
        public int Lesson { get; set; }
        public string Chapter { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Content { get; set; } = string.Empty;
        /// <summary>
        /// Characters of the lesson's balloon game; empty, never null, when the row has none.
        /// </summary>
        public string Character { get; set; } = string.Empty;
    }

    /// <summary>
    /// The registered user, read from the UserInfo setting.
    /// </summary>
    public class UserDetail
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
        /// <summary>
        /// Completed chapters, each followed by a comma: "1.1,1.2,".
        /// </summary>
        public string Completed { get; set; } = string.Empty;
    }

    public class MiniSummary
    {
        public string PressedChar { get; set; }
        public string RequiredChar { get; set; }
    }

    public class ChunkRecord
    {
        public string LessonChunk { get; set; }
        public string UserTypedChunk { get; set; }
    }

    public class WorkbookDTO
    {
        public bool isKeyboardInUse { get; set; }
        public CheckBox _MusicOnOff { get; set; }
    }

    public class WorkbookViewModel
    {
        public static int WrongCount { get; set; }
    }

    public enum AllSetting
    {
        NoChr,
        NoWord,
        NoEssay,
        ChunkSize,
        IsEnglishUI,
        UserInfo,
        RegistrationInfo,
        Completed,
        FontSize
    }

    public static class EnumHelpers<T> where T : struct, Enum
    {
        public static T Convert(string name) => Enum.Parse<T>(name);
    }

    public class Delegates
    {
        public Func<string[], string, bool> hasFinger = (keys, keyName) => Array.IndexOf(keys, keyName) >= 0;
    }

    public static class LessonList
    {
        public static List<LessonStory> Lessons { get; set; } = new List<LessonStory>();
        public static List<LessonStory> EssayLessons { get; set; } = new List<LessonStory>();
        public static LessonStory SelectedLesson { get; set; }
        public static string SelectedGameChar { get; set; } = string.Empty;
        public static int SetNewSelectedLessonID { get; set; }
        public static int FirstEssayId { get; set; }
        public static bool IsLessonOver { get; set; }
    }

    public static class GlobalVariable
    {
        public static string SelectedCapter { get; set; }
        /// <summary>
        /// Minutes of the chosen practice.
        /// </summary>
        public static int SelectedTime { get; set; }
        /// <summary>
        /// The purchase check. Nothing in the program grants it, so lessons 4–9 and the essay
        /// editor stay locked.
        /// </summary>
        public static bool HasPermission { get; }
    }
}
