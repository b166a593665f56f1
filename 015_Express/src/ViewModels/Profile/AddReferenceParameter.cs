/*
 * Bundles a profile section status and a reference into one parameter object, identified by a
 * static request code.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Reference;
using Splat;

namespace Express.ViewModels.Profile
{
	public class AddReferenceParameter:BaseDialogToHideParameters
	{
		
		/// <summary>
		/// The nameof value equals the field's own name, so a rename updates the code string too.
		/// </summary>
		public static readonly string AddReferenceRequestCode = nameof(AddReferenceRequestCode);
			
		public ProfileSectionStatus ProfileSectionStatus { get; set; }

		public IReference Reference { get; set; }

	}
}
