using System;

namespace HtmlAgilityPack
{
    /// <summary>
    /// Represents a piece of c# code inside an aspx page.
    /// </summary>
    public class MixedCodeDocumentCodeFragment : MixedCodeDocumentFragment
    {
        private string _code;

        internal MixedCodeDocumentCodeFragment(MixedCodeDocument doc)
            : base(doc, MixedCodeDocumentFragmentType.Code)
        {
        }

        /// <summary>
        /// Gets or sets the fragment code block.
        /// </summary>
        public string Code
        {
            get
            {
                if (_code == null)
                {
                    // Removes the start and end tokens plus one more trailing character. Computed
                    // once and kept until Code is set.
                    _code = FragmentText.Substring(Doc.TokenCodeStart.Length, FragmentText.Length - Doc.TokenCodeEnd.Length - Doc.TokenCodeStart.Length - 1);
                    _code = _code.Trim();
                    // A leading "=" is rewritten into a response-write call followed by the
                    // expression.
                    if (_code.StartsWith("="))
                        _code = Doc.TokenResponseWrite + _code.Substring(1, _code.Length - 1);
                }
                return _code;
            }
            set { _code = value; }
        }
    }
}
