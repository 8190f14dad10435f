/*
 * A shared Prism bindable base that adds an IsBusy flag.
 */
using Prism.Mvvm;
using System.Runtime.CompilerServices;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class BindingModelBase: BindableBase
    {
        public bool IsBusy { get; set; }
    }
}
