// Stand-in for the Zenvavan licence server's client: the server can't be had here, so every check is
// refused (0: no licence).
namespace Zenvavan.License
{
    public class Checker
    {
        public int Check() => 0;
    }
}
