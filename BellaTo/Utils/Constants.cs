using BellaTo.Domain.Model.Domain;
using Xamarin.Forms;
namespace BellaTo.Utils
{
    public static partial class Constants
    {
        public static int SurveyType = 0;
        public static Survey survey;
        public static bool IsComeFromNotification = false;

        public static class CacheConfig
        {
            public static string AppId { get; } = "bellato";
        }

        public static string LogFileName = "log.txt";

        public static string GoogleMapsApiBaseAddress => Config.Server != null ? Config.Server + "/maps" : "https://maps.googleapis.com/maps";
        public static string ProdEnviroment = "https://portal-prod.service.example/forgotpassword";
        public static string DevelopmentEnviroment => "dev-sandbox";
        public static double ToastExistTime = 2.5;
        public static string FlamingoProviderEmailURL => "mailto:team@company.example";
        public static string FlamingoResidentEmailURL => "mailto:concierge@company.example";
        public static string FlamingoTermsURL => "https://www.wellness.example/terms";
        public static string FlamingoPrivacyURL => "https://www.company.example/Privacy";
        public static string GoogleMapsApiKey => "YOUR_GOOGLE_MAPS_API_KEY";
        public static string GrayButtonColor => "#E8E8E8";
        public static string BrandColor => 
#if BETA
            "#0ABDF0";
#else
            "#E50D7F";
#endif
        
        public static string PhoneNumberPattern = "^(\\+?[0-9]{0,4})[0-9]{3}[0-9]{7,8}\\b$";
        public static string BirthdayPostFormatString => "yyyy-MM-dd";
        public static string DateDisplayFormatString => "MM/dd/yyyy";
        /// <summary>The culture the form's month-first dates are read in, whatever the device's.</summary>
        public static System.Globalization.CultureInfo DateCulture => System.Globalization.CultureInfo.GetCultureInfo("en-US");
        public static string StreetPattern = @"^(\(?[a-zA-Z0-9]([,.'-])?\)?\s?){2,85}$";
        public static string ApartamentPattern = @"^(\(?[a-zA-Z0-9]([,.'-])?\)?\s?){1,100}$";

        public static string PasswordPattern => "^(?!\\s+$).{6,40}$";
        public static string IntegerPattern => "(?<=\\s|^)\\d+(?=\\s|$)";
        public static string EmailPattern => "^([A-Za-z0-9!#$%&'*+\\/=?^_`{|}~-]+(?:\\.[A-Za-z0-9!#$%&'*+\\/=?^_`{|}~-]+)*@(?:[A-Za-z0-9](?:[A-Za-z0-9-]*[A-Za-z0-9])?\\.)+[A-Za-z0-9](?:[A-Za-z0-9-]*[A-Za-z0-9])?)$";
        
        public static string NamePattern => @"^\s*([A-Za-z]{1}[A-Za-z0-9\s_.,'‘()-]{0,59})$"; 
    }
}
