/*
 * Wraps a Java object that implements WeekView.EventClickListener so C# can call it through
 * IEventClickListener. Validate checks the handle before the base constructor runs, the
 * constructor keeps a global reference to the object's concrete class, and OnEventClick looks up
 * and caches the method ID there and makes a virtual JNI call with both arguments. Dispose
 * releases the class reference, and the static connector lets Java reach a managed implementer.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Taltetix.Weekview {
	public partial class WeekView {

		[Register ("com/taltetix/weekview/WeekView$EventClickListener", DoNotGenerateAcw=true)]
		internal class IEventClickListenerInvoker : global::Java.Lang.Object, IEventClickListener {

			static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltetix/weekview/WeekView$EventClickListener", typeof (IEventClickListenerInvoker));

			/// <summary>
			/// The interface class, used only by Validate; class_ref holds the concrete class
			/// instead.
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
				// Zero once Dispose has run.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference taken in the constructor and deleted in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the managed object for a handle, or wraps it, with transfer deciding
			/// ownership.
			/// </summary>
			public static IEventClickListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IEventClickListener> (handle, transfer);
			}

			/// <summary>
			/// A handle not implementing EventClickListener raises InvalidCastException naming the
			/// real class, before any wrapper state exists.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.taltetix.weekview.WeekView.EventClickListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the class reference once, zeroes it, then disposes the base object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Promotes the local class reference from GetObjectClass to a global one and deletes
			/// the local one.
			/// </summary>
			public IEventClickListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr jclass = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (jclass);
				JNIEnv.DeleteLocalRef (jclass);
			}

			static Delegate? cb_onEventClick_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_;
#pragma warning disable 0169
			static Delegate GetOnEventClick_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_Handler ()
			{
				if (cb_onEventClick_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_ == null)
					cb_onEventClick_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnEventClick_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_);
				return cb_onEventClick_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_;
			}

			/// <summary>
			/// Called from Java on a managed implementer: the target, the event and the rectangle
			/// are wrapped without taking ownership and passed on.
			/// </summary>
			static void n_OnEventClick_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				IEventClickListener __this = global::Java.Lang.Object.GetObject<IEventClickListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Taltetix.Weekview.WeekViewEvent? p0 = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekViewEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Android.Graphics.RectF? p1 = global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.OnEventClick (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached on first use so later calls skip GetMethodID.
			/// </summary>
			IntPtr id_onEventClick_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_;
			public unsafe void OnEventClick (global::Com.Taltetix.Weekview.WeekViewEvent? p0, global::Android.Graphics.RectF? p1)
			{
				if (id_onEventClick_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_ == IntPtr.Zero)
					id_onEventClick_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_ = JNIEnv.GetMethodID (class_ref, "onEventClick", "(Lcom/taltetix/weekview/WeekViewEvent;Landroid/graphics/RectF;)V");
				// Two JValue slots, in the order of the JNI signature: the event, then the
				// rectangle.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				JNIEnv.CallVoidMethod  (Handle, id_onEventClick_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_, __args);
			}

		}
	}
}
