// Stands in for Prism.Forms' XAML namespace mapping: http://prismlibrary.com names the regions namespace.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Regions")]
