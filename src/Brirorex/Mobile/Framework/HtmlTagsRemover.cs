namespace Brirorex.Mobile.Framework
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;
    
    /// <summary>
    /// Converts HTML fragments to plain text. The ordered-list state lives in static fields, so it
    /// carries over between calls until a closing ol tag resets it.
    /// </summary>
    internal static class HtmlTagsRemover
    {
        #region constants
        private const string endOfLine = "\r\n";
        #endregion constants

        #region internal properties
        /// <summary>
        /// Post-processes the conversion. Line breaks are emitted as "\r\n", so removing '\r'
        /// leaves bare '\n' breaks: "a&lt;/p&gt;b" becomes "a\n\nb". TrimStart on each step drops
        /// leading whitespace and leading breaks.
        /// </summary>
        public static string ConvertHtmlToAsciiText2(string htmlTextIn)
        {
            string txtValue = HtmlTagsRemover.ConvertHtmlToAsciiText(htmlTextIn);
            txtValue = txtValue.TrimStart().Replace("\r", "");
            txtValue = txtValue.TrimStart().Replace("\t", "");
            txtValue = txtValue.TrimStart().Replace("’", "'");

            return txtValue;
        }

        /// <summary>
        /// Set by an opening ol tag and cleared by a closing one. While it is set, each li gets a
        /// number instead of a bullet.
        /// </summary>
        private static bool _inOrderedList = false;
        /// <summary>
        /// Starts at 1 on an opening ol and goes up by one for each li.
        /// </summary>
        private static int _nextIndexInOrderedList = 0;

        /// <summary>
        /// Convert any text that contains Html-markup into text without any markup.
        /// This process removes any Html BLOCKS (i.e. <Xml ........> </Xml>) - these
        /// blocks are removed first. Then tags are interpreted and any Ascii text
        /// between tags is remains as-is.
        /// </summary>
        /// <param name="htmlTextIn"></param>
        /// <returns></returns>
        public static string ConvertHtmlToAsciiText(string htmlTextIn )
        {
            // Null or empty input returns "", never null.
            try
            {
                
                if(string.IsNullOrEmpty(htmlTextIn))
                    return "";

                StringBuilder result = new StringBuilder();
                
                // turn carriage-returns and line-feeds into spaces
                string htmlTextNoCRLFs = RemoveEndOfLines(htmlTextIn);

				// Raw line breaks become spaces first, so every line break in the output comes
				// only from tags. The blocks are then stripped before tag parsing, so their contents
				// never reach the text.
				string htmlTextNoSpaces = htmlTextNoCRLFs.Replace("&nbsp;", " ");

		        // remove XML blocks
                string htmlTextNoXmls = RemoveBlocksForTag("xml", htmlTextNoSpaces);
                
                // remove Style blocks
                string htmlTextNoStyles = RemoveBlocksForTag("style", htmlTextNoXmls);
                
                // remove Script blocks
                string htmlTextNoScripts = RemoveBlocksForTag("script", htmlTextNoStyles);

                // now that the block texts are gone, parse this text for tags of interest
                ConvertHtmlToAsciiTextWork(htmlTextNoScripts, result);

                return result.ToString();
            }
            catch (Exception ex)
            {
                // On any failure the input comes back unchanged, markup included.
                Logger.LogException(ex);                
                // just return the original text
                return htmlTextIn;
            }
        }
        #endregion internal properties
        #region private properties
        /// <summary>
        /// Cuts every '&lt;tag ... &lt;/tag&gt;' span. For example, with "style",
        /// "a&lt;style&gt;x&lt;/style&gt;b" becomes "ab". The tags match in any case, so
        /// "&lt;STYLE&gt;x&lt;/STYLE&gt;" is a block too; the opening match is a prefix.
        /// </summary>
        private static string RemoveBlocksForTag(string tag, string htmlTextIn)
        {
            try
            {
                // the tags removed in this format: '<tag>text</tag>'
                // objects of the search
                string beginObjectTags = "<" + tag;
                string endObjectTags = "</" + tag + ">";
			
				StringBuilder sbResult = new StringBuilder();
			
				int indexOfBeginTag = 0;
				int indexOfSubstringToCopy = 0;
				int lenOfSubstringToCopy = -1;
				
				indexOfBeginTag = htmlTextIn.IndexOf(beginObjectTags, StringComparison.OrdinalIgnoreCase);

                // if there are no objects in this text, return it as-is
                if (indexOfBeginTag < 0)
                    return htmlTextIn;

                // there is at least one object in this text, go get it and remove it, loop as neccesary
                while (indexOfBeginTag >= 0)
                {
					// find the beginning of the object
					// and get the entire text up to but not including this object
					lenOfSubstringToCopy = indexOfBeginTag - indexOfSubstringToCopy;
					sbResult.Append(htmlTextIn.Substring(indexOfSubstringToCopy,lenOfSubstringToCopy));
					

					// text has '<tag' on it, now find but not copy it
				    int indexEndOfTag = htmlTextIn.IndexOf(endObjectTags, indexOfSubstringToCopy, StringComparison.OrdinalIgnoreCase);

				    // the block is not closed, keep the rest of the text as it is
				    if (indexEndOfTag < 0)
				    {
				        // An unclosed block is kept verbatim from its '<' onward.
				        indexOfSubstringToCopy = indexOfBeginTag;
				        break;
				    }
					
					// skip over this tag as we evaluate the rest of the text
				    indexOfSubstringToCopy = indexEndOfTag + endObjectTags.Length;
				
					indexOfBeginTag = htmlTextIn.IndexOf(beginObjectTags, indexOfSubstringToCopy, StringComparison.OrdinalIgnoreCase);
                }
			
				// Appends the text after the last removed block.
				if(indexOfSubstringToCopy < htmlTextIn.Length)
				{
					sbResult.Append(htmlTextIn.Substring(indexOfSubstringToCopy));
				}
			
				return sbResult.ToString();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                // just return the original text
                return htmlTextIn;
            }
        }

        /// <summary>
        /// Puts one space in place of each run of '\r' and '\n' that ends other text, so "a\r\nb"
        /// becomes "a b". Runs of other characters are copied when a break ends them.
        /// </summary>
        private static string RemoveEndOfLines(string htmlTextIn)
        {
            if (string.IsNullOrEmpty(htmlTextIn))
                return "";

            try
            {
                StringBuilder result = new StringBuilder();

                List<char> carriageReturnMarks = new List<char>(new char[]{'\r', '\n'});
                int indexOfSubstringToCopy = -1;
                int indexOfI = -1;
                int lenOfSubstringToCopy;
                string substringForIth;
                for (int i = 0; i < htmlTextIn.Length; i++)
                {
                    indexOfI = i;
                    if (carriageReturnMarks.Contains(htmlTextIn[i]))
                    {
                        if (indexOfSubstringToCopy >= 0)
                        {
                            lenOfSubstringToCopy = i - indexOfSubstringToCopy;
                            substringForIth = htmlTextIn.Substring(indexOfSubstringToCopy, lenOfSubstringToCopy);
                            result.Append(substringForIth);
                            // a line break parts words as a space does
                            result.Append(' ');

                            indexOfSubstringToCopy = -1;
                        }
                    }
                    else
                    {
                        if (indexOfSubstringToCopy < 0)
                            indexOfSubstringToCopy = i;
                    }
                }

                // WE ARE ONLY DOING THIS because the last character we looked at might be a valued
                // character, not a Carriage-return
                int indexAdjCheckForLastAdd = indexOfI;
                // The empty input is already rejected, so indexOfI is the last index and at least
                // 0. If the last character is a break, its run was already flushed and the final
                // append is skipped. For "ab\r\ncd", "ab" is copied at '\r' and "cd" is copied
                // here.
                if (carriageReturnMarks.Contains(htmlTextIn[indexOfI]))
                    indexAdjCheckForLastAdd = indexOfI - 1;


                if (indexOfSubstringToCopy >= 0 &&
                    indexOfI >= indexOfSubstringToCopy &&
                    indexOfSubstringToCopy >= 0 && indexOfSubstringToCopy < htmlTextIn.Length &&
                    indexAdjCheckForLastAdd >= 0 && indexAdjCheckForLastAdd < htmlTextIn.Length
                    )
                {
                    int len = indexAdjCheckForLastAdd - indexOfSubstringToCopy + 1;
                    substringForIth = htmlTextIn.Substring(indexOfSubstringToCopy, len);
                    result.Append(substringForIth);

                }
                
                return result.ToString();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                // just return the original text
                return htmlTextIn;
            }
        }
        
        /// <summary>
        /// Convert any text that contains Html-markup into text without any markup.
        /// This process removes any Html BLOCKS (i.e. <Xml ........> </Xml>) - these
        /// blocks are removed first. Then tags are interpreted and any Ascii text
        /// between tags is remains as-is.
        /// </summary>
        /// <param name="htmlText"></param>
        /// <returns></returns>
        private static bool ConvertHtmlToAsciiTextWork(string htmlText, StringBuilder result)
        {

            //------------
            // The algorithm is as follows: search for next '<'
            // get text before this tag to result, get tag, interpret tag
            while (true)
            {
                if (string.IsNullOrEmpty(htmlText))
                    return true; // we got to the end

                // Goes round once per tag, so a long text takes no deeper calls. The result is only
                // false when a '<' has no closing '>'.
                int idx = htmlText.IndexOf('<');
    			#region implementation
    			if (idx < 0)
                {
                    // we didn't find any more tags so we're done, but first
                    // add the rest of the html text to the result
                    result.Append(HtmlDecode(htmlText));
                    return true;
                }

                // get the index of the closing bracket
                int idxEndBracket = htmlText.IndexOf('>', idx + 1);

                // in rare cases the end bracket wasn't found, just add
                // the rest of the html as text and finish. Probably was a
                // programming typo made in the html codes.
                if (idxEndBracket < 0)
                {
                    // the '<' is a literal sign: it and the text before and after it are all text
                    result.Append(HtmlDecode(htmlText));
                    // ConvertHtmlToAsciiText does not read this return value.
                    return false;
                }

                // we found a tag, 

                // put previous text into result; ignore all text that came before
                // the initial '<'
                string preValue = htmlText.Substring(0, idx);
                if (!string.IsNullOrEmpty(preValue))
                {
                    // Decode Html characters.
                    //
                    // Need to decode.  This is needed when converting news headlines about
                    // "Pablo Cruise's 'Cool down'" into news in 12 languages via Google Translate.  In
                    // this instance commas became %2c, &amp followed by : resulted in
                    // %26%2339%3B (i.e. %26 = '&', %2339 = "#39", %3B = ';'.  The "#39;" became
                    // and ascii code for single-quote, "'", after an initial decoding of  %26%2339%3B.  Then
                    // a second decode of &#39; was needed to remove the '&' in &#39;.  According to 
                    // Ascii char-codes HtmlDecode is needed.
                    result.Append(HtmlDecode(preValue));
                }

                // now change the htmlText down a sliver, the start of the text is now after the tag
                int indexHtmlTagOpen = idx + 1;
                int lenHtmlTag = idxEndBracket - indexHtmlTagOpen;
                // For "<br clear="all">" the tag meat is "br clear="all"" and the key is "br".
                string tagMeat = htmlText.Substring(indexHtmlTagOpen, lenHtmlTag);
                tagMeat = tagMeat.Trim();

                // get the key from the tag meat, a tag may have attributes area
                // e.g. <br clear="all"> <p align="?????">
                string key = GetKeyFromTagMeat(tagMeat);
                if (!string.IsNullOrEmpty(key))
                {
                    // The key is upper-cased so the tag match ignores case. Tags not listed below
                    // produce no output.
                    string keyUp = key.ToUpper();
                    // </p>, <br/..., </div>, </li>, </ul> == \r\n
                    List<string> endIncrLn = new List<string>();
                    endIncrLn.Add("/P");
                    endIncrLn.Add("BR");
                    endIncrLn.Add("/DIV");
                    endIncrLn.Add("/LI");
                    endIncrLn.Add("/OL");
                    endIncrLn.Add("/UL");

                    if (endIncrLn.Contains(keyUp))
                    {
                        // carriage return at end/beginnning of paragraph
                        result.Append(endOfLine);
                    }
                    // A closing p gets a second line break on top of the one above, so paragraphs are
                    // separated by a blank line.
                    if (keyUp == "/P")
                    {
                        result.Append(endOfLine);
                    }
                    if (keyUp == "LI")
                    {
                        if (_inOrderedList)
                        {
                            // Ordered items read " 1. ", " 2. ", and so on.
                            result.Append(" " + _nextIndexInOrderedList.ToString() + ". ");
                            _nextIndexInOrderedList++;
                        }
                        else
                        {
                            result.Append(" * ");
                        }
                    }
                    if (keyUp == "OL")
                    {
                        _inOrderedList = true;
                        _nextIndexInOrderedList = 1;
                    }
                    if (keyUp == "/OL")
                    {
                        _inOrderedList = false;
                        _nextIndexInOrderedList = 0;
                    }
                }
    			#endregion

                // process HTML Text
                htmlText = htmlText.Substring(idxEndBracket + 1); // getting rid of the '>'
            }
        }


        // need a bunch of new thing to decode/encode html to text
        // this is an area that needs improvement on this module
        // as there may be anchors, slanted text, etc that are
        // worth saving
        private static Dictionary<char, string> s_HtmlEncodeCharsTable;
        /// <summary>
        /// Filled lazily on first use and only covers &amp; " &lt; &gt;. Apostrophes pass through
        /// unencoded.
        /// </summary>
        private static void InitHtmlEncodeCharMap()
        {
            if (s_HtmlEncodeCharsTable == null)
            {
                s_HtmlEncodeCharsTable = new Dictionary<char, string>();
                s_HtmlEncodeCharsTable['&'] = "&amp;";
                s_HtmlEncodeCharsTable['"'] = "&quot;";
                s_HtmlEncodeCharsTable['<'] = "&lt;";
                s_HtmlEncodeCharsTable['>'] = "&gt;";
            }
        }

        /// <summary>
        /// Encode a Text string that may contain Html tags. Html tags are not removed;
        /// special text characters are converted to real HTML-equivalent tags.
        /// </summary>
        /// <param name="textValueIn"></param>
        /// <returns></returns>
        public static string HtmlEncode(string textValueIn)
        {
            InitHtmlEncodeCharMap();

            StringBuilder result = new StringBuilder();
            // A null input throws here.
            foreach (char item in textValueIn)
            {
                if (s_HtmlEncodeCharsTable.ContainsKey(item))
                {
                    result.Append(s_HtmlEncodeCharsTable[item]);
                }
                else
                {
                    result.Append(item);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Decode a string that contains Html tags. Any text with special HTML
        /// characters are changed into real text characters, values are separated by commas.
        /// </summary>
        /// <param name="htmlTextValueIn"></param>
        /// <returns></returns>
        public static string HtmlDecode(string htmlTextValueIn)
        {
            string result = htmlTextValueIn;
            // The replacements run in sequence on the running result. Because "&amp;" is decoded
            // before "&lt;", "&amp;lt;" ends up as "<".
            result = result.Replace("&nbsp;", " "); // has to be first to enable tags below to be unleashed; nbsp; is embedded in other tags
            
            result = result.Replace("&quot;", "\"");
            result = result.Replace("&amp;", "&");
            result = result.Replace("&lt;", "<");
            result = result.Replace("&gt;", ">");
            result = result.Replace("&circ;", "^");
            result = result.Replace("&tilde;", "~");
            result = result.Replace("&ndash;", "-");
            result = result.Replace("&mdash;", "-");
            result = result.Replace("&lsquo;", "'");
            result = result.Replace("&rsquo;", "'");
            result = result.Replace("&sbquo;", ",");
            result = result.Replace("&ldquo;", "\"");
            result = result.Replace("&rdquo;", "\"");
            result = result.Replace("&bdquo;", ",,");
            result = result.Replace("&dagger;", "+");
            result = result.Replace("&Dagger;", "+");
            result = result.Replace("&permil;", "%");
            result = result.Replace("&lsaquo;", "<");
            result = result.Replace("&rsaquo;", ">");
            // Two- and three-digit references become the character of that code: "&#39;" and
            // "&#039;" become "'", and "&#233;" becomes "é".
            Regex ampersandPoundTags = new Regex("&#\\d\\d\\d?;");
            MatchCollection matches = ampersandPoundTags.Matches(result);
            for (int i = 0; i < matches.Count; i++)
            {
                string htmlTag = matches[i].Value;
                string valStr = htmlTag.Substring(2, htmlTag.Length - 3);
                char[] chars = new char[1]{(char)Convert.ToInt32(valStr)};
                result = result.Replace(htmlTag, new string(chars));

            }
            // Four-digit references are not matched by the regex above, so the common ones are
            // mapped here one by one.
            result = result.Replace("&#8211;", "-");
            result = result.Replace("&#8212;", "--");
            result = result.Replace("&#8216;", "'");
            result = result.Replace("&#8217;", "'");
            result = result.Replace("&#8218;", ",");
            result = result.Replace("&#8220;", "\"");
            result = result.Replace("&#8221;", "\"");
            result = result.Replace("&#8224;", "+");
            result = result.Replace("&#8226;", "*");
            result = result.Replace("&#8230;", "...");

            return result;
        }

        /// <summary>
        /// Returns the first space-separated word, or the whole meat with a trailing '/' removed.
        /// "br/" gives "br", and "/p" stays "/p".
        /// </summary>
        private static string GetKeyFromTagMeat(string tagMeat)
        {
            if (string.IsNullOrEmpty(tagMeat))
                return "";

            string[] tagMeats = tagMeat.Split(' ');
            if (tagMeats.Length > 1)
                return tagMeats[0];

            // get rid of any trailing "/" as in <br/>
            int idxLastChar = tagMeat.Length - 1;
            if (tagMeat[idxLastChar] == '/')
                return tagMeat.Substring(0, idxLastChar);

            return tagMeat;
        }
        #endregion private properties
    }

}
