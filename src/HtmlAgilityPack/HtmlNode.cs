using System.Xml.XPath;

namespace HtmlAgilityPack
{}
