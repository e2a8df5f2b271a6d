/*
 * User-facing texts and analytics event names for the partial Constants class; its other part, in
 * Constants.cs, holds addresses, formats and validation patterns. Every member is a public static
 * field, not a const or readonly value, so any code can assign a new text at runtime and later
 * readers will see it. Validation rules and NoInternetException read several of these texts
 * directly. Their wording has to keep matching the limits those rules enforce, such as password
 * length or phone digit count.
 */
namespace BellaTo.Utils
{
    public static partial class Constants
    {
        //Analytics
        public static string NavigatedToEventsTab = "navigated_to_events_tab";
        /// <summary>
        /// The tab names share one form, navigated_to_&lt;tab&gt;_tab, in lowercase snake_case
        /// rather than display wording.
        /// </summary>
        public static string NavigatedToFeedTab = "navigated_to_feed_tab";
        public static string NavigatedToMyBuildingTab = "navigated_to_mybuilding_tab";
        public static string NavigatedToServicesTab = "navigated_to_services_tab";
        public static string NavigatedToAccountTab = "navigated_to_account_tab";
        public static string NavigatedToScheduleTab = "navigated_to_schedule_tab";
        public static string NavigatedToSubTab = "navigated_to_sub_tab";
        public static string NavigatedToFAQTab = "navigated_to_faq_tab";
        public static string AppOpen = "app_open";
        /// <summary>
        /// The bare prefix that the tab-specific names above are built around.
        /// </summary>
        public static string NavigatedTo = "navigated_to";
        
        //Success Message
        public static string CancellationPolicyString =
            "Cancellation Policy: Refund credits are given for cancellations more than 60 mins from start time. No refund credits for cancellations 60 mins or less from start time.";
        public static string SuccessfullySentFeedback =
            "Your feedback has been sent successfully!";
        public static string SuccessfullyCheckIn =
            "Check-in has been finished successully";
        public static string AddGuestSuccessfully = 
            "The guest has been successfully added";

        public static string RequestSuccessfullyAccepted =
            "Request is successfully accepted.";

        public static string RequestSuccessfullyCanceled =
            "Request is successfully canceled.";

        public static string RequestSuccessfullySent =
            "Request is successfully sent";

        public static string EmailResentSuccessfully =
            "Email has been resent successfully";

        public static string RetryString = "Retry";

        public static string BackString = "Back";

        public static string CanNotContinueString = "Can not continue, try again.";

        public static string PaymentCompleteSuccessfully =
            "Your payment has been completed successfully.";

        public static string NotificationTurnOnSuccessfully =
            "Notification have been turned on";

        public static string NotificationTurnOffSuccessfully =
            "Notification have been turned off";

        /// <summary>
        /// Welcome texts for the provider side and the resident side, paired by name.
        /// </summary>
        public static string ProviderWelcomeMessage = "View schedule, check in attendees, sub, access FAQs and view payroll.";
        public static string ResidentWelcomeMessage = "Book events, discounted service amenities, pay rent, and connect with neighbors";
        
        public static string CardDeletedSuccessfully = "Your card has been deleted successfully";
        public static string CardAddedSuccessfully = "Your card has been added successfully";
        public static string CardChangedSuccessfully = "Your card has been changed successfully";
        public static string MembersAddedSuccessfully = "Members have been successfully added";
        public static string MemberAddedSuccessfully = "Member has been successfully added";
        /// <summary>
        /// Both GeneralError and SmthWentWrong are generic failure texts. This one asks the user to
        /// report the problem, while SmthWentWrong asks them to try again.
        /// </summary>
        public static string GeneralError = "Something went wrong. Please let Brightway know via app or email.";
        public static string CompleteCheckInAlert = "Check-in can only be submitted at the end of the event or appointment.";
        public static string ChooseBuildingError =  "Please choose a building.";
        public static string InactiveBuildingError = "This building is inactive. Please choose another building.";
        /// <summary>
        /// The embedded \n splits this text onto two lines wherever it is shown.
        /// EventIncorrectCostErrorMessage below does the same.
        /// </summary>
        public static string EventIsAlreadyCompletedError = "Unfortunately, this event is already completed.\nPlease, refresh the page.";
        public static string NoChangesError = "No changes.";

