using System;

namespace Torlatec.Common
{
    /// <summary>
    /// Thrown by loadFields when a record comes with a version it cannot read.
    /// </summary>
    public class VersionException : Exception
    {
        public readonly Type RecordType;
        public readonly int Version;

        public VersionException(object rec, int Version) : this(rec as Type ?? rec?.GetType(), Version) { }

        public VersionException(Type RecordType, int Version)
            : base(string.Format("{0}: stream version {1} is not supported", RecordType?.Name, Version))
        {
            this.RecordType = RecordType;
            this.Version = Version;
        }

        public static void Exit(object rec, int Version) { throw new VersionException(rec, Version); }
    }

    /// <summary>
    /// Thrown when a stream holds a record of another class than the one it is read into.
    /// </summary>
    public class IdException : Exception
    {
        public IdException(string message) : base(message) { }

        /// <summary>
        /// Always throws; the return type lets callers write "throw IdException.Raise(...)".
        /// </summary>
        public static IdException Raise(int ClassId, object rec, int Version, int RecordNo, int Position)
        {
            throw new IdException(string.Format("Class id {0} in stream does not match {1} (id {2}), version {3}, record {4}, position {5}",
                ClassId, rec?.GetType().Name, (rec as TorlatecStreamableEntity)?.ClassId(), Version, RecordNo, Position));
        }
    }
}
