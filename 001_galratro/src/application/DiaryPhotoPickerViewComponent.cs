/*
 * Contract for a view that holds the diary's picked photos as an untyped object list.
 */
using System.Collections.Generic;

namespace galratro.application
{
	public interface DiaryPhotoPickerViewComponent {
		IList<object> Photos { get; set;}
	}
}
