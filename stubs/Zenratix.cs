// Stand-in for the Zenratix package: src imports its namespace and uses nothing in it. A namespace
// exists in an assembly only through a type, hence the empty one.
namespace Zenratix
{
    internal static class Imported { }
}
