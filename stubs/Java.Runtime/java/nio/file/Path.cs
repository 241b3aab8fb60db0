// Stand-in for the Java runtime for .NET (java.nio.file): a file system path (Java interface).
namespace java.nio.file
{
    public interface Path
    {
        java.io.File toFile();
    }
}
