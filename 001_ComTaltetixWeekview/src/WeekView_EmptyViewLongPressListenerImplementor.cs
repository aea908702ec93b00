/*
 * Turns Java long-press callbacks into a C# event. WeekView installs the implementor as its
 * listener, and each onEmptyViewLongPress call raises Handler with the view as sender and the
 * Calendar wrapped in EmptyViewLongPressEventArgs.
 */
using System;
using Android.Runtime;

namespace Com.Taltetix.Weekview {
	public partial class WeekView {

		public partial class EmptyViewLongPressEventArgs : global::System.EventArgs {

			public EmptyViewLongPressEventArgs (global::Java.Util.Calendar? p0)
			{
				this.p0 = p0;
			}

			global::Java.Util.Calendar? p0;
			public global::Java.Util.Calendar? P0 {
				get { return p0; }
			}
		}

		[global::Android.Runtime.Register ("mono/com/taltetix/weekview/WeekView_EmptyViewLongPressListenerImplementor")]
		internal sealed partial class IEmptyViewLongPressListenerImplementor :
			global::Java.Lang.Object,
			IEmptyViewLongPressListener {

			object sender;

			/// <summary>
			/// Builds the Java object with its no-argument constructor before storing the sender
			/// passed by WeekView.
			/// </summary>
			public IEmptyViewLongPressListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/taltetix/weekview/WeekView_EmptyViewLongPressListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			public event EventHandler<EmptyViewLongPressEventArgs>? Handler;
			public void OnEmptyViewLongPress (global::Java.Util.Calendar? p0)
			{
				// The local copy keeps the check and the call on one delegate, even if handlers
				// change on another thread.
				var __h = Handler;
				if (__h != null)
					__h (sender, new EmptyViewLongPressEventArgs (p0));
			}

			/// <summary>
			/// Lets WeekView tell when the last handler is gone so it can clear the view's
			/// listener.
			/// </summary>
			internal static bool __IsEmpty (IEmptyViewLongPressListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
	}
}
