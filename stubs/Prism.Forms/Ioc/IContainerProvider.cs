// Stand-in for Prism.Ioc.IContainerProvider (Prism.Forms): resolving from the app's container.
using System;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);

        T Resolve<T>();
    }
}
