using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;


using Android.Runtime;


namespace ViewPagerIndicator
{
	/// <summary>
	/// Chooses how the current page is marked under its title: nothing, a triangle, or an
	/// underline.
	/// </summary>
	public enum IndicatorStyle
	{
		/// <summary>
		/// Style None.
		/// </summary>
		None,

		/// <summary>
		/// Style Triangle.
		/// </summary>
		Triangle,

		/// <summary>
		/// Style Underline.
		/// </summary>
		Underline
	}

	/// <summary>
	/// The title provider.
	/// </summary>
	public interface TitleProvider
	{

		/// <summary>
		/// Returns the title shown for the page at the given zero-based position.
		/// </summary>
		string GetTitle (int position);
	}
}
