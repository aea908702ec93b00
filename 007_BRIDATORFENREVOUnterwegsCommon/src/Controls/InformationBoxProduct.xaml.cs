/*
 * Shows one product as a tappable box with an icon, three description lines and a validity line,
 * and runs a command with the product when the box is tapped. Each displayed value is a bindable
 * property. The CLR setters skip unchanged values, and the OnPropertyChanged override copies any
 * changed text value into its child element. Command and ProductModel are not displayed. They are
 * used only by the tap handler, which passes the model to the command.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    using System;
    using System.Windows.Input;
    using System.Runtime.CompilerServices;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using BRIDATOR.FENREVO.Unterwegs.Common.Models;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InformationBoxProduct : ContentView
    {
        /// <summary>
        /// Holds the command run on tap. It has no default value, so taps do nothing until a
        /// command is bound or set.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(InformationBoxProduct));

        public static readonly BindableProperty DescriptionBottomTextProperty =
                    BindableProperty.Create(nameof(DescriptionBottomText), typeof(string), typeof(InformationBoxProduct));

        public static readonly BindableProperty DescriptionCenterTextProperty =
            BindableProperty.Create(nameof(DescriptionCenterText), typeof(string), typeof(InformationBoxProduct));

        public static readonly BindableProperty DescriptionTopTextProperty =
            BindableProperty.Create(nameof(DescriptionTopText), typeof(string), typeof(InformationBoxProduct));

        public static readonly BindableProperty IconSourceProperty =
            BindableProperty.Create(nameof(IconSource), typeof(string), typeof(InformationBoxProduct));

        /// <summary>
        /// Not mirrored into any visual element. FrameTapped reads it only as the command
        /// parameter.
        /// </summary>
        public static readonly BindableProperty ProductModelProperty =
            BindableProperty.Create(nameof(ProductModel), typeof(ProductModel), typeof(InformationBoxProduct));

        public static readonly BindableProperty ValidnessTextProperty =
            BindableProperty.Create(nameof(ValidnessText), typeof(string), typeof(InformationBoxProduct));

        public InformationBoxProduct()
        {
            // Creates the child elements (Icon and the labels) that OnPropertyChanged writes to,
            // so it must run before any property change reaches them.
            InitializeComponent();
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set
            {
                // Uses object.Equals, so an unchanged reference, or a model whose overridden
                // equality matches, skips SetValue and the change notification.
                if (Equals(Command, value))
                {
                    return;
                }

                SetValue(CommandProperty, value);
                // CallerMemberName supplies "Command". This matches CommandProperty.PropertyName
                // because both come from nameof, and the same pairing holds for every setter
                // below.
                OnPropertyChanged();
            }
        }

        public string DescriptionBottomText
        {
            get => (string)GetValue(DescriptionBottomTextProperty);
            set
            {
                // Ordinal comparison treats two nulls as equal and differs on case. Setting "A"
                // over "a" still updates the label.
                if (string.Equals(DescriptionBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(DescriptionBottomTextProperty, value);
                OnPropertyChanged();
            }
        }

        public string DescriptionCenterText
        {
            get => (string)GetValue(DescriptionCenterTextProperty);
            set
            {
                if (string.Equals(DescriptionCenterText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(DescriptionCenterTextProperty, value);
                OnPropertyChanged();
            }
        }

        public string DescriptionTopText
        {
            get => (string)GetValue(DescriptionTopTextProperty);
            set
            {
                if (string.Equals(DescriptionTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(DescriptionTopTextProperty, value);
                OnPropertyChanged();
            }
        }

        public string IconSource
        {
            get => (string)GetValue(IconSourceProperty);
            set
            {
                if (string.Equals(IconSource, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(IconSourceProperty, value);
                OnPropertyChanged();
            }
        }

        public ProductModel ProductModel
        {
            get => (ProductModel)GetValue(ProductModelProperty);
            set
            {
                if (Equals(ProductModel, value))
                {
                    return;
                }

                SetValue(ProductModelProperty, value);
                OnPropertyChanged();
            }
        }

        public string ValidnessText
        {
            get => (string)GetValue(ValidnessTextProperty);
            set
            {
                if (string.Equals(ValidnessText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(ValidnessTextProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Bindings update values through SetValue without calling the CLR setters. Copying values
        /// to the child elements here means both paths refresh the labels. Names that match none of
        /// the branches, such as Command and ProductModel, fall through after the base call.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // A null name carries no specific property, so nothing is copied.
            if (propertyName == null)
            {
                return;
            }
            else if (propertyName == IconSourceProperty.PropertyName)
            {
                // Passes the string straight to the icon element's IconSource. A null value clears
                // it rather than being skipped.
                Icon.IconSource = IconSource;
            }
            else if (propertyName == DescriptionTopTextProperty.PropertyName)
            {
                ProductTopLabel.Text = DescriptionTopText;
            }
            else if (propertyName == DescriptionCenterTextProperty.PropertyName)
            {
                ProductCenterLabel.Text = DescriptionCenterText;
            }
            else if (propertyName == DescriptionBottomTextProperty.PropertyName)
            {
                ProductBottomLabel.Text = DescriptionBottomText;
            }
            else if (propertyName == ValidnessTextProperty.PropertyName)
            {
                ValidnessLabel.Text = ValidnessText;
            }
        }

        private void FrameTapped(object sender, System.EventArgs e)
        {
            // When no command is set, the tap is ignored. CanExecute is not consulted before
            // Execute, which receives the current ProductModel, even if that is null.
            Command?.Execute(ProductModel);
        }
    }
}
