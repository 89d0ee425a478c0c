/*
 * Shows a form for the user's email, mobile number and name, fills it from a stored setting, and
 * on save checks the input. A valid save stores the values plus an encoded serial number locally,
 * posts them when online, and raises OnInformationSave. The Loaded handler shows the save button
 * only when a connection is found at load time.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using Typing.Master.Core;

namespace TypingMasterUserControl.Controls
{
    /// <summary>
    /// Interaction logic for UserInfoForm.xaml
    /// </summary>
    public partial class UserInfoForm : UserControl
    {
        GlobalDatabase _globalDatabase;

        public event EventHandler OnInformationSave;

        public UserInfoForm()
        {
            // The database is created before InitializeComponent, and the stored values are read
            // after it, so the text boxes exist when they are filled.
            _globalDatabase = new GlobalDatabase(FormalCons.ConnectionString);
            InitializeComponent();
            string _currentInfo = _globalDatabase.GetSetting(AllSetting.UserInfo.ToString());
            // The stored value is pipe-delimited as email|mobile|name|encoded serial, matching the
            // string built in SaveValue.
            string[] _arrayInfo = _currentInfo.Split('|');
            // With fewer than three fields, for example an empty setting that splits into one
            // empty string, only the name box is cleared.
            if (_arrayInfo.Length >= 3)
            {
                this.txtEmail.Text = _arrayInfo[0];
                this.txtMobile.Text = _arrayInfo[1];
                this.txtName.Text = _arrayInfo[2];
            }
            else
            {
                this.txtName.Text = "";
            }
        }

        private void btnSaveInfo_Click(object sender, RoutedEventArgs e)
        {
            // Call up the Save Button process
            SaveValue();
        }

        /// <summary>
        /// Save Value of User Input, its Email ID, Mobile No and Name of the user.
        /// Then additionally post this data with the encoded serial number when the internet is available.
        /// </summary>
        private void SaveValue()
        {
            // Checks run in order and stop at the first failure, showing one message: name, then
            // mobile, then email format, then mobile length.
            if (string.IsNullOrEmpty(txtName.Text))
            {
                MessageBox.Show(GlobalCons.REG_NAME_REQUIRED, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else if (string.IsNullOrEmpty(txtMobile.Text))
            {
                MessageBox.Show(GlobalCons.REG_MOBILE_NO_REQUIRED, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else if ((!string.IsNullOrEmpty(txtMobile.Text)) && (!System.Text.RegularExpressions.Regex.IsMatch(txtEmail.Text, @"^[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$")))
            {
                MessageBox.Show(GlobalCons.REG_EMAIL_FORMAT, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else if (txtMobile.Text.Length < 10)
            {
                MessageBox.Show(GlobalCons.REG_MOBILE_FORMAT, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                string _mySerial = GlobalExtensionMethod.GetSerialNo();
                string _serialinfo = txtEmail.Text + "|" + txtMobile.Text + "|" + txtName.Text + "|" + GlobalExtensionMethod.CustomEncode(_mySerial, FormalCons.replacer);
                // The posted information holds only mobile|name. The email and encoded serial go
                // to PostKey as separate arguments.
                string _information = txtMobile.Text + "|" + txtName.Text;
                // Saved locally before the online check, so the values are kept even when the post
                // is skipped.
                _globalDatabase.SaveSetting(AllSetting.UserInfo, _serialinfo);
                if (GlobalExtensionMethod.IsInternetAvailable())
                    CommonMethod.PostKey(GlobalExtensionMethod.CustomEncode(_mySerial, FormalCons.replacer), _information, FormalCons.API_LANGUAGE, txtEmail.Text);
                MessageBox.Show(GlobalCons.REG_SAVE_MESSAGE, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Information);
                // MessageBox.Show is modal, so listeners are notified only after the user closes
                // the confirmation.
                OnInformationSave?.Invoke(this, EventArgs.Empty);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if(GlobalExtensionMethod.IsInternetAvailable())
            {
                btnSaveInfo.Visibility = Visibility.Visible;
                lblInternetRequired.Visibility = Visibility.Hidden;
            }
            else
            {
                btnSaveInfo.Visibility = Visibility.Hidden;
                lblInternetRequired.Visibility = Visibility.Visible;

            }
        }
    }
}
