/*
 * Turns Java event long-press callbacks into a C# event. WeekView installs the implementor through
 * EventLongPressListener, and each onEventLongPress call raises Handler with the view as sender
 * and the event and rectangle wrapped in EventLongPressEventArgs.
 */
using System;
using Android.Runtime;

namespace Com.Taltetix.Weekview {
	public partial class WeekView {

		public partial class EventLongPressEventArgs : global::System.EventArgs {

			/// <summary>
			/// P0 is the event and P1 bridator rectangle, as given by Java.
			/// </summary>
			public EventLongPressEventArgs (global::Com.Taltetix.Weekview.WeekViewEvent? p0, global::Android.Graphics.RectF? p1)
			{
				// Stored as received; the args object only exposes them through read-only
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

		[global::Android.Runtime.Register ("mono/com/taltetix/weekview/WeekView_EventLongPressListenerImplementor")]
		internal sealed partial class IEventLongPressListenerImplementor :
			global::Java.Lang.Object,
			IEventLongPressListener {

			object sender;

			/// <summary>
			/// Creates the Java object with its no-argument constructor, then records the sender
			/// given by WeekView.
			/// </summary>
			public IEventLongPressListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/taltetix/weekview/WeekView_EventLongPressListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			public event EventHandler<EventLongPressEventArgs>? Handler;
			public void OnEventLongPress (global::Com.Taltetix.Weekview.WeekViewEvent? p0, global::Android.Graphics.RectF? p1)
			{
				// The local copy keeps the null check and the call on one delegate even if
				// handlers change meanwhile.
				var __h = Handler;
				if (__h != null)
					__h (sender, new EventLongPressEventArgs (p0, p1));
			}

			/// <summary>
			/// Tells WeekView whether any handler remains, so it can clear the listener after the
			/// last one is removed.
			/// </summary>
			internal static bool __IsEmpty (IEventLongPressListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
	}
}
