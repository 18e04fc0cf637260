#pragma warning disable 1591

namespace TALVOLIN {
	
	
	public partial class Resource {
		
		partial class Style {
			
			static Style() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
