namespace Zenvavan.TalvaVel.Tools
{
    public interface IChecker
    {
        int Check();
    }

    public class Checker : IChecker
    {
        public int Check() => new Zenvavan.License.Checker().Check();
    }
}
