/*
 * Key strings under which Settings keeps each value in Application.Current.Properties; changing
 * one leaves values saved under the old key unread.
 */
namespace CreditCardReader.Models
{
    public static class SettingTypes
    {
        public const string AutoScan = "AutoScan";
        public const string ContiniousScan = "ContiniousScan";
        public const string VibrateOnScan = "VibrateOnScan";
        public const string UsePin = "UsePin";
        public const string Pin = "Pin";
        public const string UseHistory = "UseHistory";
        public const string History = "History";
    }
}
