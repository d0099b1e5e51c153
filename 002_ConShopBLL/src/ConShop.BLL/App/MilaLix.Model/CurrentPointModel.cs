/*
 * Holds a single CurrentPoint value as a double.
 */
namespace MilaLix.Model
{
    public class CurrentPointModel
    {
        public double CurrentPoint { get; set; }
    }
}
