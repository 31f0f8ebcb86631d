/*
 * Reads and writes app settings in the Android SharedPreferences file named by
 * AppConstants.SharedPreferencesKey. Each getter and setter comes in two forms: one takes an
 * Activity, and the other forwards CurrentActivity, which must be set before those calls. Getters
 * return the given default when the key is missing or anything throws. Setters write one value and
 * commit it at once, and they log failures instead of throwing. Initialize runs before every read
 * and is empty.
 */
using System;
using System.Linq;
using System.Text;
using Android.App;
using Brirorex.Mobile.Framework;
using Android.Content;
using System.Security.Cryptography;
using QuavoDex;
using Android.Support.V4.Util;

namespace Brirorex.Mobile.Framework
{
	public static class SettingsAccessor
	{
		/// <summary>
		/// Every overload that takes no Activity reads this field. While it is null, the call
		/// throws inside the try and is logged, so those getters return their default and those
		/// setters store nothing.
		/// </summary>
		public static Android.App.Activity CurrentActivity = null;
		private static bool _initialized = false;

		// cache for Flickr photosets
		public static LruCache flickrCache;

		// cache for Flickr photo sets
		public static LruCache flickrPhotoDetailCache;

		public static int GetValueInt(string valueName, int defaultValueIn)
		{
			return GetValueInt(CurrentActivity, valueName, defaultValueIn);
		}

		/// <summary>
		/// Reads through GetLong, so the value must have been stored as a long, by the long
		/// SetValue.
		/// </summary>
		public static long GetValueIntLong(string valueName, long defaultValueIn)
		{
			return GetValueIntLong(CurrentActivity, valueName, defaultValueIn);
		}
		public static bool GetValueBool(string valueName, bool defaultValueIn)
		{
			return GetValueBool(CurrentActivity, valueName, defaultValueIn);
		}
		public static string GetValueString(string valueName, string defaultValueIn)
		{
			return GetValueString(CurrentActivity, valueName, defaultValueIn);
		}
		public static float GetValueFloat(string valueName, float defaultValueIn)
		{
			return GetValueFloat(CurrentActivity, valueName, defaultValueIn);
		}

