/*
 * Exposes device details: a per-install identifier kept in settings, the Build.Device name and the
 * SDK level as text.
 */
using System;

using Brirorex.Mobile.Framework;

using Android.OS;

namespace QuavoDex
{
    public static class DeviceInfo
    {
        /// <summary>
        /// The first read with no stored value creates a new GUID and saves it under "key", so
        /// every later read returns that same string.
        /// </summary>
        public static string UniqueIdentifier
        {
            get 
            { 
                string key = SettingsAccessor.GetValueString("key", string.Empty);
                if (string.IsNullOrEmpty(key))
                {
                    key = Guid.NewGuid().ToString();
                    SettingsAccessor.SetValue("key", key);
                }

                return key;
            }
        }

        public static string CurrentDeviceSystemName
        {
            get
            {
                return Build.Device;
            }
        }

        public static string CurrentDeviceSystemVersion
        {
            get
            {
			    return Build.VERSION.SdkInt.ToString();
            }
        }

    }
}
