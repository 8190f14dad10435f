#pragma warning disable 1591

namespace Talvoto.BeatMyTeam.XF.Droid {
    
    
    /// <summary>
    ///  
    ///  Auto-generated. CHANGING THIS FILE IS A BAD IDEA. WHY? BECAUSE IF WE HAVE CUSTOM CODE HERE, IT MEANS   
    ///  WE ARE NOT USING THE AUTO-GENERATION FEATURE! EDIT THE @(AndroidResource) ITEMS AND REBUILD TO UPDATE.  
    ///
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "12.3.3.31")]
    public partial class Resource {
        static Resource() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
    }
}
#pragma warning restore 1591
