/*
 * Four top-level layout grids: splash, login, POS and edit.
 */
namespace PosExecutable.Models
{
    public enum MainLayoutGrid
    {
        SplashGrid,
        LoginGrid, 
        PosGrid, 
        EditGrid
    }
}
