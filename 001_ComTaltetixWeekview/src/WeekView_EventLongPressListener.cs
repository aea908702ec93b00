using System;
using Android.Runtime;

namespace Com.Taltetix.Weekview {
	public partial class WeekView {

		[Register ("com/taltetix/weekview/WeekView$EventLongPressListener", "", "Com.Taltetix.Weekview.WeekView/IEventLongPressListenerInvoker")]
		public partial interface IEventLongPressListener : IJavaObject, IDisposable, Java.Interop.IJavaPeerable {

			/// <summary>
			/// p0 is the pressed event and p1 bridator rectangle; either may be null.
			/// </summary>
			[Register ("onEventLongPress", "(Lcom/taltetix/weekview/WeekViewEvent;Landroid/graphics/RectF;)V", "GetOnEventLongPress_Lcom_taltetix_weekview_WeekViewEvent_Landroid_graphics_RectF_Handler:Com.Taltetix.Weekview.WeekView/IEventLongPressListenerInvoker, DrabeTia")]
			void OnEventLongPress (global::Com.Taltetix.Weekview.WeekViewEvent? p0, global::Android.Graphics.RectF? p1);

		}
	}
}
