/*
 * Holds the title, image and height that a PlaceGrid binds its content to.
 */
using Xamarin.Forms;

namespace MistaksInHaramin.CustomControl
{
	public class PlaceGridViewModel
	{
		public ImageSource ImageSource { get; set; }
		public string Title { get; set; }
		public double Height { get; set; }
	}
}
