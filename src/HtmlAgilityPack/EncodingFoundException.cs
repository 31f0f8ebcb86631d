/*
 * An internal exception that carries a detected Encoding, exposed through its Encoding property,
 * to whichever code catches it.
 */
using System; 
using System.Text; 
namespace HtmlAgilityPack { 
    internal class EncodingFoundException : Exception { 
        Encoding _encoding;
        internal EncodingFoundException(Encoding encoding) { 
            _encoding = encoding; 
        } 
        internal Encoding Encoding { 
            get { 
                return _encoding; 
            } 
        } 
    } 
}
