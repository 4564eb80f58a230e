/*
 * Checks entered PIN digits against the PIN held by the ISettings service and supplies the
 * commands to run on failure and success; ErrorCommand shows a warning alert, and SuccessCommand
 * does nothing.
 */
using CreditCardReader.Interfaces;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace CreditCardReader.ViewModels
{
    public class PinAuthViewModel : BaseViewModel
    {
        // The length SettingsViewModel enforces when the PIN is saved.
        public int PinLength => 4;

        /// <summary>
        /// Digits '1','2','3','4' join to "1234" for the comparison, and the stored PIN is read
        /// again on every call.
        /// </summary>
        public Func<IList<char>, bool> ValidatorFunc => (digits) =>
            string.Concat(digits) == DependencyService.Get<ISettings>().Pin;

        Command errorCommand;
        public Command ErrorCommand => errorCommand ?? (errorCommand = new Command(async () =>
        {
            await Application.Current.MainPage.DisplayAlert("Warning", "PIN is not correct.", "OK");
        }));

        // The unlock itself is done by PINPage.Handle_Success.
        Command successCommand;
        public Command SuccessCommand => successCommand ?? (successCommand = new Command(() => { }));
    }
}
