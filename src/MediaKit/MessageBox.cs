/*
 * Shows a one-button-free alert dialog with a message. The one-argument overload uses the title
 * "Notice", and a null or empty title leaves the dialog untitled.
 */
using Android.App;
using Android.Content;

namespace MediaKit
{
    public static class MessageBox
    {
	    public static void ShowAlert(string message, Context context)
		{
		  ShowAlert("Notice", message, context);
		}
        
        public static void ShowAlert(string title, string message, Context context)
        {
            using (AlertDialog.Builder builder = new AlertDialog.Builder(context))
            {
                if (!string.IsNullOrEmpty(title))
                {
                    builder.SetTitle(title);
                }
                builder.SetMessage(message);

                using (AlertDialog dialog = builder.Create())
                {
                    dialog.Show();
                }
            }
        }
    }
}
