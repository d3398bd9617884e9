/*
 * Builds remote database calls. Each method opens a call with InitCall and a fixed operation Guid,
 * writes its parameters to the call's WriteStream in a set order, and hands the stream to
 * CallErrorCode, CallLong or CallVoid to send it and await the reply. Both _CallSP overloads use
 * one operation Guid: the untyped one tags each argument by its runtime type, while the typed one
 * coerces each argument to a declared CustomTypeCode. The stream holds the procedure name, the
 * argument count, then a type byte and value per argument.
 */
using Torlatec.DataModel;
using Torlatec.Common;
using Torlatec.Common.Utility;
using System.Threading.Tasks;
using System;

namespace ZenmeTor.Service
{
    public class UserSQLDB : BaseAPI
    {
        public UserSQLDB(BaseAPI api) : base(api) { }
        public UserSQLDB(Session session, Company CompanyEntity) : base(session, CompanyEntity) { }

        public Task<ErrorCodes> GenerateDB(string UserName, string Password)
        {
            // Parameters are read in the order written: user name first, then password.
            var rr = InitCall(new Guid("441225A7-1E9A-4D2A-AA97-3C7CB2D1FB90"));
            var log = rr.WriteStream;
            Streaming.writeString(UserName, log);
            Streaming.writeString(Password, log);
            return CallErrorCode(rr);
        }

        public Task<ErrorCodes> SyncDB(TableHeader tbl)
        {
            var rr = InitCall(new Guid("7B1D930A-7D9C-4EB8-8EDA-39A4237D85CB"));
            var log = rr.WriteStream;
            // Sends the row id of the table header, then the class id of its table data.
            StreamingManager.writeNum(tbl.RowId, log);
            StreamingManager.writeNum(tbl.ClassIdForTableData(), log);
            return CallErrorCode(rr);
        }

        public Task<long> CallSP(string Name, object[] args)
        {
            // The procedure result comes back as a long; CallSPNoResponse sends the same stream
            // and awaits no value.
            return CallLong(_CallSP(Name, args));
        }

        public Task CallSPNoResponse(string Name, object[] args)
        {
           return CallVoid(_CallSP(Name, args));
        }

        StreamingManagerReuse _CallSP(string Name, object[] args)
        {
            var rr = InitCall(new Guid("71c31040-7012-4efd-90b7-b7944625dd72"));
            var log = rr.WriteStream;
            Streaming.writeString(Name, log);
            // A null args array sends a count of zero and no arguments.
            var len = args != null ? args.Length : 0;
            StreamingManager.writeNum(len, log);
            for (int i = 0; (i < len); i++)
            {
                var arg = args[i];
                // Each argument writes exactly one type byte, so the receiver can read len entries
                // even for null or unsupported values.
                if (arg == null)
                    log.write((byte)CustomTypeCode.NullMarker);
                else if (arg is string)
                {
                    log.write((byte)CustomTypeCode.String);
                    log.write(arg.ToString());
                }
                else if (arg is long || arg is int || arg is short)
                {
                    // int and short are widened and sent under the Long tag, e.g. (short)5 goes
                    // out as Long 5.
                    log.write((byte)CustomTypeCode.Long);
                    StreamingManager.writeNum(Convert.ToInt64(arg), log);
                }
                else if (arg is byte)
                {
                    // A byte is sent under the Enum tag as a single byte.
                    log.write((byte)CustomTypeCode.Enum);
                    log.write((byte)arg);
                }
                else if (arg is double)
                {
                    log.write((byte)CustomTypeCode.Double);
                    log.write((double)arg);
                }
                else if (arg is DateTime)
                {
                    log.write((byte)CustomTypeCode.DateTime);
                    log.write(((DateTime)arg).Ticks);
                }
                else if (arg is Boolean)
                {
                    log.write((byte)CustomTypeCode.Bool);
                    log.write((Boolean)arg);
                }
                else if (arg is float)
                {
                    log.write((byte)CustomTypeCode.Float);
                    log.write((float)arg);
                }
                else // not supported
                    log.write((byte)CustomTypeCode.NullMarker);
            }
            return rr;
        }

        public Task<long> CallSP(string Name, object[] args, CustomTypeCode[] types)
        {
            return CallLong(_CallSP(Name, args, types));
        }

