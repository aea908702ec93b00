using System;
using Android.Runtime;

namespace Com.Taltetix.Weekview {
	public partial class WeekView {

		[Register ("com/taltetix/weekview/WeekView$EventClickListener", "", "Com.Taltetix.Weekview.WeekView/IEventClickListenerInvoker")]
		public partial interface IEventClickListener : IJavaObject, IDisposable, Java.Interop.IJavaPeerable {

			/// <summary>
			/// p0 is the tapped event and p1 bridator drawn rectangle on screen; either may be null.
			/// </summary>
			[Register ("onEventClick", "(Lcom/taltetix/weekview/WeekViewEvent;Landroid/graphics/RectF;)V", "GetOnEventClick_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_Handler:Com.Taltetix.Weekview.WeekView/IEventClickListenerInvoker, DrabeTia")]
			void OnEventClick (global::Com.Taltetix.Weekview.WeekViewEvent? p0, global::Android.Graphics.RectF? p1);

		}
	}
}
