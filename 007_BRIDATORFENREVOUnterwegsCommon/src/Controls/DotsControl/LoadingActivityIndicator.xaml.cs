/*
 * A content view that fades three dots in turn while IsRunning is true. Setting IsRunning raises a
 * property change, and OnPropertyChanged compares it with the state stored in _isAlreadyRunning.
 * It starts the looping animation when the value goes from false to true and aborts it by name
 * when it goes from true to false. RunAnimations builds one parent animation from three timed
 * child segments and commits it under the shared name so it can later be aborted.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls.DotsControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnimatingDotsControl : ContentView
    {
        #region [ -Fields. ]

        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create(nameof(IsRunning), typeof(bool), typeof(CustomBasemap), defaultBindingMode: BindingMode.TwoWay);

        private const string AnimatingDotsControlName = "AnimatingDotsControlName";
        /// <summary>
        /// Holds the state seen at the previous change, so a repeated true does not start a second
        /// animation.
        /// </summary>
        private bool _isAlreadyRunning;

        #endregion

        #region [ -Constructor. ]

        public AnimatingDotsControl()
        {
            InitializeComponent();
        }

        #endregion

        #region [ -Public members. ]

        public bool IsRunning
        {
            get => (bool)GetValue(IsRunningProperty);
            set
            {
                // Equal values return early, so no redundant change notification reaches
                // OnPropertyChanged.
                if (IsRunning == value)
                    return;
                SetValue(IsRunningProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        #region [ -Protected members. ]

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == IsRunningProperty.PropertyName)
            {
                if(_isAlreadyRunning == false && IsRunning)
                    RunAnimations();
                if(_isAlreadyRunning && IsRunning == false)
                    this.AbortAnimation(AnimatingDotsControlName);
                // Updated only after both checks, so they compare against the previous state.
                _isAlreadyRunning = IsRunning;
            }
        }

        #endregion

        #region [ -Private members. ]

        private void RunAnimations()
        {
            var fullAnimation = new Xamarin.Forms.Animation();
            // Each child takes one third of the cycle, fading its dot from 1 to 0 with CubicOut,
            // and its finished action fades the dot back to 1 over 250 ms.
            fullAnimation.Add(0, 0.33, new Xamarin.Forms.Animation(
                alpha => Dot1.Opacity = alpha,
                1, 0,
                Easing.CubicOut,
                () => Dot1.FadeTo(1, 250)));
            fullAnimation.Add(0.33, 0.66, new Xamarin.Forms.Animation(
                alpha => Dot2.Opacity = alpha,
                1, 0,
                Easing.CubicOut,
                () => Dot2.FadeTo(1, 250)));
            fullAnimation.Add(0.66, 0.99, new Xamarin.Forms.Animation(
                alpha => Dot3.Opacity = alpha,
                1, 0,
                Easing.CubicOut,
                () => Dot3.FadeTo(1, 250)));
            // One cycle lasts 1100 ms, so each dot's segment runs about 0.33 × 1100 ≈ 363 ms;
            // repeat returning true loops it until AbortAnimation is called with the same name.
            fullAnimation.Commit(this, AnimatingDotsControlName, 1, 1100, repeat:()=>true);
        }

        #endregion
    }
}
