/*
 * Draws a row of rectangular step markers on a SkiaSharp canvas, with the marker at CurrentStep
 * drawn wider in the active color and the rest in the inactive color. Changes to the bindable
 * colors and step properties reach OnPropertyChanged, which updates two cached SKPaint objects and
 * invalidates canvasView so the paint handler redraws. The paints are built by Init, which the
 * constructor calls after InitializeComponent.
 */
using System.Runtime.CompilerServices;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views
{

	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SteppedProgressView : ContentView
    {
		public SteppedProgressView()
		{
			InitializeComponent();
			Init(this);
		}
		#region PROPERTIES

		public static BindableProperty ActiveColorProperty = BindableProperty.Create(nameof(ActiveColor), typeof(Color), typeof(SteppedProgressView), Color.White, BindingMode.TwoWay);
		public Color ActiveColor
		{
			get => (Color)this.GetValue(ActiveColorProperty);
			set {
				if(this.ActiveColor == value)
					return;

				this.SetValue ( ActiveColorProperty, value );
				this.OnPropertyChanged(nameof(this.ActiveColor));
			}
		}

		public static BindableProperty CurrentStepProperty = BindableProperty.Create(nameof(CurrentStep), typeof(int), typeof(SteppedProgressView), 0, BindingMode.TwoWay);
		public int CurrentStep
		{
			get => (int)this.GetValue(CurrentStepProperty);
			set {
				if(this.CurrentStep == value)
					return;

                // Values outside 0 to Steps-1 are not stored, but the notification still fires, so
                // the canvas redraws with the old step.
                if(value>=0 && value<this.Steps)
                    this.SetValue ( CurrentStepProperty, value );
				this.OnPropertyChanged(nameof(this.CurrentStep));
			}
		}

		public static BindableProperty InactiveColorProperty = BindableProperty.Create(nameof(InactiveColor), typeof(Color), typeof(SteppedProgressView), Color.Black, BindingMode.TwoWay);
		public Color InactiveColor
		{
			get => (Color)this.GetValue(InactiveColorProperty);
			set{
				if(this.InactiveColor == value)
					return;

				this.SetValue ( InactiveColorProperty, value );
				this.OnPropertyChanged(nameof(this.InactiveColor));
			}
		}

		public static BindableProperty StepsProperty = BindableProperty.Create(nameof(Steps), typeof(int), typeof(SteppedProgressView), 1, BindingMode.TwoWay);
		public int Steps
		{
			get => (int)this.GetValue(StepsProperty);
			set {
				if(this.Steps == value)
					return;

                // Zero or negative counts are ignored, so at least one step always remains.
                if(value>0)
				    this.SetValue ( StepsProperty, value );
				this.OnPropertyChanged(nameof(this.Steps));
			}
		}
		#endregion PROPERTIES

		private SKPaint Activepaint;
		private SKPaint Inactivepaint;

		public static void Init(SteppedProgressView steppedProgressView){
			steppedProgressView.Activepaint = new SKPaint {
				Style = SKPaintStyle.Fill,
				Color = steppedProgressView.ActiveColor.ToSKColor()
			};
			steppedProgressView.Inactivepaint = new SKPaint {
				Style = SKPaintStyle.Fill,
				Color = steppedProgressView.InactiveColor.ToSKColor()
			};
		}

		protected override void OnPropertyChanged ([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (propertyName is null)
			{
				return;
			}

			if (propertyName.Equals(ActiveColorProperty.PropertyName))
			{
				// XAML values applied during InitializeComponent arrive here before the
				// constructor's Init call, so the paints may not exist yet.
				if (this.Activepaint == null)
					Init(this);

				this.Activepaint.Color = this.ActiveColor.ToSKColor();
				if (this.canvasView != null)
					this.canvasView.InvalidateSurface();
			}
			else if (propertyName.Equals(InactiveColorProperty.PropertyName))
			{
				if (this.Inactivepaint == null)
					Init(this);

				this.Inactivepaint.Color = this.InactiveColor.ToSKColor();
				if (this.canvasView !=null)
					this.canvasView.InvalidateSurface();				
			}
			else if (propertyName.Equals(StepsProperty.PropertyName) ||
					propertyName.Equals(CurrentStepProperty.PropertyName))
			{
				if (this.canvasView !=null)
					this.canvasView.InvalidateSurface();
			}
		}

		void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
		{
			SKImageInfo info = args.Info;
			SKCanvas canvas = args.Surface.Canvas;

			canvas.Clear();

			var height = (float)info.Height;
			var width = (float)info.Width;

			// Example: width 1000 and Steps 3 give a step width of 1000/5 = 200, a margin of 100
			// and totalSize = 3*200 + 2*100 = 800.
			var margin = width / 10;

			var totalSize = (this.Steps * (width / (this.Steps + 2))) + (margin * (this.Steps - 1));//tamaño total de los indicadores de paso +  tamaño total de los marcadores
			// After scaling by 0.2, drawing coordinates span five times the surface size, so
			// width*2.5 is the horizontal center. For the example, left = 2500 - 800/1.75 ≈ 2043.
			canvas.Scale(0.2f);

			var left = (width * 2.5f) - (totalSize / 1.75f);

			var skRect = new SKRect(left , 0, left + ( width/(this.Steps + 2)), height / 2);

			var stepWidth = skRect.Width;

			for (var count = 0; count < this.Steps; count++)
			{
				if (count == this.CurrentStep)
				{
					// The active rect is drawn 2.1 step widths wide. Shifting Left by the same
					// amount restores the normal width, so every later marker starts 1.1 step
					// widths further right.
					skRect.Right += (stepWidth * 1.1f);
					canvas.DrawRect(skRect, this.Activepaint);
					skRect.Left += (stepWidth * 1.1f);
				}
				else
				{
					canvas.DrawRect(skRect, this.Inactivepaint);
				}

				// Moves one step width plus one margin to the next marker.
				skRect.Left += stepWidth + margin;
				skRect.Right += stepWidth + margin;
			}
		}
    }
}
