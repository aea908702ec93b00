/*
 * Declares the C# form of Java's WeekView.EmptyViewClickListener: one callback that receives a
 * Calendar, with Java implementations wrapped by IEmptyViewClickListenerInvoker.
 */
using System;
using Android.Runtime;

namespace Com.Taltetix.Weekview {
	public partial class WeekView {

		[Register ("com/taltetix/weekview/WeekView$EmptyViewClickListener", "", "Com.Taltetix.Weekview.WeekView/IEmptyViewClickListenerInvoker")]
		public partial interface IEmptyViewClickListener : IJavaObject, IDisposable, Java.Interop.IJavaPeerable {

			/// <summary>
			/// The handler string points Java calls on managed implementers at the invoker's
			/// connector.
			/// </summary>
			[Register ("onEmptyViewClicked", "(Ljava/util/Calendar;)V", "GetOnEmptyViewClicked_Ljava_util_Calendar_Handler:Com.Taltetix.Weekview.WeekView/IEmptyViewClickListenerInvoker, DrabeTia")]
			void OnEmptyViewClicked (global::Java.Util.Calendar? p0);

		}
	}
}
