/*
 * Helpers for the lesson page. They mark completed lessons, fill the lesson labels and the essay
 * list from the lesson data, and validate and save a user essay. UpdateCompletedLessons reads the
 * user's Completed string and marks matching labels, while GetLessonInfo names labels
 * Lesson{n}_Row{r}_C1 from LessonList.Lessons. LoadListbox loads the essays and shows those of
 * lesson 10; AddMore saves or updates an essay and then calls RefreshContent, which resets the
 * editor and reloads that list. ProgressToAngleConverter turns a progress bar value into a sweep
 * angle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Typing.Master.Core;
using TypingMasterUserControl.utility;
using System.Windows.Media;
using TypingMasterUserControl.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TypingMasterUserControl.utility
{
    public class LessonPageMethods
    {
        /// <summary>
        /// Completed is a comma-separated list of lesson identifiers, each matched against a
        /// label's Uid, as is a single value with no comma.
        /// </summary>
        public static void UpdateCompletedLessons(TabControl tbLesson)
        {
            try
            {
                if (!string.IsNullOrEmpty(GlobalDatabase.UserDetail.Completed))
                {
                    if (GlobalDatabase.UserDetail.Completed.Contains(","))
                    {
                        // Empty pieces, such as the one after a trailing comma in "1.1,1.2,", are
                        // skipped; pieces with no matching label leave nothing marked.
                        foreach (var item in GlobalDatabase.UserDetail.Completed.Split(','))
                        {
                            if (!string.IsNullOrEmpty(item))
                            {
                                var LessonLabel = (LessonLabel)tbLesson.FindElementByUid(item);
                                if (LessonLabel is not null)
                                {
                                    // A filled dot with a dark green colour marks a lesson as
                                    // done.
                                    LessonLabel.LIcon = "◉";
                                    LessonLabel.CustomForeground = Brushes.DarkGreen;
                                }
                            }
                        }
                    }
                    else
                    {
                        LessonLabel lesson = (LessonLabel)tbLesson.FindElementByUid(GlobalDatabase.UserDetail.Completed);
                        lesson.LIcon = "◉";
                        lesson.CustomForeground = Brushes.DarkGreen;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and stops the loop, so labels already marked stay marked.
                GlobalExtensionMethod.WriteLog(ex.Message, "@@ Page_Loaded--", ex.StackTrace + ex.InnerException?.ToString());
            }
        }

        public static void LoadListbox(ListBox listStories, GlobalDatabase _globalDatabase)
        {
            List<ListBoxItem> ListBoxItems = new List<ListBoxItem>();
            // ItemsSource is reset first because WPF does not allow Items.Clear while an
            // ItemsSource is in use.
            listStories.ItemsSource = null;
            listStories.Items.Clear();
            #region "Essay"
            var HasAccess = GlobalVariable.HasPermission;
            // Without access, each line carries the purchase tooltip between the dots.
            string isBuy = HasAccess ? "……" : "…" + GlobalCons.LSN_ESSAY_PURCHASE_ToolTip + "…";
            LessonList.EssayLessons = _globalDatabase.GetStories();
            ListBoxItems = LessonList.EssayLessons.Where(o => o.Lesson == 10).Select(o => new ListBoxItem()
            {
                Content = o.Content.Substring(0, 50) + isBuy + o.Content.Split(' ').Length.ToString(),
                Uid = o.ID.ToString(),
                IsEnabled = HasAccess,
                HorizontalContentAlignment = HorizontalAlignment.Left,
                VerticalContentAlignment = VerticalAlignment.Center
            }).ToList();
            // The smallest ID among the listed essays; Min needs at least one lesson-10 essay, and
            // each ID must fit in a short.
            LessonList.FirstEssayId = ListBoxItems.Select(o => Convert.ToInt16(o.Uid)).Min();
            listStories.SelectedValuePath = "Uid";
            if (HasAccess)
            {
                listStories.ItemsSource = ListBoxItems;
            }
            else
            {
                // Without access, only the first listed essay is enabled, and its purchase note is
                // removed so it reads like an open item.
                ListBoxItems[0].IsEnabled = true;
                ListBoxItems[0].Content = ListBoxItems[0].Content.ToString().Replace(GlobalCons.LSN_ESSAY_PURCHASE_ToolTip, "");
                listStories.ItemsSource = ListBoxItems;
            }
            #endregion
        }
        public static void GetLessonInfo(FrameworkElement currentObj)
        {
            // Visits 9 lessons by 5 rows; e.g. label Lesson3_Row2_C1 gets the name of chapter
            // "3.2" of lesson 3.
            for (int lesson = 1; lesson <= 9; lesson++)
            {
                for (int row = 1; row <= 5; row++)
                {
                    string controlName = $"Lesson{lesson}_Row{row}_C1";
                    LessonLabel lessonLabel = (LessonLabel)currentObj.FindName(controlName);
                    if (lessonLabel is not null)
                    {
                        string lessonName = GetLessonName(lesson, $"{lesson}.{row}");
                        // Labels with no matching lesson data keep their current name.
                        if (lessonName is not null)
                        {
                            lessonLabel.LName = lessonName;
                        }
                    }
                }
            }
        }

        private static string GetLessonName(int lesson, string value)
        {
            // Returns the first lesson whose number and chapter both match, or null when none
            // does.
            var lessonsData = LessonList.Lessons.FirstOrDefault(o => o.Lesson == lesson && o.Chapter == value);
            if (lessonsData is not null)
            {
                return lessonsData.Name;
            }
            return null;
        }

        public static void AddMore(GlobalDatabase _globalDatabase, RichTextBox txtStoryContent, TextBox txtStoryName, Button BtnDelete, Button BtnAddMore, ListBox listStories, Label lblContentLength)
        {
            string wrongItems = string.Empty;
            // Each failed check appends its message, so all problems are shown together in one
            // warning.
            if (string.IsNullOrEmpty(txtStoryContent.Text()))
            {
                wrongItems = GlobalCons.LSN_ESSAY_CONTENT_VALIDATION;
            }
            if (string.IsNullOrEmpty(txtStoryName.Text))
            {
                wrongItems += GlobalCons.LSN_ESSAY_NAME_VALIDATION;
            }
            // Words are counted by splitting on single spaces, so double spaces count as extra
            // words; fewer than 150 pieces fails.
            if (txtStoryContent.Text().Split(' ').Length < 150)
            {
                wrongItems += GlobalCons.LSN_ESSAY_LENGTH_VALIDATION;
            }
            if (string.IsNullOrEmpty(wrongItems))
            {
                System.Windows.Documents.FlowDocument myFlowDoc = new System.Windows.Documents.FlowDocument();
                // The editor text is replaced before saving: a leading space is added, curly
                // quotes become straight double quotes and curly apostrophes straight ones. The
                // saved text is this rewritten form.
                myFlowDoc.Blocks.Add(new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run(" " + txtStoryContent.Text().Replace("“", "\"").Replace("”", "\"").Replace("’", "'"))));
                txtStoryContent.Document = myFlowDoc;
                // An empty Uid means a new essay is inserted; otherwise the Uid holds the ID of
                // the essay being edited.
                if (string.IsNullOrEmpty(txtStoryContent.Uid))
                {
                    string msg = _globalDatabase.SaveLessonData(txtStoryName.Text, txtStoryContent.Text());
                    // The database methods return an empty string on success and an error message
                    // otherwise.
                    if (string.IsNullOrEmpty(msg))
                    {
                        System.Windows.MessageBox.Show(GlobalCons.LSN_ESSAY_SAVE_MSG, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Information);
                        // On success the editor is reset, so the next save starts as a new essay.
                        RefreshContent(txtStoryContent, txtStoryName, BtnDelete, BtnAddMore, listStories, lblContentLength, _globalDatabase);
                    }
                    else
                    {
                        System.Windows.MessageBox.Show(msg, GlobalCons.MSG_TYPE_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    string msg = _globalDatabase.UpdateLessonData(txtStoryName.Text, txtStoryContent.Text(), Convert.ToInt32(txtStoryContent.Uid));
                    if (string.IsNullOrEmpty(msg))
                    {
                        System.Windows.MessageBox.Show(GlobalCons.LSN_ESSAY_UPDATE_MSG, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Information);
                        RefreshContent(txtStoryContent, txtStoryName, BtnDelete, BtnAddMore, listStories, lblContentLength, _globalDatabase);
                    }
                    else
                    {
                        System.Windows.MessageBox.Show(msg, GlobalCons.MSG_TYPE_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            else
            {
                System.Windows.MessageBox.Show(wrongItems, "Validation Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

        }

        public static void RefreshContent(RichTextBox txtStoryContent, TextBox txtStoryName, Button BtnDelete, Button BtnAddMore, ListBox listStories, Label lblContentLength, GlobalDatabase _globalDatabase)
        {
            txtStoryContent.Document.Blocks.Clear();
            txtStoryName.Text = "";
            lblContentLength.Content = "";
            // Clearing the Uid switches AddMore back from updating to inserting.
            txtStoryContent.Uid = "";
            BtnDelete.Visibility = Visibility.Hidden;
            BtnAddMore.Content = GlobalCons.LSN_ADD_BTN;
            // Reloading lets the new or edited essay show in the list.
            LoadListbox(listStories, _globalDatabase);
        }
    }

    public class ProgressToAngleConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values,
                        Type targetType,
                        object parameter,
                        System.Globalization.CultureInfo culture)
        {
            // values[0] must be the progress value as a double and values[1] the ProgressBar
            // itself.
            double val = (double)values[0];
            ProgressBar pb = values[1] as ProgressBar;

            // The angle is the value over the bar's range, scaled to just under a full turn; with
            // range 0 to 100 and value 50, this gives 179.9995 degrees.
            return 359.999 * (val / (pb.Maximum - pb.Minimum));
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
                    object parameter,
                    System.Globalization.CultureInfo culture)
        {
            // The binding is one-way; an angle is never turned back into a progress value.
            throw new NotSupportedException();
        }

        #endregion
    }
}
