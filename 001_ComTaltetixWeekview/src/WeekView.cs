/*
 * Exposes the Java WeekView view to C# as an Android.Views.View subclass whose members forward
 * across JNI to the Java methods named in their Register attributes. Calls from C# go through the
 * shared _members table, which finds each Java method by name and JNI signature and invokes it on
 * this object's Java peer. Calls from Java enter through the static n_ methods, whose delegates
 * the Get...Handler methods build on first use; each looks up the managed peer and calls the
 * virtual member, so C# overrides run. Listener interfaces also appear as C# events and a
 * MonthChange delegate, each backed by an implementor object held only weakly here.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Com.Taltetix.Weekview {
	[global::Android.Runtime.Register ("com/taltetix/weekview/WeekView", DoNotGenerateAcw=true)]
	public partial class WeekView : global::Android.Views.View {

		/// <summary>
		/// Mirrors a Java static field as a C# const, so the value is compiled into each caller and
		/// a changed Java value is not seen until those callers are rebuilt.
		/// </summary>
		[Obsolete ("deprecated")]
		[global::Android.Runtime.Register ("LENGTH_LONG")]
		public const int LengthLong = (int) 2;

		/// <summary>
		/// Same treatment as LengthLong: a compile-time copy registered under the Java field name
		/// LENGTH_SHORT.
		/// </summary>
		[Obsolete ("deprecated")]
		[global::Android.Runtime.Register ("LENGTH_SHORT")]
		public const int LengthShort = (int) 1;

		/// <summary>
		/// One member table for the class, shared by every instance; it resolves the Java class
		/// once and caches the methods it has looked up by the __id strings below, so later calls
		/// skip that lookup.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltetix/weekview/WeekView", typeof (WeekView));

		/// <summary>
		/// Raw JNI handle of the Java class, read through _members; it is the same handle
		/// ThresholdClass returns.
		/// </summary>
		internal static IntPtr class_ref {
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
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime when a Java WeekView already exists and needs a managed wrapper;
		/// transfer says whether the wrapper takes over the given reference or leaves it with the
		/// caller. No Java call is made.
		/// </summary>
		protected WeekView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Creates a new Java WeekView from a context. The base call passes IntPtr.Zero with
		/// DoNotTransfer, so the wrapper starts without a handle and the body decides whether to
		/// build the Java object.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe WeekView (global::Android.Content.Context? context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A derived managed type may already have created the Java peer through bridator own
			// activation path; creating a second one here would leak an orphan Java object.
			if (Handle != IntPtr.Zero)
				return;

			// Creation has two steps: StartCreateInstance allocates the Java object for GetType(),
			// which may be a C# subclass with its own Java class, and FinishCreateInstance then
			// runs the Java constructor that matches the signature.
			try {
				// Argument buffer on the stack with one slot per JNI parameter; it lives only for
				// the duration of this constructor.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is sent as a null Java reference instead of failing here; any
				// check on it is left to the Java constructor.
				__args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
				// The handle is attached before FinishCreateInstance runs the Java constructor, so
				// anything Java calls back on this object during construction can be mapped to
				// this managed instance. TransferLocalRef lets the wrapper take over the local
				// reference.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
			} finally {
				// Keeps the context alive until the JNI call returns, so bridator handle cannot be
				// collected while Java still reads it.
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Takes an attribute set in addition to the context; the steps are the same as in the
		/// one-argument constructor, with the set passed as a second reference argument.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe WeekView (global::Android.Content.Context? context, global::Android.Util.IAttributeSet? attrs) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as in the one-argument constructor: a handle that is already set means
			// the Java peer exists, and this constructor adds nothing.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// attrs is an interface value, so it is cast to Java.Lang.Object to read its
				// handle. A null set goes across as a null reference, and an implementer that is
				// not a Java.Lang.Object makes the cast throw InvalidCastException.
				__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				// The signature string must match a Java constructor exactly, because it is the
				// only thing that selects which overload runs.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (attrs);
			}
		}

		/// <summary>
		/// Adds defStyleAttr, an int handed to the third Java constructor parameter without change.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public unsafe WeekView (global::Android.Content.Context? context, global::Android.Util.IAttributeSet? attrs, int defStyleAttr) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				// The int is copied into its slot by value; no resource or theme lookup happens on
				// this side.
				__args [2] = new JniArgumentValue (defStyleAttr);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (attrs);
			}
		}

		/// <summary>
		/// Delegate cache for Java calls to getColumnGap; it stays null until the runtime first
		/// asks for the delegate.
		/// </summary>
		static Delegate? cb_getColumnGap;
#pragma warning disable 0169
		/// <summary>
		/// Named in the getter's Register attribute. The runtime calls it to get the native entry
		/// point for getColumnGap when a managed subclass needs it, and the delegate is built once
		/// and then reused.
		/// </summary>
		static Delegate GetGetColumnGapHandler ()
		{
			// Lazy setup without a lock: two threads may each build a delegate, and either result
			// works because both wrap the same static method.
			if (cb_getColumnGap == null)
				cb_getColumnGap = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetColumnGap);
			return cb_getColumnGap;
		}

		/// <summary>
		/// Entry point from Java. jnienv and native__this arrive as raw JNI values, the managed
		/// peer is found for native__this, and the virtual ColumnGap is read so that a C# override
		/// supplies the answer.
		/// </summary>
		static int n_GetColumnGap (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the reference belongs to the calling JNI frame; the wrapper
			// must not delete it.
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ColumnGap;
		}
#pragma warning restore 0169

		/// <summary>
		/// Connector cache for the setter. It is kept apart from the getter's cache because Java
		/// binds setColumnGap as a separate native method.
		/// </summary>
		static Delegate? cb_setColumnGap_I;
#pragma warning disable 0169
		static Delegate GetSetColumnGap_IHandler ()
		{
			if (cb_setColumnGap_I == null)
				cb_setColumnGap_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetColumnGap_I);
			return cb_setColumnGap_I;
		}

		/// <summary>
		/// Java-to-C# path for setColumnGap: the int goes to the virtual setter, so a subclass
		/// override sees writes made from the Java side as well.
		/// </summary>
		static void n_SetColumnGap_I (IntPtr jnienv, IntPtr native__this, int columnGap)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ColumnGap = columnGap;
		}
#pragma warning restore 0169

		/// <summary>
		/// Every read and write crosses JNI and nothing is cached in managed code, so reading the
		/// property in a loop makes one JNI call per read.
		/// </summary>
		public virtual unsafe int ColumnGap {
			[global::Android.Runtime.Register ("getColumnGap", "()I", "GetGetColumnGapHandler")]
			get {
				const string __id = "getColumnGap.()I";
				
				// A null argument pointer, since the getter takes no parameters; the int result
				// comes back by value.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setColumnGap", "(I)V", "GetSetColumnGap_IHandler")]
			set {
				// (I)V means one int argument and a void result.
				const string __id = "setColumnGap.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The value goes across unchanged; no range check is made here.
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getDateTimeInterpreter, whose Java result is an object reference
		/// rather than a primitive, so the delegate returns IntPtr.
		/// </summary>
		static Delegate? cb_getDateTimeInterpreter;
#pragma warning disable 0169
		static Delegate GetGetDateTimeInterpreterHandler ()
		{
			if (cb_getDateTimeInterpreter == null)
				cb_getDateTimeInterpreter = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDateTimeInterpreter);
			return cb_getDateTimeInterpreter;
		}

		/// <summary>
		/// Returns the virtual getter's result to Java as a new local reference, which the Java
		/// caller's frame then owns.
		/// </summary>
		static IntPtr n_GetDateTimeInterpreter (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.DateTimeInterpreter);
		}
#pragma warning restore 0169

		/// <summary>
		/// Connector cache for the setter that takes a DateTimeInterpreter reference.
		/// </summary>
		static Delegate? cb_setDateTimeInterpreter_Lcom_taltetix_weekview_DateTimeInterpreter_;
#pragma warning disable 0169
		static Delegate GetSetDateTimeInterpreter_Lcom_taltetix_weekview_DateTimeInterpreter_Handler ()
		{
			if (cb_setDateTimeInterpreter_Lcom_taltetix_weekview_DateTimeInterpreter_ == null)
				cb_setDateTimeInterpreter_Lcom_taltetix_weekview_DateTimeInterpreter_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDateTimeInterpreter_Lcom_taltetix_weekview_DateTimeInterpreter_);
			return cb_setDateTimeInterpreter_Lcom_taltetix_weekview_DateTimeInterpreter_;
		}

		/// <summary>
		/// Wraps the incoming Java reference as IDateTimeInterpreter without taking ownership, then
		/// assigns it through the virtual setter; a null reference from Java reaches the setter as
		/// null.
		/// </summary>
		static void n_SetDateTimeInterpreter_Lcom_taltetix_weekview_DateTimeInterpreter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_dateTimeInterpreter)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Taltetix.Weekview.IDateTimeInterpreter? dateTimeInterpreter = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.IDateTimeInterpreter> (native_dateTimeInterpreter, JniHandleOwnership.DoNotTransfer);
			__this.DateTimeInterpreter = dateTimeInterpreter;
		}
#pragma warning restore 0169

		/// <summary>
		/// Object-valued property: the getter wraps whatever Java returns, and the setter hands
		/// Java the handle of the managed object it is given.
		/// </summary>
		public virtual unsafe global::Com.Taltetix.Weekview.IDateTimeInterpreter? DateTimeInterpreter {
			[global::Android.Runtime.Register ("getDateTimeInterpreter", "()Lcom/taltetix/weekview/DateTimeInterpreter;", "GetGetDateTimeInterpreterHandler")]
			get {
				const string __id = "getDateTimeInterpreter.()Lcom/taltetix/weekview/DateTimeInterpreter;";
				
				// __rm holds a local reference to the Java object that was returned.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef gives that local reference to the lookup, which releases it
				// after finding or creating the managed wrapper.
				return global::Java.Lang.Object.GetObject<Com.Taltetix.Weekview.IDateTimeInterpreter> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			[global::Android.Runtime.Register ("setDateTimeInterpreter", "(Lcom/taltetix/weekview/DateTimeInterpreter;)V", "GetSetDateTimeInterpreter_Lcom_taltetix_weekview_DateTimeInterpreter_Handler")]
			set {
				const string __id = "setDateTimeInterpreter.(Lcom/taltetix/weekview/DateTimeInterpreter;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Casting to Java.Lang.Object is how the handle is read from an interface
					// value; a null value sends a null reference, and an implementer that is not a
					// Java.Lang.Object makes the cast throw InvalidCastException.
					__args [0] = new JniArgumentValue (((global::Java.Lang.Object?) value)?.Handle ?? IntPtr.Zero);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the managed wrapper alive until Java has taken bridator own reference to
					// the object.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Connector cache for getDayBackgroundColor; it follows the same int pattern as ColumnGap.
		/// </summary>
		static Delegate? cb_getDayBackgroundColor;
#pragma warning disable 0169
		static Delegate GetGetDayBackgroundColorHandler ()
		{
			if (cb_getDayBackgroundColor == null)
				cb_getDayBackgroundColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDayBackgroundColor);
			return cb_getDayBackgroundColor;
		}

		/// <summary>
		/// Java reading the day background colour lands here and receives the virtual property's
		/// int.
		/// </summary>
		static int n_GetDayBackgroundColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.DayBackgroundColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setDayBackgroundColor_I;
#pragma warning disable 0169
		static Delegate GetSetDayBackgroundColor_IHandler ()
		{
			if (cb_setDayBackgroundColor_I == null)
				cb_setDayBackgroundColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetDayBackgroundColor_I);
			return cb_setDayBackgroundColor_I;
		}

		/// <summary>
		/// Java writes of the day background colour are routed through the virtual setter, which
		/// calls Java again unless a subclass overrides it.
		/// </summary>
		static void n_SetDayBackgroundColor_I (IntPtr jnienv, IntPtr native__this, int dayBackgroundColor)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.DayBackgroundColor = dayBackgroundColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// A plain int on both sides; no conversion to an Android.Graphics.Color happens in this
		/// code.
		/// </summary>
		public virtual unsafe int DayBackgroundColor {
			[global::Android.Runtime.Register ("getDayBackgroundColor", "()I", "GetGetDayBackgroundColorHandler")]
			get {
				const string __id = "getDayBackgroundColor.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setDayBackgroundColor", "(I)V", "GetSetDayBackgroundColor_IHandler")]
			set {
				const string __id = "setDayBackgroundColor.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate? cb_getDayNameLength;
#pragma warning disable 0169
		/// <summary>
		/// The handler and the connector carry Obsolete together with the property, so C#
		/// references to them raise a warning; the attribute has no effect on calls made from Java.
		/// </summary>
		[Obsolete]
		static Delegate GetGetDayNameLengthHandler ()
		{
			if (cb_getDayNameLength == null)
				cb_getDayNameLength = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDayNameLength);
			return cb_getDayNameLength;
		}

		[Obsolete]
		static int n_GetDayNameLength (IntPtr jnienv, IntPtr native__this)
		{
			// Reads the obsolete DayNameLength through the virtual getter, so an override still
			// answers Java.
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.DayNameLength;
		}
#pragma warning restore 0169

		static Delegate? cb_setDayNameLength_I;
#pragma warning disable 0169
		[Obsolete]
		static Delegate GetSetDayNameLength_IHandler ()
		{
			if (cb_setDayNameLength_I == null)
				cb_setDayNameLength_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetDayNameLength_I);
			return cb_setDayNameLength_I;
		}

		[Obsolete]
		static void n_SetDayNameLength_I (IntPtr jnienv, IntPtr native__this, int length)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.DayNameLength = length;
		}
#pragma warning restore 0169

		/// <summary>
		/// Obsolete, but reads and writes still forward to getDayNameLength and setDayNameLength on
		/// every call.
		/// </summary>
		[Obsolete ("deprecated")]
		public virtual unsafe int DayNameLength {
			[global::Android.Runtime.Register ("getDayNameLength", "()I", "GetGetDayNameLengthHandler")]
			get {
				const string __id = "getDayNameLength.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setDayNameLength", "(I)V", "GetSetDayNameLength_IHandler")]
			set {
				const string __id = "setDayNameLength.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Delegate cache for Java's getDefaultEventColor; it stays null until the runtime binds
		/// that method.
		/// </summary>
		static Delegate? cb_getDefaultEventColor;
#pragma warning disable 0169
		static Delegate GetGetDefaultEventColorHandler ()
		{
			if (cb_getDefaultEventColor == null)
				cb_getDefaultEventColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDefaultEventColor);
			return cb_getDefaultEventColor;
		}

		static int n_GetDefaultEventColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.DefaultEventColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setDefaultEventColor_I;
#pragma warning disable 0169
		/// <summary>
		/// Builds the setter's delegate on first request; the cast fixes the native shape as
		/// environment, object and one int.
		/// </summary>
		static Delegate GetSetDefaultEventColor_IHandler ()
		{
			if (cb_setDefaultEventColor_I == null)
				cb_setDefaultEventColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetDefaultEventColor_I);
			return cb_setDefaultEventColor_I;
		}

		static void n_SetDefaultEventColor_I (IntPtr jnienv, IntPtr native__this, int defaultEventColor)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.DefaultEventColor = defaultEventColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int on both sides with no colour conversion; each access is one JNI call on this
		/// view's peer.
		/// </summary>
		public virtual unsafe int DefaultEventColor {
			[global::Android.Runtime.Register ("getDefaultEventColor", "()I", "GetGetDefaultEventColorHandler")]
			get {
				const string __id = "getDefaultEventColor.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setDefaultEventColor", "(I)V", "GetSetDefaultEventColor_IHandler")]
			set {
				// (I)V selects the int setter; a signature that matched no Java method would make
				// the lookup fail when this line is first used.
				const string __id = "setDefaultEventColor.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Delegate cache for getEmptyViewClickListener; the Java result is an object reference,
		/// hence the IntPtr return type.
		/// </summary>
		static Delegate? cb_getEmptyViewClickListener;
#pragma warning disable 0169
		static Delegate GetGetEmptyViewClickListenerHandler ()
		{
			if (cb_getEmptyViewClickListener == null)
				cb_getEmptyViewClickListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEmptyViewClickListener);
			return cb_getEmptyViewClickListener;
		}

		/// <summary>
		/// Hands Java a fresh local reference to whatever listener the virtual getter returns, so a
		/// C# override can supply its own listener.
		/// </summary>
		static IntPtr n_GetEmptyViewClickListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.EmptyViewClickListener);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cache for the setter's delegate; the name includes the encoded parameter type, which
		/// keeps it apart from any other setEmptyViewClickListener overload.
		/// </summary>
		static Delegate? cb_setEmptyViewClickListener_Lcom_taltetix_weekview_WeekView_EmptyViewClickListener_;
#pragma warning disable 0169
		static Delegate GetSetEmptyViewClickListener_Lcom_taltetix_weekview_WeekView_EmptyViewClickListener_Handler ()
		{
			if (cb_setEmptyViewClickListener_Lcom_taltetix_weekview_WeekView_EmptyViewClickListener_ == null)
				cb_setEmptyViewClickListener_Lcom_taltetix_weekview_WeekView_EmptyViewClickListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetEmptyViewClickListener_Lcom_taltetix_weekview_WeekView_EmptyViewClickListener_);
			return cb_setEmptyViewClickListener_Lcom_taltetix_weekview_WeekView_EmptyViewClickListener_;
		}

		/// <summary>
		/// Java-to-C# setter: the incoming listener is wrapped as IEmptyViewClickListener, or null
		/// for a null reference, and passed to the virtual property.
		/// </summary>
		static void n_SetEmptyViewClickListener_Lcom_taltetix_weekview_WeekView_EmptyViewClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_emptyViewClickListener)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Taltetix.Weekview.WeekView.IEmptyViewClickListener? emptyViewClickListener = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView.IEmptyViewClickListener> (native_emptyViewClickListener, JniHandleOwnership.DoNotTransfer);
			__this.EmptyViewClickListener = emptyViewClickListener;
		}
#pragma warning restore 0169

		/// <summary>
		/// Setting this directly replaces the listener used by the EmptyViewClick event, which then
		/// stops raising bridator handlers.
		/// </summary>
		public virtual unsafe global::Com.Taltetix.Weekview.WeekView.IEmptyViewClickListener? EmptyViewClickListener {
			[global::Android.Runtime.Register ("getEmptyViewClickListener", "()Lcom/taltetix/weekview/WeekView$EmptyViewClickListener;", "GetGetEmptyViewClickListenerHandler")]
			get {
				const string __id = "getEmptyViewClickListener.()Lcom/taltetix/weekview/WeekView$EmptyViewClickListener;";
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The returned local reference goes to the lookup, which releases it; a listener
				// created in C# comes back as its own managed object, while one written in Java
				// gets a wrapper.
				return global::Java.Lang.Object.GetObject<Com.Taltetix.Weekview.WeekView.IEmptyViewClickListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			[global::Android.Runtime.Register ("setEmptyViewClickListener", "(Lcom/taltetix/weekview/WeekView$EmptyViewClickListener;)V", "GetSetEmptyViewClickListener_Lcom_taltetix_weekview_WeekView_EmptyViewClickListener_Handler")]
			set {
				const string __id = "setEmptyViewClickListener.(Lcom/taltetix/weekview/WeekView$EmptyViewClickListener;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null listener is sent as a null reference; the EmptyViewClick event uses
					// this same setter for both installing and clearing.
					__args [0] = new JniArgumentValue (((global::Java.Lang.Object?) value)?.Handle ?? IntPtr.Zero);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for getEmptyViewLongPressListener, built on the first request from the
		/// runtime.
		/// </summary>
		static Delegate? cb_getEmptyViewLongPressListener;
#pragma warning disable 0169
		static Delegate GetGetEmptyViewLongPressListenerHandler ()
		{
			if (cb_getEmptyViewLongPressListener == null)
				cb_getEmptyViewLongPressListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEmptyViewLongPressListener);
			return cb_getEmptyViewLongPressListener;
		}

		/// <summary>
		/// Mirrors n_GetEmptyViewClickListener for the long-press listener: the virtual getter's
		/// result goes back to Java as a local reference.
		/// </summary>
		static IntPtr n_GetEmptyViewLongPressListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.EmptyViewLongPressListener);
		}
#pragma warning restore 0169

		static Delegate? cb_setEmptyViewLongPressListener_Lcom_taltetix_weekview_WeekView_EmptyViewLongPressListener_;
#pragma warning disable 0169
		static Delegate GetSetEmptyViewLongPressListener_Lcom_taltetix_weekview_WeekView_EmptyViewLongPressListener_Handler ()
		{
			if (cb_setEmptyViewLongPressListener_Lcom_taltetix_weekview_WeekView_EmptyViewLongPressListener_ == null)
				cb_setEmptyViewLongPressListener_Lcom_taltetix_weekview_WeekView_EmptyViewLongPressListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetEmptyViewLongPressListener_Lcom_taltetix_weekview_WeekView_EmptyViewLongPressListener_);
			return cb_setEmptyViewLongPressListener_Lcom_taltetix_weekview_WeekView_EmptyViewLongPressListener_;
		}

		/// <summary>
		/// Lets Java assignments of the long-press listener pass through the virtual setter, so a
		/// subclass can observe or replace them.
		/// </summary>
		static void n_SetEmptyViewLongPressListener_Lcom_taltetix_weekview_WeekView_EmptyViewLongPressListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_emptyViewLongPressListener)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Taltetix.Weekview.WeekView.IEmptyViewLongPressListener? emptyViewLongPressListener = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView.IEmptyViewLongPressListener> (native_emptyViewLongPressListener, JniHandleOwnership.DoNotTransfer);
			__this.EmptyViewLongPressListener = emptyViewLongPressListener;
		}
#pragma warning restore 0169

		/// <summary>
		/// Backs the EmptyViewLongPress event: adding the first handler stores an implementor here,
		/// and removing the last handler stores null.
		/// </summary>
		public virtual unsafe global::Com.Taltetix.Weekview.WeekView.IEmptyViewLongPressListener? EmptyViewLongPressListener {
			[global::Android.Runtime.Register ("getEmptyViewLongPressListener", "()Lcom/taltetix/weekview/WeekView$EmptyViewLongPressListener;", "GetGetEmptyViewLongPressListenerHandler")]
			get {
				const string __id = "getEmptyViewLongPressListener.()Lcom/taltetix/weekview/WeekView$EmptyViewLongPressListener;";
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<Com.Taltetix.Weekview.WeekView.IEmptyViewLongPressListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			[global::Android.Runtime.Register ("setEmptyViewLongPressListener", "(Lcom/taltetix/weekview/WeekView$EmptyViewLongPressListener;)V", "GetSetEmptyViewLongPressListener_Lcom_taltetix_weekview_WeekView_EmptyViewLongPressListener_Handler")]
			set {
				const string __id = "setEmptyViewLongPressListener.(Lcom/taltetix/weekview/WeekView$EmptyViewLongPressListener;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The listener's handle is read before the call; null sends a null reference
					// and clears nothing on the managed side.
					__args [0] = new JniArgumentValue (((global::Java.Lang.Object?) value)?.Handle ?? IntPtr.Zero);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getter only; this listener is written through
		/// SetOnEventClickListener.
		/// </summary>
		static Delegate? cb_getEventClickListener;
#pragma warning disable 0169
		static Delegate GetGetEventClickListenerHandler ()
		{
			if (cb_getEventClickListener == null)
				cb_getEventClickListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEventClickListener);
			return cb_getEventClickListener;
		}

		/// <summary>
		/// Returns the virtual EventClickListener to Java as a new local reference.
		/// </summary>
		static IntPtr n_GetEventClickListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.EventClickListener);
		}
#pragma warning restore 0169

		/// <summary>
		/// Has only a getter; writes go through SetOnEventClickListener, which the EventClick event
		/// also calls.
		/// </summary>
		public virtual unsafe global::Com.Taltetix.Weekview.WeekView.IEventClickListener? EventClickListener {
			[global::Android.Runtime.Register ("getEventClickListener", "()Lcom/taltetix/weekview/WeekView$EventClickListener;", "GetGetEventClickListenerHandler")]
			get {
				const string __id = "getEventClickListener.()Lcom/taltetix/weekview/WeekView$EventClickListener;";
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<Com.Taltetix.Weekview.WeekView.IEventClickListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Connector cache for getEventCornerRadius; it is filled once and kept for the life of the
		/// process.
		/// </summary>
		static Delegate? cb_getEventCornerRadius;
#pragma warning disable 0169
		static Delegate GetGetEventCornerRadiusHandler ()
		{
			if (cb_getEventCornerRadius == null)
				cb_getEventCornerRadius = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetEventCornerRadius);
			return cb_getEventCornerRadius;
		}

		static int n_GetEventCornerRadius (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.EventCornerRadius;
		}
#pragma warning restore 0169

		static Delegate? cb_setEventCornerRadius_I;
#pragma warning disable 0169
		static Delegate GetSetEventCornerRadius_IHandler ()
		{
			if (cb_setEventCornerRadius_I == null)
				cb_setEventCornerRadius_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetEventCornerRadius_I);
			return cb_setEventCornerRadius_I;
		}

		/// <summary>
		/// Java's setEventCornerRadius arrives here and the int is stored through the virtual
		/// property.
		/// </summary>
		static void n_SetEventCornerRadius_I (IntPtr jnienv, IntPtr native__this, int eventCornerRadius)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EventCornerRadius = eventCornerRadius;
		}
#pragma warning restore 0169

		/// <summary>
		/// A plain int both ways; no unit conversion or clamping happens in C#.
		/// </summary>
		public virtual unsafe int EventCornerRadius {
			[global::Android.Runtime.Register ("getEventCornerRadius", "()I", "GetGetEventCornerRadiusHandler")]
			get {
				const string __id = "getEventCornerRadius.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setEventCornerRadius", "(I)V", "GetSetEventCornerRadius_IHandler")]
			set {
				const string __id = "setEventCornerRadius.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Delegate cache for getEventLongPressListener; the delegate returns the listener as an
		/// IntPtr reference.
		/// </summary>
		static Delegate? cb_getEventLongPressListener;
#pragma warning disable 0169
		static Delegate GetGetEventLongPressListenerHandler ()
		{
			if (cb_getEventLongPressListener == null)
				cb_getEventLongPressListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEventLongPressListener);
			return cb_getEventLongPressListener;
		}

		/// <summary>
		/// Gives Java a local reference to the listener the virtual getter returns, which may be
		/// the implementor installed by the EventLongPress event.
		/// </summary>
		static IntPtr n_GetEventLongPressListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.EventLongPressListener);
		}
#pragma warning restore 0169

		static Delegate? cb_setEventLongPressListener_Lcom_taltetix_weekview_WeekView_EventLongPressListener_;
#pragma warning disable 0169
		static Delegate GetSetEventLongPressListener_Lcom_taltetix_weekview_WeekView_EventLongPressListener_Handler ()
		{
			if (cb_setEventLongPressListener_Lcom_taltetix_weekview_WeekView_EventLongPressListener_ == null)
				cb_setEventLongPressListener_Lcom_taltetix_weekview_WeekView_EventLongPressListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetEventLongPressListener_Lcom_taltetix_weekview_WeekView_EventLongPressListener_);
			return cb_setEventLongPressListener_Lcom_taltetix_weekview_WeekView_EventLongPressListener_;
		}

		/// <summary>
		/// Wraps Java's listener argument without taking ownership and assigns it through the
		/// virtual setter.
		/// </summary>
		static void n_SetEventLongPressListener_Lcom_taltetix_weekview_WeekView_EventLongPressListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventLongPressListener)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Taltetix.Weekview.WeekView.IEventLongPressListener? eventLongPressListener = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView.IEventLongPressListener> (native_eventLongPressListener, JniHandleOwnership.DoNotTransfer);
			__this.EventLongPressListener = eventLongPressListener;
		}
#pragma warning restore 0169

		/// <summary>
		/// Backs the EventLongPress event, which installs its implementor through this setter and
		/// clears it with null.
		/// </summary>
		public virtual unsafe global::Com.Taltetix.Weekview.WeekView.IEventLongPressListener? EventLongPressListener {
			[global::Android.Runtime.Register ("getEventLongPressListener", "()Lcom/taltetix/weekview/WeekView$EventLongPressListener;", "GetGetEventLongPressListenerHandler")]
			get {
				const string __id = "getEventLongPressListener.()Lcom/taltetix/weekview/WeekView$EventLongPressListener;";
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<Com.Taltetix.Weekview.WeekView.IEventLongPressListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			[global::Android.Runtime.Register ("setEventLongPressListener", "(Lcom/taltetix/weekview/WeekView$EventLongPressListener;)V", "GetSetEventLongPressListener_Lcom_taltetix_weekview_WeekView_EventLongPressListener_Handler")]
			set {
				const string __id = "setEventLongPressListener.(Lcom/taltetix/weekview/WeekView$EventLongPressListener;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null listener becomes a null reference; a non-null one must derive from
					// Java.Lang.Object for the cast to succeed.
					__args [0] = new JniArgumentValue (((global::Java.Lang.Object?) value)?.Handle ?? IntPtr.Zero);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Connector cache for getEventMarginVertical; it follows the int getter pattern.
		/// </summary>
		static Delegate? cb_getEventMarginVertical;
#pragma warning disable 0169
		static Delegate GetGetEventMarginVerticalHandler ()
		{
			if (cb_getEventMarginVertical == null)
				cb_getEventMarginVertical = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetEventMarginVertical);
			return cb_getEventMarginVertical;
		}

		/// <summary>
		/// Answers Java's getEventMarginVertical from the virtual property, so an override changes
		/// what the Java view reads.
		/// </summary>
		static int n_GetEventMarginVertical (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.EventMarginVertical;
		}
#pragma warning restore 0169

		static Delegate? cb_setEventMarginVertical_I;
#pragma warning disable 0169
		static Delegate GetSetEventMarginVertical_IHandler ()
		{
			if (cb_setEventMarginVertical_I == null)
				cb_setEventMarginVertical_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetEventMarginVertical_I);
			return cb_setEventMarginVertical_I;
		}

		/// <summary>
		/// Forwards Java's int to the virtual setter unchanged.
		/// </summary>
		static void n_SetEventMarginVertical_I (IntPtr jnienv, IntPtr native__this, int eventMarginVertical)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EventMarginVertical = eventMarginVertical;
		}
#pragma warning restore 0169

		/// <summary>
		/// Each access is a separate JNI call; read it once into a local if it is needed several
		/// times in a row.
		/// </summary>
		public virtual unsafe int EventMarginVertical {
			[global::Android.Runtime.Register ("getEventMarginVertical", "()I", "GetGetEventMarginVerticalHandler")]
			get {
				const string __id = "getEventMarginVertical.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setEventMarginVertical", "(I)V", "GetSetEventMarginVertical_IHandler")]
			set {
				const string __id = "setEventMarginVertical.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getEventPadding.
		/// </summary>
		static Delegate? cb_getEventPadding;
#pragma warning disable 0169
		static Delegate GetGetEventPaddingHandler ()
		{
			if (cb_getEventPadding == null)
				cb_getEventPadding = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetEventPadding);
			return cb_getEventPadding;
		}

		/// <summary>
		/// Java reading the event padding is answered by the managed virtual getter.
		/// </summary>
		static int n_GetEventPadding (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.EventPadding;
		}
#pragma warning restore 0169

		static Delegate? cb_setEventPadding_I;
#pragma warning disable 0169
		static Delegate GetSetEventPadding_IHandler ()
		{
			if (cb_setEventPadding_I == null)
				cb_setEventPadding_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetEventPadding_I);
			return cb_setEventPadding_I;
		}

		static void n_SetEventPadding_I (IntPtr jnienv, IntPtr native__this, int eventPadding)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EventPadding = eventPadding;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int passed through in both directions with no scaling on this side.
		/// </summary>
		public virtual unsafe int EventPadding {
			[global::Android.Runtime.Register ("getEventPadding", "()I", "GetGetEventPaddingHandler")]
			get {
				const string __id = "getEventPadding.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setEventPadding", "(I)V", "GetSetEventPadding_IHandler")]
			set {
				const string __id = "setEventPadding.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The padding value fills the single argument slot required by (I)V.
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getEventTextColor, created lazily like the others.
		/// </summary>
		static Delegate? cb_getEventTextColor;
#pragma warning disable 0169
		static Delegate GetGetEventTextColorHandler ()
		{
			if (cb_getEventTextColor == null)
				cb_getEventTextColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetEventTextColor);
			return cb_getEventTextColor;
		}

		/// <summary>
		/// Returns the virtual EventTextColor to Java as its int result.
		/// </summary>
		static int n_GetEventTextColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.EventTextColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setEventTextColor_I;
#pragma warning disable 0169
		static Delegate GetSetEventTextColor_IHandler ()
		{
			if (cb_setEventTextColor_I == null)
				cb_setEventTextColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetEventTextColor_I);
			return cb_setEventTextColor_I;
		}

		static void n_SetEventTextColor_I (IntPtr jnienv, IntPtr native__this, int eventTextColor)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EventTextColor = eventTextColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Colour kept as an int across JNI; no Android.Graphics.Color conversion happens here.
		/// </summary>
		public virtual unsafe int EventTextColor {
			[global::Android.Runtime.Register ("getEventTextColor", "()I", "GetGetEventTextColorHandler")]
			get {
				const string __id = "getEventTextColor.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setEventTextColor", "(I)V", "GetSetEventTextColor_IHandler")]
			set {
				const string __id = "setEventTextColor.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getEventTextSize.
		/// </summary>
		static Delegate? cb_getEventTextSize;
#pragma warning disable 0169
		static Delegate GetGetEventTextSizeHandler ()
		{
			if (cb_getEventTextSize == null)
				cb_getEventTextSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetEventTextSize);
			return cb_getEventTextSize;
		}

		/// <summary>
		/// Java's read of the event text size goes through the virtual getter.
		/// </summary>
		static int n_GetEventTextSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.EventTextSize;
		}
#pragma warning restore 0169

		static Delegate? cb_setEventTextSize_I;
#pragma warning disable 0169
		static Delegate GetSetEventTextSize_IHandler ()
		{
			if (cb_setEventTextSize_I == null)
				cb_setEventTextSize_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetEventTextSize_I);
			return cb_setEventTextSize_I;
		}

		/// <summary>
		/// Java's write of the event text size goes through the virtual setter with the int
		/// unchanged.
		/// </summary>
		static void n_SetEventTextSize_I (IntPtr jnienv, IntPtr native__this, int eventTextSize)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EventTextSize = eventTextSize;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int on both sides; no unit conversion happens in this code.
		/// </summary>
		public virtual unsafe int EventTextSize {
			[global::Android.Runtime.Register ("getEventTextSize", "()I", "GetGetEventTextSizeHandler")]
			get {
				const string __id = "getEventTextSize.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setEventTextSize", "(I)V", "GetSetEventTextSize_IHandler")]
			set {
				const string __id = "setEventTextSize.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getFirstDayOfWeek.
		/// </summary>
		static Delegate? cb_getFirstDayOfWeek;
#pragma warning disable 0169
		static Delegate GetGetFirstDayOfWeekHandler ()
		{
			if (cb_getFirstDayOfWeek == null)
				cb_getFirstDayOfWeek = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetFirstDayOfWeek);
			return cb_getFirstDayOfWeek;
		}

		/// <summary>
		/// Answers Java's getFirstDayOfWeek with the virtual property's int.
		/// </summary>
		static int n_GetFirstDayOfWeek (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.FirstDayOfWeek;
		}
#pragma warning restore 0169

		static Delegate? cb_setFirstDayOfWeek_I;
#pragma warning disable 0169
		static Delegate GetSetFirstDayOfWeek_IHandler ()
		{
			if (cb_setFirstDayOfWeek_I == null)
				cb_setFirstDayOfWeek_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetFirstDayOfWeek_I);
			return cb_setFirstDayOfWeek_I;
		}

		static void n_SetFirstDayOfWeek_I (IntPtr jnienv, IntPtr native__this, int firstDayOfWeek)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.FirstDayOfWeek = firstDayOfWeek;
		}
#pragma warning restore 0169

		/// <summary>
		/// The day is a raw int passed straight through; no mapping to System.DayOfWeek is made, so
		/// callers must use the numbering the Java side expects.
		/// </summary>
		public virtual unsafe int FirstDayOfWeek {
			[global::Android.Runtime.Register ("getFirstDayOfWeek", "()I", "GetGetFirstDayOfWeekHandler")]
			get {
				const string __id = "getFirstDayOfWeek.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setFirstDayOfWeek", "(I)V", "GetSetFirstDayOfWeek_IHandler")]
			set {
				const string __id = "setFirstDayOfWeek.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The int goes into the one argument slot as it is, with no validation of its
				// range.
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getFirstVisibleDay, a read-only property that returns a Calendar
		/// reference.
		/// </summary>
		static Delegate? cb_getFirstVisibleDay;
#pragma warning disable 0169
		static Delegate GetGetFirstVisibleDayHandler ()
		{
			if (cb_getFirstVisibleDay == null)
				cb_getFirstVisibleDay = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFirstVisibleDay);
			return cb_getFirstVisibleDay;
		}

		/// <summary>
		/// Returns the virtual FirstVisibleDay to Java as a fresh local reference.
		/// </summary>
		static IntPtr n_GetFirstVisibleDay (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.FirstVisibleDay);
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only: each read asks Java again and wraps the Calendar instance Java returns.
		/// </summary>
		public virtual unsafe global::Java.Util.Calendar? FirstVisibleDay {
			[global::Android.Runtime.Register ("getFirstVisibleDay", "()Ljava/util/Calendar;", "GetGetFirstVisibleDayHandler")]
			get {
				const string __id = "getFirstVisibleDay.()Ljava/util/Calendar;";
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The local reference from Java is given to the lookup, which releases it after
				// wrapping.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Connector cache for getFirstVisibleHour; its delegate returns a double.
		/// </summary>
		static Delegate? cb_getFirstVisibleHour;
#pragma warning disable 0169
		static Delegate GetGetFirstVisibleHourHandler ()
		{
			if (cb_getFirstVisibleHour == null)
				cb_getFirstVisibleHour = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double>) n_GetFirstVisibleHour);
			return cb_getFirstVisibleHour;
		}

		/// <summary>
		/// Answers Java's getFirstVisibleHour from the virtual property as a double.
		/// </summary>
		static double n_GetFirstVisibleHour (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.FirstVisibleHour;
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only double, so fractional hours come back as they are; the setter-like operation
		/// is GoToHour.
		/// </summary>
		public virtual unsafe double FirstVisibleHour {
			[global::Android.Runtime.Register ("getFirstVisibleHour", "()D", "GetGetFirstVisibleHourHandler")]
			get {
				const string __id = "getFirstVisibleHour.()D";
				
				// InvokeVirtualDoubleMethod matches the ()D signature, where D is the JNI code for
				// double.
				var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Connector cache for getHeaderColumnBackgroundColor.
		/// </summary>
		static Delegate? cb_getHeaderColumnBackgroundColor;
#pragma warning disable 0169
		static Delegate GetGetHeaderColumnBackgroundColorHandler ()
		{
			if (cb_getHeaderColumnBackgroundColor == null)
				cb_getHeaderColumnBackgroundColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHeaderColumnBackgroundColor);
			return cb_getHeaderColumnBackgroundColor;
		}

		/// <summary>
		/// Answers Java from the virtual HeaderColumnBackgroundColor getter.
		/// </summary>
		static int n_GetHeaderColumnBackgroundColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.HeaderColumnBackgroundColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setHeaderColumnBackgroundColor_I;
#pragma warning disable 0169
		static Delegate GetSetHeaderColumnBackgroundColor_IHandler ()
		{
			if (cb_setHeaderColumnBackgroundColor_I == null)
				cb_setHeaderColumnBackgroundColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetHeaderColumnBackgroundColor_I);
			return cb_setHeaderColumnBackgroundColor_I;
		}

		/// <summary>
		/// Forwards the int from Java to the virtual setter.
		/// </summary>
		static void n_SetHeaderColumnBackgroundColor_I (IntPtr jnienv, IntPtr native__this, int headerColumnBackgroundColor)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.HeaderColumnBackgroundColor = headerColumnBackgroundColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// A colour held as an int; it is passed through unchanged in both directions.
		/// </summary>
		public virtual unsafe int HeaderColumnBackgroundColor {
			[global::Android.Runtime.Register ("getHeaderColumnBackgroundColor", "()I", "GetGetHeaderColumnBackgroundColorHandler")]
			get {
				const string __id = "getHeaderColumnBackgroundColor.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setHeaderColumnBackgroundColor", "(I)V", "GetSetHeaderColumnBackgroundColor_IHandler")]
			set {
				const string __id = "setHeaderColumnBackgroundColor.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getHeaderColumnPadding.
		/// </summary>
		static Delegate? cb_getHeaderColumnPadding;
#pragma warning disable 0169
		static Delegate GetGetHeaderColumnPaddingHandler ()
		{
			if (cb_getHeaderColumnPadding == null)
				cb_getHeaderColumnPadding = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHeaderColumnPadding);
			return cb_getHeaderColumnPadding;
		}

		/// <summary>
		/// Java's read of the header column padding goes through the virtual getter.
		/// </summary>
		static int n_GetHeaderColumnPadding (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.HeaderColumnPadding;
		}
#pragma warning restore 0169

		static Delegate? cb_setHeaderColumnPadding_I;
#pragma warning disable 0169
		static Delegate GetSetHeaderColumnPadding_IHandler ()
		{
			if (cb_setHeaderColumnPadding_I == null)
				cb_setHeaderColumnPadding_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetHeaderColumnPadding_I);
			return cb_setHeaderColumnPadding_I;
		}

		static void n_SetHeaderColumnPadding_I (IntPtr jnienv, IntPtr native__this, int headerColumnPadding)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.HeaderColumnPadding = headerColumnPadding;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int passed across JNI unchanged; no scaling or checking here.
		/// </summary>
		public virtual unsafe int HeaderColumnPadding {
			[global::Android.Runtime.Register ("getHeaderColumnPadding", "()I", "GetGetHeaderColumnPaddingHandler")]
			get {
				const string __id = "getHeaderColumnPadding.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setHeaderColumnPadding", "(I)V", "GetSetHeaderColumnPadding_IHandler")]
			set {
				const string __id = "setHeaderColumnPadding.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getHeaderColumnTextColor.
		/// </summary>
		static Delegate? cb_getHeaderColumnTextColor;
#pragma warning disable 0169
		static Delegate GetGetHeaderColumnTextColorHandler ()
		{
			if (cb_getHeaderColumnTextColor == null)
				cb_getHeaderColumnTextColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHeaderColumnTextColor);
			return cb_getHeaderColumnTextColor;
		}

		/// <summary>
		/// Answers Java with the virtual HeaderColumnTextColor.
		/// </summary>
		static int n_GetHeaderColumnTextColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.HeaderColumnTextColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setHeaderColumnTextColor_I;
#pragma warning disable 0169
		static Delegate GetSetHeaderColumnTextColor_IHandler ()
		{
			if (cb_setHeaderColumnTextColor_I == null)
				cb_setHeaderColumnTextColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetHeaderColumnTextColor_I);
			return cb_setHeaderColumnTextColor_I;
		}

		static void n_SetHeaderColumnTextColor_I (IntPtr jnienv, IntPtr native__this, int headerColumnTextColor)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.HeaderColumnTextColor = headerColumnTextColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// A colour kept as an int; every read and write is one JNI call.
		/// </summary>
		public virtual unsafe int HeaderColumnTextColor {
			[global::Android.Runtime.Register ("getHeaderColumnTextColor", "()I", "GetGetHeaderColumnTextColorHandler")]
			get {
				const string __id = "getHeaderColumnTextColor.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setHeaderColumnTextColor", "(I)V", "GetSetHeaderColumnTextColor_IHandler")]
			set {
				const string __id = "setHeaderColumnTextColor.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getHeaderRowBackgroundColor.
		/// </summary>
		static Delegate? cb_getHeaderRowBackgroundColor;
#pragma warning disable 0169
		static Delegate GetGetHeaderRowBackgroundColorHandler ()
		{
			if (cb_getHeaderRowBackgroundColor == null)
				cb_getHeaderRowBackgroundColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHeaderRowBackgroundColor);
			return cb_getHeaderRowBackgroundColor;
		}

		/// <summary>
		/// Returns the virtual HeaderRowBackgroundColor to Java.
		/// </summary>
		static int n_GetHeaderRowBackgroundColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.HeaderRowBackgroundColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setHeaderRowBackgroundColor_I;
#pragma warning disable 0169
		static Delegate GetSetHeaderRowBackgroundColor_IHandler ()
		{
			if (cb_setHeaderRowBackgroundColor_I == null)
				cb_setHeaderRowBackgroundColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetHeaderRowBackgroundColor_I);
			return cb_setHeaderRowBackgroundColor_I;
		}

		static void n_SetHeaderRowBackgroundColor_I (IntPtr jnienv, IntPtr native__this, int headerRowBackgroundColor)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.HeaderRowBackgroundColor = headerRowBackgroundColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int colour passed through unchanged.
		/// </summary>
		public virtual unsafe int HeaderRowBackgroundColor {
			[global::Android.Runtime.Register ("getHeaderRowBackgroundColor", "()I", "GetGetHeaderRowBackgroundColorHandler")]
			get {
				const string __id = "getHeaderRowBackgroundColor.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setHeaderRowBackgroundColor", "(I)V", "GetSetHeaderRowBackgroundColor_IHandler")]
			set {
				const string __id = "setHeaderRowBackgroundColor.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getHeaderRowPadding.
		/// </summary>
		static Delegate? cb_getHeaderRowPadding;
#pragma warning disable 0169
		static Delegate GetGetHeaderRowPaddingHandler ()
		{
			if (cb_getHeaderRowPadding == null)
				cb_getHeaderRowPadding = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHeaderRowPadding);
			return cb_getHeaderRowPadding;
		}

		/// <summary>
		/// Answers Java's getHeaderRowPadding from the virtual property.
		/// </summary>
		static int n_GetHeaderRowPadding (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.HeaderRowPadding;
		}
#pragma warning restore 0169

		static Delegate? cb_setHeaderRowPadding_I;
#pragma warning disable 0169
		static Delegate GetSetHeaderRowPadding_IHandler ()
		{
			if (cb_setHeaderRowPadding_I == null)
				cb_setHeaderRowPadding_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetHeaderRowPadding_I);
			return cb_setHeaderRowPadding_I;
		}

		/// <summary>
		/// Java's setHeaderRowPadding lands here and the int goes to the virtual setter.
		/// </summary>
		static void n_SetHeaderRowPadding_I (IntPtr jnienv, IntPtr native__this, int headerRowPadding)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.HeaderRowPadding = headerRowPadding;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int passed straight through; nothing is stored on the managed side.
		/// </summary>
		public virtual unsafe int HeaderRowPadding {
			[global::Android.Runtime.Register ("getHeaderRowPadding", "()I", "GetGetHeaderRowPaddingHandler")]
			get {
				const string __id = "getHeaderRowPadding.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setHeaderRowPadding", "(I)V", "GetSetHeaderRowPadding_IHandler")]
			set {
				const string __id = "setHeaderRowPadding.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for isHorizontalFlingEnabled; the delegate's bool return fits the Z
		/// result of that Java method.
		/// </summary>
		static Delegate? cb_isHorizontalFlingEnabled;
#pragma warning disable 0169
		static Delegate GetIsHorizontalFlingEnabledHandler ()
		{
			if (cb_isHorizontalFlingEnabled == null)
				cb_isHorizontalFlingEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsHorizontalFlingEnabled);
			return cb_isHorizontalFlingEnabled;
		}

		/// <summary>
		/// Answers Java's isHorizontalFlingEnabled from the virtual property, which drops the Java
		/// is prefix.
		/// </summary>
		static bool n_IsHorizontalFlingEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.HorizontalFlingEnabled;
		}
#pragma warning restore 0169

		static Delegate? cb_setHorizontalFlingEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetHorizontalFlingEnabled_ZHandler ()
		{
			if (cb_setHorizontalFlingEnabled_Z == null)
				cb_setHorizontalFlingEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetHorizontalFlingEnabled_Z);
			return cb_setHorizontalFlingEnabled_Z;
		}

		/// <summary>
		/// Java's setHorizontalFlingEnabled is forwarded to the virtual setter as a bool.
		/// </summary>
		static void n_SetHorizontalFlingEnabled_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.HorizontalFlingEnabled = enabled;
		}
#pragma warning restore 0169

		/// <summary>
		/// A bool on both sides; the getter maps to isHorizontalFlingEnabled and the setter to
		/// setHorizontalFlingEnabled.
		/// </summary>
		public virtual unsafe bool HorizontalFlingEnabled {
			[global::Android.Runtime.Register ("isHorizontalFlingEnabled", "()Z", "GetIsHorizontalFlingEnabledHandler")]
			get {
				// ()Z means no arguments and a boolean result.
				const string __id = "isHorizontalFlingEnabled.()Z";
				
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setHorizontalFlingEnabled", "(Z)V", "GetSetHorizontalFlingEnabled_ZHandler")]
			set {
				const string __id = "setHorizontalFlingEnabled.(Z)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// JniArgumentValue takes the bool directly, matching the Z in (Z)V.
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getHourHeight.
		/// </summary>
		static Delegate? cb_getHourHeight;
#pragma warning disable 0169
		static Delegate GetGetHourHeightHandler ()
		{
			if (cb_getHourHeight == null)
				cb_getHourHeight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHourHeight);
			return cb_getHourHeight;
		}

		/// <summary>
		/// Java's read of the hour height goes through the virtual getter.
		/// </summary>
		static int n_GetHourHeight (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.HourHeight;
		}
#pragma warning restore 0169

		static Delegate? cb_setHourHeight_I;
#pragma warning disable 0169
		static Delegate GetSetHourHeight_IHandler ()
		{
			if (cb_setHourHeight_I == null)
				cb_setHourHeight_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetHourHeight_I);
			return cb_setHourHeight_I;
		}

		/// <summary>
		/// Java's write of the hour height is forwarded with its int unchanged.
		/// </summary>
		static void n_SetHourHeight_I (IntPtr jnienv, IntPtr native__this, int hourHeight)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.HourHeight = hourHeight;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int passed across JNI with no unit conversion or limits applied here.
		/// </summary>
		public virtual unsafe int HourHeight {
			[global::Android.Runtime.Register ("getHourHeight", "()I", "GetGetHourHeightHandler")]
			get {
				const string __id = "getHourHeight.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setHourHeight", "(I)V", "GetSetHourHeight_IHandler")]
			set {
				const string __id = "setHourHeight.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getHourSeparatorColor.
		/// </summary>
		static Delegate? cb_getHourSeparatorColor;
#pragma warning disable 0169
		static Delegate GetGetHourSeparatorColorHandler ()
		{
			if (cb_getHourSeparatorColor == null)
				cb_getHourSeparatorColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHourSeparatorColor);
			return cb_getHourSeparatorColor;
		}

		/// <summary>
		/// Answers Java with the virtual HourSeparatorColor.
		/// </summary>
		static int n_GetHourSeparatorColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.HourSeparatorColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setHourSeparatorColor_I;
#pragma warning disable 0169
		static Delegate GetSetHourSeparatorColor_IHandler ()
		{
			if (cb_setHourSeparatorColor_I == null)
				cb_setHourSeparatorColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetHourSeparatorColor_I);
			return cb_setHourSeparatorColor_I;
		}

		static void n_SetHourSeparatorColor_I (IntPtr jnienv, IntPtr native__this, int hourSeparatorColor)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.HourSeparatorColor = hourSeparatorColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int colour passed through in both directions.
		/// </summary>
		public virtual unsafe int HourSeparatorColor {
			[global::Android.Runtime.Register ("getHourSeparatorColor", "()I", "GetGetHourSeparatorColorHandler")]
			get {
				const string __id = "getHourSeparatorColor.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setHourSeparatorColor", "(I)V", "GetSetHourSeparatorColor_IHandler")]
			set {
				const string __id = "setHourSeparatorColor.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getHourSeparatorHeight.
		/// </summary>
		static Delegate? cb_getHourSeparatorHeight;
#pragma warning disable 0169
		static Delegate GetGetHourSeparatorHeightHandler ()
		{
			if (cb_getHourSeparatorHeight == null)
				cb_getHourSeparatorHeight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHourSeparatorHeight);
			return cb_getHourSeparatorHeight;
		}

		/// <summary>
		/// Java's read of the separator height goes through the virtual getter.
		/// </summary>
		static int n_GetHourSeparatorHeight (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.HourSeparatorHeight;
		}
#pragma warning restore 0169

		static Delegate? cb_setHourSeparatorHeight_I;
#pragma warning disable 0169
		static Delegate GetSetHourSeparatorHeight_IHandler ()
		{
			if (cb_setHourSeparatorHeight_I == null)
				cb_setHourSeparatorHeight_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetHourSeparatorHeight_I);
			return cb_setHourSeparatorHeight_I;
		}

		static void n_SetHourSeparatorHeight_I (IntPtr jnienv, IntPtr native__this, int hourSeparatorHeight)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.HourSeparatorHeight = hourSeparatorHeight;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int passed straight through; no clamping here.
		/// </summary>
		public virtual unsafe int HourSeparatorHeight {
			[global::Android.Runtime.Register ("getHourSeparatorHeight", "()I", "GetGetHourSeparatorHeightHandler")]
			get {
				const string __id = "getHourSeparatorHeight.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setHourSeparatorHeight", "(I)V", "GetSetHourSeparatorHeight_IHandler")]
			set {
				const string __id = "setHourSeparatorHeight.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getLastVisibleDay, a read-only Calendar property.
		/// </summary>
		static Delegate? cb_getLastVisibleDay;
#pragma warning disable 0169
		static Delegate GetGetLastVisibleDayHandler ()
		{
			if (cb_getLastVisibleDay == null)
				cb_getLastVisibleDay = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLastVisibleDay);
			return cb_getLastVisibleDay;
		}

		/// <summary>
		/// Returns the virtual LastVisibleDay to Java as a fresh local reference.
		/// </summary>
		static IntPtr n_GetLastVisibleDay (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.LastVisibleDay);
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only, like FirstVisibleDay; each read asks Java and wraps the Calendar it returns.
		/// </summary>
		public virtual unsafe global::Java.Util.Calendar? LastVisibleDay {
			[global::Android.Runtime.Register ("getLastVisibleDay", "()Ljava/util/Calendar;", "GetGetLastVisibleDayHandler")]
			get {
				const string __id = "getLastVisibleDay.()Ljava/util/Calendar;";
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The returned local reference is released by the lookup once the wrapper is found
				// or made.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Connector cache for getMonthChangeListener, whose listener type is nested in MonthLoader
		/// rather than in WeekView.
		/// </summary>
		static Delegate? cb_getMonthChangeListener;
#pragma warning disable 0169
		static Delegate GetGetMonthChangeListenerHandler ()
		{
			if (cb_getMonthChangeListener == null)
				cb_getMonthChangeListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMonthChangeListener);
			return cb_getMonthChangeListener;
		}

		static IntPtr n_GetMonthChangeListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.MonthChangeListener);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cache for the setter's delegate; the name encodes the MonthLoader.MonthChangeListener
		/// parameter type.
		/// </summary>
		static Delegate? cb_setMonthChangeListener_Lcom_taltetix_weekview_MonthLoader_MonthChangeListener_;
#pragma warning disable 0169
		static Delegate GetSetMonthChangeListener_Lcom_taltetix_weekview_MonthLoader_MonthChangeListener_Handler ()
		{
			if (cb_setMonthChangeListener_Lcom_taltetix_weekview_MonthLoader_MonthChangeListener_ == null)
				cb_setMonthChangeListener_Lcom_taltetix_weekview_MonthLoader_MonthChangeListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMonthChangeListener_Lcom_taltetix_weekview_MonthLoader_MonthChangeListener_);
			return cb_setMonthChangeListener_Lcom_taltetix_weekview_MonthLoader_MonthChangeListener_;
		}

		/// <summary>
		/// Wraps Java's listener argument as IMonthChangeListener without taking ownership and
		/// passes it to the virtual setter.
		/// </summary>
		static void n_SetMonthChangeListener_Lcom_taltetix_weekview_MonthLoader_MonthChangeListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_monthChangeListener)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Taltetix.Weekview.MonthLoader.IMonthChangeListener? monthChangeListener = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.MonthLoader.IMonthChangeListener> (native_monthChangeListener, JniHandleOwnership.DoNotTransfer);
			__this.MonthChangeListener = monthChangeListener;
		}
#pragma warning restore 0169

		/// <summary>
		/// Backs the MonthChange delegate property, which installs its implementor here the first
		/// time a handler is assigned.
		/// </summary>
		public virtual unsafe global::Com.Taltetix.Weekview.MonthLoader.IMonthChangeListener? MonthChangeListener {
			[global::Android.Runtime.Register ("getMonthChangeListener", "()Lcom/taltetix/weekview/MonthLoader$MonthChangeListener;", "GetGetMonthChangeListenerHandler")]
			get {
				const string __id = "getMonthChangeListener.()Lcom/taltetix/weekview/MonthLoader$MonthChangeListener;";
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<Com.Taltetix.Weekview.MonthLoader.IMonthChangeListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			[global::Android.Runtime.Register ("setMonthChangeListener", "(Lcom/taltetix/weekview/MonthLoader$MonthChangeListener;)V", "GetSetMonthChangeListener_Lcom_taltetix_weekview_MonthLoader_MonthChangeListener_Handler")]
			set {
				const string __id = "setMonthChangeListener.(Lcom/taltetix/weekview/MonthLoader$MonthChangeListener;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value sends a null reference; otherwise the value must be a
					// Java.Lang.Object for the cast to work.
					__args [0] = new JniArgumentValue (((global::Java.Lang.Object?) value)?.Handle ?? IntPtr.Zero);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Connector cache for getNowLineColor.
		/// </summary>
		static Delegate? cb_getNowLineColor;
#pragma warning disable 0169
		static Delegate GetGetNowLineColorHandler ()
		{
			if (cb_getNowLineColor == null)
				cb_getNowLineColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetNowLineColor);
			return cb_getNowLineColor;
		}

		/// <summary>
		/// Answers Java from the virtual NowLineColor getter.
		/// </summary>
		static int n_GetNowLineColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.NowLineColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setNowLineColor_I;
#pragma warning disable 0169
		static Delegate GetSetNowLineColor_IHandler ()
		{
			if (cb_setNowLineColor_I == null)
				cb_setNowLineColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetNowLineColor_I);
			return cb_setNowLineColor_I;
		}

		static void n_SetNowLineColor_I (IntPtr jnienv, IntPtr native__this, int nowLineColor)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.NowLineColor = nowLineColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int colour passed through unchanged.
		/// </summary>
		public virtual unsafe int NowLineColor {
			[global::Android.Runtime.Register ("getNowLineColor", "()I", "GetGetNowLineColorHandler")]
			get {
				const string __id = "getNowLineColor.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setNowLineColor", "(I)V", "GetSetNowLineColor_IHandler")]
			set {
				const string __id = "setNowLineColor.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getNowLineThickness.
		/// </summary>
		static Delegate? cb_getNowLineThickness;
#pragma warning disable 0169
		static Delegate GetGetNowLineThicknessHandler ()
		{
			if (cb_getNowLineThickness == null)
				cb_getNowLineThickness = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetNowLineThickness);
			return cb_getNowLineThickness;
		}

		/// <summary>
		/// Java's read of the now-line thickness goes through the virtual getter.
		/// </summary>
		static int n_GetNowLineThickness (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.NowLineThickness;
		}
#pragma warning restore 0169

		static Delegate? cb_setNowLineThickness_I;
#pragma warning disable 0169
		static Delegate GetSetNowLineThickness_IHandler ()
		{
			if (cb_setNowLineThickness_I == null)
				cb_setNowLineThickness_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetNowLineThickness_I);
			return cb_setNowLineThickness_I;
		}

		static void n_SetNowLineThickness_I (IntPtr jnienv, IntPtr native__this, int nowLineThickness)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.NowLineThickness = nowLineThickness;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int passed straight through; no limits are applied here.
		/// </summary>
		public virtual unsafe int NowLineThickness {
			[global::Android.Runtime.Register ("getNowLineThickness", "()I", "GetGetNowLineThicknessHandler")]
			get {
				const string __id = "getNowLineThickness.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setNowLineThickness", "(I)V", "GetSetNowLineThickness_IHandler")]
			set {
				const string __id = "setNowLineThickness.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getNumberOfVisibleDays.
		/// </summary>
		static Delegate? cb_getNumberOfVisibleDays;
#pragma warning disable 0169
		static Delegate GetGetNumberOfVisibleDaysHandler ()
		{
			if (cb_getNumberOfVisibleDays == null)
				cb_getNumberOfVisibleDays = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetNumberOfVisibleDays);
			return cb_getNumberOfVisibleDays;
		}

		/// <summary>
		/// Answers Java's getNumberOfVisibleDays with the virtual property.
		/// </summary>
		static int n_GetNumberOfVisibleDays (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.NumberOfVisibleDays;
		}
#pragma warning restore 0169

		static Delegate? cb_setNumberOfVisibleDays_I;
#pragma warning disable 0169
		static Delegate GetSetNumberOfVisibleDays_IHandler ()
		{
			if (cb_setNumberOfVisibleDays_I == null)
				cb_setNumberOfVisibleDays_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetNumberOfVisibleDays_I);
			return cb_setNumberOfVisibleDays_I;
		}

		/// <summary>
		/// Java's write of the visible day count goes through the virtual setter.
		/// </summary>
		static void n_SetNumberOfVisibleDays_I (IntPtr jnienv, IntPtr native__this, int numberOfVisibleDays)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.NumberOfVisibleDays = numberOfVisibleDays;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int passed across unchanged; zero, negative or very large counts are not rejected in
		/// C#.
		/// </summary>
		public virtual unsafe int NumberOfVisibleDays {
			[global::Android.Runtime.Register ("getNumberOfVisibleDays", "()I", "GetGetNumberOfVisibleDaysHandler")]
			get {
				const string __id = "getNumberOfVisibleDays.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setNumberOfVisibleDays", "(I)V", "GetSetNumberOfVisibleDays_IHandler")]
			set {
				const string __id = "setNumberOfVisibleDays.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The count fills the single (I)V argument slot.
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getOverlappingEventGap.
		/// </summary>
		static Delegate? cb_getOverlappingEventGap;
#pragma warning disable 0169
		static Delegate GetGetOverlappingEventGapHandler ()
		{
			if (cb_getOverlappingEventGap == null)
				cb_getOverlappingEventGap = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetOverlappingEventGap);
			return cb_getOverlappingEventGap;
		}

		/// <summary>
		/// Answers Java with the virtual OverlappingEventGap.
		/// </summary>
		static int n_GetOverlappingEventGap (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.OverlappingEventGap;
		}
#pragma warning restore 0169

		static Delegate? cb_setOverlappingEventGap_I;
#pragma warning disable 0169
		static Delegate GetSetOverlappingEventGap_IHandler ()
		{
			if (cb_setOverlappingEventGap_I == null)
				cb_setOverlappingEventGap_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetOverlappingEventGap_I);
			return cb_setOverlappingEventGap_I;
		}

		static void n_SetOverlappingEventGap_I (IntPtr jnienv, IntPtr native__this, int overlappingEventGap)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OverlappingEventGap = overlappingEventGap;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int passed through with no checking on this side.
		/// </summary>
		public virtual unsafe int OverlappingEventGap {
			[global::Android.Runtime.Register ("getOverlappingEventGap", "()I", "GetGetOverlappingEventGapHandler")]
			get {
				const string __id = "getOverlappingEventGap.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setOverlappingEventGap", "(I)V", "GetSetOverlappingEventGap_IHandler")]
			set {
				const string __id = "setOverlappingEventGap.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getScrollListener.
		/// </summary>
		static Delegate? cb_getScrollListener;
#pragma warning disable 0169
		static Delegate GetGetScrollListenerHandler ()
		{
			if (cb_getScrollListener == null)
				cb_getScrollListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetScrollListener);
			return cb_getScrollListener;
		}

		/// <summary>
		/// Returns the virtual ScrollListener to Java as a new local reference.
		/// </summary>
		static IntPtr n_GetScrollListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.ScrollListener);
		}
#pragma warning restore 0169

		static Delegate? cb_setScrollListener_Lcom_taltetix_weekview_WeekView_ScrollListener_;
#pragma warning disable 0169
		static Delegate GetSetScrollListener_Lcom_taltetix_weekview_WeekView_ScrollListener_Handler ()
		{
			if (cb_setScrollListener_Lcom_taltetix_weekview_WeekView_ScrollListener_ == null)
				cb_setScrollListener_Lcom_taltetix_weekview_WeekView_ScrollListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetScrollListener_Lcom_taltetix_weekview_WeekView_ScrollListener_);
			return cb_setScrollListener_Lcom_taltetix_weekview_WeekView_ScrollListener_;
		}

		/// <summary>
		/// Wraps Java's listener argument as IScrollListener and passes it to the virtual setter.
		/// </summary>
		static void n_SetScrollListener_Lcom_taltetix_weekview_WeekView_ScrollListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_scrolledListener)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Taltetix.Weekview.WeekView.IScrollListener? scrolledListener = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView.IScrollListener> (native_scrolledListener, JniHandleOwnership.DoNotTransfer);
			__this.ScrollListener = scrolledListener;
		}
#pragma warning restore 0169

		/// <summary>
		/// Backs the Scroll event, which installs its implementor through this setter and clears it
		/// with null after the last handler is removed.
		/// </summary>
		public virtual unsafe global::Com.Taltetix.Weekview.WeekView.IScrollListener? ScrollListener {
			[global::Android.Runtime.Register ("getScrollListener", "()Lcom/taltetix/weekview/WeekView$ScrollListener;", "GetGetScrollListenerHandler")]
			get {
				const string __id = "getScrollListener.()Lcom/taltetix/weekview/WeekView$ScrollListener;";
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<Com.Taltetix.Weekview.WeekView.IScrollListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			[global::Android.Runtime.Register ("setScrollListener", "(Lcom/taltetix/weekview/WeekView$ScrollListener;)V", "GetSetScrollListener_Lcom_taltetix_weekview_WeekView_ScrollListener_Handler")]
			set {
				const string __id = "setScrollListener.(Lcom/taltetix/weekview/WeekView$ScrollListener;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null listener is sent as a null reference; a non-null one must derive from
					// Java.Lang.Object.
					__args [0] = new JniArgumentValue (((global::Java.Lang.Object?) value)?.Handle ?? IntPtr.Zero);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Connector cache for isShowDistinctPastFutureColor.
		/// </summary>
		static Delegate? cb_isShowDistinctPastFutureColor;
#pragma warning disable 0169
		static Delegate GetIsShowDistinctPastFutureColorHandler ()
		{
			if (cb_isShowDistinctPastFutureColor == null)
				cb_isShowDistinctPastFutureColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsShowDistinctPastFutureColor);
			return cb_isShowDistinctPastFutureColor;
		}

		/// <summary>
		/// Answers Java from the virtual ShowDistinctPastFutureColor.
		/// </summary>
		static bool n_IsShowDistinctPastFutureColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ShowDistinctPastFutureColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setShowDistinctPastFutureColor_Z;
#pragma warning disable 0169
		static Delegate GetSetShowDistinctPastFutureColor_ZHandler ()
		{
			if (cb_setShowDistinctPastFutureColor_Z == null)
				cb_setShowDistinctPastFutureColor_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetShowDistinctPastFutureColor_Z);
			return cb_setShowDistinctPastFutureColor_Z;
		}

		static void n_SetShowDistinctPastFutureColor_Z (IntPtr jnienv, IntPtr native__this, bool showDistinctPastFutureColor)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ShowDistinctPastFutureColor = showDistinctPastFutureColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// A bool flag; the getter binds to the Java is... method and the setter to set....
		/// </summary>
		public virtual unsafe bool ShowDistinctPastFutureColor {
			[global::Android.Runtime.Register ("isShowDistinctPastFutureColor", "()Z", "GetIsShowDistinctPastFutureColorHandler")]
			get {
				// ()Z: no arguments, boolean result.
				const string __id = "isShowDistinctPastFutureColor.()Z";
				
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setShowDistinctPastFutureColor", "(Z)V", "GetSetShowDistinctPastFutureColor_ZHandler")]
			set {
				const string __id = "setShowDistinctPastFutureColor.(Z)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for isShowDistinctWeekendColor.
		/// </summary>
		static Delegate? cb_isShowDistinctWeekendColor;
#pragma warning disable 0169
		static Delegate GetIsShowDistinctWeekendColorHandler ()
		{
			if (cb_isShowDistinctWeekendColor == null)
				cb_isShowDistinctWeekendColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsShowDistinctWeekendColor);
			return cb_isShowDistinctWeekendColor;
		}

		/// <summary>
		/// Answers Java from the virtual ShowDistinctWeekendColor.
		/// </summary>
		static bool n_IsShowDistinctWeekendColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ShowDistinctWeekendColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setShowDistinctWeekendColor_Z;
#pragma warning disable 0169
		static Delegate GetSetShowDistinctWeekendColor_ZHandler ()
		{
			if (cb_setShowDistinctWeekendColor_Z == null)
				cb_setShowDistinctWeekendColor_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetShowDistinctWeekendColor_Z);
			return cb_setShowDistinctWeekendColor_Z;
		}

		static void n_SetShowDistinctWeekendColor_Z (IntPtr jnienv, IntPtr native__this, bool showDistinctWeekendColor)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ShowDistinctWeekendColor = showDistinctWeekendColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// A bool passed both ways with a JNI call on every access.
		/// </summary>
		public virtual unsafe bool ShowDistinctWeekendColor {
			[global::Android.Runtime.Register ("isShowDistinctWeekendColor", "()Z", "GetIsShowDistinctWeekendColorHandler")]
			get {
				const string __id = "isShowDistinctWeekendColor.()Z";
				
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setShowDistinctWeekendColor", "(Z)V", "GetSetShowDistinctWeekendColor_ZHandler")]
			set {
				const string __id = "setShowDistinctWeekendColor.(Z)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for isShowNowLine.
		/// </summary>
		static Delegate? cb_isShowNowLine;
#pragma warning disable 0169
		static Delegate GetIsShowNowLineHandler ()
		{
			if (cb_isShowNowLine == null)
				cb_isShowNowLine = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsShowNowLine);
			return cb_isShowNowLine;
		}

		/// <summary>
		/// Answers Java's isShowNowLine from the virtual property.
		/// </summary>
		static bool n_IsShowNowLine (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ShowNowLine;
		}
#pragma warning restore 0169

		static Delegate? cb_setShowNowLine_Z;
#pragma warning disable 0169
		static Delegate GetSetShowNowLine_ZHandler ()
		{
			if (cb_setShowNowLine_Z == null)
				cb_setShowNowLine_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetShowNowLine_Z);
			return cb_setShowNowLine_Z;
		}

		static void n_SetShowNowLine_Z (IntPtr jnienv, IntPtr native__this, bool showNowLine)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ShowNowLine = showNowLine;
		}
#pragma warning restore 0169

		/// <summary>
		/// A bool flag forwarded to isShowNowLine and setShowNowLine.
		/// </summary>
		public virtual unsafe bool ShowNowLine {
			[global::Android.Runtime.Register ("isShowNowLine", "()Z", "GetIsShowNowLineHandler")]
			get {
				const string __id = "isShowNowLine.()Z";
				
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setShowNowLine", "(Z)V", "GetSetShowNowLine_ZHandler")]
			set {
				const string __id = "setShowNowLine.(Z)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getTextSize.
		/// </summary>
		static Delegate? cb_getTextSize;
#pragma warning disable 0169
		static Delegate GetGetTextSizeHandler ()
		{
			if (cb_getTextSize == null)
				cb_getTextSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetTextSize);
			return cb_getTextSize;
		}

		/// <summary>
		/// Java's read of the text size goes through the virtual getter.
		/// </summary>
		static int n_GetTextSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.TextSize;
		}
#pragma warning restore 0169

		static Delegate? cb_setTextSize_I;
#pragma warning disable 0169
		static Delegate GetSetTextSize_IHandler ()
		{
			if (cb_setTextSize_I == null)
				cb_setTextSize_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetTextSize_I);
			return cb_setTextSize_I;
		}

		static void n_SetTextSize_I (IntPtr jnienv, IntPtr native__this, int textSize)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.TextSize = textSize;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int, not a float, in both directions; no unit conversion happens here.
		/// </summary>
		public virtual unsafe int TextSize {
			[global::Android.Runtime.Register ("getTextSize", "()I", "GetGetTextSizeHandler")]
			get {
				const string __id = "getTextSize.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setTextSize", "(I)V", "GetSetTextSize_IHandler")]
			set {
				const string __id = "setTextSize.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getTodayBackgroundColor.
		/// </summary>
		static Delegate? cb_getTodayBackgroundColor;
#pragma warning disable 0169
		static Delegate GetGetTodayBackgroundColorHandler ()
		{
			if (cb_getTodayBackgroundColor == null)
				cb_getTodayBackgroundColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetTodayBackgroundColor);
			return cb_getTodayBackgroundColor;
		}

		/// <summary>
		/// Answers Java with the virtual TodayBackgroundColor.
		/// </summary>
		static int n_GetTodayBackgroundColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.TodayBackgroundColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setTodayBackgroundColor_I;
#pragma warning disable 0169
		static Delegate GetSetTodayBackgroundColor_IHandler ()
		{
			if (cb_setTodayBackgroundColor_I == null)
				cb_setTodayBackgroundColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetTodayBackgroundColor_I);
			return cb_setTodayBackgroundColor_I;
		}

		static void n_SetTodayBackgroundColor_I (IntPtr jnienv, IntPtr native__this, int todayBackgroundColor)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.TodayBackgroundColor = todayBackgroundColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int colour passed through unchanged.
		/// </summary>
		public virtual unsafe int TodayBackgroundColor {
			[global::Android.Runtime.Register ("getTodayBackgroundColor", "()I", "GetGetTodayBackgroundColorHandler")]
			get {
				const string __id = "getTodayBackgroundColor.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setTodayBackgroundColor", "(I)V", "GetSetTodayBackgroundColor_IHandler")]
			set {
				const string __id = "setTodayBackgroundColor.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getTodayHeaderTextColor.
		/// </summary>
		static Delegate? cb_getTodayHeaderTextColor;
#pragma warning disable 0169
		static Delegate GetGetTodayHeaderTextColorHandler ()
		{
			if (cb_getTodayHeaderTextColor == null)
				cb_getTodayHeaderTextColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetTodayHeaderTextColor);
			return cb_getTodayHeaderTextColor;
		}

		/// <summary>
		/// Answers Java with the virtual TodayHeaderTextColor.
		/// </summary>
		static int n_GetTodayHeaderTextColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.TodayHeaderTextColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setTodayHeaderTextColor_I;
#pragma warning disable 0169
		static Delegate GetSetTodayHeaderTextColor_IHandler ()
		{
			if (cb_setTodayHeaderTextColor_I == null)
				cb_setTodayHeaderTextColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetTodayHeaderTextColor_I);
			return cb_setTodayHeaderTextColor_I;
		}

		static void n_SetTodayHeaderTextColor_I (IntPtr jnienv, IntPtr native__this, int todayHeaderTextColor)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.TodayHeaderTextColor = todayHeaderTextColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int colour passed through in both directions.
		/// </summary>
		public virtual unsafe int TodayHeaderTextColor {
			[global::Android.Runtime.Register ("getTodayHeaderTextColor", "()I", "GetGetTodayHeaderTextColorHandler")]
			get {
				const string __id = "getTodayHeaderTextColor.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setTodayHeaderTextColor", "(I)V", "GetSetTodayHeaderTextColor_IHandler")]
			set {
				const string __id = "setTodayHeaderTextColor.(I)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for isVerticalFlingEnabled.
		/// </summary>
		static Delegate? cb_isVerticalFlingEnabled;
#pragma warning disable 0169
		static Delegate GetIsVerticalFlingEnabledHandler ()
		{
			if (cb_isVerticalFlingEnabled == null)
				cb_isVerticalFlingEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsVerticalFlingEnabled);
			return cb_isVerticalFlingEnabled;
		}

		/// <summary>
		/// Answers Java's isVerticalFlingEnabled from the virtual property.
		/// </summary>
		static bool n_IsVerticalFlingEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.VerticalFlingEnabled;
		}
#pragma warning restore 0169

		static Delegate? cb_setVerticalFlingEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetVerticalFlingEnabled_ZHandler ()
		{
			if (cb_setVerticalFlingEnabled_Z == null)
				cb_setVerticalFlingEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetVerticalFlingEnabled_Z);
			return cb_setVerticalFlingEnabled_Z;
		}

		/// <summary>
		/// Java's setVerticalFlingEnabled is forwarded as a bool to the virtual setter.
		/// </summary>
		static void n_SetVerticalFlingEnabled_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.VerticalFlingEnabled = enabled;
		}
#pragma warning restore 0169

		/// <summary>
		/// The vertical counterpart of HorizontalFlingEnabled, bound the same way.
		/// </summary>
		public virtual unsafe bool VerticalFlingEnabled {
			[global::Android.Runtime.Register ("isVerticalFlingEnabled", "()Z", "GetIsVerticalFlingEnabledHandler")]
			get {
				const string __id = "isVerticalFlingEnabled.()Z";
				
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setVerticalFlingEnabled", "(Z)V", "GetSetVerticalFlingEnabled_ZHandler")]
			set {
				const string __id = "setVerticalFlingEnabled.(Z)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for getWeekViewLoader.
		/// </summary>
		static Delegate? cb_getWeekViewLoader;
#pragma warning disable 0169
		static Delegate GetGetWeekViewLoaderHandler ()
		{
			if (cb_getWeekViewLoader == null)
				cb_getWeekViewLoader = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetWeekViewLoader);
			return cb_getWeekViewLoader;
		}

		/// <summary>
		/// Returns the virtual WeekViewLoader to Java as a new local reference.
		/// </summary>
		static IntPtr n_GetWeekViewLoader (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.WeekViewLoader);
		}
#pragma warning restore 0169

		static Delegate? cb_setWeekViewLoader_Lcom_taltetix_weekview_WeekViewLoader_;
#pragma warning disable 0169
		static Delegate GetSetWeekViewLoader_Lcom_taltetix_weekview_WeekViewLoader_Handler ()
		{
			if (cb_setWeekViewLoader_Lcom_taltetix_weekview_WeekViewLoader_ == null)
				cb_setWeekViewLoader_Lcom_taltetix_weekview_WeekViewLoader_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetWeekViewLoader_Lcom_taltetix_weekview_WeekViewLoader_);
			return cb_setWeekViewLoader_Lcom_taltetix_weekview_WeekViewLoader_;
		}

		/// <summary>
		/// Wraps Java's loader argument as IWeekViewLoader without taking ownership and assigns it
		/// through the virtual setter.
		/// </summary>
		static void n_SetWeekViewLoader_Lcom_taltetix_weekview_WeekViewLoader_ (IntPtr jnienv, IntPtr native__this, IntPtr native_loader)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Taltetix.Weekview.IWeekViewLoader? loader = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.IWeekViewLoader> (native_loader, JniHandleOwnership.DoNotTransfer);
			__this.WeekViewLoader = loader;
		}
#pragma warning restore 0169

		/// <summary>
		/// Object-valued like the listener properties; the setter passes the loader's handle and
		/// the getter wraps what Java returns.
		/// </summary>
		public virtual unsafe global::Com.Taltetix.Weekview.IWeekViewLoader? WeekViewLoader {
			[global::Android.Runtime.Register ("getWeekViewLoader", "()Lcom/taltetix/weekview/WeekViewLoader;", "GetGetWeekViewLoaderHandler")]
			get {
				const string __id = "getWeekViewLoader.()Lcom/taltetix/weekview/WeekViewLoader;";
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<Com.Taltetix.Weekview.IWeekViewLoader> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			[global::Android.Runtime.Register ("setWeekViewLoader", "(Lcom/taltetix/weekview/WeekViewLoader;)V", "GetSetWeekViewLoader_Lcom_taltetix_weekview_WeekViewLoader_Handler")]
			set {
				const string __id = "setWeekViewLoader.(Lcom/taltetix/weekview/WeekViewLoader;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null loader is sent as a null reference; a non-null one must be a
					// Java.Lang.Object for the cast.
					__args [0] = new JniArgumentValue (((global::Java.Lang.Object?) value)?.Handle ?? IntPtr.Zero);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Connector cache for getXScrollingSpeed; its delegate returns a float.
		/// </summary>
		static Delegate? cb_getXScrollingSpeed;
#pragma warning disable 0169
		static Delegate GetGetXScrollingSpeedHandler ()
		{
			if (cb_getXScrollingSpeed == null)
				cb_getXScrollingSpeed = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetXScrollingSpeed);
			return cb_getXScrollingSpeed;
		}

		/// <summary>
		/// Answers Java's getXScrollingSpeed with the virtual property as a float.
		/// </summary>
		static float n_GetXScrollingSpeed (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.XScrollingSpeed;
		}
#pragma warning restore 0169

		static Delegate? cb_setXScrollingSpeed_F;
#pragma warning disable 0169
		static Delegate GetSetXScrollingSpeed_FHandler ()
		{
			if (cb_setXScrollingSpeed_F == null)
				cb_setXScrollingSpeed_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetXScrollingSpeed_F);
			return cb_setXScrollingSpeed_F;
		}

		static void n_SetXScrollingSpeed_F (IntPtr jnienv, IntPtr native__this, float xScrollingSpeed)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.XScrollingSpeed = xScrollingSpeed;
		}
#pragma warning restore 0169

		/// <summary>
		/// A float on both sides, matching F in the JNI signatures.
		/// </summary>
		public virtual unsafe float XScrollingSpeed {
			[global::Android.Runtime.Register ("getXScrollingSpeed", "()F", "GetGetXScrollingSpeedHandler")]
			get {
				// ()F: no arguments and a float result, read by InvokeVirtualSingleMethod.
				const string __id = "getXScrollingSpeed.()F";
				
				var __rm = _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
				return __rm;
			}

			[global::Android.Runtime.Register ("setXScrollingSpeed", "(F)V", "GetSetXScrollingSpeed_FHandler")]
			set {
				const string __id = "setXScrollingSpeed.(F)V";
				
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// JniArgumentValue keeps the float as a float, so no widening to double takes
				// place.
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Connector cache for goToDate, a method rather than a property.
		/// </summary>
		static Delegate? cb_goToDate_Ljava_util_Calendar_;
#pragma warning disable 0169
		static Delegate GetGoToDate_Ljava_util_Calendar_Handler ()
		{
			if (cb_goToDate_Ljava_util_Calendar_ == null)
				cb_goToDate_Ljava_util_Calendar_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_GoToDate_Ljava_util_Calendar_);
			return cb_goToDate_Ljava_util_Calendar_;
		}

		/// <summary>
		/// Wraps Java's Calendar argument without taking ownership and calls the virtual GoToDate,
		/// so an override handles Java-side calls too.
		/// </summary>
		static void n_GoToDate_Ljava_util_Calendar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_date)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Util.Calendar? date = global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (native_date, JniHandleOwnership.DoNotTransfer);
			__this.GoToDate (date);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the Calendar to Java's goToDate.
		/// </summary>
		[global::Android.Runtime.Register ("goToDate", "(Ljava/util/Calendar;)V", "GetGoToDate_Ljava_util_Calendar_Handler")]
		public virtual unsafe void GoToDate (global::Java.Util.Calendar? date)
		{
			const string __id = "goToDate.(Ljava/util/Calendar;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null date is sent as a null reference; this code does not check for it.
				__args [0] = new JniArgumentValue (((global::Java.Lang.Object?) date)?.Handle ?? IntPtr.Zero);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (date);
			}
		}

		/// <summary>
		/// Connector cache for goToHour, which takes a double.
		/// </summary>
		static Delegate? cb_goToHour_D;
#pragma warning disable 0169
		static Delegate GetGoToHour_DHandler ()
		{
			if (cb_goToHour_D == null)
				cb_goToHour_D = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, double>) n_GoToHour_D);
			return cb_goToHour_D;
		}

		/// <summary>
		/// Forwards Java's double to the virtual GoToHour.
		/// </summary>
		static void n_GoToHour_D (IntPtr jnienv, IntPtr native__this, double hour)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.GoToHour (hour);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the hour to Java's goToHour as a double, so fractional hours are kept.
		/// </summary>
		[global::Android.Runtime.Register ("goToHour", "(D)V", "GetGoToHour_DHandler")]
		public virtual unsafe void GoToHour (double hour)
		{
			const string __id = "goToHour.(D)V";
			
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// JniArgumentValue(double) fills the slot for D in (D)V.
			__args [0] = new JniArgumentValue (hour);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Connector cache for goToToday, which has no parameters.
		/// </summary>
		static Delegate? cb_goToToday;
#pragma warning disable 0169
		static Delegate GetGoToTodayHandler ()
		{
			if (cb_goToToday == null)
				cb_goToToday = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_GoToToday);
			return cb_goToToday;
		}

		/// <summary>
		/// Java calls to goToToday reach the virtual GoToToday.
		/// </summary>
		static void n_GoToToday (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.GoToToday ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls Java's goToToday; nothing is computed on the managed side.
		/// </summary>
		[global::Android.Runtime.Register ("goToToday", "()V", "GetGoToTodayHandler")]
		public virtual unsafe void GoToToday ()
		{
			const string __id = "goToToday.()V";
			
			// No arguments, so the argument pointer is null.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		/// <summary>
		/// Connector cache for notifyDatasetChanged.
		/// </summary>
		static Delegate? cb_notifyDatasetChanged;
#pragma warning disable 0169
		static Delegate GetNotifyDatasetChangedHandler ()
		{
			if (cb_notifyDatasetChanged == null)
				cb_notifyDatasetChanged = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_NotifyDatasetChanged);
			return cb_notifyDatasetChanged;
		}

		/// <summary>
		/// Java calls to notifyDatasetChanged reach the virtual method, so an override runs.
		/// </summary>
		static void n_NotifyDatasetChanged (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.NotifyDatasetChanged ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Call after the app's event data changes so the view reloads; the managed side keeps no
		/// event data of bridator own.
		/// </summary>
		[global::Android.Runtime.Register ("notifyDatasetChanged", "()V", "GetNotifyDatasetChangedHandler")]
		public virtual unsafe void NotifyDatasetChanged ()
		{
			const string __id = "notifyDatasetChanged.()V";
			
			// No arguments, so a null argument pointer is passed.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		/// <summary>
		/// Connector cache for setOnEventClickListener, bound as a method because
		/// EventClickListener has only a getter.
		/// </summary>
		static Delegate? cb_setOnEventClickListener_Lcom_taltetix_weekview_WeekView_EventClickListener_;
#pragma warning disable 0169
		static Delegate GetSetOnEventClickListener_Lcom_taltetix_weekview_WeekView_EventClickListener_Handler ()
		{
			if (cb_setOnEventClickListener_Lcom_taltetix_weekview_WeekView_EventClickListener_ == null)
				cb_setOnEventClickListener_Lcom_taltetix_weekview_WeekView_EventClickListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnEventClickListener_Lcom_taltetix_weekview_WeekView_EventClickListener_);
			return cb_setOnEventClickListener_Lcom_taltetix_weekview_WeekView_EventClickListener_;
		}

		/// <summary>
		/// Wraps Java's listener argument and calls the virtual SetOnEventClickListener.
		/// </summary>
		static void n_SetOnEventClickListener_Lcom_taltetix_weekview_WeekView_EventClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Com.Taltetix.Weekview.WeekView __this = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Taltetix.Weekview.WeekView.IEventClickListener? listener = global::Java.Lang.Object.GetObject<global::Com.Taltetix.Weekview.WeekView.IEventClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnEventClickListener (listener);
		}
#pragma warning restore 0169

		/// <summary>
		/// Hands the listener to Java's setOnEventClickListener; the EventClick accessors call this
		/// with their implementor on the first add and with null after the last remove.
		/// </summary>
		[global::Android.Runtime.Register ("setOnEventClickListener", "(Lcom/taltetix/weekview/WeekView$EventClickListener;)V", "GetSetOnEventClickListener_Lcom_taltetix_weekview_WeekView_EventClickListener_Handler")]
		public virtual unsafe void SetOnEventClickListener (global::Com.Taltetix.Weekview.WeekView.IEventClickListener? listener)
		{
			const string __id = "setOnEventClickListener.(Lcom/taltetix/weekview/WeekView$EventClickListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null listener becomes a null reference; a non-null one must derive from
				// Java.Lang.Object.
				__args [0] = new JniArgumentValue (((global::Java.Lang.Object?) listener)?.Handle ?? IntPtr.Zero);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (listener);
			}
		}

		/// <summary>
		/// Weak, so this view does not keep the implementor alive by itself; while installed, the
		/// Java view's reference to its Java peer keeps it alive.
		/// </summary>
		private WeakReference? weak_implementor_SetOnEventClickListener;

		/// <summary>
		/// The first handler creates an implementor with this view as sender, installs it through
		/// SetOnEventClickListener and records it weakly; later handlers join the same
		/// implementor's Handler while it is alive.
		/// </summary>
		public event EventHandler<EventClickEventArgs> EventClick {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Taltetix.Weekview.WeekView.IEventClickListener, global::Com.Taltetix.Weekview.WeekView.IEventClickListenerImplementor>(
						ref weak_implementor_SetOnEventClickListener,
						__CreateIEventClickListenerImplementor,
						SetOnEventClickListener,
						(v) => { v.Handler += value; });
			}
			// Removes the handler from the implementor; when __IsEmpty reports none left,
			// SetOnEventClickListener(null) detaches it from the Java view.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Taltetix.Weekview.WeekView.IEventClickListener, global::Com.Taltetix.Weekview.WeekView.IEventClickListenerImplementor>(
						ref weak_implementor_SetOnEventClickListener,
						global::Com.Taltetix.Weekview.WeekView.IEventClickListenerImplementor.__IsEmpty,
						(__v) => SetOnEventClickListener (null),
						(v) => { v.Handler -= value; });
			}
		}

		 /// <summary>
		 /// Factory given to EventHelper; it makes this view the sender seen by every EventClick
		 /// handler.
		 /// </summary>
		 private global::Com.Taltetix.Weekview.WeekView.IEventClickListenerImplementor __CreateIEventClickListenerImplementor()
		{
			return new global::Com.Taltetix.Weekview.WeekView.IEventClickListenerImplementor (this);
		}

		/// <summary>
		/// Weak reference to the implementor that the EmptyViewClick event installed.
		/// </summary>
		private WeakReference? weak_implementor___SetEmptyViewClickListener;
		public event EventHandler<global::Com.Taltetix.Weekview.WeekView.EmptyViewClickEventArgs> EmptyViewClick {
			add {
				// Installs the implementor through the EmptyViewClickListener property on the
				// first add; later adds reuse it while the weak reference is alive.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Taltetix.Weekview.WeekView.IEmptyViewClickListener, global::Com.Taltetix.Weekview.WeekView.IEmptyViewClickListenerImplementor>(
						ref weak_implementor___SetEmptyViewClickListener,
						__CreateIEmptyViewClickListenerImplementor,
						__v => EmptyViewClickListener = __v,
						__h => __h.Handler += value);
			}
			// After the last handler is removed, the property is set to null, which sends Java a
			// null listener.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Taltetix.Weekview.WeekView.IEmptyViewClickListener, global::Com.Taltetix.Weekview.WeekView.IEmptyViewClickListenerImplementor>(
						ref weak_implementor___SetEmptyViewClickListener,
						global::Com.Taltetix.Weekview.WeekView.IEmptyViewClickListenerImplementor.__IsEmpty,
						__v => EmptyViewClickListener = null,
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Creates the implementor with this view as sender for EmptyViewClick handlers.
		/// </summary>
		global::Com.Taltetix.Weekview.WeekView.IEmptyViewClickListenerImplementor __CreateIEmptyViewClickListenerImplementor()
		{
			return new global::Com.Taltetix.Weekview.WeekView.IEmptyViewClickListenerImplementor (this);
		}

		/// <summary>
		/// Weak reference to the implementor that the EmptyViewLongPress event installed.
		/// </summary>
		private WeakReference? weak_implementor___SetEmptyViewLongPressListener;
		public event EventHandler<global::Com.Taltetix.Weekview.WeekView.EmptyViewLongPressEventArgs> EmptyViewLongPress {
			add {
				// The first add installs an implementor through EmptyViewLongPressListener; each
				// later add attaches to that same implementor.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Taltetix.Weekview.WeekView.IEmptyViewLongPressListener, global::Com.Taltetix.Weekview.WeekView.IEmptyViewLongPressListenerImplementor>(
						ref weak_implementor___SetEmptyViewLongPressListener,
						__CreateIEmptyViewLongPressListenerImplementor,
						__v => EmptyViewLongPressListener = __v,
						__h => __h.Handler += value);
			}
			remove {
				// Once __IsEmpty is true the long-press listener is set to null on the view.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Taltetix.Weekview.WeekView.IEmptyViewLongPressListener, global::Com.Taltetix.Weekview.WeekView.IEmptyViewLongPressListenerImplementor>(
						ref weak_implementor___SetEmptyViewLongPressListener,
						global::Com.Taltetix.Weekview.WeekView.IEmptyViewLongPressListenerImplementor.__IsEmpty,
						__v => EmptyViewLongPressListener = null,
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Creates the long-press implementor with this view as sender.
		/// </summary>
		global::Com.Taltetix.Weekview.WeekView.IEmptyViewLongPressListenerImplementor __CreateIEmptyViewLongPressListenerImplementor()
		{
			return new global::Com.Taltetix.Weekview.WeekView.IEmptyViewLongPressListenerImplementor (this);
		}

		/// <summary>
		/// Weak reference to the implementor that the EventLongPress event installed.
		/// </summary>
		private WeakReference? weak_implementor___SetEventLongPressListener;
		public event EventHandler<global::Com.Taltetix.Weekview.WeekView.EventLongPressEventArgs> EventLongPress {
			add {
				// The first add installs an implementor through EventLongPressListener; later adds
				// attach to it.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Taltetix.Weekview.WeekView.IEventLongPressListener, global::Com.Taltetix.Weekview.WeekView.IEventLongPressListenerImplementor>(
						ref weak_implementor___SetEventLongPressListener,
						__CreateIEventLongPressListenerImplementor,
						__v => EventLongPressListener = __v,
						__h => __h.Handler += value);
			}
			remove {
				// Clears EventLongPressListener after the last handler is removed.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Taltetix.Weekview.WeekView.IEventLongPressListener, global::Com.Taltetix.Weekview.WeekView.IEventLongPressListenerImplementor>(
						ref weak_implementor___SetEventLongPressListener,
						global::Com.Taltetix.Weekview.WeekView.IEventLongPressListenerImplementor.__IsEmpty,
						__v => EventLongPressListener = null,
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Creates the event long-press implementor with this view as sender.
		/// </summary>
		global::Com.Taltetix.Weekview.WeekView.IEventLongPressListenerImplementor __CreateIEventLongPressListenerImplementor()
		{
			return new global::Com.Taltetix.Weekview.WeekView.IEventLongPressListenerImplementor (this);
		}

		/// <summary>
		/// Weak reference to the MonthChange implementor; unlike the events, no EventHelper manages
		/// it.
		/// </summary>
		private WeakReference? weak_implementor_MonthChange;

		/// <summary>
		/// Null when no implementor was ever stored or it has been collected; otherwise the stored
		/// implementor.
		/// </summary>
		private global::Com.Taltetix.Weekview.MonthLoader.IMonthChangeListenerImplementor? ImplMonthChange {
			get {
				// IsAlive is checked first so a collected target is reported as null instead of
				// being read.
				if (weak_implementor_MonthChange is null || !weak_implementor_MonthChange.IsAlive)
					return null;

				return weak_implementor_MonthChange.Target as global::Com.Taltetix.Weekview.MonthLoader.IMonthChangeListenerImplementor;
			}
			set {
				// A long weak reference: it keeps tracking the implementor after finalization
				// until the object is actually reclaimed.
				weak_implementor_MonthChange = new WeakReference (value, trackResurrection: true);
			}
		}

		/// <summary>
		/// A single delegate rather than an event: assigning replaces the current handler instead
		/// of adding one, and reading returns the current handler or null.
		/// </summary>
		public global::Com.Taltetix.Weekview.MonthLoader.MonthChangeHandler? MonthChange {
			get { return ImplMonthChange?.Handler; }
			set {
				// Reads the weak reference once so the null check and the assignment below use the
				// same object.
				var impl = ImplMonthChange;
				if (impl is null) {
					// The new implementor is stored and handed to the Java view as the month change
					// listener, so Java holds a strong reference to it.
					impl = new global::Com.Taltetix.Weekview.MonthLoader.IMonthChangeListenerImplementor ();
					ImplMonthChange = impl;
					MonthChangeListener = impl;
				}
				// The handler is set on the implementor, not on the view; assigning null leaves
				// the implementor installed as the listener with no handler.
				impl.Handler = value;
			}
		}

		global::Com.Taltetix.Weekview.MonthLoader.IMonthChangeListenerImplementor __CreateIMonthChangeListenerImplementor()
		{
			return new global::Com.Taltetix.Weekview.MonthLoader.IMonthChangeListenerImplementor ();
		}

		/// <summary>
		/// Weak reference to the implementor that the Scroll event installed.
		/// </summary>
		private WeakReference? weak_implementor___SetScrollListener;
		public event EventHandler<global::Com.Taltetix.Weekview.WeekView.ScrollEventArgs> Scroll {
			add {
				// The first add installs an implementor through ScrollListener; later adds attach
				// to that same implementor.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Taltetix.Weekview.WeekView.IScrollListener, global::Com.Taltetix.Weekview.WeekView.IScrollListenerImplementor>(
						ref weak_implementor___SetScrollListener,
						__CreateIScrollListenerImplementor,
						__v => ScrollListener = __v,
						__h => __h.Handler += value);
			}
			remove {
				// After the last handler is removed, ScrollListener is set to null.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Taltetix.Weekview.WeekView.IScrollListener, global::Com.Taltetix.Weekview.WeekView.IScrollListenerImplementor>(
						ref weak_implementor___SetScrollListener,
						global::Com.Taltetix.Weekview.WeekView.IScrollListenerImplementor.__IsEmpty,
						__v => ScrollListener = null,
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Creates the scroll implementor with this view as sender for Scroll handlers.
		/// </summary>
		global::Com.Taltetix.Weekview.WeekView.IScrollListenerImplementor __CreateIScrollListenerImplementor()
		{
			return new global::Com.Taltetix.Weekview.WeekView.IScrollListenerImplementor (this);
		}
	}
}
