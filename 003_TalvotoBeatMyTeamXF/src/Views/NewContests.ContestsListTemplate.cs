/*
 * Builds a template whose content is a CollectionView that shows the bound items, with its item
 * template looked up in local resources first, then application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Talvoto.BeatMyTeam.XF.Extensions;

namespace Talvoto.BeatMyTeam.XF.Views
{
	public partial class NewContests : Xamarin.Forms.Grid
	{
		private DataTemplate CreateContestsListTemplate()
		{
			return new DataTemplate(() =>
			{
				var contestsList = new CollectionView
				{
					ItemTemplate = (DataTemplate)FindResource("NewContestTemplate")
				};
				// "." binds ItemsSource to the template's own binding context, so that context
				// must be the item collection.
				contestsList.SetBinding(ItemsView.ItemsSourceProperty, ".");
				contestsList.Margin = (Thickness)((IMarkupExtension)new ThicknessExtension
				{
					Parameter = new Thickness(0d, 2d)
				}).ProvideValue(null);
				return contestsList;
			});
		}

		private object FindResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			// Returns null when no application is running.
			return Application.Current?.Resources[key];
		}
	}
}
