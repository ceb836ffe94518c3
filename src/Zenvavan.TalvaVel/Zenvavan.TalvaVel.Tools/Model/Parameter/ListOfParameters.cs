using System;

namespace Zenvavan.TalvaVel.Tools.Model.Parameter
{
    public class SharedParameter
    {
        public SharedParameter(string guid) => Guid = new Guid(guid);

        public Guid Guid { get; }
    }

    public class ListOfParameters
    {
        public static ListOfParameters Get { get; } = new ListOfParameters();
        public readonly SharedParameter RoomCodeRenewed = new SharedParameter("0C8A04C1-F144-47F2-B34E-BC9670C715B0");
        public readonly SharedParameter RoomCategoryRenewed = new SharedParameter("AF2043E0-14A7-4E81-B935-88315A17FE60");
        public readonly SharedParameter RoomCode = new SharedParameter("EC641D41-1CB5-4B90-9B4D-DDE440A88B29");
        public readonly SharedParameter RoomCategory = new SharedParameter("4410FB6D-9FE5-4A08-AABB-4120A48E0717");
        public readonly SharedParameter ProjectType = new SharedParameter("89D71830-0FD1-48C6-BEF3-1D9A831616C3");
    }
}
