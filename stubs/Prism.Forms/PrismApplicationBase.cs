// Stand-in for Prism.PrismApplicationBase (Prism.Forms): builds the container, runs the platform's and the
// app's registrations, sets up the view-model locator and then hands over to the app's OnInitialized.
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism
{
    public abstract class PrismApplicationBase : Application
    {
        private readonly ServiceContainer _container;

        /// <summary>The running app; hides Application.Current with the Prism type.</summary>
        public new static PrismApplicationBase Current => (PrismApplicationBase)Application.Current;

        public IContainerProvider Container => _container;

        protected PrismApplicationBase(IPlatformInitializer platformInitializer)
        {
            _container = new ServiceContainer();
            _container.RegisterInstance<IEventAggregator>(new EventAggregator());

            platformInitializer?.RegisterTypes(_container);
            RegisterTypes(_container);
            _container.Freeze();

            ConfigureViewModelLocator();
            OnInitialized();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();

        /// <summary>View models that no factory is registered for are built by the container.</summary>
        protected virtual void ConfigureViewModelLocator()
        {
            ViewModelLocationProvider.SetDefaultViewModelFactory(type => _container.Resolve(type));
        }
    }
}
