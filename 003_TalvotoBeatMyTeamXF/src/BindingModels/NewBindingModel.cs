/*
 * Describes one news entry for display: requested width and height, an image source and text
 * fields, with the date and time kept as ready-made strings. No value is derived, and the
 * constructor leaves the sizes at zero and the rest null.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class NewBindingModel : BindingModelBase
    {
        #region Fields
        private double _heightRequest;
        private double _widthRequest;
        private ImageSource _image;
        private string _title;
        private string _description;
        private string _source;
        /// <summary>
        /// Date and Time are strings, so any formatting or parsing has to happen before they are
        /// assigned.
        /// </summary>
        private string _date;
        private string _time;
        #endregion

        #region Properties
        /// <summary>
        /// HeightRequest and WidthRequest stay at 0 until set, since the constructor assigns
        /// nothing.
        /// </summary>
        public double HeightRequest
        {
            get => _heightRequest;
            set => SetProperty(ref _heightRequest, value);

        }
        public double WidthRequest
        {
            get => _widthRequest;
            set => SetProperty(ref _widthRequest, value);
        }
        public ImageSource Image {
            get => _image;
            set => SetProperty(ref _image, value);
        }
        public string Title {
            get => _title;
            set => SetProperty(ref _title, value);
        }
        public string Description {
            get => _description;
            set => SetProperty(ref _description, value);
        }
        public string Source {
            get => _source;
            set => SetProperty(ref _source, value);
        }
        public string Date {
            get => _date;
            set => SetProperty(ref _date, value);
        }
        public string Time {
            get => _time;
            set => SetProperty(ref _time, value);
        }
        #endregion

        public NewBindingModel() { }
    }
}
