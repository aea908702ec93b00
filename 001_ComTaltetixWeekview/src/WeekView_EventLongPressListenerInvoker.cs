/*
 * Wraps a Java object that implements WeekView.EventLongPressListener so C# can call it through
 * IEventLongPressListener. The constructor checks the handle against the interface class and keeps
 * a global reference to the object's concrete class, OnEventLongPress caches the method ID on that
 * class and makes a virtual JNI call with both arguments, and Dispose releases the class
 * reference. The static connector routes Java calls to managed implementers.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Taltetix.Weekview {
	public partial class WeekView {

		[Register ("com/taltetix/weekview/WeekView$EventLongPressListener", DoNotGenerateAcw=true)]
		internal class IEventLongPressListenerInvoker : global::Java.Lang.Object, IEventLongPressListener {

			static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltetix/weekview/WeekView$EventLongPressListener", typeof (IEventLongPressListenerInvoker));

			/// <summary>
			/// The interface class, used only by Validate.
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
				// Zero after Dispose, because the class reference is released there.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference to the wrapped object's class, alive from construction until
			/// Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Finds or creates the managed object for a handle; transfer decides whether ownership
			/// moves.
			/// </summary>
			public static IEventLongPressListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IEventLongPressListener> (handle, transfer);
			}

			/// <summary>
			/// Throws InvalidCastException naming the actual class when the object does not
			/// implement EventLongPressListener.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.taltetix.weekview.WeekView.EventLongPressListener"));
				return handle;
			}

			/// <summary>
			/// Releases the class reference at most once and clears it before the base disposes the
			/// object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Makes the class reference global for use in later calls and frees the local one
			/// right away.
			/// </summary>
			public IEventLongPressListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr jclass = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (jclass);
				JNIEnv.DeleteLocalRef (jclass);
			}

			static Delegate? cb_onEventLongPress_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_;
#pragma warning disable 0169
			static Delegate GetOnEventLongPress_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_Handler ()
			{
				if (cb_onEventLongPress_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_ == null)
					cb_onEventLongPress_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnEventLongPress_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_);
				return cb_onEventLongPress_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_;
			}

			/// <summary>
			/// Entry from Java on a managed implementer: wraps the target, the event and the
			/// rectangle without taking ownership and forwards them.
			/// </summary>
			static void n_OnEventLongPress_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				IEventLongPressListener __this = global::Java.Lang.Object.GetObject<IEventLongPressListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Taltetix.Weekview.WeekViewEvent? p0 = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekViewEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Android.Graphics.RectF? p1 = global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.OnEventLongPress (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID cached after the first call on this invoker.
			/// </summary>
			IntPtr id_onEventLongPress_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_;
			public unsafe void OnEventLongPress (global::Com.Taltetix.Weekview.WeekViewEvent? p0, global::Android.Graphics.RectF? p1)
			{
				if (id_onEventLongPress_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_ == IntPtr.Zero)
					id_onEventLongPress_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_ = JNIEnv.GetMethodID (class_ref, "onEventLongPress", "(Lcom/taltetix/weekview/WeekViewEvent;Landroid/graphics/RectF;)V");
				// Two arguments in signature order: the event first, then the rectangle.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				JNIEnv.CallVoidMethod  (Handle, id_onEventLongPress_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_, __args);
			}

		}
	}
}
