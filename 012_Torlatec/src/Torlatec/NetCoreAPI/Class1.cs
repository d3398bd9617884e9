/*
 * Public class holding nothing except an empty parameterless constructor.
 */
namespace Torlatec.NetCoreAPI
{
    public class Class1
    {
        public Class1()
        {
        }
    }
}
