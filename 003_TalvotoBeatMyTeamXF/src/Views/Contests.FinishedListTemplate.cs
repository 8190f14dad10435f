/*
 * Builds the list view for contests: a CollectionView whose items come from the binding context's
 * Contests, with a footer holding a centred show-more button. Values written in markup-extension
 * form (resources, sizes, translated text) are resolved one at a time through ProvideValue, which
 * gives each extension the element it sets plus that element's containers, then parentValues. Both
 * fields are read during the build, so parentValues must be assigned before LoadDataTemplate is
 * called.
 */
using System;
using System.Reflection;

using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class Contests : Grid
    {
        private sealed partial class ContestsListTemplate
        {
            /// <summary>
            /// Outer objects appended after the local targets in every ProvideValue call; its
            /// Length is read there, so a null array makes the first resolution throw.
            /// </summary>
            internal object[] parentValues;
            internal Contests root;

            internal object LoadDataTemplate()
            {
                var collectionView = new CollectionView();
                var footer = new StackLayout();
                var button = new Controls.Button();

                // One name scope is created for the whole template and passed to every value
                // target, so lookups made while resolving any of these values share it.
                var nameScope = new NameScope();
                NameScope.SetNameScope(collectionView, nameScope);

                // Items are re-read whenever the Contests property of the current binding context
                // changes; each item is then drawn with the template found under the
                // ContestContentTemplate resource key.
                collectionView.SetBinding(ItemsView.ItemsSourceProperty, "Contests");
                collectionView.ItemTemplate = (DataTemplate)ProvideValue(
                    new StaticResourceExtension { Key = "ContestContentTemplate" },
                    ItemsView.ItemTemplateProperty, nameScope, 239, 63, collectionView);

                // The target list runs from the element being set outward, here footer then
                // collectionView, so resource lookups can walk up from it.
                footer.HeightRequest = (double)ProvideValue(
                    new WidthExtension { Parameter = "20" },
                    VisualElement.HeightRequestProperty, nameScope, 241, 34, footer, collectionView);
                footer.Padding = (Thickness)ProvideValue(
                    new ThicknessExtension { Parameter = new Thickness(0, 10, 0, 5) },
                    Xamarin.Forms.Layout.PaddingProperty, nameScope, 241, 83, footer, collectionView);
                // The footer, and with it the button, is visible only while IsShowMore on the
                // binding context is true.
                footer.SetBinding(VisualElement.IsVisibleProperty, "IsShowMore");

                button.SetValue(Controls.CustomMrGrid.IsTappedAnimationProperty, true);
                button.VerticalOptions = LayoutOptions.Center;
                button.Text = (string)ProvideValue(
                    new TranslationExtension { Text = "SHOW MORE" },
                    Controls.Button.TextProperty, nameScope, 242, 92, button, footer, collectionView);
                button.SetValue(Controls.Button.TextColorProperty, Color.White);
                button.SetValue(Controls.Button.BackgroundImageAspectProperty, Aspect.Fill);
                button.FontFamily = (string)ProvideValue(
                    new StaticResourceExtension { Key = "BoldFont" },
                    Controls.Button.FontFamilyProperty, nameScope, 242, 183, button, footer, collectionView);
                button.SetValue(Controls.Button.BackgroundImageProperty, ImageSource.FromFile("contest_button_blue_bg"));
                button.FontSize = (double)ProvideValue(
                    new FontSizeExtension { Parameter = FontSizeType.Small },
                    Controls.Button.FontSizeProperty, nameScope, 242, 263, button, footer, collectionView);
                button.HeightRequest = (double)ProvideValue(
                    new WidthExtension { Parameter = "10" },
                    VisualElement.HeightRequestProperty, nameScope, 242, 320, button, footer, collectionView);
                button.WidthRequest = (double)ProvideValue(
                    new WidthExtension { Parameter = "35" },
                    VisualElement.WidthRequestProperty, nameScope, 242, 370, button, footer, collectionView);
                button.HorizontalOptions = LayoutOptions.Center;
                // Taps run ShowMoreCommand from the binding context through the gesture property
                // instead of a Clicked handler.
                button.SetBinding(MR.Gestures.Grid.TappedCommandProperty, "ShowMoreCommand");

                // The button must be inside the footer before the footer is handed to the list;
                // the list is the template's root and the only object returned.
                footer.Children.Add(button);
                collectionView.Footer = footer;
                return collectionView;
            }

            /// <summary>
            /// Builds the context an extension needs and returns its result uncast; callers cast it
            /// to the property's type. Example: three targets and two parentValues give a five-slot
            /// array, targets at 0 to 2 and parents at 3 to 4. The line and column are only
            /// reported back through IXmlLineInfoProvider for positions in messages.
            /// </summary>
            private object ProvideValue(IMarkupExtension extension, BindableProperty property, INameScope nameScope, int line, int column, params object[] targets)
            {
                var values = new object[targets.Length + parentValues.Length];
                Array.Copy(targets, 0, values, 0, targets.Length);
                Array.Copy(parentValues, 0, values, targets.Length, parentValues.Length);

                var valueTarget = new SimpleValueTargetProvider(values, property, nameScope);
                var serviceProvider = new XamlServiceProvider();
                // One SimpleValueTargetProvider serves both as the value target and as the
                // reference provider.
                serviceProvider.Add(typeof(IProvideValueTarget), valueTarget);
                serviceProvider.Add(typeof(IReferenceProvider), valueTarget);
                // Type names with a prefix are resolved through the mapping below, against the
                // assembly that contains this class.
                serviceProvider.Add(typeof(IXamlTypeResolver), new XamlTypeResolver(CreateNamespaceResolver(), typeof(ContestsListTemplate).GetTypeInfo().Assembly));
                serviceProvider.Add(typeof(IXmlLineInfoProvider), new XmlLineInfoProvider(new XmlLineInfo(line, column)));
                return extension.ProvideValue(serviceProvider);
            }

            /// <summary>
            /// A fresh resolver is built on every call; each entry maps a markup prefix to a schema
            /// URI or a clr-namespace, some with an explicit assembly.
            /// </summary>
            private static XmlNamespaceResolver CreateNamespaceResolver()
            {
                var resolver = new XmlNamespaceResolver();
                resolver.Add("", "http://xamarin.com/schemas/2014/forms");
                resolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                resolver.Add("controls", "clr-namespace:Talvoto.BeatMyTeam.XF.Controls;assembly=Talvoto.BeatMyTeam.XF");
                resolver.Add("prism", "clr-namespace:Prism.Mvvm;assembly=Prism.Forms");
                resolver.Add("extension", "clr-namespace:Talvoto.BeatMyTeam.XF.Extensions");
                resolver.Add("lottie", "clr-namespace:Lottie.Forms;assembly=Lottie.Forms");
                resolver.Add("ffImage", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
                resolver.Add("vmodels", "clr-namespace:Talvoto.BeatMyTeam.XF.ViewModels");
                resolver.Add("dataSelector", "clr-namespace:Talvoto.BeatMyTeam.XF.DataTemplates");
                resolver.Add("models", "clr-namespace:Talvoto.BeatMyTeam.XF.BindingModels");
                resolver.Add("control", "clr-namespace:ProgressRingControl.Forms.Plugin;assembly=ProgressRing.Forms.Plugin");
                resolver.Add("svgFF", "clr-namespace:FFImageLoading.Svg.Forms;assembly=FFImageLoading.Svg.Forms");
                return resolver;
            }
        }
    }
}
