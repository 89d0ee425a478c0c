/*
 * Holds the texts the program shows and builds the addresses of the content and registration
 * server. Each URL property is worked out again on every read: ServerUrl normalises the
 * TYPINGMASTER_SERVER variable, and each endpoint adds its own relative path to that base. A
 * changed variable therefore takes effect on the next read, with no restart. The message texts are
 * plain constants grouped by screen: registration, lessons and essays, workbook, game and
 * settings.
 */
using System;

namespace Typing.Master.Core
{
    /// <summary>
    /// Texts the program shows and the addresses of the maker's server.
    /// </summary>
    public static class GlobalCons
    {
        /// <summary>
        /// Base address of the content and registration server, from TYPINGMASTER_SERVER; this
        /// machine when it is not set.
        /// </summary>
        public static string SERVER_URL => ServerUrl(Environment.GetEnvironmentVariable("TYPINGMASTER_SERVER"));

        public static string WEBSITE_URL => SERVER_URL;
        public static string LESSONS_DATA_URL => SERVER_URL + "api/lessons";
        public static string CONTENT_URL => SERVER_URL + "api/content";
        public static string REGISTER_URL => SERVER_URL + "api/register";
        public static string REPORT_URL => SERVER_URL + "report";

        public const string MSG_TYPE_INFO = "Information";
        public const string MSG_TYPE_ERROR = "Error";
        public const string MSG_TYPE_QUESTION = "Question";

        public const string REG_NAME_REQUIRED = "Please enter your name.";
        public const string REG_MOBILE_NO_REQUIRED = "Please enter your mobile number.";
        public const string REG_EMAIL_FORMAT = "Please enter a valid email address.";
        public const string REG_MOBILE_FORMAT = "A mobile number has at least 10 digits.";
        public const string REG_SAVE_MESSAGE = "Thank you, your details are saved.";

        public const string LSN_SELECT_ESSAY = "Please choose an essay from the list.";
        public const string LSN_SELECT_TIME = "Please choose how many minutes to practise.";
        public const string LSN_ESSAY_PURCHASE_ToolTip = "Buy the full version to practise this essay";
        /// <summary>
        /// These three validation texts end in a line break, so joining several of them puts one on
        /// each line.
        /// </summary>
        public const string LSN_ESSAY_CONTENT_VALIDATION = "Please write the essay text.\n";
        public const string LSN_ESSAY_NAME_VALIDATION = "Please give the essay a name.\n";
        public const string LSN_ESSAY_LENGTH_VALIDATION = "An essay needs at least 150 words.\n";
        public const string LSN_ESSAY_NAME_EXISTS = "An essay with this name already exists.";
        public const string LSN_ESSAY_NOT_FOUND = "The essay no longer exists.";
        public const string LSN_ESSAY_SAVE_MSG = "Your essay is saved.";
        public const string LSN_ESSAY_UPDATE_MSG = "Your essay is updated.";
        public const string LSN_ESSAY_DELETE_CONFIRMATION = "Do you want to delete this essay?";
        public const string LSN_ESSAY_DELETE_MSG = "The essay is deleted.";
        public const string LSN_ESSAY_EXIST_MSG = "Built-in essays cannot be changed. Double-click one of your own essays to edit it.";
        public const string LSN_ESSAY_SELECT_CHECKBOX = "Tick \"Add or edit my essays\" first.";
        public const string LSN_ADD_BTN = "Add";
        public const string LSN_ESSAY_UPDATE_BTN = "Update";

        public const string WB_TIME_OVER = "Time is up.";
        public const string WB_COMPLETE_LSN = "Well done, you have finished this lesson.";
        public const string RPT_PRINT_DIALOG = "Typing report";

        public const string MISSED = "Missed";
        public const string TYPED_CHARACTERS = "Typed Characters";
        public const string GAME_OVER_MSG = "Game over: ten balloons got away.";

        public const string SETTING_SAVED_MSG = "Settings are saved. Restart now to use them?";
        public const string LESSON_UPDATE_SMS = "Lesson data is synchronised.";
        public const string CONTENT_UPDATE_SMS = "Essay content is synchronised.";

        private static string ServerUrl(string value)
        {
            // An unset, empty or whitespace-only variable falls back to the local address. Any
            // other value only has the whitespace around it trimmed and is not otherwise checked.
            string url = string.IsNullOrWhiteSpace(value) ? "http://localhost:5080/" : value.Trim();
            return url.EndsWith("/") ? url : url + "/";
        }
    }
}
