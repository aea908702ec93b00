namespace BRIDATOR.FENREVO.Unterwegs.RoadInformationModule.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using BRIDATOR.FENREVO.Unterwegs.RoadInformationModule.Model;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Phone drop down item.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneDropDownItem
    {
        /// <summary>
        /// Name property.
        /// </summary>
        public static readonly BindableProperty NameProperty = BindableProperty.Create(nameof(Name), typeof(string), typeof(PhoneDropDownItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Phone list property.
        /// </summary>
        public static readonly BindableProperty PhoneListProperty = BindableProperty.Create(nameof(PhoneList), typeof(IList<PhoneNumberModel>), typeof(PhoneDropDownItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Initializes a new instance of the <see cref="PhoneDropDownItem" /> class.
        /// </summary>
        public PhoneDropDownItem() => this.InitializeComponent();

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        public string Name
        {
            get => (string)this.GetValue(NameProperty);
            set
            {
                if (string.Equals(this.Name, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.SetValue(NameProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the phone list.
        /// </summary>
        public IList<PhoneNumberModel> PhoneList
        {
            get => (IList<PhoneNumberModel>)this.GetValue(PhoneListProperty);
            set
            {
                // The same list instance counts as unchanged, so items added to it do not refresh
                // the layout through this setter.
                if (Equals(this.PhoneList, value))
                {
                    return;
                }

                this.SetValue(PhoneListProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Bindings set these values without going through the setters, so label and list are
            // refreshed here.
            switch (propertyName)
            {
                case nameof(this.Name):
                    this._mainLabel.Text = this.Name;
                    break;
                case nameof(this.PhoneList):
                    // A null list leaves the layout empty.
                    BindableLayout.SetItemsSource(_items, this.PhoneList);
                    break;
            }
        }

        /// <summary>
        /// Mains the stack layout tapped.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void MainStackLayout_Tapped(object sender, EventArgs e)
        {
            // Each flag is flipped on bridator own, so the icons and list stay in step only while the
            // XAML starting states stay complementary: plus shown, close and list hidden.
            this._statusOpen.IsVisible = !this._statusOpen.IsVisible;
            this._statusClose.IsVisible = !this._statusClose.IsVisible;
            this._itemsContainer.IsVisible = !this._itemsContainer.IsVisible;
            // This reads the close icon after it has been flipped, so it must stay below that
            // line. Open gives the divider 10 on each side; closed gives 0.
            this._line.Margin = this._statusClose.IsVisible ? new Thickness(10, 0) : new Thickness(0);
        }
    }
}
