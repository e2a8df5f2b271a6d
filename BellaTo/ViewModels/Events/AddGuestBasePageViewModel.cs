/*
 * Shared base for pages that add a guest to an event. It holds validated first name, last name and
 * email fields, reads the event id and a result handler from navigation, and leaves the actual
 * adding to subclasses through Add. Validation rules are attached once in the constructor. The
 * per-field commands check a single field with setErrors false, while Validate checks all three
 * with errors set and is meant for subclasses. When the page is destroyed, the stored handler is
 * completed.
 */
using Acr.UserDialogs;
using BellaTo.Controls.StateManager;
using BellaTo.Utils;
using BellaTo.Utils.Validations.Rules;
using BellaTo.Validations;
using BellaTo.Validations.Rules;
using Prism.Commands;
using Prism.Navigation;
using System.Threading.Tasks;
using System.Windows.Input;

namespace BellaTo.ViewModels.Events
{
    public abstract class AddGuestBasePageViewModel : ViewModelBase
    {
        #region -- Protected fields --
        /// <summary>
        /// Protected so subclasses can use the event id taken from the "eventId" navigation
        /// parameter in OnNavigatedTo.
        /// </summary>
        protected string _eventId;
        /// <summary>
        /// Null until OnNavigatedTo runs, which the null-conditional call in Destroy allows for;
        /// TrySetResult makes a second completion harmless.
        /// </summary>
        private TaskCompletionSource<object> _resultHandler;
        #endregion

        #region -- Abstract --
        protected abstract Task Add();
        #endregion

        #region -- Private helpers --
        private ValidatableObject<string> _firstName = new ValidatableObject<string>();
        private ValidatableObject<string> _lastName = new ValidatableObject<string>();
        private ValidatableObject<string> _email = new ValidatableObject<string>();
        #endregion

        #region -- Constructor --
        protected AddGuestBasePageViewModel(
            INavigationService navigationService,
            IUserDialogs userDialogs) : base(navigationService, userDialogs)
        {
            AddValidations();
            Title = "Add Guests";
        }
        #endregion

        #region -- Commands --
        public ICommand AddCommand => new DelegateCommand(async () => await Add());
        #endregion

        #region -- Overrides --
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            _eventId = ((string)parameters["eventId"]);
            _resultHandler = (parameters as NavigationParameters).GetResultHandler<object>();
        }

        // The page that opened this one waits for it to close (NavigateForResultAsync).
        public override void Destroy() => _resultHandler?.TrySetResult(null);
        #endregion

        #region -- Public properties --
        public ValidatableObject<string> FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }
        public ICommand ValidateFirstNameCommand => new DelegateCommand(() => ValidateFirstName());
        private bool ValidateFirstName(bool setErrors = false) => _firstName.Validate(setErrors);

        public ValidatableObject<string> LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
        }
        public ICommand ValidateLastNameCommand => new DelegateCommand(() => ValidateLastName());
        private bool ValidateLastName(bool setErrors = false) => _lastName.Validate(setErrors);

        public ValidatableObject<string> Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }
        public ICommand ValidateEmailCommand => new DelegateCommand(() => ValidateEmail());
        private bool ValidateEmail(bool setErrors = false) => _email.Validate(setErrors);
        #endregion

        #region -- Protected helpers --
        protected bool Validate()
        {
            // Each field is validated into its own variable before combining, so all three run and
            // show their errors together; chaining the calls with && would stop at the first
            // invalid field and leave later fields unmarked.
            bool isValidFirstName = ValidateFirstName(true);
            bool isValidLastName = ValidateLastName(true);
            bool isValidEmail = ValidateEmail(true);

            return isValidFirstName && isValidLastName && isValidEmail;
        }
        #endregion

        #region -- Private helpers --
        /// <summary>
        /// For both names, the required check is added before NameRule. Email gets only EmailRule,
        /// so whether an empty address passes depends on that rule alone.
        /// </summary>
        private void AddValidations()
        {
            _firstName.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "First Name is required."
            });
            _firstName.Validations.Add(new NameRule
            {
                ValidationMessage = Constants.OnFirstNameErrorMessage
            });

            _lastName.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "Last Name is required."
            });
            _lastName.Validations.Add(new NameRule
            {
                ValidationMessage = Constants.OnLastNameErrorMessage
            });

            _email.Validations.Add(new EmailRule
            {
                ValidationMessage = Constants.OnEmailErrorMessage
            });
        }
        #endregion
    }
}
