/*
 * Presents the stored card history and acts on single cards: copy the number, edit it in a modal
 * page, or delete it after confirmation. It keeps its own list loaded from ISettings and reloads
 * it whenever SettingsChanged fires, as after EditViewModel saves.
 */
using CreditCardReader.Interfaces;
using CreditCardReader.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace CreditCardReader.ViewModels
{
    public class HistoryViewModel : BaseViewModel
    {
        private List<Card> cardsHistory;

        public HistoryViewModel()
        {
            settings = DependencyService.Get<ISettings>();
            settings.SettingsChanged += Settings_Changed;
            cardsHistory = settings.History;
        }

        private void Settings_Changed(object sender, EventArgs e)
        {
            cardsHistory = settings.History;
            OnPropertyChanged("Cards");
            OnPropertyChanged("UseHistory");
        }

        public bool UseHistory => settings.UseHistory;


        /// <summary>
        /// Each read wraps the list in a new ObservableCollection holding the same Card objects, so
        /// raising Cards rebinds the view and edits made to those cards also change cardsHistory.
        /// </summary>
        public ObservableCollection<Card> Cards
        {
            get
            {
                return new ObservableCollection<Card>(cardsHistory);
            }
        }

        Card selectedCard;
        public Card SelectedCard
        {
            get => selectedCard;
            set { selectedCard = value; }
        }

        Command copyCommand;
        public Command CopyCommand => copyCommand ?? (copyCommand = new Command((param) =>
        {
            DependencyService.Get<ICardReader>().Copy((param as Card).Number);
        }));

        Command editCommand;
        ISettings settings;

        public Command EditCommand => editCommand ?? (editCommand = new Command((param) =>
         {
             var editPage = new EditPage();
             // Passes the shared list so the edited card, being one of its elements, is saved
             // along with the rest.
             editPage.BindingContext = new EditViewModel(param as Card, cardsHistory);
             DependencyService.Get<INavigationService>().PushModalAsync(editPage, true);
         }));

        Command deleteCommand;
        public Command DeleteCommand => deleteCommand ?? (deleteCommand = new Command(async (param) =>
        {
            var answer = await Application.Current.MainPage.DisplayAlert("Warning","Are you sure you want to delete this card?","Yes", "No");
            if (!answer ) return;

            var card = param as Card;
            // Removal is by reference, as Card does not override Equals; the change is saved but
            // SettingsChanged is not raised, so only Cards is refreshed here.
            cardsHistory.Remove(card);
            settings.History = cardsHistory;
            await settings.SaveSettings();
            OnPropertyChanged("Cards");
        }));
    }
}
