/*
 * Defines CRM interest and product lookup records on a shared base, CrmMember, which keeps a byte
 * row number and a name, streams both, and converts between a 64-bit mask and a list of member
 * names. Row number n maps to bit n-1, so mask 5 (bits 0 and 2) stands for rows 1 and 3. The two
 * subclasses differ only in group type, 1 for interest and 2 for product. That group type gives
 * class ids 191 and 192 and picks the cache used when a name is loaded.
 */
using System.Linq;
using System.ComponentModel;
using Newtonsoft.Json;
using System;
using Torlatec.Common;
using ZenmeTor.Service;
using ZenmeTor.System;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Group type 2 makes the inherited ClassId return 192, matching CLASSID.
    /// </summary>
    public class CrmProduct : CrmMember, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey
    {
        public const int CLASSID = 192;

        public override byte __GrpType()
        {
            return /* products */ (byte)2;
        }

        public Type BaseEntityType()
        {
            return typeof(CrmProduct);
        }
    }
    public class CrmInterest : CrmMember, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey
    {
        public const int CLASSID = 191;

        public override byte __GrpType()
        {
            return /* interest */ (byte)1;
        }

        public Type BaseEntityType()
        {
            return typeof(CrmInterest);
        }
    }

    /// <summary>
    /// The base group type is 0, which gives ClassId 190; the subclasses override __GrpType.
    /// </summary>
    public abstract class CrmMember : INotifyPropertyChanged
    {
        const byte _GrpType = 0; // CrmInterest (1) or CrmProduct (2) or 0 for none

        int _CompanyId;
        public int CompanyId
        {
            get { return _CompanyId; }
            set { if (0 == _CompanyId) _CompanyId = value; }
        }
        /// <summary>
        /// Held as a byte, so the RowId setter truncates: assigning 300 stores 44. Only rows 1 to
        /// 64 fit in a member mask.
        /// </summary>
        byte _RowNo;

        public int RowId { get { return _RowNo; } set { _RowNo = (byte)value; } }
        public string KeyStr { get { return _Name; } set { _Name = value; } }
        public string KeyName { get { return ""; } }
        public string PropertyOfKeyStr { get { return "Name"; } }
        public DateTime UpdatedAt { get; set; }

        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }

        #region Get Member Mask function

        /// <summary>
        /// Returns null when the mask is 0, the company is missing or has CRM off, or no cache can
        /// be had. When no cache exists yet and a global session is present, one is loaded through
        /// a new QueryAPI.
        /// </summary>
        public static string GetMemberMask(int CompanyId, long mask, Type t)
        {
            if (mask != 0)
            {
                var Comp = Company.Get(CompanyId);
                if (Comp != null && Comp.CRM)
                {
                    var MemberCache = Comp.GetCache(t);
                    if (MemberCache == null && Session.GlobalSession != null)
                        MemberCache = Comp.GetCache(t, new QueryAPI(Session.GlobalSession, Comp));

                    if (MemberCache != null)
                        return GetMemberMask(mask, MemberCache);
                }
            }
            return null;
        }

        #endregion

        #region Set Member Mask function

        public static long SetMemberMask(int CompanyId, string mask, Type t)
        {
            var MemberCache = Company.GetCache(CompanyId, t);
            if (MemberCache != null)
                return SetMemberMask(mask, MemberCache);
            return 0;
        }

        /// <summary>
        /// Splits the list on IdObject.SemicolonArr and trims each name. For each cached record
        /// whose key matches a name without regard to case, bit RowId-1 is set, since the shift
        /// applies after the subtraction. With Golf at row 1 and Wine at row 3, "golf; Wine" gives
        /// 5; names not found in the cache are ignored.
        /// </summary>
        public static long SetMemberMask(string Members, SQLCache MemberCache)
        {
            if (Members == null || Members == string.Empty || MemberCache == null)
                return 0;

            var StrArr = Members.Split(IdObject.SemicolonArr);
            int cnt = StrArr.Length;
            while ((--cnt) >= 0)
                StrArr[cnt] = StrArr[cnt].Trim();

            long newMask = 0;
            var MemberKeys = MemberCache.GetKeyStrRecords;
            if (MemberKeys != null)
            {
                var recLen = MemberCache.Count;
                while (--recLen >= 0)
                {
                    if (StrArr.Contains(MemberKeys[recLen].KeyStr, StringNoCaseCompare.GetCompare()))
                        newMask |= 1L << MemberKeys[recLen].RowId - 1;
                }
            }
            return newMask;
        }

        /// <summary>
        /// Walks the records in array order and skips null entries. No match returns null, and a
        /// single match returns its key without building a string. Further matches are joined with
        /// ';', so mask 5 gives "Golf;Wine".
        /// </summary>
        public static string GetMemberMask(long MemberMask, SQLCache MemberCache)
        {
            string FirstKey = null;
            StringBuilderReuse members = null;
            var MemberKeys = MemberCache.GetKeyStrRecords;
            if (MemberKeys == null)
                return null;
            var recordsLength = MemberKeys.Length;

            for (int index = 0; index < recordsLength; index++)
            {
                var pay = MemberKeys[index];
                if (pay != null && ((MemberMask & (1L << pay.RowId - 1)) != 0))
                {
                    if (FirstKey == null)
                    {
                        FirstKey = pay.KeyStr;
                        continue;
                    }
                    if (members == null)
                        members = StringBuilderReuse.Create(FirstKey);
                    members.Append(';').Append(pay.KeyStr);
                }
            }
            if (members != null)
                return members.ToStringAndRelease();
            return FirstKey;
        }
        #endregion

        public virtual byte __GrpType()
        {
            return _GrpType;
        }

        /// <summary>
        /// Same rule as for follow-ups: compare by row number when either is nonzero, otherwise by
        /// instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            CrmMember other = obj as CrmMember;
            if (other is not null && (_RowNo != 0 || other._RowNo != 0))
                return _RowNo == other._RowNo;
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return _RowNo;
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }

        /// <summary>
        /// 190 plus the group type, so 190 for the base, 191 for interests and 192 for products.
        /// </summary>
        public int ClassId()
        {
            return 190 + __GrpType();
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.write(_RowNo);
            Streaming.writeString(_Name, w);
        }

        /// <summary>
        /// Only version 1 can be read. The name is read with the cached record of the same row as
        /// the current value, or this object if none is found. Group 1 uses the interest cache, and
        /// any other group uses the product cache. Names are limited to 40 characters.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != /* Version */ 1)
                            VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowNo = r.readByte();
            bool IsInterest = __GrpType() == 1;
            var m = (CrmMember)Company.GetRecordFromCache(CompanyId, IsInterest ? typeof(CrmInterest) : typeof(CrmProduct), _RowNo) ?? this;
            _Name = Streaming.readString(r, m._Name, 40);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Torlatec.ClientTools.DataModel.Reporting]
        public Torlatec.ClientTools.DataModel.CompanyClient CompanyRef
        {
            get { return Torlatec.ClientTools.DataModel.Global.CompanyRef(CompanyId); }
        }
        public string _Name;
    }


}
