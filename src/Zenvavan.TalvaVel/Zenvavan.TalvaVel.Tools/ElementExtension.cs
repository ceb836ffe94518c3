using Autodesk.Revit.DB;
using System;

namespace Zenvavan.Service
{
    public static class ElementExtension
    {
        public static Parameter GetParameter2(this Element element, Guid guid) => element.get_Parameter(guid);
    }
}
