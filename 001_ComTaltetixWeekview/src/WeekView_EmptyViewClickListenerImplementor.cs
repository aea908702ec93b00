/*
 * Turns Java calls on an EmptyViewClickListener into a C# event. WeekView installs the implementor
 * as its Java listener, and each onEmptyViewClicked call raises Handler with the view as sender
 * and the Calendar wrapped in EmptyViewClickEventArgs.
 */
using System;
using Android.Runtime;

namespace Com.Taltetix.Weekview {
	public partial class WeekView {

		public partial class EmptyViewClickEventArgs : global::System.EventArgs {

			public EmptyViewClickEventArgs (global::Java.Util.Calendar? p0)
			{
				this.p0 = p0;
			}

			global::Java.Util.Calendar? p0;
			public global::Java.Util.Calendar? P0 {
				get { return p0; }
			}
		}

		[global::Android.Runtime.Register ("mono/com/taltetix/weekview/WeekView_EmptyViewClickListenerImplementor")]
		internal sealed partial class IEmptyViewClickListenerImplementor :
			global::Java.Lang.Object,
			IEmptyViewClickListener {

			object sender;

			/// <summary>
			/// Creates the Java half first with the no-argument constructor, then records the
			/// sender used for every raised event.
			/// </summary>
			public IEmptyViewClickListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/taltetix/weekview/WeekView_EmptyViewClickListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			public event EventHandler<EmptyViewClickEventArgs>? Handler;
			public void OnEmptyViewClicked (global::Java.Util.Calendar? p0)
			{
				// Copies Handler to a local so a handler removed on another thread between the
				// check and the call cannot lead to a null invocation.
				var __h = Handler;
				if (__h != null)
					__h (sender, new EmptyViewClickEventArgs (p0));
			}

			/// <summary>
			/// Used by WeekView when a handler is removed: true means none are left and the
			/// listener can be cleared from the view.
			/// </summary>
			internal static bool __IsEmpty (IEmptyViewClickListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
	}
}
