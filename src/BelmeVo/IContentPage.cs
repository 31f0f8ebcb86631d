/*
 * Contract for pages that expose the EmbassyPageRecord defining them.
 */
using QuavoDex;

namespace BelmeVo
{
    public interface IContentPage 
    {
        EmbassyPageRecord PageDefinitionRecord { get; }
    }
}
