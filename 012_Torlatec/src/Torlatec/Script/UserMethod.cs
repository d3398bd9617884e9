/*
 * Abstract named method with a string-to-long token lookup and two long-to-long mappings.
 */
using System;

namespace Torlatec.Script
{
    public abstract class UserMethod
    {
        public abstract string Name { get; }
        public abstract long FindToken(string Token);
        public abstract long IntValue(long TokenValue);
        public abstract long Index(long IndexValue);

    }
}
