/*
 * Keeps a few user, notification, event and building values across app launches in the
 * Plugin.Settings store. Each property reads from or writes to CrossSettings.Current on every
 * access and keeps no copy in memory. Until something is saved under a property's key, reading it
 * returns that property's default.
 */
using BellaTo.Utils.Enums;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
namespace BellaTo.Utils
{
    public static class Settings
    {
        /// <summary>
        /// These strings are the names used in device storage. Changing one makes previously saved
        /// values unreachable, so keep each text exactly as it is.
        /// </summary>
        const string UserIdKey = "userId_key";
        const string InstructorIdOnEventKey = "intructorId_key";
        const string IsNeedUpdateKey = "isNeedUpdate_key";
        const string NotificationRegistrationIdKey = "notificationRegistrationId_key";
        const string NotificationTokenKey = "notificationToken_key";
        const string NotificationStateKey = "notificationState_key";
        const string EventIdKey = "eventId_key";
        const string BuildingIdKey = "buildingId_key";
        const string BuildingNameKey = "buildingName_key";

        /// <summary>
        /// These defaults are returned before anything is stored: empty strings, false, and
        /// NotificationStateEnum.Undefined.
        /// </summary>
        static readonly string UserIdDefault = string.Empty;
        static readonly string InstructorIdOnEventDefault = string.Empty;
        static readonly bool IsNeedUpdateDefault = false;
        static readonly string NotificationRegistrationIdDefault = string.Empty;
        static readonly string NotificationTokenDefault = string.Empty;
        static readonly NotificationStateEnum NotificationStateDefault = NotificationStateEnum.Undefined;
        static readonly string EventIdDefault = string.Empty;
        static readonly string BuildingIdDefault = string.Empty;
        static readonly string BuildingNameDefault = string.Empty;
        


        /// <summary>
        /// Resolved on every access rather than cached in a field.
        /// </summary>
        static ISettings AppSettings => CrossSettings.Current;

        public static string UserId
        {
            get => AppSettings.GetValueOrDefault(UserIdKey, UserIdDefault);
            // Assigning a value replaces whatever is stored under the key.
            set => AppSettings.AddOrUpdateValue(UserIdKey, value);
        }

        public static string InstructorIdOnEvent
        {
            get => AppSettings.GetValueOrDefault(InstructorIdOnEventKey, InstructorIdOnEventDefault);
            set => AppSettings.AddOrUpdateValue(InstructorIdOnEventKey, value);
        }

        public static bool IsNeedUpdate
        {
            get => AppSettings.GetValueOrDefault(IsNeedUpdateKey, IsNeedUpdateDefault);
            set => AppSettings.AddOrUpdateValue(IsNeedUpdateKey, value);
        }

        public static string NotificationRegistrationId
        {
            get => AppSettings.GetValueOrDefault(NotificationRegistrationIdKey,
                                                 NotificationRegistrationIdDefault);

            set => AppSettings.AddOrUpdateValue(NotificationRegistrationIdKey, value);
        }

        public static string NotificationToken
        {
            get => AppSettings.GetValueOrDefault(NotificationTokenKey,
                                                 NotificationTokenDefault);

            set => AppSettings.AddOrUpdateValue(NotificationTokenKey, value);
        }

        public static NotificationStateEnum NotificationState
        {
            // The enum is stored as a decimal of its int value. A member worth 2 is saved as 2m,
            // and (int)2m turns it back into that member.
            get => (NotificationStateEnum)(int)AppSettings.GetValueOrDefault(NotificationStateKey,
                                                 (decimal)(int)NotificationStateDefault);

            // Must write the same int-to-decimal form that the getter converts back.
            set => AppSettings.AddOrUpdateValue(NotificationStateKey, (decimal)(int)value);
        }

        public static string EventId
        {
            get => AppSettings.GetValueOrDefault(EventIdKey, EventIdDefault);

            set => AppSettings.AddOrUpdateValue(EventIdKey, value);
        }

        /// <summary>
        /// This is separate from Config.BuildingId, which is fixed per build; this value is stored
        /// on the device and can be changed.
        /// </summary>
        public static string BuildingId
        {
            get => AppSettings.GetValueOrDefault(BuildingIdKey, BuildingIdDefault);

            set => AppSettings.AddOrUpdateValue(BuildingIdKey, value);
        }

        public static string BuildingName
        {
            get => AppSettings.GetValueOrDefault(BuildingNameKey, BuildingNameDefault);

            set => AppSettings.AddOrUpdateValue(BuildingNameKey, value);
        }
        
    }
}
