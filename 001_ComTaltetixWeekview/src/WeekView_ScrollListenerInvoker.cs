/*
 * Wraps a Java object that implements WeekView.ScrollListener so C# can call it through
 * IScrollListener. Validate rejects handles of other classes before the base constructor runs, the
 * constructor keeps a global reference to the object's concrete class, and
 * OnFirstVisibleDayChanged caches the method ID on that class and makes a virtual JNI call with
 * both Calendar arguments. Dispose releases the class reference, and the static connector serves
 * managed implementers called from Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Taltetix.Weekview {
	public partial class WeekView {

		[Register ("com/taltetix/weekview/WeekView$ScrollListener", DoNotGenerateAcw=true)]
		internal class IScrollListenerInvoker : global::Java.Lang.Object, IScrollListener {

			static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltetix/weekview/WeekView$ScrollListener", typeof (IScrollListenerInvoker));

			/// <summary>
			/// The interface class, used only for the instance check in Validate.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// Zero after Dispose, since the class reference is deleted there.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference to the wrapped object's class, taken in the constructor.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the managed object or a wrapper for a handle, with transfer deciding
			/// ownership.
			/// </summary>
			public static IScrollListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IScrollListener> (handle, transfer);
			}

			/// <summary>
			/// Throws InvalidCastException naming the real class when the object is not a
			/// ScrollListener.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.taltetix.weekview.WeekView.ScrollListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the class reference only when set, zeroes it, then disposes the base.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Turns the local class reference into a global one for later lookups and frees the
			/// local one.
			/// </summary>
			public IScrollListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr jclass = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (jclass);
				JNIEnv.DeleteLocalRef (jclass);
			}

			static Delegate? cb_onFirstVisibleDayChanged_Ljava_util_Calendar_Ljava_util_Calendar_;
#pragma warning disable 0169
			static Delegate GetOnFirstVisibleDayChanged_Ljava_util_Calendar_Ljava_util_Calendar_Handler ()
			{
				if (cb_onFirstVisibleDayChanged_Ljava_util_Calendar_Ljava_util_Calendar_ == null)
					cb_onFirstVisibleDayChanged_Ljava_util_Calendar_Ljava_util_Calendar_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnFirstVisibleDayChanged_Ljava_util_Calendar_Ljava_util_Calendar_);
				return cb_onFirstVisibleDayChanged_Ljava_util_Calendar_Ljava_util_Calendar_;
			}

			/// <summary>
			/// Java-side entry for a managed implementer: wraps both Calendar arguments without
			/// taking ownership and forwards them in order.
			/// </summary>
			static void n_OnFirstVisibleDayChanged_Ljava_util_Calendar_Ljava_util_Calendar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				IScrollListener __this = global::Java.Lang.Object.GetObject<IScrollListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Java.Util.Calendar? p0 = global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Java.Util.Calendar? p1 = global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.OnFirstVisibleDayChanged (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Looked up once against class_ref and reused for every later call.
			/// </summary>
			IntPtr id_onFirstVisibleDayChanged_Ljava_util_Calendar_Ljava_util_Calendar_;
			public unsafe void OnFirstVisibleDayChanged (global::Java.Util.Calendar? p0, global::Java.Util.Calendar? p1)
			{
				if (id_onFirstVisibleDayChanged_Ljava_util_Calendar_Ljava_util_Calendar_ == IntPtr.Zero)
					id_onFirstVisibleDayChanged_Ljava_util_Calendar_Ljava_util_Calendar_ = JNIEnv.GetMethodID (class_ref, "onFirstVisibleDayChanged", "(Ljava/util/Calendar;Ljava/util/Calendar;)V");
				// Two slots in signature order, matching p0 and p1.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				JNIEnv.CallVoidMethod  (Handle, id_onFirstVisibleDayChanged_Ljava_util_Calendar_Ljava_util_Calendar_, __args);
			}

		}
	}
}
