/*
 * Guards the start-up hooks so each body runs once: OnLoad initialises the common layer and then
 * ClientHelper, while OnRun only sets its flag.
 */
namespace Torlatec.WindowsAPI
{
    public static class Startup
    {
        static bool OnLoadCalled;
        static bool OnRunCalled;

        public static void OnLoad()
        {
            if (OnLoadCalled)
                return;
            OnLoadCalled = true;

            Torlatec.Common.Startup.OnLoad();
            Torlatec.ClientTools.DataModel.ClientHelper.Init();
        }

        public static void OnRun()
        {
            if (OnRunCalled)
                return;
            OnRunCalled = true;
        }
    }
}
