/*
 * Wraps a Java object that implements WeekView.EmptyViewLongPressListener so C# can call it
 * through IEmptyViewLongPressListener. The handle is validated before the base constructor runs, a
 * global reference to the object's concrete class is kept for method lookups, and
 * OnEmptyViewLongPress makes a virtual JNI call with a method ID cached on first use. Dispose
 * releases the class reference before the base releases the object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Taltetix.Weekview {
	public partial class WeekView {

		[Register ("com/taltetix/weekview/WeekView$EmptyViewLongPressListener", DoNotGenerateAcw=true)]
		internal class IEmptyViewLongPressListenerInvoker : global::Java.Lang.Object, IEmptyViewLongPressListener {

			static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltetix/weekview/WeekView$EmptyViewLongPressListener", typeof (IEmptyViewLongPressListenerInvoker));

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
				// Zero after Dispose, since the class reference is released there.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference to the wrapped object's class; valid from the constructor until
			/// Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Lookup helper that returns the existing managed object for a handle or a wrapper
			/// around it.
			/// </summary>
			public static IEmptyViewLongPressListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IEmptyViewLongPressListener> (handle, transfer);
			}

			/// <summary>
			/// Rejects a handle whose object is not an EmptyViewLongPressListener, throwing
			/// InvalidCastException with the actual class name.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.taltetix.weekview.WeekView.EmptyViewLongPressListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference only when one is held, then clears it so repeated
			/// calls are harmless.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// The class handle from GetObjectClass is local, so it is made global for later calls
			/// and the local one freed at once.
			/// </summary>
			public IEmptyViewLongPressListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr jclass = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (jclass);
				JNIEnv.DeleteLocalRef (jclass);
			}

			static Delegate? cb_onEmptyViewLongPress_Ljava_util_Calendar_;
#pragma warning disable 0169
			static Delegate GetOnEmptyViewLongPress_Ljava_util_Calendar_Handler ()
			{
				if (cb_onEmptyViewLongPress_Ljava_util_Calendar_ == null)
					cb_onEmptyViewLongPress_Ljava_util_Calendar_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnEmptyViewLongPress_Ljava_util_Calendar_);
				return cb_onEmptyViewLongPress_Ljava_util_Calendar_;
			}

			/// <summary>
			/// Java-side entry for a managed implementer: wraps the target and the Calendar without
			/// taking ownership and calls OnEmptyViewLongPress.
			/// </summary>
			static void n_OnEmptyViewLongPress_Ljava_util_Calendar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				IEmptyViewLongPressListener __this = global::Java.Lang.Object.GetObject<IEmptyViewLongPressListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Java.Util.Calendar? p0 = global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnEmptyViewLongPress (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID cached after the first lookup on class_ref.
			/// </summary>
			IntPtr id_onEmptyViewLongPress_Ljava_util_Calendar_;
			public unsafe void OnEmptyViewLongPress (global::Java.Util.Calendar? p0)
			{
				if (id_onEmptyViewLongPress_Ljava_util_Calendar_ == IntPtr.Zero)
					id_onEmptyViewLongPress_Ljava_util_Calendar_ = JNIEnv.GetMethodID (class_ref, "onEmptyViewLongPress", "(Ljava/util/Calendar;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Virtual call on the wrapped object with the single Calendar argument.
				JNIEnv.CallVoidMethod  (Handle, id_onEmptyViewLongPress_Ljava_util_Calendar_, __args);
			}

		}
	}
}
