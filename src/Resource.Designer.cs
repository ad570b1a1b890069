#pragma warning disable 1591

namespace Pinocchio
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	[global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::Android.Runtime.PreserveAttribute (AllMembers = true)]
	public partial class Resource : global::_Microsoft.Android.Resource.Designer.ResourceConstant {
		
		static Resource()
		{
		}
		
		public Resource()
		{
		}
	}
}
#pragma warning restore 1591
