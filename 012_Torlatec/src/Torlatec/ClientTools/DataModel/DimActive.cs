/*
 * Three-state setting: NotActive (value 0), Active, or Mandatory.
 */
namespace Torlatec.ClientTools.DataModel
{
    public enum DimActive { NotActive, Active, Mandatory }
}
