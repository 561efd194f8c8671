using System;
using Xamarin.Forms;

namespace CYLEVAN
{
	/// <summary>
	/// Holds a floor plan: a pinch zooms its content, a pan moves it, within the screen's bounds.
	/// </summary>
	public class PinchyPannerContainer : ContentView
	{
		double startScale = 1;
		double xOffset;
		double yOffset;

		public PinchyPannerContainer ()
		{
			var pinch = new PinchGestureRecognizer ();
			pinch.PinchUpdated += OnPinchUpdated;
			GestureRecognizers.Add (pinch);

			var pan = new PanGestureRecognizer ();
			pan.PanUpdated += OnPanUpdated;
			GestureRecognizers.Add (pan);
		}

		void OnPinchUpdated (object sender, PinchGestureUpdatedEventArgs e)
		{
			if (e.Status == GestureStatus.Started) {
				startScale = Content.Scale;
				Content.AnchorX = 0;
				Content.AnchorY = 0;
			} else if (e.Status == GestureStatus.Running) {
				Content.Scale = (Content.Scale + (e.Scale - 1) * startScale).Clamp (1, 4);
				Move (Content.TranslationX, Content.TranslationY);
			} else if (e.Status == GestureStatus.Completed) {
				xOffset = Content.TranslationX;
				yOffset = Content.TranslationY;
			}
		}

		void OnPanUpdated (object sender, PanUpdatedEventArgs e)
		{
			if (e.StatusType == GestureStatus.Running) {
				Move (xOffset + e.TotalX, yOffset + e.TotalY);
			} else if (e.StatusType == GestureStatus.Completed) {
				xOffset = Content.TranslationX;
				yOffset = Content.TranslationY;
			}
		}

		// Keeps the scaled content covering the screen: it moves left or up by at most what
		// overflows the screen.
		void Move (double x, double y)
		{
			Content.TranslationX = x.Clamp (Math.Min (0, App.ScreenWidth - Content.Width * Content.Scale), 0);
			Content.TranslationY = y.Clamp (Math.Min (0, App.ScreenHeight - Content.Height * Content.Scale), 0);
		}
	}
}
