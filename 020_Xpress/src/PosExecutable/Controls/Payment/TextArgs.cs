/*
 * Event data that carries one string in its public text field.
 */
using System;

namespace PosExecutable.Controls.Payment
{
    public class TextArgs : EventArgs
    {
        public string text;
    }
}
