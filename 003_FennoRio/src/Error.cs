/*
 * Declares an empty public class named Error in the FennoRio namespace.
 */
using PelsaTra;

namespace FennoRio
{
    public class Error
    {
    }
}
