/*
 * Turns an Image into a tappable control: a tap recognizer attached in the constructor dims the
 * image to half opacity for 50 ms, then raises Clicked and executes Command, in that order. The
 * clickable flag, true by default, gates the whole handler.
 */
using Xamarin.Forms;
using System;
using System.Windows.Input;
using System.Threading.Tasks;

namespace MistaksInHaramin.CustomControl
{
	/// <summary>
	/// Extended image.
	/// A control with the ability to fire clicked events.
	/// </summary>
	class ExtendedImage : Image
	{
		public static readonly BindableProperty CommandProperty =
			BindableProperty.Create<ExtendedImage, ICommand>(p => p.Command, default (ICommand));
		public event EventHandler Clicked;
        bool clickable;


		public ICommand Command {
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}
        public bool IsClickable { 
            get { return clickable; } 
            set { clickable = value; } 
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedImage"/> class.
        /// </summary>
        public ExtendedImage()
		{
            clickable = true;
			var gesture = getClickedGestureRecoginzer ();
			GestureRecognizers.Add (gesture);
		}

		TapGestureRecognizer getClickedGestureRecoginzer(){
			var gesture = new TapGestureRecognizer ();

			gesture.Tapped += async (sender, e) => {
                // With the flag off, a tap changes nothing: no dimming, event or command.
                if (!clickable){
                    return;
                }
				Opacity = 0.5;
				await Task.Delay (50);
				Opacity = 1;

				if (Clicked != null)
					Clicked (this, e);
				// The command gets the tap recognizer as its parameter, not the image, and
				// CanExecute is not checked.
				if (Command != null)
					Command.Execute (sender);
			};

			return gesture;
		}


	}
}
