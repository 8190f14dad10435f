/*
 * Holds the fields of a registration form: names, email, password and its confirmation. The
 * constructor and Reset both run Init, so the form starts in a state where all five fields are
 * empty strings rather than null, and Reset returns it to that state.
 */
namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class RegisterBindingModel : BindingModelBase
    {
        #region Members

        string _firstName;
        public string FirstName
        {
            set => SetProperty(ref _firstName, value);
            get => _firstName;
        }

        string _lastName;
        public string LastName
        {
            set => SetProperty(ref _lastName, value);
            get => _lastName;
        }

        string _email;
        public string Email
        {
            set => SetProperty(ref _email, value);
            get => _email;
        }

        string _password;
        public string Password
        {
            set => SetProperty(ref _password, value);
            get => _password;
        }

        string _confirmPassword;
        public string ConfirmPassword
        {
            set => SetProperty(ref _confirmPassword, value);
            get => _confirmPassword;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reuses Init so that clearing the form and creating it stay identical. Each field is
        /// written through its property, and so through SetProperty.
        /// </summary>
        public void Reset()
        {
            Init();
        }

        private void Init()
        {
            // Empty strings, not null, so code that reads the fields right after creation or Reset
            // gets text of length zero.
            FirstName = string.Empty;
            LastName = string.Empty;
            Email = string.Empty;
            Password = string.Empty;
            ConfirmPassword = string.Empty;
        }

        #endregion

        public RegisterBindingModel()
        {
            Init();
        }
    }

}
