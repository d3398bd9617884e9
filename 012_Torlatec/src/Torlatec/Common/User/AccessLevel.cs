/*
 * Packs a two-bit permission level for each task into a long, with task n in bits 2n and 2n+1, and
 * a fixed profile into bits 56 and 57. FullAccess sets all 46 low bits, and ViewAll sets the low
 * bit of each of those 23 two-bit slots.
 */
namespace Torlatec.Common.User
{
    public static class AccessLevel
    {
        public const CompanyTasks MaxTask = CompanyTasks.CompanyDocuments;
        public const FixedProfiles MaxFixedProfiles = FixedProfiles.ProjectTimeUser;
        public const long FullAccess = 0x3FFFFFFFFFFFL;
        public const long ViewAll = 0x155555555555L;

        public static long Set(long Rights, CompanyTasks task, CompanyPermissions Level)
        {
            // Example: task 3 uses shift 6, so the bits 0xC0 are cleared and Level 2 adds 0x80;
            // Level must fit in two bits.
            return (Rights & ~((long)3 << ((int)task << 1))) | ((long)Level << ((int)task << 1));
        }

        public static CompanyPermissions Get(long Rights, CompanyTasks task)
        {
            return (CompanyPermissions)((Rights >> ((int)task << 1)) & 3);
        }

        public static FixedProfiles GetFixedProfile(long Rights)
        {
            return (FixedProfiles)((Rights >> 56) & 3);
        }
        public static long SetFixedProfile(long Rights, FixedProfiles profile)
        {
            return (Rights & ~(3L << 56)) | ((long)profile << 56);
        }
    }
}
