// Stand-in for the FormsPinView package, which is not served here: the PinView that PINPage.xaml
// uses, with the members it sets. A keypad of ten digit buttons under a row of dots; once
// PinLength digits are in it asks Validator, then raises Success and runs SuccessCommand, or
// runs ErrorCommand and clears the digits.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace FormsPinView.Core
{
    public class PinView : ContentView
    {
        public static readonly BindableProperty PinLengthProperty =
            BindableProperty.Create(nameof(PinLength), typeof(int), typeof(PinView), 4,
                propertyChanged: (bindable, oldValue, newValue) => ((PinView)bindable).ShowDots());

        public static readonly BindableProperty ValidatorProperty =
            BindableProperty.Create(nameof(Validator), typeof(Func<IList<char>, bool>), typeof(PinView));

        public static readonly BindableProperty ErrorCommandProperty =
            BindableProperty.Create(nameof(ErrorCommand), typeof(ICommand), typeof(PinView));

        public static readonly BindableProperty SuccessCommandProperty =
            BindableProperty.Create(nameof(SuccessCommand), typeof(ICommand), typeof(PinView));

        private readonly List<char> digits = new List<char>();
        private readonly Label dots = new Label { HorizontalTextAlignment = TextAlignment.Center };

        public PinView()
        {
            var keypad = new Grid();
            for (var i = 0; i < 10; i++)
            {
                var digit = (char)('0' + (i + 1) % 10);
                var button = new Button { Text = digit.ToString() };
                button.Clicked += (sender, e) => this.Add(digit);
                keypad.Children.Add(button, i == 9 ? 1 : i % 3, i / 3);
            }

            this.Content = new StackLayout { Children = { this.dots, keypad } };
            this.ShowDots();
        }

        public event EventHandler Success;

        public int PinLength
        {
            get { return (int)this.GetValue(PinLengthProperty); }
            set { this.SetValue(PinLengthProperty, value); }
        }

        public Func<IList<char>, bool> Validator
        {
            get { return (Func<IList<char>, bool>)this.GetValue(ValidatorProperty); }
            set { this.SetValue(ValidatorProperty, value); }
        }

        public ICommand ErrorCommand
        {
            get { return (ICommand)this.GetValue(ErrorCommandProperty); }
            set { this.SetValue(ErrorCommandProperty, value); }
        }

        public ICommand SuccessCommand
        {
            get { return (ICommand)this.GetValue(SuccessCommandProperty); }
            set { this.SetValue(SuccessCommandProperty, value); }
        }

        public bool ClearAfterSuccess { get; set; } = true;

        private void Add(char digit)
        {
            if (this.digits.Count >= this.PinLength)
            {
                return;
            }

            this.digits.Add(digit);
            this.ShowDots();
            if (this.digits.Count < this.PinLength)
            {
                return;
            }

            if (this.Validator != null && this.Validator(this.digits))
            {
                this.Success?.Invoke(this, EventArgs.Empty);
                this.SuccessCommand?.Execute(null);
                if (this.ClearAfterSuccess)
                {
                    this.Clear();
                }
            }
            else
            {
                this.ErrorCommand?.Execute(null);
                this.Clear();
            }
        }

        private void Clear()
        {
            this.digits.Clear();
            this.ShowDots();
        }

        private void ShowDots()
        {
            this.dots.Text = new string('●', this.digits.Count) + new string('○', Math.Max(0, this.PinLength - this.digits.Count));
        }
    }
}
