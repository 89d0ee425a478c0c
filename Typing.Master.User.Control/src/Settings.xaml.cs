/*
 * A settings panel loads the stored character, essay and word counts, the chunk size and the
 * English-UI flag into its controls when the page loads, and writes them back on save. It also
 * starts content or lesson sync from fixed URLs. Every read and write goes through the one
 * GlobalDatabase built in the constructor. After saving, the user is offered a restart, and
 * leaving the panel is handed to whoever handles ExitClicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Typing.Master.Core;

namespace TypingMasterUserControl.Controls
{
    public partial class Settings : UserControl
    {
        private GlobalDatabase _globalDatabase;

        public event EventHandler ExitClicked;

        public Settings()
        {
            _globalDatabase = new GlobalDatabase(FormalCons.ConnectionString);
            InitializeComponent();
        }

        private void SyncContent_Click(object sender, RoutedEventArgs e)
        {
            // The info box appears once SyncData returns, whatever that call did.
            _globalDatabase.SyncData(GlobalCons.CONTENT_URL, isContent: true);
            MessageBox.Show(GlobalCons.CONTENT_UPDATE_SMS, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void SyncData_Click(object sender, RoutedEventArgs e)
        {
            _globalDatabase.SyncData(GlobalCons.LESSONS_DATA_URL);
            MessageBox.Show(GlobalCons.LESSON_UPDATE_SMS, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // An empty combo text skips the save, so the stored value for that setting stays as it
            // was.
            if (!String.IsNullOrEmpty(CbChar.Text))
                _globalDatabase.SaveSetting(AllSetting.NoChr, CbChar.Text);

            if (!String.IsNullOrEmpty(CbEssay.Text))
                _globalDatabase.SaveSetting(AllSetting.NoEssay, CbEssay.Text);

            if (!String.IsNullOrEmpty(CbWords.Text))
                _globalDatabase.SaveSetting(AllSetting.NoWord, CbWords.Text);

            if (!String.IsNullOrEmpty(cbChunkSize.Text))
                _globalDatabase.SaveSetting(AllSetting.ChunkSize, cbChunkSize.Text);
                         
            // A null IsChecked is stored as "False", so the setting is always written.
            _globalDatabase.SaveSetting(AllSetting.IsEnglishUI, chkEngUI.IsChecked.HasValue ? chkEngUI.IsChecked.ToString() : false.ToString());
            MessageBoxResult res = MessageBox.Show(GlobalCons.SETTING_SAVED_MSG, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.YesNo, MessageBoxImage.Information);
            if (res == MessageBoxResult.Yes)
            {
                // Restart launches a new instance, and Shutdown then ends this WPF one.
                System.Windows.Forms.Application.Restart();
                System.Windows.Application.Current.Shutdown();
            }

        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            string noOfChr = _globalDatabase.GetSetting(AllSetting.NoChr.ToString());
            string noOfEssay = _globalDatabase.GetSetting(AllSetting.NoEssay.ToString());
            string noOfWrd = _globalDatabase.GetSetting(AllSetting.NoWord.ToString());
            string chunkSize = _globalDatabase.GetSetting(AllSetting.ChunkSize.ToString());
            // The four combos are set from stored text, which may be empty for a setting never
            // saved.
            CbChar.ComboSelectedIndex(noOfChr);
            CbEssay.ComboSelectedIndex(noOfEssay);
            CbWords.ComboSelectedIndex(noOfWrd);
            cbChunkSize.ComboSelectedIndex(chunkSize);

            string isEngUI = _globalDatabase.GetSetting(AllSetting.IsEnglishUI.ToString());
            // An empty stored value means unchecked, and other text goes to Convert.ToBoolean.
            chkEngUI.IsChecked = isEngUI != "" && Convert.ToBoolean(isEngUI);

            // Lowercasing both sides makes the compare case-insensitive, so "ENGLISH" hides the
            // English-UI option too.
            if (FormalCons.API_LANGUAGE.ToLower() == "English".ToLower())
            {
                spEnglishLanguage.Visibility = Visibility.Collapsed;
            }
        }

        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            // The control does not close itself; the ExitClicked subscriber decides what exiting
            // does.
            this.ExitClicked(this, EventArgs.Empty);
        }
    }
}
