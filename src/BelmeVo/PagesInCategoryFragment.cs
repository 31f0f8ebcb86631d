using Android.OS;
using Android.Views;
using QuavoDex;

namespace BelmeVo
{
	/// <summary>
	/// One page of a category in PagesInCategoryGalleryActivity's pager: its view is the page's own view.
	/// </summary>
	class PagesInCategoryFragment : Android.Support.V4.App.Fragment
	{
		EmbassyPageRecord mPageDef;

		public PagesInCategoryFragment(EmbassyPageRecord pageDef) : base()
		{
			mPageDef = pageDef;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return EmbassyPageControlFactory.GetPage(mPageDef, this.Activity, this);
		}
	}
}
