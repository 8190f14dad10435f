// Stand-in for Prism.Mvvm.ViewModelLocationProvider (Prism.Forms): finds a view's view model, first from a
// factory registered for the view type, else by the naming convention (Talvoto.X.Views.Header ->
// Talvoto.X.ViewModels.HeaderViewModel in the view's assembly; a name ending in "View" gets "Model"), built by
// the default factory (the app's container once PrismApplicationBase has configured it). A view with neither
// keeps its BindingContext.
using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace Prism.Mvvm
{
    public static class ViewModelLocationProvider
    {
        private static readonly ConcurrentDictionary<Type, Func<object>> Factories = new ConcurrentDictionary<Type, Func<object>>();
        private static Func<Type, object> _defaultViewModelFactory = Activator.CreateInstance;

        public static void Register<TView>(Func<object> factory)
        {
            Factories[typeof(TView)] = factory;
        }

        internal static void SetDefaultViewModelFactory(Func<Type, object> factory)
        {
            _defaultViewModelFactory = factory;
        }

        internal static void AutoWireViewModelChanged(object view, Action<object> setViewModel)
        {
            var viewType = view.GetType();
            if (Factories.TryGetValue(viewType, out var factory))
            {
                setViewModel(factory());
                return;
            }

            var viewModelType = ViewModelTypeFor(viewType);
            if (viewModelType != null)
            {
                setViewModel(_defaultViewModelFactory(viewModelType));
            }
        }

        private static Type ViewModelTypeFor(Type viewType)
        {
            var viewName = viewType.FullName.Replace(".Views.", ".ViewModels.");
            var suffix = viewName.EndsWith("View", StringComparison.Ordinal) ? "Model" : "ViewModel";
            return viewType.GetTypeInfo().Assembly.GetType(viewName + suffix);
        }
    }
}
