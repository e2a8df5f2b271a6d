/*
 * Shows the HTTP log file on a page and lets the user delete it. Each navigation to the page
 * rereads the file into Log, and the clear command deletes that same file and empties Log.
 */
using System;
using System.IO;
using System.Windows.Input;
using Acr.UserDialogs;
using BellaTo.Utils;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;

namespace BellaTo.ViewModels
{
    public class LogPageViewModel : ViewModelBase
    {
        private string _log;
        /// <summary>
        /// Captured in OnNavigatedTo so OnClear deletes the file that was shown.
        /// </summary>
        string localPath;

        public LogPageViewModel(INavigationService navigationService, IUserDialogs userDialogs)
            : base(navigationService, userDialogs)
        {
        }

        /// <summary>
        /// Each read of this property builds a new command instance.
        /// </summary>
        public ICommand ClearCommand => new DelegateCommand(OnClear);

        public string Log
        {
            get => _log;
            set => SetProperty(ref _log, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            localPath = Utils.Http.LogHttpMessageHandler.LogFilePath;

            try
            {
                Log = File.ReadAllText(localPath);
            }
            catch (Exception)
            {
                // Any read failure, such as a missing file, shows an empty log instead of an
                // error.
                Log = string.Empty;
            }
        }

        void OnClear()
        {
            File.Delete(localPath);
            Log = string.Empty;
        }
    }
}
