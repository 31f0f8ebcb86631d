/*
 * Declares an Activity whose creation only runs the base OnCreate and sets no content view of its
 * own.
 */
using Android.App;
using Android.OS;
using Android.Util;
using Android.Widget;
using Android.Graphics;

namespace BelmeVo
{
    public class LayoutTesterActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }

    }
}
