// Part of the Xamarin.Forms Android platform stand-in: what the WebView renderer does with a URL source.
// When a shown WebView gets a URL, the page is asked first (Navigating, which may cancel the load), then
// loaded over HTTP off the main thread, and the WebView is told the result on the main thread
// (Navigated: Success for a 2xx answer, else Failure). The page is not drawn and runs no script.
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Android
{
    internal static class WebViewRenderer
    {
        private static readonly HttpClient _http = new HttpClient();
        private static readonly ConditionalWeakTable<WebView, object> _attached = new ConditionalWeakTable<WebView, object>();

        public static void Attach(WebView webView)
        {
            if (_attached.TryGetValue(webView, out _))
                return;

            _attached.Add(webView, null);
            webView.PropertyChanged += OnPropertyChanged;
            Load(webView);
        }

        public static void Detach(WebView webView)
        {
            if (_attached.Remove(webView))
                webView.PropertyChanged -= OnPropertyChanged;
        }

        private static void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == WebView.SourceProperty.PropertyName)
                Load((WebView)sender);
        }

        private static void Load(WebView webView)
        {
            if (!(webView.Source is UrlWebViewSource source) || string.IsNullOrEmpty(source.Url))
                return;

            var url = source.Url;
            var controller = (IWebViewController)webView;
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
            controller.SendNavigating(navigating);
            if (navigating.Cancel)
                return;

            Task.Run(async () =>
            {
                WebNavigationResult result;
                try
                {
                    using (var response = await _http.GetAsync(url))
                        result = response.IsSuccessStatusCode ? WebNavigationResult.Success : WebNavigationResult.Failure;
                }
                catch (Exception)
                {
                    result = WebNavigationResult.Failure;
                }

                Device.BeginInvokeOnMainThread(() => controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, result)));
            });
        }
    }
}
