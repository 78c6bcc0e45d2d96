/*
 * Builds a grid whose XAML content binds to a view model holding the title, image source and
 * height given to the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MistaksInHaramin.CustomControl
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PlaceGrid : Grid
	{
		public PlaceGridViewModel ViewModel { get; set; }

		public PlaceGrid(string title, ImageSource imageSource, double height)
		{
			InitializeComponent();


			ViewModel = new PlaceGridViewModel
			{
				Title = title,
				ImageSource = imageSource,
				Height = height
			};

			// Assigned after the view model is filled, so bindings see these values on first read.
			BindingContext = ViewModel;
		}
	}
}
