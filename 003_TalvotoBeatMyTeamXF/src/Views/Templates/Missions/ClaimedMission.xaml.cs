using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Templates.Missions
{
    [XamlFilePath("Views\\Templates\\Missions\\ClaimedMission.xaml")]
    public partial class ClaimedMission : ContentView
    {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
#pragma warning disable CS0169
        private Grid leftCorner;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Grid rightCorner;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Span title;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private FFImageLoading.Forms.CachedImage imageBar;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Controls.CustomMrGrid claimButton;

        public ClaimedMission()
        {
            InitializeComponent();
        }
    }
}
