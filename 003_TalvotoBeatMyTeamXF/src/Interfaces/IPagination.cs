using System.Threading.Tasks;
using Prism.Commands;

namespace Talvoto.BeatMyTeam.XF.Interfaces
{
    /// <summary>
    /// A list that loads its items a page at a time.
    /// </summary>
    public interface IPagination
    {
        int PageSize { get; set; }
        bool HasMoreItems { get; set; }
        DelegateCommand LoadMoreItemsCommand { get; set; }
        Task LoadMoreItemsAsync();
    }
}