		/// <summary>
		/// A missing key gives defaultValueIn. A key stored with another type makes GetInt throw
		/// ClassCastException, which is caught here. For example, a value saved with SetValue(name,
		/// "5") reads back as the default.
		/// </summary>
		public static int GetValueInt(Activity activity, string valueName, int defaultValueIn)
		{
			Initialize();

			try
			{
				ISharedPreferences settings = activity.GetSharedPreferences(AppConstants.SharedPreferencesKey, FileCreationMode.Private);
				if (settings != null)
				{
					return settings.GetInt(valueName, defaultValueIn);
				}
				else
				{
					return defaultValueIn;
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged, not rethrown, so a caller cannot tell a failure from a
				// stored value that equals the default.
				Logger.LogException(ex);
			}
			return defaultValueIn;
		}

		public static bool GetValueBool(Activity activity, string valueName, bool defaultValueIn)
		{
			Initialize();

			try
			{
				ISharedPreferences settings = activity.GetSharedPreferences(AppConstants.SharedPreferencesKey, FileCreationMode.Private);
				if (settings != null)
				{
					return settings.GetBoolean(valueName, defaultValueIn);
				}
				else
				{
					return defaultValueIn;
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
			return defaultValueIn;
		}

		public static string GetValueString(Activity activity, string valueName, string defaultValueIn)
		{
			Initialize();

			try
			{
				ISharedPreferences settings = activity.GetSharedPreferences(AppConstants.SharedPreferencesKey, FileCreationMode.Private);
				if (settings != null)
				{
					// With a null defaultValueIn, a missing key yields null.
					return settings.GetString(valueName, defaultValueIn);
				}
				else
				{
					return defaultValueIn;
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
			return defaultValueIn;
		}

		//returns long value given name of sharedpreference
		public static long GetValueIntLong(Activity activity, string valueName, long defaultValueIn)
		{
			Initialize();

			try
			{
				ISharedPreferences settings = activity.GetSharedPreferences(AppConstants.SharedPreferencesKey, FileCreationMode.Private);
				if (settings != null)
				{
					// SetValue(name, 5) with an int argument stores an int, so GetLong throws on
					// it and the default comes back.
					return settings.GetLong(valueName, defaultValueIn);
				}
				else
				{
					return defaultValueIn;
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
			return defaultValueIn;
		}
		//returns float value given name of the sharedpreference
		public static float GetValueFloat(Activity activity, string valueName, float defaultValueIn)
		{
			Initialize();

			try
			{
				ISharedPreferences settings = activity.GetSharedPreferences(AppConstants.SharedPreferencesKey, FileCreationMode.Private);
				if (settings != null)
				{
					// Values saved as int or long are not converted. GetFloat throws on them, and
					// the default is returned.
					return settings.GetFloat(valueName, defaultValueIn);
				}
				else
				{
					return defaultValueIn;
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
			return defaultValueIn;
		}

		//seter functions store the value in SharedPreferences
		public static void SetValue(string name, string value)
		{
			// Each short overload picks its setter by the argument's C# type, and that type
			// decides how the value is stored. SetValue(name, 5) stores an int, while
			// SetValue(name, 5L) stores a long.
			SetValue(CurrentActivity, name, value);
		}

		public static void SetValue(string name, int value)
		{
			SetValue(CurrentActivity, name, value);
		}

		public static void SetValue(string name, long value)
		{
			SetValue(CurrentActivity, name, value);
		}

		public static void SetValue(string name, float value)
		{
			SetValue(CurrentActivity, name, value);
		}

		public static void SetValue(string name, bool value)
		{
			SetValue(CurrentActivity, name, value);
		}

		//this code is reused by all the set functions within Activity context .
		public static void SetValue(Activity activity, string name, string value)
		{
			try
			{
				ISharedPreferences settings = activity.GetSharedPreferences(AppConstants.SharedPreferencesKey, FileCreationMode.Append);
				ISharedPreferencesEditor editor = settings.Edit();
				editor.PutString(name, value);
				// Commit writes synchronously, so the value is on disk before this method returns.
				editor.Commit();
			}
			catch (Exception ex)
			{
				// On failure, including a null activity, the value is not stored and the caller is
				// not told.
				Logger.LogException(ex);
			}
		}

		//this code is reused by all the set functions within Activity context .
		public static void SetValue(Activity activity, string name, bool value)
		{
			try
			{
				ISharedPreferences settings = activity.GetSharedPreferences(AppConstants.SharedPreferencesKey, FileCreationMode.Append);
				ISharedPreferencesEditor editor = settings.Edit();
				// Stored as a boolean, which only GetValueBool reads back.
				editor.PutBoolean(name, value);
				editor.Commit();
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}

		//this code is reused by all the set functions within Activity context .
		public static void SetValue(Activity activity, string name, float value)
		{
			try
			{
				ISharedPreferences settings = activity.GetSharedPreferences(AppConstants.SharedPreferencesKey, FileCreationMode.Append);
				ISharedPreferencesEditor editor = settings.Edit();
				// Stored as a float, which only GetValueFloat reads back.
				editor.PutFloat(name, value);				 
				editor.Commit();
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}

		//this code is reused by all the set functions within Activity context .
		public static void SetValue(Activity activity, string name, int value)
		{
			try
			{
				ISharedPreferences settings = activity.GetSharedPreferences(AppConstants.SharedPreferencesKey, FileCreationMode.Append);
				ISharedPreferencesEditor editor = settings.Edit();
				// Stored as an int, which GetValueInt can read but GetValueIntLong and
				// GetValueFloat cannot.
				editor.PutInt(name, value);
				editor.Commit();
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}

		//this code is reused by all the set functions within Activity context .
		public static void SetValue(Activity activity, string name, long value)
		{
			try
			{
				ISharedPreferences settings = activity.GetSharedPreferences(AppConstants.SharedPreferencesKey, FileCreationMode.Append);
				ISharedPreferencesEditor editor = settings.Edit();
				// Stored as a long, the only form GetValueIntLong can read back.
				editor.PutLong(name, value);
				editor.Commit();
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}
		
		private static void Store()
		{
		}		
		
		/// <summary>
		/// Every getter calls this at its start, but it is empty, so getters need no earlier setup
		/// step. Setters do not call it.
		/// </summary>
		private static void Initialize()
		{
		}
	}
}
