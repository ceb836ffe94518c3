using Autodesk.Revit.DB;
using Zenvavan.Operation;
using Zenvavan.Service;
using Zenvavan.TalvaVel.Tools.Model;
using Zenvavan.TalvaVel.Tools.Model.Parameter;
using System;

namespace Zenvavan.TalvaVel.Tools.Cmd
{
    public class GetDataArea : IOperation<DataArea>
    {
        private readonly Document doc;

        public GetDataArea(Document doc)
        {
            this.doc = doc;
        }

        public DataArea Execute()
        {
            string value = doc.ProjectInformation?.GetParameter2(ListOfParameters.Get.ProjectType.Guid)?.AsString();
            return new DataArea { ProjectType = Enum.TryParse(value, out ProjectType type) && Enum.IsDefined(typeof(ProjectType), type) ? type : ProjectType.Error_0 };
        }
    }
}
