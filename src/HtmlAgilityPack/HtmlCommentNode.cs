/*
 * HTML comment node that can hold its own comment text. Until Comment or InnerHtml is set, the
 * field stays null. Both properties then read the base node's inner HTML, and OuterHtml reads the
 * base outer HTML. Once either is set, both return the stored text and OuterHtml wraps it in
 * comment markers.
 */
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Xml.XPath;


namespace HtmlAgilityPack
{
    /// <summary>
    /// Represents an HTML comment.
    /// </summary>
    public class HtmlCommentNode : HtmlNode
    {
        #region Fields

        /// <summary>
        /// Comment and InnerHtml share this field, so setting one changes what the other returns.
        /// </summary>
        private string _comment;

        #endregion

        #region Constructors

        internal HtmlCommentNode(HtmlDocument ownerdocument, int index) : base(HtmlNodeType.Comment, ownerdocument, index)
        {
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or Sets the comment of the node.
        /// </summary>
        public string Comment 
        { 
            get
            {
                if ( _comment == null)
                    return base.InnerHtml;
                else
                    return _comment;
            }
            set
            {
                _comment = value;
            }
        }

        /// <summary>
        /// Gets or Sets the comment of the node.
        /// </summary>
        public override string InnerHtml
        {
            get
            {
                if (_comment == null)
                    return base.InnerHtml;
                else
                    return _comment;
            }
            set
            {
                _comment = value;
            }
        }

        /// <summary>
        /// Gets the html element representing the comment node.
        /// </summary>
        public override string OuterHtml
        {
            get
            {
                // After Comment = " note ", OuterHtml gives "<!-- note -->"; the text is not
                // escaped.
                if (_comment == null)
                    return base.OuterHtml;
                else
                    return "<!--"+_comment+"-->";
            }
        }


        #endregion
    }
}
