// Stand-in for Prism.Mvvm.ViewModelLocator (Prism.Forms): the AutowireViewModel attached property that gives a
// view its view model as BindingContext.
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null,
                propertyChanged: OnAutowireViewModelChanged);

        public static bool? GetAutowireViewModel(BindableObject bindable)
        {
            return (bool?)bindable.GetValue(AutowireViewModelProperty);
        }

        public static void SetAutowireViewModel(BindableObject bindable, bool? value)
        {
            bindable.SetValue(AutowireViewModelProperty, value);
        }

        private static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((newValue as bool?) == true)
            {
                ViewModelLocationProvider.AutoWireViewModelChanged(bindable, viewModel => bindable.BindingContext = viewModel);
            }
        }
    }
}
