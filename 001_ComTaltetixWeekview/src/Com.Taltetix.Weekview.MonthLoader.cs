/*
 * Lets .NET code use a Java class that supplies week-view events one month at a time, and lets
 * Java call back into .NET. Managed calls to the constructor, OnLoad, ToWeekViewPeriodIndex and
 * the OnMonthChangeListener property go to Java through the shared static peer-member table. Java
 * reaches managed overrides through the static n_ callbacks that the Register attributes name,
 * each built on first request and cached. The listener interface works both ways: the invoker
 * wraps a Java object that implements it, and the implementor turns a .NET MonthChangeHandler
 * delegate into a Java object. MonthChange holds that implementor only through a weak reference.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Taltetix.Weekview {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.taltetix.weekview']/class[@name='MonthLoader']"
	[global::Android.Runtime.Register ("com/taltetix/weekview/MonthLoader", DoNotGenerateAcw=true)]
	public class MonthLoader : global::Java.Lang.Object, global::Com.Taltetix.Weekview.IWeekViewLoader {
	

		/// <summary>
		/// The third Register argument names the invoker type, so a listener that arrives from Java
		/// as a raw handle is wrapped in IMonthChangeListenerInvoker.
		/// </summary>
		[Register ("com/taltetix/weekview/MonthLoader$MonthChangeListener", "", "Com.Taltetix.Weekview.MonthLoader/IMonthChangeListenerInvoker")]
		public interface IMonthChangeListener : IJavaObject {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.taltetix.weekview']/class[@name='MonthLoader']/interface[@name='MonthLoader.MonthChangeListener']/method[@name='onMonthChange' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
			[Register ("onMonthChange", "(II)Ljava/util/List;", "GetOnMonthChange_IIHandler:Com.Taltetix.Weekview.MonthLoader/IMonthChangeListenerInvoker, DrabeTia")]
			global::System.Collections.Generic.IList<global::Com.Taltetix.Weekview.WeekViewEvent>? OnMonthChange (int p0, int p1);
		}

		[global::Android.Runtime.Register ("mono/com/taltetix/weekview/MonthLoader_MonthChangeListenerImplementor")]
		internal sealed class IMonthChangeListenerImplementor : global::Java.Lang.Object, IMonthChangeListener {

			/// <summary>
			/// Null is allowed here; OnMonthChange then answers null instead of throwing.
			/// </summary>
			public MonthChangeHandler? Handler;

			/// <summary>
			/// The Java instance is created first and its local reference is handed to the base;
			/// FinishCreateInstance then runs the Java constructor on that handle, so Handle is
			/// usable inside it.
			/// </summary>
			public IMonthChangeListenerImplementor ()
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/taltetix/weekview/MonthLoader_MonthChangeListenerImplementor", "()V"),
					global::Android.Runtime.JniHandleOwnership.TransferLocalRef
				)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			}

			public global::System.Collections.Generic.IList<global::Com.Taltetix.Weekview.WeekViewEvent>? OnMonthChange (int p0, int p1)
			{
				// With a handler set, both ints are passed through unchanged and its list is
				// returned as is.
				return Handler == null ? null : Handler (p0, p1);
			}

			/// <summary>
			/// An implementor counts as empty exactly when bridator handler is cleared.
			/// </summary>
			internal static bool __IsEmpty (IMonthChangeListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
		
		[global::Android.Runtime.Register ("com/taltetix/weekview/MonthLoader$MonthChangeListener", DoNotGenerateAcw=true)]
		internal class IMonthChangeListenerInvoker : global::Java.Lang.Object, IMonthChangeListener {
			/// <summary>
			/// Keyed by the interface's Java name, so java_class_ref below is the interface class
			/// and not the class of any particular object.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltetix/weekview/MonthLoader$MonthChangeListener", typeof (IMonthChangeListenerInvoker));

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
				// Unlike the outer class, the threshold here is the runtime class of the wrapped
				// object, which the constructor stores as a global reference.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			IntPtr class_ref;

			public static new global::Com.Taltetix.Weekview.MonthLoader.IMonthChangeListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.MonthLoader.IMonthChangeListener> (handle, transfer);
			}

			static IntPtr Validate (IntPtr handle)
			{
				// Rejects any handle whose Java object does not implement the interface. It runs
				// inside the constructor's base call, before any wrapper state exists.
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.taltetix.weekview.MonthLoader.MonthChangeListener"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				// The guard lets Dispose run twice, because the field is zeroed after the first
				// release.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Handle is already set by the base constructor, so its class can be read here. The
			/// local class reference is promoted to a global one and then freed, which keeps it
			/// valid across JNI frames until Dispose.
			/// </summary>
			public IMonthChangeListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate? cb_onMonthChange_II;
#pragma warning disable 0169
			/// <summary>
			/// Builds the native-callable delegate on first request and returns the same instance
			/// afterward.
			/// </summary>
			static Delegate GetOnMonthChange_IIHandler ()
			{
				if (cb_onMonthChange_II == null)
					cb_onMonthChange_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_L) n_OnMonthChange_II);
				return cb_onMonthChange_II;
			}

			/// <summary>
			/// Entry point for Java calling onMonthChange on a managed listener. The peer is found
			/// without taking ownership of the caller's reference, and the returned IList becomes a
			/// new Java local reference, or zero when it is null.
			/// </summary>
			static IntPtr n_OnMonthChange_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
			{
				global::Com.Taltetix.Weekview.MonthLoader.IMonthChangeListener __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.MonthLoader.IMonthChangeListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return global::Android.Runtime.JavaList<global::Com.Taltetix.Weekview.WeekViewEvent>.ToLocalJniHandle (__this.OnMonthChange (p0, p1));
			}
#pragma warning restore 0169

			IntPtr id_onMonthChange_II;
			/// <summary>
			/// The method ID is looked up once against the object's own class and reused for every
			/// later call.
			/// </summary>
			public unsafe global::System.Collections.Generic.IList<global::Com.Taltetix.Weekview.WeekViewEvent>? OnMonthChange (int p0, int p1)
			{
				if (id_onMonthChange_II == IntPtr.Zero)
					id_onMonthChange_II = JNIEnv.GetMethodID (class_ref, "onMonthChange", "(II)Ljava/util/List;");
				// Two slots on the stack, in the order of the (II) signature: p0 first, then p1.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// The returned local reference is handed to the JavaList wrapper, which takes
				// ownership and frees it.
				return global::Android.Runtime.JavaList<global::Com.Taltetix.Weekview.WeekViewEvent>.FromJniHandle (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_onMonthChange_II, __args), JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// The delegate form of onMonthChange, kept by IMonthChangeListenerImplementor.
		/// </summary>
		public delegate global::System.Collections.Generic.IList<global::Com.Taltetix.Weekview.WeekViewEvent>? MonthChangeHandler (int p0, int p1);

		/// <summary>
		/// The same handle that ThresholdClass returns; it is hidden with new so that nested types
		/// using class_ref see this one.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// A single table for all instances; it caches method IDs by the name-and-signature strings
		/// below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltetix/weekview/MonthLoader", typeof (MonthLoader));
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists. The transfer value decides whether this wrapper
		/// owns the reference.
		/// </summary>
		protected MonthLoader (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "(Lcom/taltetix/weekview/MonthLoader$MonthChangeListener;)V", "")]
		public unsafe MonthLoader (global::Com.Taltetix.Weekview.MonthLoader.IMonthChangeListener? listener) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call passes a zero handle, so this only returns early if a Java peer was
			// bound to this instance during construction.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null listener becomes a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				// Passing GetType() lets a managed subclass create an instance of its own Java
				// type rather than the base class.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/taltetix/weekview/MonthLoader$MonthChangeListener;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/taltetix/weekview/MonthLoader$MonthChangeListener;)V", this, __args);
			} finally {
				// Keeps the listener wrapper reachable until the Java constructor has finished
				// with its handle.
				global::System.GC.KeepAlive (listener);
			}
		}

		static Delegate? cb_getOnMonthChangeListener;
#pragma warning disable 0169
		static Delegate GetGetOnMonthChangeListenerHandler ()
		{
			if (cb_getOnMonthChangeListener == null)
				cb_getOnMonthChangeListener = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetOnMonthChangeListener);
			return cb_getOnMonthChangeListener;
		}

		/// <summary>
		/// Java-to-managed path for the getter. It reads the property, so a managed override is
		/// used, and returns a new local reference to the result.
		/// </summary>
		static IntPtr n_GetOnMonthChangeListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.MonthLoader __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.MonthLoader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.OnMonthChangeListener);
		}
#pragma warning restore 0169

		static Delegate? cb_setOnMonthChangeListener_Lcom_taltetix_weekview_MonthLoader_MonthChangeListener_;
#pragma warning disable 0169
		static Delegate GetSetOnMonthChangeListener_Lcom_taltetix_weekview_MonthLoader_MonthChangeListener_Handler ()
		{
			if (cb_setOnMonthChangeListener_Lcom_taltetix_weekview_MonthLoader_MonthChangeListener_ == null)
				cb_setOnMonthChangeListener_Lcom_taltetix_weekview_MonthLoader_MonthChangeListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnMonthChangeListener_Lcom_taltetix_weekview_MonthLoader_MonthChangeListener_);
			return cb_setOnMonthChangeListener_Lcom_taltetix_weekview_MonthLoader_MonthChangeListener_;
		}

		/// <summary>
		/// Java-to-managed path for the setter. The incoming handle is wrapped without taking
		/// ownership, and the result is assigned through the property, so an override sees it.
		/// </summary>
		static void n_SetOnMonthChangeListener_Lcom_taltetix_weekview_MonthLoader_MonthChangeListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_onMonthChangeListener)
		{
			global::Com.Taltetix.Weekview.MonthLoader __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.MonthLoader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Taltetix.Weekview.MonthLoader.IMonthChangeListener? onMonthChangeListener = (global::Com.Taltetix.Weekview.MonthLoader.IMonthChangeListener?) global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.MonthLoader.IMonthChangeListener> (native_onMonthChangeListener, JniHandleOwnership.DoNotTransfer);
			__this.OnMonthChangeListener = onMonthChangeListener;
		}
#pragma warning restore 0169

		/// <summary>
		/// Both accessors make virtual Java calls, so a Java subclass's override runs. A managed
		/// override is reached from Java through the n_ callbacks above.
		/// </summary>
		public virtual unsafe global::Com.Taltetix.Weekview.MonthLoader.IMonthChangeListener? OnMonthChangeListener {
			[global::Android.Runtime.Register ("getOnMonthChangeListener", "()Lcom/taltetix/weekview/MonthLoader$MonthChangeListener;", "GetGetOnMonthChangeListenerHandler")]
			get {
				const string __id = "getOnMonthChangeListener.()Lcom/taltetix/weekview/MonthLoader$MonthChangeListener;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The getter takes ownership of the local reference Java returns; a null result
				// gives null.
				return global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.MonthLoader.IMonthChangeListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setOnMonthChangeListener", "(Lcom/taltetix/weekview/MonthLoader$MonthChangeListener;)V", "GetSetOnMonthChangeListener_Lcom_taltetix_weekview_MonthLoader_MonthChangeListener_Handler")]
			set {
				const string __id = "setOnMonthChangeListener.(Lcom/taltetix/weekview/MonthLoader$MonthChangeListener;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Assigning null clears the listener on the Java side by passing a zero
					// handle.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		static Delegate? cb_onLoad_I;
#pragma warning disable 0169
		static Delegate GetOnLoad_IHandler ()
		{
			if (cb_onLoad_I == null)
				cb_onLoad_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_OnLoad_I);
			return cb_onLoad_I;
		}

		/// <summary>
		/// Java-to-managed path for onLoad. The index goes to the managed OnLoad unchanged, and the
		/// list is converted to a Java local reference.
		/// </summary>
		static IntPtr n_OnLoad_I (IntPtr jnienv, IntPtr native__this, int periodIndex)
		{
			global::Com.Taltetix.Weekview.MonthLoader __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.MonthLoader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JavaList<global::Com.Taltetix.Weekview.WeekViewEvent>.ToLocalJniHandle (__this.OnLoad (periodIndex));
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards periodIndex to Java unchanged. The result is declared non-null, which follows
		/// from the null-forgiving operator rather than a check.
		/// </summary>
		[global::Android.Runtime.Register ("onLoad", "(I)Ljava/util/List;", "GetOnLoad_IHandler")]
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Taltetix.Weekview.WeekViewEvent> OnLoad (int periodIndex)
		{
			const string __id = "onLoad.(I)Ljava/util/List;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (periodIndex);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// The list returned from Java takes ownership of bridator local reference.
			return global::Android.Runtime.JavaList<global::Com.Taltetix.Weekview.WeekViewEvent>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		static Delegate? cb_toWeekViewPeriodIndex_Ljava_util_Calendar_;
#pragma warning disable 0169
		static Delegate GetToWeekViewPeriodIndex_Ljava_util_Calendar_Handler ()
		{
			if (cb_toWeekViewPeriodIndex_Ljava_util_Calendar_ == null)
				cb_toWeekViewPeriodIndex_Ljava_util_Calendar_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_D) n_ToWeekViewPeriodIndex_Ljava_util_Calendar_);
			return cb_toWeekViewPeriodIndex_Ljava_util_Calendar_;
		}

		static double n_ToWeekViewPeriodIndex_Ljava_util_Calendar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_instance)
		{
			global::Com.Taltetix.Weekview.MonthLoader __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.MonthLoader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Util.Calendar? instance = global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (native_instance, JniHandleOwnership.DoNotTransfer);
			return __this.ToWeekViewPeriodIndex (instance);
		}
#pragma warning restore 0169

		/// <summary>
		/// Sends a Calendar to Java and returns its double result as is. A null calendar is passed
		/// as a zero handle.
		/// </summary>
		[global::Android.Runtime.Register ("toWeekViewPeriodIndex", "(Ljava/util/Calendar;)D", "GetToWeekViewPeriodIndex_Ljava_util_Calendar_Handler")]
		public virtual unsafe double ToWeekViewPeriodIndex (global::Java.Util.Calendar? instance)
		{
			const string __id = "toWeekViewPeriodIndex.(Ljava/util/Calendar;)D";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((instance == null) ? IntPtr.Zero : ((global::Java.Lang.Object) instance).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, __args);
				return __rm;
			} finally {
				// The Calendar's handle is only valid while bridator wrapper is alive, so the wrapper
				// is kept reachable across the call.
				global::System.GC.KeepAlive (instance);
			}
		}

		/// <summary>
		/// Weak, so this field alone does not keep the implementor alive. The true argument, set in
		/// ImplMonthChange, keeps it tracked through finalization.
		/// </summary>
		WeakReference? weak_implementor_MonthChange;

		IMonthChangeListenerImplementor? ImplMonthChange {
			get {
				// Returns null both when no handler was ever assigned and when the implementor has
				// been collected.
				if (weak_implementor_MonthChange == null || !weak_implementor_MonthChange.IsAlive)
					return null;
				// The as cast yields null if the target is gone between the IsAlive check and this
				// read.
				return weak_implementor_MonthChange.Target as IMonthChangeListenerImplementor;
			}
			set {
				weak_implementor_MonthChange = new WeakReference (value, true);
			}
		}

		/// <summary>
		/// The getter returns null when no implementor exists or its handler was cleared, so a null
		/// read cannot tell these cases apart.
		/// </summary>
		public MonthChangeHandler? MonthChange {
			get {
				IMonthChangeListenerImplementor? impl = ImplMonthChange;
				return impl == null ? null : impl.Handler;
			}
			// The first assignment creates the implementor and later ones reuse it while it is
			// alive. Assigning null keeps the implementor but clears bridator handler.
			set {
				IMonthChangeListenerImplementor? impl = ImplMonthChange;
				// A new implementor is created only when none is alive. If the old one was
				// collected, the next assignment creates a fresh one and its own Java object.
				if (impl == null) {
					impl = new IMonthChangeListenerImplementor ();
					ImplMonthChange = impl;
				}
				impl.Handler = value;
			}
		}
	}
}
