/*
 * Turns Java event-click callbacks into a C# event. WeekView installs the implementor through
 * SetOnEventClickListener, and each onEventClick call raises Handler with the view as sender and
 * both arguments wrapped in EventClickEventArgs.
 */
using System;
using Android.Runtime;

namespace Com.Taltetix.Weekview {
	public partial class WeekView {

		public partial class EventClickEventArgs : global::System.EventArgs {

			/// <summary>
			/// P0 is the event and P1 bridator rectangle, kept as given by Java.
			/// </summary>
			public EventClickEventArgs (global::Com.Taltetix.Weekview.WeekViewEvent? p0, global::Android.Graphics.RectF? p1)
			{
				// Both values are stored as received and exposed only through read-only
				// properties.
				this.p0 = p0;
				this.p1 = p1;
			}

			global::Com.Taltetix.Weekview.WeekViewEvent? p0;
			public global::Com.Taltetix.Weekview.WeekViewEvent? P0 {
				get { return p0; }
			}

			global::Android.Graphics.RectF? p1;
			public global::Android.Graphics.RectF? P1 {
				get { return p1; }
			}
		}

		[global::Android.Runtime.Register ("mono/com/taltetix/weekview/WeekView_EventClickListenerImplementor")]
		internal sealed partial class IEventClickListenerImplementor :
			global::Java.Lang.Object,
			IEventClickListener {

			object sender;

			/// <summary>
			/// Creates the Java object first, then keeps the sender WeekView passed in.
			/// </summary>
			public IEventClickListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/taltetix/weekview/WeekView_EventClickListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			public event EventHandler<EventClickEventArgs>? Handler;
			public void OnEventClick (global::Com.Taltetix.Weekview.WeekViewEvent? p0, global::Android.Graphics.RectF? p1)
			{
				// Copying Handler first means a handler removed on another thread between the
				// check and the call cannot cause a null invocation.
				var __h = Handler;
				if (__h != null)
					__h (sender, new EventClickEventArgs (p0, p1));
			}

			/// <summary>
			/// WeekView's EventClick remove accessor uses this to decide when to call
			/// SetOnEventClickListener(null).
			/// </summary>
			internal static bool __IsEmpty (IEventClickListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
	}
}
