using System.Windows.Controls;
using System.Windows.Navigation;
using Typing.Master.Core;

namespace TypingMaster.utility
{
    public static class PageExtensions
    {
        /// <summary>
        /// The navigation service of the frame that shows the page.
        /// </summary>
        public static NavigationService NavigateTo(this Page page)
        {
            return NavigationService.GetNavigationService(page);
        }

        /// <summary>
        /// Registration while nobody has registered, else Lessons.
        /// </summary>
        public static void MoveToRequiredPage(this Page page)
        {
            page.NavigateTo()?.Navigate(RequiredPage());
        }

        public static Page RequiredPage()
        {
            return GlobalDatabase.UserDetail == null ? new Registration() : new Lessons();
        }
    }
}
