/*
 * Edits one card from the history list in place: the constructor copies its fields into plain
 * properties, and SaveCommand writes them back to that same Card object, then stores the whole
 * list, saves, notifies and closes the modal page. The edit reaches storage only because the card
 * is an element of the passed list; CancelCommand leaves both untouched.
 */
using CreditCardReader.Interfaces;
using CreditCardReader.Models;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace CreditCardReader.ViewModels
{
    public class EditViewModel : BaseViewModel
    {
        private Card cardModel;
        private List<Card> cardsHistory;

        public EditViewModel(Card card, List<Card> cardsHistory)
        {
            cardModel = card;
            this.cardsHistory = cardsHistory;
            Number = card.Number;
            Name = card.Name;
            ExpDate = card.ExpDate;
            Desc = card.Desc;
        }

        public string Number { get; set; }
        public string Name { get; set; }
        public string ExpDate { get; set; }
        public string Desc { get; set; }

        private Command saveCommand;
        public Command SaveCommand => saveCommand ?? (saveCommand = new Command(() =>
        {
            cardModel.Number = Number;
            cardModel.Name = Name;
            cardModel.ExpDate = ExpDate;
            cardModel.Desc = Desc;

            // SaveSettings is not awaited, so the page may close while the write still runs;
            // RefreshSettings then makes HistoryViewModel reload the list.
            DependencyService.Get<ISettings>().History = cardsHistory;
            DependencyService.Get<ISettings>().SaveSettings();
            DependencyService.Get<ISettings>().RefreshSettings();
            DependencyService.Get<INavigationService>().PopModalAsync(true);
        }));

        private Command cancelCommand;
        public Command CancelCommand => cancelCommand ?? (cancelCommand = new Command(() =>
        {
            DependencyService.Get<INavigationService>().PopModalAsync(true);
        }));
    }
}
