using PelsaTra;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    class marshal_context : IDisposable
    {
        public class bi
            { }
        internal readonly LinkedList<object> _clean_up_list =
            new LinkedList<object>();

      public marshal_context()
      {}

      /// <summary>
      /// Disposes every list entry that implements IDisposable, in insertion order; other entries
      /// are skipped, and an empty list does nothing.
      /// </summary>
      private void CleanUp()
      {
         // Unroll the first pass of the loop, since it is the most common case, 
         // and set up variables to be used in while loop
         LinkedList<object>.Enumerator i = _clean_up_list.GetEnumerator();
         if ( i.MoveNext() )
         {
            // Entries that are not IDisposable give null here and are passed over.
            IDisposable cur = i.Current as IDisposable;
            if ( cur != null )
            {
               cur.Dispose();
            }

            // as long as the iterator isn't invalid, dispose of its content
            while ( i.MoveNext() )
            {
               IDisposable cur2 = i.Current as IDisposable;
               if (cur2 != null)
               {
                   cur2.Dispose();
               }
            }
         }
      }

      /// <summary>
      /// Cleanup runs only when disposing is true, so the finalizer path touches no managed
      /// objects.
      /// </summary>
      protected virtual void Dispose( [MarshalAs(UnmanagedType.U1)] bool disposing )
      {
         if ( disposing )
         {
            CleanUp();
         }
      }
  
      /// <summary>
      /// Finalization is suppressed once the clean-up list has been disposed.
      /// </summary>
      public void Dispose()
      { Dispose( true );
        GC.SuppressFinalize( this ); }
    }
}
