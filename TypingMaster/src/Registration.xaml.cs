using Typing.Master.Core;
using TypingMaster.utility;

namespace TypingMaster {

    /// <summary>
    /// Asks a new user for name, mobile and email, then opens the lessons.
    /// </summary>
    public partial class Registration {

        public Registration() {
            InitializeComponent();
            this.ucUserInfoForm.OnInformationSave += this.OnInformationSave;
        }

        private void OnInformationSave(object sender, System.EventArgs e) {
            new GlobalDatabase(Constant.ConnectionString).LoadUserDetail();
            this.NavigateTo().Navigate(new Lessons());
        }
    }
}
