namespace Talvoto.BeatMyTeam.XF.Views {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class Match : Xamarin.Forms.Grid {

        public static readonly BindableProperty MinuteProperty = BindableProperty.Create(nameof(Minute), typeof(string), typeof(Match), defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: MinutePropertyChanged);

        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(string), typeof(Match), defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: DatePropertyChanged);

        public static readonly BindableProperty HomeTeamProperty = BindableProperty.Create(nameof(HomeTeam), typeof(string), typeof(Match), defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: HomeTeamPropertyChanged);

        public static readonly BindableProperty AwayTeamProperty = BindableProperty.Create(nameof(AwayTeam), typeof(string), typeof(Match), defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: AwayTeamPropertyChanged);

        public static readonly BindableProperty HomeTeamScoreProperty = BindableProperty.Create(nameof(HomeTeamScore), typeof(string), typeof(Match), defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: HomeTeamScorePropertyChanged);

        public static readonly BindableProperty AwayTeamScoreProperty = BindableProperty.Create(nameof(AwayTeamScore), typeof(string), typeof(Match), defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: AwayTeamScorePropertyChanged);
    }
}