        //Error Message
        public static string PasswordsNotMatchErrorMessage = "Passwords do not match";
        /// <summary>
        /// The 6 and 40 in these texts match PasswordRule's length checks and the {6,40} range in
        /// PasswordPattern, so change them together. The New variants are chosen when
        /// PasswordRule.IsNewPassword is true.
        /// </summary>
        public static string TooShortPasswordErrorMessage = "Password must be not less than 6 characters long.";
        public static string TooLongPasswordErrorMessage = "Password must be not more than 40 characters long.";
        public static string IncorrectPasswordErrorMessage = "Password is incorrect.";
        public static string TooShortNewPasswordErrorMessage = "New password must be not less than 6 characters long.";
        public static string TooLongNewPasswordErrorMessage = "New password must be not more than 40 characters long.";
        /// <summary>
        /// PasswordRule shows the Incorrect texts when the length is fine but PasswordPattern
        /// fails, for example on six spaces.
        /// </summary>
        public static string IncorrectNewPasswordErrorMessage = "New password is incorrect.";
        public static string OnFirstNameErrorMessage = "First Name is incorrect.";
        public static string OnLastNameErrorMessage = "Last Name is incorrect.";
        public static string OnEmailErrorMessage = "Email is incorrect.";
        public static string OnDateFieldErrorMessage = "Date is required";
        public static string OnWhatMadeYouChooseThisBuildingErrorMessage = "This information is required";
        public static string LeaseValidationMessage = "The date current lease expires is a future date.";
        /// <summary>
        /// MovedInRule sets this when the moved-in date is after now or before the birthday.
        /// </summary>
        public static string MovedInDateValidationMessage = "Value should be in the range from date of birth to the today";
        public static string OnMilesErrorMessage = "Distance from home should contain only the integer.";
        public static string OnAttendPeopleErrorMessage = "Number of people should contain only the integer.";
        /// <summary>
        /// PhoneNumberPattern allows 0-4 plus 3 plus 7-8 digits, which is 10 to 15 digits in all,
        /// the range this text states. The optional leading plus is not counted.
        /// </summary>
        public static string PhoneNumbeErrorMessage = "Phone number should be 10-15 characters long.";
        /// <summary>
        /// StreetRule sets this when a non-empty value fails StreetPattern.
        /// </summary>
        public static string StreetErrorMessage = "Street is incorrect.";
        public static string ApartmentErrorMessage = "Apartament is incorrect.";
        public static string EventFullErrorMessage = "Unfortunately, this event is full.";
        public static string EventNotFoundOnResidentErrorMessage = "Unfortunately, this event is already deleted. Please refresh Events Page.";
        public static string EventNotFoundOnProviderErrorMessage = "The event has been deleted.";
        public static string PostNotFoundErrorMessage = "Post has been deleted.";
        public static string EventIncorrectCostErrorMessage = "Unfortunately, the cost of this event has been changed.\nPlease refresh the page.";
        public static string ImageRequiredErrorMessage = "To ensure community, a profile picture is required";
        public static string FullAdressErrorMessage = "Please enter full address and select from the list";
        public static string InvalidAdressErrorMessage = "No results for this search. Please contact us in case your address doesn’t exist";
        public static string SmthWentWrong = "Something went wrong. Please try again.";

        public static string NoEmailAppError =
            "We haven't found any program that opens mails on your device";

        public static string GenderRequiredErrorMessage = "Select Gender";
        /// <summary>
        /// Passed through the NoInternetException constructor, so it is the message of every such
        /// exception.
        /// </summary>
        public static string NoInternetConnectionErrorMessage = "No internet connection";
        public static string EmailAlreadyTakenErrorMessage = "Account already exists. Use 'Forgot Password' to get a new password";
        public static string UseResidentCredentialsErrorMessage = "Please, use residents credentials.";
        public static string SelectAtLeastOneSkillErrorMessage = "Select at least one skill.";
        public static string MembersAlreadyAttendedErrorMessage = "Some of members are already attended to this event. Please refresh Check-In Page";
    }
}