        public Task CallSPNoResponse(string Name, object[] args, CustomTypeCode[] types)
        {
            return CallVoid(_CallSP(Name, args, types));
        }
        StreamingManagerReuse _CallSP(string Name, object[] args, CustomTypeCode[] types)
        {
            var rr = InitCall(new Guid("71c31040-7012-4efd-90b7-b7944625dd72"));
            var log = rr.WriteStream;
            Streaming.writeString(Name, log);
            var len = args != null ? args.Length : 0;
            StreamingManager.writeNum(len, log);
            for (int i = 0; (i < len); i++)
            {
                var arg = args[i];
                if (arg == null)
                    log.write((byte)CustomTypeCode.NullMarker);
                else
                {
                    // types is indexed only for non-null arguments and must have an entry for each
                    // of them; the declared type, not the runtime type, chooses the encoding.
                    var colType = (byte)types[i];
                    switch (colType)
                    {
                        case (byte)CustomTypeCode.String:
                        // RowId values travel under the String tag as their ToString text.
                        case (byte)CustomTypeCode.RowId:
                            log.write((byte)CustomTypeCode.String);
                            Streaming.writeString(arg.ToString(), log);
                            break;
                        case (byte)CustomTypeCode.Long:
                            long m;
                            if (arg is long)
                                m = (long)arg;
                            else if (arg is int)
                                m = (int)arg;
                            else if (arg is short)
                                m = (short)arg;
                            else if (arg is byte)
                                m = (byte)arg;
                            else
                                m = NumberConvert.ToInt(arg.ToString());
                            log.write((byte)CustomTypeCode.Long);
                            StreamingManager.writeNum(m, log);
                            break;
                        case (byte)CustomTypeCode.Enum:
                            log.write((byte)CustomTypeCode.Enum);
                            log.write(Convert.ToByte(arg));
                            break;
                        case (byte)CustomTypeCode.Integer:
                            // The Integer code sends the value as a double written by writeMoney;
                            // a NaN, whether passed in or produced by the conversion, becomes
                            // NullMarker.
                            double d;
                            if (arg is double)
                                d = (double)arg;
                            else if (arg is long)
                                d = (long)arg;
                            else if (arg is int)
                                d = (int)arg;
                            else if (arg is short)
                                d = (short)arg;
                            else if (arg is byte)
                                d = (byte)arg;
                            else
                                d = NumberConvert.ToDouble(arg.ToString());
                            if (double.IsNaN(d))
                                log.write((byte)CustomTypeCode.NullMarker);
                            else
                            {
                                log.write((byte)CustomTypeCode.Integer);
                                StreamingManager.writeMoney(d, log);
                            }
                            break;
                        case (byte)CustomTypeCode.Double:
                            // Only a double is taken as is; a float or int goes through its text,
                            // e.g. 5 becomes "5" before conversion.
                            if (arg is double)
                                d = (double)arg;
                            else
                                d = NumberConvert.ToDoubleNoThousandSeperator(arg.ToString());
                            if (double.IsNaN(d))
                                log.write((byte)CustomTypeCode.NullMarker);
                            else
                            {
                                log.write((byte)CustomTypeCode.Double);
                                log.write(d);
                            }

                            break;
                        case (byte)CustomTypeCode.Bool:
                            bool b;
                            if (arg is bool)
                                b = (bool)arg;
                            else
                            {
                                string s = arg.ToString();
                                // The text "1", or "true" in any letter case, gives true; anything
                                // else, such as "0" or "yes", gives false. A non-bool like int 1
                                // passes through ToString and is also true.
                                b = (s == "1") || (string.Compare(s, bool.TrueString, StringComparison.OrdinalIgnoreCase) == 0);
                            }
                            log.write((byte)CustomTypeCode.Bool);
                            log.write(b);
                            break;
                        case (byte)CustomTypeCode.SmallDate:
                            DateTime dt;
                            if (arg is DateTime)
                                dt = (DateTime)arg;
                            else if (arg is DateTime?)
                                dt = ((DateTime?)arg).Value;
                            else if (arg is short)
                                dt = SmallDate.Unpack((short)arg);
                            else if (!DateTime.TryParse(arg.ToString(), out dt))
                                dt = DateTime.MinValue;
                            log.write((byte)CustomTypeCode.SmallDate);
                            Streaming.writeSmallDate(dt, log);
                            break;
                        case (byte)CustomTypeCode.DateTime:
                            if (arg is DateTime)
                                dt = (DateTime)arg;
                            else if (arg is DateTime?)
                                dt = ((DateTime?)arg).Value;
                            else if (arg is short)
                                dt = SmallDate.Unpack((short)arg);
                            else if (!DateTime.TryParse(arg.ToString(), out dt))
                                dt = DateTime.MinValue;
                            log.write((byte)CustomTypeCode.DateTime);
                            // A value with a time of day is sent as UTC ticks, e.g. 14:30 local
                            // becomes its UTC equivalent. A value at exactly midnight is sent with
                            // its own ticks, so a pure date is not shifted across a day by the
                            // time zone offset.
                            if (dt.TimeOfDay != TimeSpan.Zero)
                                log.write(dt.ToUniversalTime().Ticks);
                            else
                                log.write(dt.Ticks);
                            break;
                        case (byte)CustomTypeCode.Float:
                            float f;
                            // A non-float argument is converted from its text, and a NaN result
                            // becomes NullMarker.
                            if (arg is float)
                                f = (float)arg;
                            else
                                f = NumberConvert.ToFloat(arg.ToString());
                            if (float.IsNaN(f))
                                log.write((byte)CustomTypeCode.NullMarker);
                            else
                            {
                                log.write((byte)CustomTypeCode.Float);
                                log.write(f);
                            }

                            break;
                        default:
                            // An unrecognised type code sends NullMarker, which keeps the argument
                            // count intact.
                            log.write((byte)CustomTypeCode.NullMarker);
                            break;
                    }
                }
            }
            return rr;
        }
    }
}
