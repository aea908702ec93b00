/*
 * Wraps a Java object that implements WeekView.EmptyViewClickListener so C# can call it through
 * IEmptyViewClickListener. The constructor validates the handle and keeps a global reference to
 * the object's own class, OnEmptyViewClicked looks up and caches the method ID on that class and
 * makes a virtual JNI call, and Dispose releases the class reference. The static connector lets
 * Java reach a managed implementer.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Taltetix.Weekview {
	public partial class WeekView {

		[Register ("com/taltetix/weekview/WeekView$EmptyViewClickListener", DoNotGenerateAcw=true)]
		internal class IEmptyViewClickListenerInvoker : global::Java.Lang.Object, IEmptyViewClickListener {

			static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltetix/weekview/WeekView$EmptyViewClickListener", typeof (IEmptyViewClickListenerInvoker));

			/// <summary>
			/// Handle of the interface class itself, used only by Validate; class_ref instead holds
			/// the object's concrete class.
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
				// Uses the runtime class of the wrapped object, not the interface class, so
				// virtual lookups find bridator real methods.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference created in the constructor and released in Dispose; method IDs are
			/// looked up against it.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Wraps a handle as the interface by way of Java.Lang.Object.GetObject; transfer
			/// decides who releases the handle.
			/// </summary>
			public static IEmptyViewClickListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IEmptyViewClickListener> (handle, transfer);
			}

			/// <summary>
			/// Runs as the base-constructor argument, so a handle whose object does not implement
			/// the interface throws InvalidCastException before any wrapper exists; the message
			/// names the object's actual class.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.taltetix.weekview.WeekView.EmptyViewClickListener"));
				return handle;
			}

			/// <summary>
			/// Releases the class reference and zeroes it, so a second Dispose does not delete it
			/// twice, then lets the base release the object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// GetObjectClass returns a local reference, which is promoted to a global one because
			/// class_ref outlives this call, and the local one is then deleted.
			/// </summary>
			public IEmptyViewClickListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr jclass = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (jclass);
				JNIEnv.DeleteLocalRef (jclass);
			}

			static Delegate? cb_onEmptyViewClicked_Ljava_util_Calendar_;
#pragma warning disable 0169
			static Delegate GetOnEmptyViewClicked_Ljava_util_Calendar_Handler ()
			{
				if (cb_onEmptyViewClicked_Ljava_util_Calendar_ == null)
					cb_onEmptyViewClicked_Ljava_util_Calendar_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnEmptyViewClicked_Ljava_util_Calendar_);
				return cb_onEmptyViewClicked_Ljava_util_Calendar_;
			}

			/// <summary>
			/// Reached when Java calls onEmptyViewClicked on a managed implementer: the target and
			/// the Calendar are wrapped without taking ownership and the call is forwarded.
			/// </summary>
			static void n_OnEmptyViewClicked_Ljava_util_Calendar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				IEmptyViewClickListener __this = global::Java.Lang.Object.GetObject<IEmptyViewClickListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Java.Util.Calendar? p0 = global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnEmptyViewClicked (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached per invoker after the first call, so the lookup runs once per wrapped object.
			/// </summary>
			IntPtr id_onEmptyViewClicked_Ljava_util_Calendar_;
			public unsafe void OnEmptyViewClicked (global::Java.Util.Calendar? p0)
			{
				if (id_onEmptyViewClicked_Ljava_util_Calendar_ == IntPtr.Zero)
					id_onEmptyViewClicked_Ljava_util_Calendar_ = JNIEnv.GetMethodID (class_ref, "onEmptyViewClicked", "(Ljava/util/Calendar;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// A virtual call, so the method of the wrapped object's class runs.
				JNIEnv.CallVoidMethod  (Handle, id_onEmptyViewClicked_Ljava_util_Calendar_, __args);
			}

		}
	}
}
