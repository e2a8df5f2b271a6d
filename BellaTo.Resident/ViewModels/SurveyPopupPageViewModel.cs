/*
 * Drives a survey rating popup. It takes the survey kind from a global constant, shows the
 * building or app name, and sends either a submitted rating or a cancellation to the survey
 * interactor. Both paths first close the page and then post through OnSurveyAction, which creates
 * the record for a service or satisfaction survey and clears the shared Constants.survey.
 * Navigation parameters supply the Survey and the IsComeFromEvent flag, and the notifications
 * badge is reset when the view model is created.
 */
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Windows.Input;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using BellaTo.Utils.Enums;
using BellaTo.Domain.Model.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils;
using BellaTo.Domain.Model.Api;
using BellaTo.Resident.Utils;
using BellaTo.ViewModels;

namespace BellaTo.Resident.ViewModels
{
    public class SurveyPopupPageViewModel : ViewModelBase
    {
        SurveyType _surveyType;
        bool _isFirstSurvey;
        bool _isComeFromEvent;
        string _buildingName;
        Survey _survey;
        readonly IPopupNavigation _popupNavigation;
        readonly ISurveyInteractor _surveyInteractor;
        readonly INotificationsInteractor _notificationsInteractor;

        public SurveyPopupPageViewModel(INavigationService navigationService, IUserDialogs userDialogs, INotificationsInteractor notificationsInteractor, IPopupNavigation popupNavigation, ISurveyInteractor surveyInteractor) : base(navigationService, userDialogs)
        {
            _popupNavigation = popupNavigation;
            _surveyInteractor = surveyInteractor;
            _notificationsInteractor = notificationsInteractor;

            Title = "";
            // The multi-building app shows the stored building name when one exists; otherwise it falls
            // back to the app's display name.
            if (Config.AppType == AppTypeEnum.Multi && !string.IsNullOrEmpty(Settings.BuildingName))
            {
                BuildingName = Settings.BuildingName;
            }
            else
            {
                BuildingName = Xamarin.Essentials.AppInfo.Name;
            }

            // Enum.ToObject accepts any integer, so a value that SurveyType does not define falls
            // to the default branches: IsFirstSurvey stays false and OnSurveyAction posts nothing.
            surveyType = (SurveyType)Enum.ToObject(typeof(SurveyType), Constants.SurveyType);

            switch (surveyType)
            {
                case SurveyType.ServiceSurvey:
                    IsFirstSurvey = true;
                    break;
                case SurveyType.SatisfactionSurvey:
                    IsFirstSurvey = false;
                    break;
                default:
                    IsFirstSurvey = false;
                    break;
            }

            // The reset is queued on the main thread and the constructor does not await it;
            // ResetBadge swallows any exception, so a failed reset shows nothing to the user.
            Device.BeginInvokeOnMainThread(async () => { await ResetBadge(); });
        }

        public ICommand CancelCommand =>
           new DelegateCommand(async () => await OnCancel());

        private async Task OnCancel()
        {

            // A survey that is not yet marked for immediate deletion is dismissed by posting a
            // record with IsDeleteNow set, IsSurveySubmitted false and a Count of 1.
            if (Survey != null && !Survey.IsDeleteNow)
            {
                var survey = new SurveyViewModel()
                {
                    Id = Survey.Id,
                    Count = 1,
                    BuildingId = Settings.BuildingId,
                    UserId = Settings.UserId,
                    IsSurveySubmitted = false,
                    IsDeleteNow = true
                };
                await OnSurveyAction(survey);

            }
            else
            {
                // Otherwise the page is closed first, and then any survey is removed through
                // DeleteSurvey for the current user and survey kind.
                await NavigationService.GoBackAsync();
                // Without a survey there is nothing to delete.
                if (Survey != null)
                    await _surveyInteractor.DeleteSurvey(new List<string>() { Survey.Id }, Settings.UserId, surveyType); ;
            }
            // Both cancel paths clear the shared survey and the notification flag once they
            // finish.
            Constants.survey = null;
            Constants.IsComeFromNotification = false;

        }
        async Task ResetBadge()
        {
            try
            {
                await _notificationsInteractor.ResetNotificationsBadge();
            }
            catch (Exception)
            {

            }
        }
        public SurveyType surveyType

        {
            get
            {
                return _surveyType;
            }
            set
            {
                SetProperty(ref _surveyType, value);
            }
        }

        /// <summary>
        /// True only for a service survey, as set in the constructor.
        /// </summary>
        public bool IsFirstSurvey
        {
            get
            {
                return _isFirstSurvey;
            }
            set
            {
                SetProperty(ref _isFirstSurvey, value);
            }
        }

        public bool IsComeFromEvent
        {
            get
            {
                return _isComeFromEvent;
            }
            set
            {
                SetProperty(ref _isComeFromEvent, value);
            }
        }

        public string BuildingName
        {
            get
            {
                return _buildingName;
            }
            set
            {
                SetProperty(ref _buildingName, value);
            }
        }
        public Survey Survey
        {
            get
            {
                return _survey;
            }
            set
            {
                SetProperty(ref _survey, value);
            }
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // An empty parameter set leaves Survey and IsComeFromEvent unchanged; a non-empty one
            // is expected to carry a bool under IsComeFromEvent for the cast.
            if (parameters.Count != 0)
            {
                Survey = parameters["Survey"] as Survey;
                IsComeFromEvent = (bool)parameters["IsComeFromEvent"];
            }
        }
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }
        public ICommand SurveySubmitedCommand =>
            new Xamarin.Forms.Command<string>(x => OnSurveySubmited(x));
        /// <summary>
        /// The command parameter is the rating as text; Convert.ToInt32 turns null into 0 and
        /// throws on non-numeric text. The Id is copied only when the survey has one.
        /// </summary>
        private async void OnSurveySubmited(string count)
        {
            var survey = new SurveyViewModel();

            if (Survey != null)
            {
                if (!string.IsNullOrEmpty(Survey.Id))
                {
                    survey.Id = Survey.Id;
                }
            }
            survey.Count = Convert.ToInt32(count);
            survey.BuildingId = Settings.BuildingId;
            survey.UserId = Settings.UserId;
            survey.IsSurveySubmitted = true;
            await OnSurveyAction(survey);
            Constants.IsComeFromNotification = false;
        }
        private async Task OnSurveyAction(SurveyViewModel surveyViewModel)
        {
            // The popup is closed before the call, so the page is gone before CreateSurvey
            // completes.
            await NavigationService.GoBackAsync();


            switch (surveyType)
            {
                case SurveyType.ServiceSurvey:
                    await _surveyInteractor.CreateSurvey(surveyViewModel, SurveyType.ServiceSurvey);
                    break;
                case SurveyType.SatisfactionSurvey:
                    await _surveyInteractor.CreateSurvey(surveyViewModel, SurveyType.SatisfactionSurvey);

                    break;

                default: break;
            };
            Constants.survey = null;
        }
    }
}
