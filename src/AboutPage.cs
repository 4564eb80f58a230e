/*
 * Shows an about page that binds to itself, so its markup can reach two commands, each opening a
 * fixed web address in the device's browser.
 */
namespace CreditCardReader
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// About page.
    /// </summary>
    public partial class AboutPage : ContentPage
    {
        private Command linkMidanexCommand;
        private Command linkEmojiCommand;

        public AboutPage()
        {
            this.InitializeComponent();
            // Binding to the page itself lets markup bindings find the command properties declared
            // below.
            this.BindingContext = this;
        }

        public Command LinkMidanexCommand
        {
            get
            {
                // The command is built on the first read and the same instance is returned
                // afterward.
                if (this.linkMidanexCommand == null)
                {
                    this.linkMidanexCommand = new Command(() => {
                        // browser ui will open the page
                        Device.OpenUri(new Uri("https://www.vendor.example"));
                    });
                }

                return this.linkMidanexCommand;
            }
        }

        public Command LinkEmojiCommand
        {
            get
            {
                // Same lazy creation as above, for the second link.
                if (this.linkEmojiCommand == null)
                {
                    this.linkEmojiCommand = new Command(() => {
                        // browser ui will open the page
                        Device.OpenUri(new Uri("https://savetheemoji.com"));
                    });
                }

                return this.linkEmojiCommand;
            }
        }
    }
}
