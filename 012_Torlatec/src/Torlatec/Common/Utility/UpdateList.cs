/*
 * Subclasses queue themselves on one shared static list: Init must run first to create it,
 * SummitList adds the item at the end under a lock, and GetList removes the first entry under the
 * same lock.
 */
using System.Runtime;

namespace Torlatec.Common.Utility
{
public abstract class UpdateList
{
    public int Uid;
    public UpdateList Next;

    public abstract int CompanyId { get;  }
    public abstract long Ident { get;  }
    public abstract bool RunOnCommit { get; }
    public abstract void Update();

    static UniLinkedList<UpdateList> GlobalList;

    public static void Init()
    {
        GlobalList = new UniLinkedList<UpdateList>();
    }

    public void SummitList()
    {
        lock (GlobalList)
        {
            GlobalList.AddLast(new UniLinkedListNode<UpdateList>(this));
        }
    }

    public static UpdateList GetList()
    {
        var g = GlobalList;
        // Checks head without the lock for a quick return of null when Init has not run or nothing
        // is queued.
        if (g?.head == null)
            return null;

        lock (g)
        {
            var first = g.RemoveFirst();
            return first?.Value;
        }
    }
}
}
