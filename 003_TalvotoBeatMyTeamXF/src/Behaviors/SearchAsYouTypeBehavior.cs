using System.Windows.Input;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Behaviors
{
    /// <summary>
    /// Runs SearchCommand with the search bar's text each time the text changes, so the list
    /// filters while the player types. It binds against the search bar's binding context.
    /// </summary>
    public class SearchAsYouTypeBehavior : Behavior<SearchBar>
    {
        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchAsYouTypeBehavior));

        public ICommand SearchCommand
        {
            get => (ICommand)GetValue(SearchCommandProperty);
            set => SetValue(SearchCommandProperty, value);
        }

        protected override void OnAttachedTo(SearchBar bindable)
        {
            base.OnAttachedTo(bindable);
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnSearchBarBindingContextChanged;
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(SearchBar bindable)
        {
            bindable.BindingContextChanged -= OnSearchBarBindingContextChanged;
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnSearchBarBindingContextChanged(object sender, System.EventArgs e)
        {
            BindingContext = ((SearchBar)sender).BindingContext;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            SearchCommand?.Execute(e.NewTextValue);
        }
    }
}
