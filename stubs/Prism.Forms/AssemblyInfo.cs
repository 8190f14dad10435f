// Stand-in for Prism.Forms: the XAML namespace URI that pages use as xmlns:prism="http://prismlibrary.com".
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]
