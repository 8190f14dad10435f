/*
 * Builds the contest header template: a rounded, clipped Frame with a diagonal two-stop gradient,
 * holding a white label bound to DateStart. Its converter and font are looked up by key when each
 * header is created, searching this Grid and its parents first, then the application resources.
 */
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views {
	public partial class Contests : Grid {
		
		private DataTemplate CreateContestHeaderTemplate() {
			// The factory runs once per header, so each header gets its own controls.
			return new DataTemplate(() => {
				var stackLayout = new StackLayout();
				
				var frame = new Frame();
				frame.Margin = (Thickness)new ThicknessExtension { Parameter = new Thickness(2, 2, 2, 0) }.ProvideValue(null);
				frame.CornerRadius = 5f;
				frame.IsClippedToBounds = true;
				frame.Padding = (Thickness)new ThicknessExtension { Parameter = new Thickness(3, 3, 0, 3) }.ProvideValue(null);
				
				var gradientBrush = new LinearGradientBrush();
				// Points are relative to the frame, so the gradient runs from the top-right corner
				// inward.
				gradientBrush.StartPoint = new Point(1, 0);
				gradientBrush.EndPoint = new Point(0.75, 0.75);
				gradientBrush.GradientStops.Add(new GradientStop(Color.FromHex("#333D69"), 0.95f));
				gradientBrush.GradientStops.Add(new GradientStop(Color.FromHex("#232B51"), 0.45f));
				frame.Background = gradientBrush;
				
				var label = new Label();
				// If the key is missing or not a converter, the binding gets a null converter and
				// shows DateStart unconverted.
				label.SetBinding(Label.TextProperty, new Binding("DateStart", converter: FindContestResource("ConsterHeaderDateTextConverter") as IValueConverter));
				label.FontFamily = FindContestResource("SemiBoldFont") as string;
				label.FontSize = (double)new FontSizeExtension { Parameter = FontSizeType.Medium }.ProvideValue(null);
				label.TextColor = Color.White;
				label.HorizontalOptions = LayoutOptions.Start;
				label.VerticalOptions = LayoutOptions.Center;
				
				frame.Content = label;
				stackLayout.Children.Add(frame);
				return stackLayout;
			});
		}
		
		/// <summary>
		/// Returns the closest match, so a key on this Grid hides the same key on a parent or the
		/// application; returns null if no scope has it.
		/// </summary>
		private object FindContestResource(string key) {
			Element element = this;
			while (element != null) {
				if (element is VisualElement visualElement && visualElement.Resources != null && visualElement.Resources.TryGetValue(key, out var value))
					return value;
				element = element.Parent;
			}
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
				return appValue;
			return null;
		}
		
	}
}
