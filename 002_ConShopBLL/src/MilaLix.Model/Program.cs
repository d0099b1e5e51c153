/*
 * Defines an empty entry point that does nothing when run.
 */
namespace MilaLix.Model
{
    class Program
    {
        static void Main(string[] args)
        {
        }
    }
}
