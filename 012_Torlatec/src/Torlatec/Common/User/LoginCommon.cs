/*
 * Carries a login request and writes it to or reads it from a stream in one fixed field order. A
 * leading byte tells the reader whether a 16-byte cookie follows (4) or not (3), and loadFields
 * rejects any other value instead of checking SavedWithVersion. Three booleans share the private
 * Flags byte, which is streamed whole.
 */
using System;

namespace Torlatec.Common.User
{
    public class LoginCommon : TorlatecStreamableEntity
    {
        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return 6;
        }

        public string LoginId;
        public string password;
        public string customInfo;
        public LoginType loginProfile;
        public int ClientAPIVersion;

        public DateTime BuildTime;
        public bool isEncrypted;
        /// <summary>
        /// Bit 0x01 is compression, 0x02 is isWindowsToken and 0x04 is CoreClient; each setter
        /// changes only its own bit, so other bits read from a stream are kept.
        /// </summary>
        private byte Flags;
        public Language DefaultLanguage;
        public Guid AccessIdent;
        public byte[] LoggedInCookie;

        public bool compression
        {
            get { return (Flags & 0x01) != 0; }
            set { Flags = (byte)((Flags & ~0x01) | (value ? 0x01 : 0x00)); }
        }

        public bool isWindowsToken
        {
            get { return (Flags & 0x02) != 0; }
            set { Flags = (byte)((Flags & ~0x02) | (value ? 0x02 : 0x00)); }
        }

        /// <summary>
        /// When isWindowsToken is set, the password field carries the token, so Token returns it;
        /// otherwise it returns null.
        /// </summary>
        public string Token
        {
            get { return isWindowsToken ? password : null; }
        }

        public bool CoreClient
        {
            get { return (Flags & 0x04) != 0; }
            set { Flags = (byte)((Flags & ~0x04) | (value ? 0x04 : 0x00)); }
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            var sz = r.readByte();
            var useLoggedInCookie = (sz == 4);
            if (useLoggedInCookie)
                LoggedInCookie = r.readBytes(16);
            else if (sz != 3)
                throw new VersionException(this, sz);

            LoginId = r.readString();
            password = r.readString();
            customInfo = r.readString();
            loginProfile = (LoginType)r.readByte();
            ClientAPIVersion = (int)r.readNum();

            BuildTime = StreamingManager.readSmallDateTime(r);
            isEncrypted = r.readBoolean();
            Flags = r.readByte();
            AccessIdent = r.GetGuid();
            DefaultLanguage = (Language)r.readByte();
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // loadFields reads exactly 16 cookie bytes after marker 4, so a cookie must be 16
            // bytes long to read back in step.
            if (LoggedInCookie != null)
            {
                w.write((byte)4);
                w.write(LoggedInCookie);
            }
            else
                w.write((byte)3);

            w.write(LoginId);
            w.write(password);
            w.write(customInfo);
            w.write((byte)loginProfile);
            w.writeNum(ClientAPIVersion);

            StreamingManager.writeSmallDateTime(BuildTime, w);
            w.write(isEncrypted);
            w.write(Flags);
            // The Guid goes out as 16 raw bytes in ToByteArray order.
            w.write(AccessIdent.ToByteArray(), 0, 16);
            w.write((byte)DefaultLanguage);
        }
    }
}
