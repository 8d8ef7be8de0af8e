/*
 * Declares template-driven operations on elements given either as plain objects or as
 * TELRETIAElementData: running a template on one element or on a list with a Progress flag,
 * reading element data, comparing two elements and checking whether a template is valid.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.TELRETIA.API
{
    public interface IAutomation
    {
        int Execute(object Element, string Template);
        TELRETIAElementData GetElementData(object Element);
        int Execute(List<object> Element, string Template, bool Progress);
        int Compare(TELRETIAElementData ElementData, TELRETIAElementData CmpElementData);
        int Compare(object Element, object CmpElementData);
        bool IsValidTemplate(TELRETIAElementData ElementData, string Template);
        bool IsValidTemplate(object Element, string Template);
    }
}
