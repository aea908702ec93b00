using System.Windows.Input;
using System.Diagnostics.CodeAnalysis;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using Xamarin.Forms;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    public partial class NotificationBlock : ContentView
    {
		/// <summary>
		/// Left action of the card; the layout is expected to bind to it. Default is null, so the
		/// button does nothing until a command is bound.
		/// </summary>
		public static readonly BindableProperty LeftCommandProperty =
		BindableProperty.Create(
		propertyName: "LeftCommand",
		returnType: typeof(ICommand),
		declaringType: typeof(NotificationBlock),
		defaultValue: default(ICommand));

		public static readonly BindableProperty LeftTextProperty =
		BindableProperty.Create(
		propertyName: "LeftText",
		returnType: typeof(string),
		declaringType: typeof(NotificationBlock),
		defaultValue: default(string));

		/// <summary>
		/// This object is meant to be passed to both commands. It is separate from
		/// NotificationDetails, so the page chooses what identifies the alert.
		/// </summary>
		public static readonly BindableProperty NotificationDetailsCommandParameterProperty =
		BindableProperty.Create(
		propertyName: "NotificationDetailsCommandParameter",
		returnType: typeof(object),
		declaringType: typeof(NotificationBlock),
		defaultValue: default(object));

		/// <summary>
		/// The alert being shown. It defaults to null, so the layout's bindings must handle a card
		/// that has no alert yet.
		/// </summary>
		public static readonly BindableProperty NotificationDetailsProperty =
		BindableProperty.Create(
		propertyName: "NotificationDetails",
		returnType: typeof(RouteNotificationModel),
		declaringType: typeof(NotificationBlock),
		defaultValue: null);

		public static readonly BindableProperty RightCommandProperty =
		BindableProperty.Create(
		propertyName: "RightCommand",
		returnType: typeof(ICommand),
		declaringType: typeof(NotificationBlock),
		defaultValue: default(ICommand));

		/// <summary>
		/// Caption for the right action, for example delete. It stays null until a caption is set.
		/// </summary>
		public static readonly BindableProperty RightTextProperty =
		BindableProperty.Create(
		propertyName: "RightText",
		returnType: typeof(string),
		declaringType: typeof(NotificationBlock),
		defaultValue: default(string));
	}
}
