/*
 * Factory helpers create Xamarin.Forms bindings whose paths reach through the binding context's
 * Model into the JoinNextVirtual and JoinNextRealWorld objects, plus an indicator item template;
 * each call returns a fresh object.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views
{
	public partial class Main : ContentView
	{
		private static Binding CreateJoinNextVirtualFlagBinding()
		{
			return new Binding("Model.JoinNextVirtual.Flag");
		}

		private static Binding CreateJoinNextRealWorldIsDisabledBinding()
		{
			return new Binding("Model.JoinNextRealWorld.IsDisabled");
		}

		private static Binding CreateJoinNextRealWorldCommandBinding()
		{
			return new Binding("Model.JoinNextRealWorld.Command");
		}

		private static Binding CreateJoinNextRealWorldDisplayTextBinding()
		{
			return new Binding("Model.JoinNextRealWorld.DisplayText");
		}

		private static Binding CreateJoinNextRealWorldFlagBinding()
		{
			return new Binding("Model.JoinNextRealWorld.Flag");
		}

		private static DataTemplate CreateIndicatorTemplate()
		{
			return new DataTemplate(() =>
			{
				var view = new ContentView();
				// Content comes from each item's View property, so items supply their own view
				// rather than the template building one.
				view.SetBinding(ContentView.ContentProperty, "View");
				return view;
			});
		}
	}
}
