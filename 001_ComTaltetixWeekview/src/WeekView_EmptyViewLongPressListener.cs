/*
 * Declares the C# form of Java's WeekView.EmptyViewLongPressListener: one callback taking a
 * Calendar, with Java implementations wrapped by IEmptyViewLongPressListenerInvoker.
 */
using System;
using Android.Runtime;

namespace Com.Taltetix.Weekview {
	public partial class WeekView {

		[Register ("com/taltetix/weekview/WeekView$EmptyViewLongPressListener", "", "Com.Taltetix.Weekview.WeekView/IEmptyViewLongPressListenerInvoker")]
		public partial interface IEmptyViewLongPressListener : IJavaObject, IDisposable, Java.Interop.IJavaPeerable {

			/// <summary>
			/// The handler string routes Java calls on managed implementers through the invoker's
			/// connector.
			/// </summary>
			[Register ("onEmptyViewLongPress", "(Ljava/util/Calendar;)V", "GetOnEmptyViewLongPress_Ljava_util_Calendar_Handler:Com.Taltetix.Weekview.WeekView/IEmptyViewLongPressListenerInvoker, DrabeTia")]
			void OnEmptyViewLongPress (global::Java.Util.Calendar? p0);

		}
	}
}
