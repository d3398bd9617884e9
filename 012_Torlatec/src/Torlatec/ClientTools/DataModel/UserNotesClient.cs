namespace Torlatec.ClientTools.DataModel
{
}
