#define ReuseBuffers
#if !SILVERLIGHT
using System;
using System.Threading;

namespace Torlatec.Common.Utility
{
    public class ReuseBuffer : WeakReference
    {
        readonly UniLinkedListNode<ReuseBuffer> node;

        public ReuseBuffer() : this(null) { }

        public ReuseBuffer(byte[] buf) : base(buf)
        {
            node = new UniLinkedListNode<ReuseBuffer>(this);
        }

        public static int Count { get { return buffers.count; } }

        static UniLinkedList<ReuseBuffer> buffers;
        static UniLinkedList<ReuseBuffer> empties;

        internal static void Init()
        {
            if (empties == null)
            {
                empties = new UniLinkedList<ReuseBuffer>();
                buffers = new UniLinkedList<ReuseBuffer>();
            }
        }

        public static void ReleaseConditionel(byte[] buf)
        {
            const int LargeObjectBytes = 85000;
            const int MaxReuseBuffersCount = 2000;
            if (buf.Length >= LargeObjectBytes && buffers.count < MaxReuseBuffersCount)
                Release(buf);
        }

        public static ReuseBuffer GetEmpty()
        {
            if (empties.count > 0)
            {
                var lockTaken = false;
                try
                {
                    Monitor.TryEnter(buffers, ref lockTaken);
                    if (lockTaken)
                        return empties.RemoveFirst()?.Value;
                }
                catch { }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(buffers);
                }
            }
            return null;
        }

        public void Release()
        {
            var lockTaken = false;
            try
            {
                Monitor.TryEnter(buffers, ref lockTaken);
                if (lockTaken)
                    buffers.AddLast(node);
            }
            catch { }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(buffers);
            }
        }

        public static void Release(byte[] buf)
        {
            Release(buf, false);
        }

        internal static void Release(byte[] buf, bool first)
        {
            var lockTaken = false;
            try
            {
                Monitor.TryEnter(buffers, ref lockTaken);
                if (lockTaken)
                {
                    var node = empties.RemoveFirst();
                    if (node != null)
                        node.Value.Target = buf;
                    else
                        node = new ReuseBuffer(buf).node;
                    if (first)
                        buffers.AddFirst(node);
                    else
                        buffers.AddLast(node);
                }
            }
            catch { }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(buffers);
            }
        }

        public static byte[] Get(int bufferSize, int ShiftMatch)
        {
            int ToMatch;
            int minToMatch;
            if (ShiftMatch == 0)
            {
                minToMatch = bufferSize;
                ToMatch = bufferSize + 1;
            }
            else
            {
                minToMatch = bufferSize + (bufferSize >> ShiftMatch);
                if (ShiftMatch <= 3)
                    ToMatch = int.MaxValue;
                else
                    ToMatch = minToMatch + 1;
            }
            UniLinkedListNode<ReuseBuffer> selectedBuffer = null;
            byte[] ReUsebuf = null;
            var lockTaken = false;
            try
            {
                Monitor.TryEnter(buffers, 16, ref lockTaken);
                if (lockTaken)
                {
                    {
                        var node = buffers.head;
                        while (node != null)
                        {
                            var local = node.next;
                            var buf = (byte[])node.Value.Target;
                            if (buf != null)
                            {
                                if (buf.Length >= bufferSize && buf.Length < ToMatch)
                                {
                                    ReUsebuf = buf;
                                    selectedBuffer = node;
                                    ToMatch = buf.Length;
                                    if (ToMatch <= minToMatch)
                                        break;
                                }
                            }
                            else
                            {
                                // not used anymore, 
                                buffers.Remove(node);
                                empties.AddLast(node);
                            }
                            node = local;
                        }
                    }
                    if (selectedBuffer != null)
                    {
                        selectedBuffer.Value.Target = null; // we have consumed it
                        buffers.Remove(selectedBuffer);
                        empties.AddLast(selectedBuffer);
                        return ReUsebuf;
                    }
                }
            }
            catch { }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(buffers);
            }
            return null;
        }

        public static void DisposeDead()
        {
            var lockTaken = false;
            try
            {
                Monitor.TryEnter(buffers, ref lockTaken);
                if (lockTaken)
                {
                    {
                        var node = buffers.head;
                        while (node != null)
                        {
                            var local = node.next;
                            if (!node.Value.IsAlive)
                            {
                                // not used anymore, 
                                node.Value.Target = null; // if somebody is using Nulll, then ok
                                buffers.Remove(node);
                                if (empties.count < 1000)
                                    empties.AddLast(node);
                            }
                            node = local;
                        }
                    }
                }
            }
            catch { }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(buffers);
            }
        }
    }
}
#endif
