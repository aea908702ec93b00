/*
 * Turns Java onFirstVisibleDayChanged callbacks into a C# event. WeekView installs the implementor
 * through ScrollListener, and each call raises Handler with the view as sender and both Calendar
 * values wrapped in ScrollEventArgs, in the order Java passed them.
 */
using System;
using Android.Runtime;

namespace Com.Taltetix.Weekview {
	public partial class WeekView {

		public partial class ScrollEventArgs : global::System.EventArgs {

			public ScrollEventArgs (global::Java.Util.Calendar? p0, global::Java.Util.Calendar? p1)
			{
				// Kept in argument order: P0 is the first Calendar Java passed and P1 the second.
				this.p0 = p0;
				this.p1 = p1;
			}

			global::Java.Util.Calendar? p0;
			public global::Java.Util.Calendar? P0 {
				get { return p0; }
			}

			global::Java.Util.Calendar? p1;
			public global::Java.Util.Calendar? P1 {
				get { return p1; }
			}
		}

		[global::Android.Runtime.Register ("mono/com/taltetix/weekview/WeekView_ScrollListenerImplementor")]
		internal sealed partial class IScrollListenerImplementor :
			global::Java.Lang.Object,
			IScrollListener {

			object sender;

			/// <summary>
			/// Creates the Java object first, then stores the sender WeekView passes in.
			/// </summary>
			public IScrollListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/taltetix/weekview/WeekView_ScrollListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			public event EventHandler<ScrollEventArgs>? Handler;
			public void OnFirstVisibleDayChanged (global::Java.Util.Calendar? p0, global::Java.Util.Calendar? p1)
			{
				// Reads Handler once so the check and the call use the same delegate.
				var __h = Handler;
				if (__h != null)
					__h (sender, new ScrollEventArgs (p0, p1));
			}

			/// <summary>
			/// Lets WeekView's Scroll remove accessor tell when the last handler is gone.
			/// </summary>
			internal static bool __IsEmpty (IScrollListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
	}
}
