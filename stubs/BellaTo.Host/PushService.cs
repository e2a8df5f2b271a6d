// Stand-in for the push service the Android head registers with: a device token made up once per install, handed to the app as a head does.
using System;
using BellaTo.Domain.Interactor.Abstract;
using Plugin.Settings;

namespace BellaTo.Host
{
    static class PushService
    {
        const string TokenKey = "host_push_token";

        /// <summary>The install's token: made on first start and kept in the app's data, so a fresh install gets a new one.</summary>
        static string Token()
        {
            var token = CrossSettings.Current.GetValueOrDefault(TokenKey, (string)null);
            if (string.IsNullOrEmpty(token))
                CrossSettings.Current.AddOrUpdateValue(TokenKey, token = Guid.NewGuid().ToString("N"));
            return token;
        }

        /// <summary>What the head does when the push service gives it the token.</summary>
        public static void HandTokenTo(BaseApplication app)
        {
            app.Container.Resolve<INotificationsInteractor>().SaveNotificationToken(Token());
        }
    }
}
