/*
 * Defines a reusable Xamarin.Forms view that shows a group of bundles as evenly spaced items in a
 * flex row. Title, Description, EndDate and Bundles are held as bindable properties so XAML or
 * bindings can set them. On construction, the view asks Prism to create and attach a view model,
 * then builds its content in code. One item view per bundle comes from a bound collection through
 * a data template.
 */
using System;
using System.Collections.ObjectModel;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class BundleGroup : ContentView
    {
        /// <summary>
        /// Each property's getter casts whatever GetValue returns, so a value stored in these slots
        /// must match the declared type.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(BundleGroup), null, propertyChanged: TitlePropertyChanged);

        public static readonly BindableProperty DescriptionProperty =
            BindableProperty.Create(nameof(Description), typeof(string), typeof(BundleGroup), null, propertyChanged: DescriptionPropertyChanged);

        public static readonly BindableProperty EndDateProperty =
            BindableProperty.Create(nameof(EndDate), typeof(DateTime), typeof(BundleGroup), null, propertyChanged: EndDatePropertyChanged);

        public static readonly BindableProperty BundlesProperty =
            BindableProperty.Create(nameof(Bundles), typeof(ObservableCollection<BundleBindingModel>), typeof(BundleGroup), null, propertyChanged: BundlesPropertyChanged);

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }
        public DateTime EndDate
        {
            get => (DateTime)GetValue(EndDateProperty);
            set => SetValue(EndDateProperty, value);
        }

        public ObservableCollection<BundleBindingModel> Bundles
        {
            get => ((ObservableCollection<BundleBindingModel>)GetValue(BundlesProperty));
            set => SetValue(BundlesProperty, value);
        }

        public BundleGroup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The "Bundles" binding path is resolved against the view's BindingContext, which Prism's
        /// autowiring assigns to the located view model.
        /// </summary>
        private void InitializeComponent()
        {
            ViewModelLocator.SetAutowireViewModel(this, true);

            var bundlesLayout = new FlexLayout
            {
                JustifyContent = FlexJustify.SpaceEvenly
            };
            bundlesLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Bundles");
            BindableLayout.SetItemTemplate(bundlesLayout, new DataTemplate(CreateBundleView));

            Content = bundlesLayout;
        }

        /// <summary>
        /// Each of these callbacks gets the control as bindable and runs after SetValue stores a
        /// value different from the old one.
        /// </summary>
        private static void TitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        private static void DescriptionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        private static void EndDatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        private static void BundlesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }
    }
}
