/*
 * Registration form that loads saved email, mobile and name from a pipe-separated setting,
 * validates the entries and stores them with an encoded serial number. Saving needs a name, an
 * email matching the pattern and a mobile of at least ten characters; the first failing check
 * shows a message and stops. After storing the setting it posts the details when a connection is
 * found, then raises OnInformationSave. The save button is shown only when a connection is
 * available as the control loads.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Typing.Master.Core;
using TypingMaster.utility;

namespace TypingMaster.UserControls
{
    public partial class UserInfoForm : UserControl
    {
        private GlobalDatabase _globalDatabase;
        public event EventHandler OnInformationSave;
        public UserInfoForm()
        {
            _globalDatabase = new GlobalDatabase(Constant.ConnectionString);
            InitializeComponent();
            // The stored order is email, mobile, name, encoded serial, as built in SaveValue; with
            // fewer than three parts email and mobile keep their XAML values and only the name is
            // cleared.
            string[] InfoArray = _globalDatabase.GetSetting(AllSetting.RegistrationInfo.ToString()).Split('|');
            if (InfoArray.Length >= 3)
            {
                this.txtEmail.Text = InfoArray[0];
                this.txtMobile.Text = InfoArray[1];
                this.txtName.Text = InfoArray[2];
            }
            else { this.txtName.Text = ""; }
        }

        private void btnSaveInfo_Click(object sender, RoutedEventArgs e)
        {
            SaveValue();
        }

        private void SaveValue()
        {
            if (string.IsNullOrEmpty(txtName.Text))
            {
                System.Windows.MessageBox.Show(GlobalCons.REG_NAME_REQUIRED, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (string.IsNullOrEmpty(txtMobile.Text))
            {
                System.Windows.MessageBox.Show(GlobalCons.REG_MOBILE_NO_REQUIRED, GlobalCons.MSG_TYPE_INFO , MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (!string.IsNullOrEmpty(txtMobile.Text))
            {
                Regex regex = new Regex(@"^[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$");
                if (!regex.IsMatch((txtEmail.Text)))
                {
                    System.Windows.MessageBox.Show(GlobalCons.REG_EMAIL_FORMAT, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }
            // Only the length is checked, so any ten characters pass, spaces and letters included.
            if (txtMobile.Text.Length < 10)
            {
                System.Windows.MessageBox.Show(GlobalCons.REG_MOBILE_FORMAT, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }            
            string UserSerial = GlobalExtensionMethod.GetSerialNo();
            // The encoded serial is a fourth field; the constructor reads only the first three.
            string SettingValue = this.txtEmail.Text + "|" + txtMobile.Text + "|" + txtName.Text + "|" + GlobalExtensionMethod.CustomEncode(UserSerial, Constant.replacer);
            // The posted info leaves out the email, which is passed as its own argument.
            string UserInfo = txtMobile.Text + "|" + txtName.Text;
            // Saved before the network call, so the details are kept locally whether or not the
            // post happens.
            _globalDatabase.SaveSetting(AllSetting.RegistrationInfo, SettingValue);
            if (GlobalExtensionMethod.IsInternetAvailable())
            {
                CommonMethod.PostKey(GlobalExtensionMethod.CustomEncode(UserSerial, Constant.replacer), UserInfo, FormalCons.API_LANGUAGE, this.txtEmail.Text);
            }
            System.Windows.MessageBox.Show(GlobalCons.REG_SAVE_MESSAGE, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Information);
            if (OnInformationSave != null)
                OnInformationSave(this, EventArgs.Empty);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Checked once per load; a connection gained later does not reveal the button until
            // the control loads again.
            if (GlobalExtensionMethod.IsInternetAvailable())
            {
                this.btnSaveInfo.Visibility = Visibility.Visible;
                this.lblInternetRequired.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                this.btnSaveInfo.Visibility = Visibility.Hidden;
                this.lblInternetRequired.Visibility = System.Windows.Visibility.Visible;
            }
        }
    }
}
