/*
 * A tappable menu row exposes four bindable properties: a string-parameter command, its parameter,
 * an icon source and a display name. When Name or IconSource changes, the OnPropertyChanged
 * override copies the new value into the named label or image, and a Name change also refreshes
 * the accessibility text. A tap runs the bound command with CommandParameter.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MenuListItem2
{
    public MenuListItem2()
    {
        InitializeComponent();
    }

    /// <summary>
    /// No default value is given, so the string properties start as null until set or bound.
    /// </summary>
    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(string), typeof(MenuListItem2));

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(DelegateCommand<string>), typeof(MenuListItem2));

    public static readonly BindableProperty IconSourceProperty =
        BindableProperty.Create(nameof(IconSource), typeof(string), typeof(MenuListItem2));

    public static readonly BindableProperty NameProperty =
        BindableProperty.Create(nameof(Name), typeof(string), typeof(MenuListItem2));

    public DelegateCommand<string> Command
    {
        get => (DelegateCommand<string>)GetValue(CommandProperty);

        set
        {
            // Assigning the same command again returns early and raises no change notification.
            if (Equals(Command, value))
                return;

            SetValue(CommandProperty, value);
            // CallerMemberName passes "Command", which matches the nameof used at registration, so
            // the override below sees the same name as the bindable property.
            OnPropertyChanged();
        }
    }

    public string CommandParameter
    {
        get => (string)GetValue(CommandParameterProperty);

        set
        {
            if (string.Equals(CommandParameter, value, System.StringComparison.Ordinal))
                return;

            SetValue(CommandParameterProperty, value);
            OnPropertyChanged();
        }
    }

    public string IconSource
    {
        get => (string)GetValue(IconSourceProperty);

        set
        {
            if (string.Equals(IconSource, value, System.StringComparison.Ordinal))
                return;

            SetValue(IconSourceProperty, value);
            OnPropertyChanged();
        }
    }

    public string Name
    {
        get => (string)GetValue(NameProperty);

        set
        {
            if (string.Equals(Name, value, System.StringComparison.Ordinal))
                return;

            SetValue(NameProperty, value);
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The override compares against each property's registered PropertyName to decide which child
    /// element to update. Other names only reach the base.
    /// </summary>
    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        if (propertyName == NameProperty.PropertyName)
        {
            // The screen-reader name is rebuilt with the label text so both show the same current
            // Name.
            _label.Text = Name;

            SetAccessibilityText();
        }
        else if (propertyName == IconSourceProperty.PropertyName)
        {
            _image.IconSource = IconSource;
        }
    }

    private void Element_Tapped(object sender, System.EventArgs e)
    {
        // If no command is bound, a tap does nothing. The parameter may be null.
        Command?.Execute(CommandParameter);
    }

    private void SetAccessibilityText()
    {
        // The help text is two translated resources joined by ", ".
        System.Text.StringBuilder accessHelperSb = new System.Text.StringBuilder()
            .Append(TranslationHelper.GetResource(TranslationKeys.AccessibilityButton)).Append(", ")
            .Append(TranslationHelper.GetResource(TranslationKeys.AccessibilityDoubleClickToOpenPage));

        AutomationProperties.SetName(_frame, Name);
        AutomationProperties.SetHelpText(_frame, accessHelperSb.ToString());
    }
}
