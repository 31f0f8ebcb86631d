namespace HtmlAgilityPack
{}
