/*
 * Declares a delegate type for callbacks that receive one string of text.
 */
using System.Xml.Serialization;
using System.Windows.Forms;

namespace FenleZo
{
    internal delegate void UiUpdate(string text);
}
