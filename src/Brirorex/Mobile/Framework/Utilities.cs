/*
 * Static helpers for joining and splitting url strings, parsing numbers and dates, and finding the
 * app's data folder. Most helpers catch their own exceptions and return a fallback, such as the
 * input, an empty string, zero or DateTime.MinValue.
 */
using System;
using System.Linq;
using System.Text;

using System.IO;
using System.Reflection;

namespace Brirorex.Mobile.Framework
{
    public static class Utilities
    {
        public static string BuildUrl(string baseUrlIn, string relativePathIn)
        {
            try
            {
                string baseUrl = baseUrlIn;
                string relativePath = relativePathIn;

                baseUrl = baseUrl.Trim();
                if (string.IsNullOrEmpty(baseUrl))
                {
                    return relativePath;
                }

                relativePath = relativePath.Trim();
                if (string.IsNullOrEmpty(relativePath))
                {
                    return baseUrl;
                }

                if (baseUrl[baseUrl.Length - 1] != '/')
                {
                    baseUrl = baseUrl + '/';
                }
                if (relativePath[0] == '/')
                {
                    relativePath = relativePath.Substring(1);
                }

                return baseUrl + relativePath;
            }

            catch (Exception )
            {
                // A null base or a null relative path makes Trim throw. The untrimmed inputs are
                // then simply concatenated, with null treated as empty.
                return baseUrlIn + relativePathIn;
            }
        }

        public static String GetProgramName()
        {
            try
            {
                var assembly = Assembly.GetExecutingAssembly();
                return assembly.GetName().Name; 
            }
            catch (Exception )
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the Personal folder joined with the assembly name, without creating the folder.
        /// If the name is empty, the Personal folder itself is returned.
        /// </summary>
        public static string GetProgramAppDataFolder()
        {
            String commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            return Path.Combine(commonAppData, GetProgramName());
        }

        /// <summary>
        /// Convert gives 0 for null. Text that is not a whole number, such as "3.5", or that is out
        /// of range also gives 0.
        /// </summary>
        public static int ConvertIntSafe(string valueStr)
        {
            try
            {
                return Convert.ToInt32(valueStr);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Rounds to the nearest integer, with halves going to the even one: 2.5 gives 2 and 3.5
        /// gives 4. Null gives 0, and NaN or a value beyond the int range also falls back to 0.
        /// </summary>
        public static int ConvertIntSafe(double? valueIn)
        {
            try
            {
                return Convert.ToInt32(valueIn);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Parses using the current culture. Null or unparseable text gives DateTime.MinValue.
        /// </summary>
        public static DateTime ConvertSafeDate(string valueStr)
        {
            try
            {
                return DateTime.Parse(valueStr);
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Keeps everything after the last slash, query included: ".../a/b.jpg?x=1" gives
        /// "b.jpg?x=1". A trailing slash gives an empty string.
        /// </summary>
        public static string GetFileNameAndExtensionFromUrl(string fileUrl )
        {
            try
            {
                if ( string.IsNullOrEmpty(fileUrl ) )
                {
                    return fileUrl;
                }
                int startPos = fileUrl.LastIndexOf('/');
                if (startPos < 0)
                {
                    return fileUrl;
                }
                return fileUrl.Substring(startPos + 1);
            }
            catch (Exception exc )
            {
                Logger.LogException(exc);
                return fileUrl;
            }
        }

        public static string GetRootSiteUrl(string fullUrl )
        {
            try
            {

                if (string.IsNullOrEmpty(fullUrl))
                {
                    return "";
                }

                string[] tokens = fullUrl.Split(new char[] { '/' });
                if (tokens.Length >= 3)
                {
                    StringBuilder sBuilder = new StringBuilder();
                    // we want the first 3 tokens
                    for (int i = 0; i < 3; i++)
                    {
                        if (sBuilder.Length > 0)
                        {
                            // if it's not the first one
                            // put back the slash.
                            sBuilder.Append('/');
                        }
                        sBuilder.Append(tokens[i]);
                    }
                    return sBuilder.ToString();
                }
                else
                {
                    return fullUrl;
                }
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
                return fullUrl;
            }
        } 
        
        public static string GetParentUrl(string fullUrl )
        {
            try
            {
                if (string.IsNullOrEmpty(fullUrl))
                {
                    return "";
                }

                int indexOfLastSlash = fullUrl.LastIndexOf('/');
                if (indexOfLastSlash <= 0)
                {
                    return fullUrl;
                }

                // we want to trim off the page marker, so don't
                // include the last slash
                return fullUrl.Substring(0, indexOfLastSlash);
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
                return fullUrl;
            }
        }
    }
}
