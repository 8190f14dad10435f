// Stand-in for Prism.Ioc.IContainerRegistry (Prism.Forms): the registrations the app and its platform head make.
namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        /// <summary>A new TTo on every resolve of TFrom.</summary>
        void Register<TFrom, TTo>() where TTo : TFrom;

        /// <summary>One shared TTo for TFrom; a later registration of TFrom replaces an earlier one.</summary>
        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        void RegisterSingleton<T>();

        void RegisterInstance<T>(T instance);
    }
}
