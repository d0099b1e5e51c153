namespace CLS_BL
{
    public class BL_API
    {
    }
}
