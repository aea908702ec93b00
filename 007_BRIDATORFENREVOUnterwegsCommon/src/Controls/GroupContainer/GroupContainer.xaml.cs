/*
 * Hosts a left and a right view, each with a companion shape view, a style and a column width, all
 * exposed as one-way bindable properties for the control's XAML and template to use. Every setter
 * ignores an equal value, stores it with SetValue and then raises a change named after itself,
 * which lands in the OnPropertyChanged override. That override turns LeftWidth and RightWidth into
 * column definitions kept in Columns. OnBindingContextChanged passes the control's data down to
 * the four hosted views once a control template is applied.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls.GroupContainer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupContainer : ContentView
    {
        /// <summary>
        /// The default collection object is created once here and would be shared by every
        /// instance, which is why the constructor assigns a fresh one.
        /// </summary>
        public static readonly BindableProperty ColumnsProperty = BindableProperty.Create(nameof(Columns), typeof(ColumnDefinitionCollection), typeof(GroupContainer), new ColumnDefinitionCollection(), BindingMode.OneWay);

        public static readonly BindableProperty LeftContentProperty = BindableProperty.Create(nameof(LeftContent), typeof(View), typeof(GroupContainer), null, BindingMode.OneWay);

        public static readonly BindableProperty LeftContentShapeProperty = BindableProperty.Create(nameof(LeftContentShape), typeof(View), typeof(GroupContainer), null, BindingMode.OneWay);

        public static readonly BindableProperty LeftStyleProperty = BindableProperty.Create(nameof(LeftStyle), typeof(Style), typeof(GroupContainer), null, BindingMode.OneWay);

        /// <summary>
        /// Width of the left column; each change is mirrored into the column definition held in
        /// _leftColumn.
        /// </summary>
        public static readonly BindableProperty LeftWidthProperty = BindableProperty.Create(nameof(LeftWidth), typeof(GridLength), typeof(GroupContainer), null, BindingMode.OneWay);

        public static readonly BindableProperty RightContentProperty = BindableProperty.Create(nameof(RightContent), typeof(View), typeof(GroupContainer), null, BindingMode.OneWay);

        public static readonly BindableProperty RightContentShapeProperty = BindableProperty.Create(nameof(RightContentShape), typeof(View), typeof(GroupContainer), null, BindingMode.OneWay);

        public static readonly BindableProperty RightStyleProperty = BindableProperty.Create(nameof(RightStyle), typeof(Style), typeof(GroupContainer), null, BindingMode.OneWay);

        public static readonly BindableProperty RightWidthProperty = BindableProperty.Create(nameof(RightWidth), typeof(GridLength), typeof(GroupContainer), null, BindingMode.OneWay);

        public GroupContainer()
        {
            InitializeComponent();
            // Runs after InitializeComponent so each control starts with its own empty collection
            // instead of the shared default.
            Columns = new ColumnDefinitionCollection();
        }

        public ColumnDefinitionCollection Columns
        {
            get => (ColumnDefinitionCollection)GetValue(ColumnsProperty);
			set
            {
                // Skips unchanged assignments so neither SetValue nor the extra notification
                // fires; the same guard appears in every setter below.
                if (Equals(Columns, value))
                    return;
                SetValue(ColumnsProperty, value);
                // CallerMemberName fills in "Columns", so the override receives the property's own
                // name.
                OnPropertyChanged();
            }
        }

        public View LeftContent
        {
            get => (View)GetValue(LeftContentProperty);
			set
            {
                if (Equals(LeftContent, value))
                    return;
                SetValue(LeftContentProperty, value);
                OnPropertyChanged();
            }
        }

        public View LeftContentShape
        {
            get => (View)GetValue(LeftContentShapeProperty);
			set
            {
                if (Equals(LeftContentShape, value))
                    return;
                SetValue(LeftContentShapeProperty, value);
                OnPropertyChanged();
            }
        }

        public Style LeftStyle
        {
            get => (Style)GetValue(LeftStyleProperty);
			set
            {
                if (Equals(LeftStyle, value))
                    return;
                SetValue(LeftStyleProperty, value);
                OnPropertyChanged();
            }
        }

        public GridLength LeftWidth
        {
            get => (GridLength)GetValue(LeftWidthProperty);
			set
            {
                // GridLength is a struct whose equality compares value and unit, so setting 2*
                // over 2* counts as equal and causes no column update.
                if (Equals(LeftWidth, value))
                    return;
                SetValue(LeftWidthProperty, value);
                OnPropertyChanged();
            }
        }

        public View RightContent
        {
            get => (View)GetValue(RightContentProperty);
			set
            {
                if (Equals(RightContent, value))
                    return;
                SetValue(RightContentProperty, value);
                OnPropertyChanged();
            }
        }

        public View RightContentShape
        {
            get => (View)GetValue(RightContentShapeProperty);
			set
            {
                if (Equals(RightContentShape, value))
                    return;
                SetValue(RightContentShapeProperty, value);
                OnPropertyChanged();
            }
        }

        public Style RightStyle
        {
            get => (Style)GetValue(RightStyleProperty);
			set
            {
                if (Equals(RightStyle, value))
                    return;
                SetValue(RightStyleProperty, value);
                OnPropertyChanged();
            }
        }

        public GridLength RightWidth
        {
            get => (GridLength)GetValue(RightWidthProperty);
			set
            {
                if (Equals(RightWidth, value))
                    return;
                SetValue(RightWidthProperty, value);
                OnPropertyChanged();
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Without a control template the hosted views get no binding context from here and
            // keep whatever they already have.
            if (ControlTemplate is null)
                return;

            // The hosted views arrive as property values, so each is given this control's binding
            // context explicitly and bridator own bindings resolve against the same data.
            if (LeftContent != null)
                SetInheritedBindingContext(LeftContent, BindingContext);
            if (RightContent != null)
                SetInheritedBindingContext(RightContent, BindingContext);
            if (LeftContentShape != null)
                SetInheritedBindingContext(LeftContentShape, BindingContext);
            if (RightContentShape != null)
                SetInheritedBindingContext(RightContentShape, BindingContext);
        }

        /// <summary>
        /// The column created for each side, kept so later width changes edit that same definition
        /// instead of adding another.
        /// </summary>
        private ColumnDefinition? _leftColumn;
        private ColumnDefinition? _rightColumn;

        protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // The first change of each width appends a column and later changes update it, so the order of
            // first changes decides column positions: LeftWidth then RightWidth gives columns 0 and 1.
            if (LeftWidthProperty.PropertyName == propertyName)
            {
                // Puts a collection back if Columns was set to null, so Contains and Add below
                // have something to work on.
                Columns ??= new ColumnDefinitionCollection();
                // A width change can be announced more than once, for instance by the setter's own
                // notification, so the Contains check turns repeats into in-place updates; if
                // Columns was replaced by another collection, the old definition is not found
                // there and a new one is appended to the current collection.
                if (_leftColumn != null && Columns.Contains(_leftColumn))
                    _leftColumn.Width = LeftWidth;
                else
                {
                    _leftColumn = new ColumnDefinition { Width = LeftWidth };
                    Columns.Add(_leftColumn);
                }
            }

            if (RightWidthProperty.PropertyName == propertyName)
            {
                // Mirrors the left branch with _rightColumn, so the two sides never share a
                // definition.
                Columns ??= new ColumnDefinitionCollection();
                if (_rightColumn != null && Columns.Contains(_rightColumn))
                    _rightColumn.Width = RightWidth;
                else
                {
                    _rightColumn = new ColumnDefinition { Width = RightWidth };
                    Columns.Add(_rightColumn);
                }
            }
        }
    }
}
