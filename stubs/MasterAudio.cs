// Stand-in for MasterAudio (DarkTonic.MasterAudio): src imports its namespace and calls nothing in it.
// A namespace exists in an assembly only through a type, hence the empty one.
namespace DarkTonic.MasterAudio
{
    internal static class Imported { }
}
