/*
 * OnLoad runs a fixed sequence of Init and setup calls once per process, and OnRun only records
 * that it was called.
 */
using Torlatec.Common.Enums;

namespace Torlatec.Common
{
    public static class Startup
    {
        static bool OnLoadCalled = false;
        static bool OnRunCalled = false;
        public static void OnLoad()
        {
            if (OnLoadCalled)
                return;

            // The flag is set before any Init call, so a later call returns at once, even if one
            // of those calls threw.
            OnLoadCalled = true;

            StringSplit.Init();
            Country2Language.SetEU();

            Utility.ReuseBuffer.Init();
            Utility.StringBuilderReuse.Init();
            UnistreamReuse.Init();
            StreamingManagerReuse.Init();
            Torlatec.DataModel.Company.Init(false);
        }

        public static void OnRun()
        {
            if (OnRunCalled)
                return;

            OnRunCalled = true;

        }
    }
}
