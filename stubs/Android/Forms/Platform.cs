// Part of the Xamarin.Forms Android platform stand-in: the renderer of the app's MainPage. Every element
// of the page gets a (stand-in) native view: it is marked platform-enabled, so that Xamarin.Forms lays
// it out and measures it (NativeMeasure); lists get their items (ItemsViewAdapter). The page is laid
// out at the screen's size and appears; a page replaced disappears; web views load their URL
// (WebViewRenderer). Nothing is drawn.
using System;
using System.Linq;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class Platform : IDisposable
    {
        private readonly Application _application;
        private Page _page;

        public Platform(Application application)
        {
            _application = application;
            _application.PropertyChanged += OnApplicationPropertyChanged;
            SetPage(application.MainPage);
        }

        public void Dispose()
        {
            _application.PropertyChanged -= OnApplicationPropertyChanged;
            SetPage(null);
        }

        private void OnApplicationPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
                SetPage(_application.MainPage);
        }

        private void SetPage(Page page)
        {
            if (page == _page)
                return;

            var old = _page;
            _page = page;
            if (old != null)
            {
                old.DescendantAdded -= OnDescendantAdded;
                old.DescendantRemoved -= OnDescendantRemoved;
                old.SendDisappearing();
            }

            if (page == null)
                return;

            page.DescendantAdded += OnDescendantAdded;
            page.DescendantRemoved += OnDescendantRemoved;
            Render(page);
            page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
            page.SendAppearing();
        }

        private static void Render(Element element)
        {
            Attach(element);
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Render(child);
        }

        private static void Attach(Element element)
        {
            if (element is VisualElement visual)
                visual.IsPlatformEnabled = true;
            if (element is ItemsView itemsView)
                ItemsViewAdapter.Attach(itemsView);
            if (element is WebView webView)
                WebViewRenderer.Attach(webView);
        }

        private static void OnDescendantAdded(object sender, ElementEventArgs e)
        {
            Attach(e.Element);
        }

        private static void OnDescendantRemoved(object sender, ElementEventArgs e)
        {
            if (e.Element is ItemsView itemsView)
                ItemsViewAdapter.Detach(itemsView);
            if (e.Element is WebView webView)
                WebViewRenderer.Detach(webView);
        }
    }
}
