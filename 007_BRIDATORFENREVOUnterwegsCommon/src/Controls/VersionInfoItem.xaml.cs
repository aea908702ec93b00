/*
 * Shows a version string in a label and, when tapped, runs a bindable command with that same
 * string as its parameter. The Text and Command bindable properties are mirrored into the child
 * label and tap recognizer by the OnPropertyChanged override.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VersionInfoItem : ContentView
    {
        public VersionInfoItem()
        {
            // Creates VersionLabel and VersionTapGestureRecognizer, which OnPropertyChanged
            // dereferences.
            InitializeComponent();
        }

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(VersionInfoItem));
        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set
            {
                if (Equals(Command, value))
                {
                    return;
                }

                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(VersionInfoItem));
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                // Ordinal comparison, so an identical string, or null replacing null, causes no
                // update.
                if (string.Equals(Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TextProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Bindings write through SetValue rather than the CLR setters, so this override is where
        /// bound values reach the child controls.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == TextProperty.PropertyName)
            {
                VersionLabel.Text = Text;
                // The tap handler receives the displayed text as its command parameter.
                VersionTapGestureRecognizer.CommandParameter = Text;
            }

            if (propertyName == CommandProperty.PropertyName)
            {
                VersionTapGestureRecognizer.Command = Command;
            }
        }
    }
}
