/*
 * Declares the C# form of Java's WeekView.ScrollListener, whose one callback takes two Calendar
 * values in order as p0 and p1; Java implementations are wrapped by IScrollListenerInvoker.
 */
using System;
using Android.Runtime;

namespace Com.Taltetix.Weekview {
	public partial class WeekView {

		[Register ("com/taltetix/weekview/WeekView$ScrollListener", "", "Com.Taltetix.Weekview.WeekView/IScrollListenerInvoker")]
		public partial interface IScrollListener : IJavaObject, IDisposable, Java.Interop.IJavaPeerable {

			/// <summary>
			/// The handler string routes Java calls on managed implementers to the invoker's
			/// connector.
			/// </summary>
			[Register ("onFirstVisibleDayChanged", "(Ljava/util/Calendar;Ljava/util/Calendar;)V", "GetOnFirstVisibleDayChanged_Ljava_util_Calendar_Ljava_util_Calendar_Handler:Com.Taltetix.Weekview.WeekView/IScrollListenerInvoker, DrabeTia")]
			void OnFirstVisibleDayChanged (global::Java.Util.Calendar? p0, global::Java.Util.Calendar? p1);

		}
	}
}
