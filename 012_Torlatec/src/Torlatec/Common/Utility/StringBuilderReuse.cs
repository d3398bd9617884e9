using System;
using System.Runtime;
using System.Collections.Generic;
using System.Text;
using System.IO;

#if !SILVERLIGHT
using System.Threading.Tasks;
using System.Runtime.InteropServices;
#endif

namespace Torlatec.Common.Utility
{
public partial class StringBuilderReuse : IDisposable, IReuseClass<StringBuilderReuse>
{
    const int BUFSIZE = 43000;

    static ReuseObject<StringBuilderReuse> ObjectList;
    char[] buf;
    WeakReference wBuf;
    private int pos;

    internal static void Init()
    {
        if (ObjectList == null)
            ObjectList = new ReuseObject<StringBuilderReuse>(false, true);
    }

    public static int Count { get { return ObjectList.CountDisposed; } }

    public StringBuilderReuse() { }
    public StringBuilderReuse(int size)
    {
        buf = new char[size];
    }

    public void Dispose()
    {
        Release();
    }

    public void Clear()
    {
        pos = 0;
    }

    public UniLinkedListNode<StringBuilderReuse> node { get; set; }

    public static StringBuilderReuse Create()
    {
        var buffers = ObjectList.Create();
        if (buffers.wBuf != null)
        {
            buffers.buf = (char[])buffers.wBuf.Target;
            if (buffers.buf != null)
            {
                if (buffers.pos == 0)
                    return buffers;
                else
                    throw new Exception("StringBuilderReuse in use =" + NumberConvert.ToString(buffers.pos));
            }
            else if (ObjectList.CountDisposed > 10)
                return Create(); // maybe we have other buffers we can use.
        }
        buffers.buf = new char[BUFSIZE];
        return buffers;
    }

    public static StringBuilderReuse Create(string Val)
    {
        var buffers = Create();
        return buffers.Append(Val);
    }

    public StringBuilderReuse Truncate(int Size)
    {
        if ((uint)Size < (uint)pos)
            pos = Size;
        return this;
    }

    public int Length
    {
        get { return pos; }
        set { Truncate(value); }
    }

    public char this[int index]
    {
        get { return buf[index]; }
        set { if ((uint)index < pos) buf[index] = value; }
    }

    public void Release()
    {
        if (pos < 0)
            PosError();

        if (wBuf != null)
            wBuf.Target = (Object)buf;
        else
        {
            wBuf = new WeakReference(buf);
        }
        buf = null;
        pos = 0;
        ObjectList.Release(this, false);
    }

    void SecureSize(int n)
    {
        if (pos >= 0)
        {
            if (n + pos > buf.Length)
                _secureSize(n);
        }
        else
            PosError();
    }

    void PosError()
    {
        throw new Exception("Pos is negative =" + NumberConvert.ToString(pos));
    }

    void _secureSize(int n)
    {
        if (pos > buf.Length)
        {
            string info = "StringBuilder has been damaged in last call " + NumberConvert.ToString(pos) + " " + NumberConvert.ToString(buf.Length);
            throw new Exception(info);
        }
        var prev = buf;
        var maxsize = Math.Max(prev.Length, 30000);
        buf = new char[maxsize + (maxsize >> 1) + n + 10000];
        Array.Copy(prev, buf, pos);

        if (maxsize < BUFSIZE || ObjectList.CountDisposed >= 10)
            return;

        StringBuilderReuse prevBuffers = new StringBuilderReuse();
        prevBuffers.node = new UniLinkedListNode<StringBuilderReuse>(prevBuffers);
        prevBuffers.wBuf = new WeakReference(prev);
        ObjectList.Release(prevBuffers, false);
    }

    public StringBuilderReuse Clear(string Val)
    {
        pos = 0;
        return Append(Val);
    }

    public StringBuilderReuse AppendLine(string Val)
    {
        return Append(Val).AppendLine();
    }

    public StringBuilderReuse AppendLineConditional(string Val)
    {
        var prevpos = pos;
        Append(Val);
        return prevpos != pos ? AppendLine() : this;
    }

    public StringBuilderReuse AppendLine(char Val)
    {
        return Append(Val).AppendLine();
    }

    public StringBuilderReuse Append(object Val)
    {
        return Append(Val != null ? Val.ToString() : null);
    }

    unsafe public StringBuilderReuse Append(string Val)
    {
        if (Val != null)
        {
            int leng = Val.Length;
            if (leng <= 1)
            {
                if (leng == 0)
                    return this;
                else
                    return Append(Val[0]);
            }
            else
                SecureSize(leng);
            fixed (char* src = buf)
            fixed (char* dst = Val)
            {
                char* bp = src + pos;
                for (int i = 0; i < leng; i++)
                    bp[i] = dst[i];
            }
            pos += leng;
        }
        return this;
    }

    unsafe public StringBuilderReuse Append(StringBuilder Val)
    {
        if (Val != null)
        {
            int leng = Val.Length;
            if (leng <= 1)
            {
                if (leng == 0)
                    return this;
                else
                    return Append(Val[0]);
            }
            else
                SecureSize(leng);

            fixed (char* src = buf)
            {
                char* bp = src + pos;
                for (int i = 0; i < leng; i++)
                    bp[i] = Val[i];
            }
            pos += leng;

        }
        return this;
    }

    unsafe public StringBuilderReuse AppendMax(string Val, int MaxLen)
    {
        if (Val != null)
        {
            int leng = Math.Min(Val.Length, MaxLen);
            if (leng <= 1)
            {
                if (leng == 0)
                    return this;
                else
                    return Append(Val[0]);
            }
            else
                SecureSize(leng);
            fixed (char* src = buf)
            fixed (char* dst = Val)
            {
                char* bp = src + pos;
                for (int i = 0; i < leng; i++)
                    bp[i] = dst[i];
            }
            pos += leng;
        }
        return this;
    }

    public StringBuilderReuse Append(char Val)
    {
        SecureSize(1);
        buf[pos] = Val;
        pos += 1;
        return this;
    }

    public StringBuilderReuse Append(char Val, char Val2)
    {
        SecureSize(2);
        buf[pos] = Val;
        buf[pos + 1] = Val2;
        pos += 2;
        return this;
    }

    public StringBuilderReuse Append(DateTime Val)
    {
        return Append(Val.Year).Append('-').AppendNum0(Val.Month, 2).Append('-').AppendNum0(Val.Day, 2);
    }

    public StringBuilderReuse Append(char Val, int Size)
    {
        if (Size > 0)
        {
            SecureSize(Size);
            var p = pos;
            while (--Size >= 0)
                buf[p++] = Val;
            pos = p;
        }
        return this;
    }

    public StringBuilderReuse AppendLineConditional()
    {
        return (pos == 0 || HasNewlineAtEnd) ? this : this.AppendLine();
    }

    public StringBuilderReuse AppendLine()
    {
        SecureSize(2);
        buf[pos] = '\r'; buf[pos + 1] = '\n';
        pos += 2;
        return this;
    }

    public StringBuilderReuse Append(StringBuilderReuse Val)
    {
        SecureSize(Val.pos);
        Array.Copy(Val.buf, 0, buf, pos, Val.pos);
        pos += Val.pos;
        return this;
    }

    unsafe public StringBuilderReuse Trim()
    {
        // trim spaces from start and from end.
        if (pos == 0)
            return this;
        if (buf[0] != ' ' && buf[pos - 1] != ' ')
            return this;
        fixed (char* oldbuf = buf)
        {
            int endpos = pos;
            while (endpos > 0 && oldbuf[endpos - 1] == ' ')
                endpos--;
            int startpos = 0;
            while (startpos < endpos && oldbuf[startpos] == ' ')
                startpos++;
            if (startpos > 0)
                Array.Copy(buf, startpos, buf, 0, endpos - startpos);
            pos = (endpos - startpos);
        }
        return this;
    }

    unsafe public StringBuilderReuse TrimRight()
    {
        // trim spaces from end.
        if (pos == 0 || buf[pos - 1] != ' ')
            return this;
        fixed (char* oldbuf = buf)
        {
            int endpos = pos;
            while (endpos > 0 && oldbuf[endpos - 1] == ' ')
                endpos--;
            pos = endpos;
        }
        return this;
    }

    public bool HasNewlineAtEnd
    {
        get { int p = pos - 2; return p >= 0 && buf[p] == '\r' && buf[p + 1] == '\n'; }
    }

    public StringBuilderReuse RemoveLastNewline()
    {
        if (HasNewlineAtEnd)
            pos -= 2;
        return this;
    }

    unsafe public StringBuilderReuse Remove(int Index, int Size)
    {
        if (Size == 0)
            return this;

        if (Size < 0)
            throw new IndexOutOfRangeException();

        if ((uint)(Index + Size) > (uint)pos)
            throw new IndexOutOfRangeException();

        Array.Copy(buf, Index + Size, buf, Index, pos - (Index + Size));
        pos -= Size;
        return this;
    }

    unsafe public StringBuilderReuse Insert(int Index, string Val)
    {
        if ((uint)Index > (uint)pos)
            throw new IndexOutOfRangeException();

        var Size = Val.Length;
        SecureSize(Size);
        Array.Copy(buf, Index, buf, Index + Size, pos - Index);

        fixed (char* buff = buf)
        fixed (char* valstr = Val)
        {
            char* bp = buff + Index;
            for (int i = 0; i < Size; i++)
                bp[i] = valstr[i];
        }

        pos += Size;
        return this;
    }

    public StringBuilderReuse Insert(int Index, char Val)
    {
        if ((uint)Index > (uint)pos)
            throw new IndexOutOfRangeException();

        SecureSize(1);
        Array.Copy(buf, Index, buf, Index + 1, pos - Index);
        buf[Index] = Val;
        pos += 1;
        return this;
    }

    public StringBuilderReuse Insert(int Index, StringBuilderReuse Val)
    {
        if  ((uint)Index > (uint)pos)
            throw new IndexOutOfRangeException();

        var Size = Val.pos;
        SecureSize(Size);
        Array.Copy(buf, Index, buf, Index + Size, pos - Index);
        Array.Copy(Val.buf, 0, buf, Index, Size);
        pos += Size;
        return this;
    }

    unsafe public StringBuilderReuse Remove(char Val)
    {
        int p = pos;
        int sizediff = 0;

        fixed(char* buf2 = buf)
        { 
            for (int i = 0; i < p; i++)
            {
                if (buf2[i] != Val)
                    buf2[i - sizediff] = buf2[i];
                else
                    sizediff++;
            }
        }

        pos -= sizediff;
        return this;
    }

    unsafe public int IndexOf(char Val)
    {
        int p = pos;

        fixed(char* buf2 = buf)
        { 
            for (int i = 0; i < p; i++)
                if (buf2[i] == Val)
                    return i;
        }

        return -1;
    }

    unsafe public int IndexOf(string Val)
    {
        if (Val == null || Val.Length == 0)
            return -1;

        char val = Val[0];
        int posi = pos;
        fixed(char* buf2 = buf)
        {
            for (int i = 0; i < posi; i++)
            {
                if (buf2[i] == val)
                {
                    int j = 1;
                    for (; j < Val.Length; j++)
                    {
                        if (Val[j] != buf2[j+i])
                            break;
                    }
                    if (j == Val.Length && i + j <= posi)
                      return i;
                }
            }
        }
        return -1;
    }

    unsafe public StringBuilderReuse Remove(string Val)
    {
        var size = Val.Length;
        if (size == 0)
            return this;
        if (size == 1)
            return Remove(Val[0]);
        char val = Val[0];
        int p = pos;
        int diff = 0;
        fixed (char* buf2 = buf)
        {
            int i = 0, len = p - size + 1;
            for (; i < len; i++)
            {
                if (buf2[i] == val)
                {
                    int j = 1;
                    for (; j < Val.Length; j++)
                    {
                        if (Val[j] != buf2[j + i])
                            break;
                    }
                    if (j == size)
                    {
                        diff += j;
                        i += j - 1;
                        continue;
                    }
                }
                if (diff > 0)
                    buf2[i - diff] = buf2[i];
            }
            if (diff > 0)
            {
                for (; i < p; i++)
                    buf2[i - diff] = buf2[i];
            }
        }

        pos -= diff;
        return this;
    }

    unsafe public StringBuilderReuse Replace(char OldVal, char NewVal)
    {
        int p = pos;
        fixed(char* buf2 = buf)
        {
            for (int i = 0; i < p; i++)
            {
                if (buf2[i] == OldVal)
                    buf2[i] = NewVal;
            }
        }

        return this;
    }

    unsafe public StringBuilderReuse Replace(string OldVal, string NewVal)
    {
        var size = OldVal.Length;
        if (size == 0)
            return this;
        if (NewVal == null || NewVal.Length == 0)
            return Remove(OldVal);

        char val = OldVal[0];
        int p = pos;
        var NewValCount = NewVal.Length;
        if (size < NewValCount)
            SecureSize(Math.Max(CountOccurrences(OldVal) * (NewValCount - size), 5000));

        fixed (char* buf2 = buf)
        {
            for (int i = 0, len = p - size + 1; i < len; i++)
            {
                if (buf2[i] == val)
                {
                    int j = 1;
                    for (; j < OldVal.Length; j++)
                    {
                        if (OldVal[j] != buf2[j + i])
                            break;
                    }
                    if (j == size)
                    {
                        if (NewValCount != j) // then it means that we need to move the remaining chars
                            Array.Copy(buf, i + j, buf, i + NewValCount, p - i - j);

                        for (int k = 0; k < NewValCount; k++)
                            buf2[i + k] = NewVal[k];

                        i += NewValCount - 1;
                        p += NewValCount - j;
                        len += NewValCount - j;
                    }
                }
            }
        }
        pos = p;
        return this;
    }

    unsafe public StringBuilderReuse Replace(string OldVal, StringBuilderReuse NewVal)
    {
        var size = OldVal.Length;
        if (size == 0)
            return this;
        if (NewVal == null || NewVal.pos == 0)
            return Remove(OldVal);

        char val = OldVal[0];
        int p = pos;
        var NewValCount = NewVal.Length;
        if (size < NewValCount)
            SecureSize(Math.Max(CountOccurrences(OldVal) * (NewValCount - size), 5000));

        fixed (char* buf2 = buf)
        {
            for (int i = 0, len = p - size + 1; i < len; i++)
            {
                if (buf2[i] == val)
                {
                    int j = 1;
                    for (; j < OldVal.Length; j++)
                    {
                        if (OldVal[j] != buf2[j + i])
                            break;
                    }
                    if (j == size)
                    {
                        if (NewValCount != j) // then it means that we need to move the remaining chars
                            Array.Copy(buf, i + j, buf, i + NewValCount, p - i - j);

                        Array.Copy(NewVal.buf, 0, buf, i, NewValCount);

                        i += NewValCount - 1;
                        p += NewValCount - j;
                        len += NewValCount - j;
                    }
                }
            }
        }
        pos = p;
        return this;
    }

    private int CountOccurrences(string Val)
    {
        int count = 0, size = Val.Length;
        for (int i = 0, len = pos - size + 1; i < len; i++)
        {
            int j = 0;
            while (j < size && buf[i + j] == Val[j])
                j++;
            if (j == size)
            {
                count++;
                i += size - 1;
            }
        }
        return count;
    }

    public StringBuilderReuse Join(string separator, IList<string> values)
    {
        if (values.Count > 0)
        {
            for (int i = 0; i < values.Count; i++)
                this.Append(values[i]).Append(separator);
            pos -= separator.Length;
        }
        return this;
    }

    public StringBuilderReuse Join(string separator, IEnumerable<string> values)
    {
        var prev = pos;
        foreach (string s in values)
            this.Append(s).Append(separator);

        if (prev != pos)
            pos -= separator.Length;
        return this;
    }

    public StringBuilderReuse PadLeft(string Str, int Size, char Ch)
    {
        return Append(Ch, Size - Str.Length).Append(Str);
    }

    public StringBuilderReuse PadRight(string Str, int Size, char Ch)
    {
        return (Append(Str)).Append(Ch, Size - Str.Length);
    }

    public StringBuilderReuse Append(long n)
    {
        return AppendNum(n);
    }

    public StringBuilderReuse AppendNum(long n)
    {
        return Append(NumberConvert.ToString(n));
    }

    /// <summary>
    /// Pads with leading zeros to Size digits, e.g. 7 with Size 2 gives "07".
    /// </summary>
    public StringBuilderReuse AppendNum0(long n, int Size)
    {
        var s = NumberConvert.ToString(n);
        return Append('0', Size - s.Length).Append(s);
    }

    /// <summary>
    /// Converts to String and releases the builder at the same time
    /// </summary>
    /// <returns></returns>
    public string ToStringAndRelease()
    {
        var str = ToString();
        Release();
        return str;
    }

    /// <summary>
    /// Converts the value of the builder to a String
    /// </summary>
    /// <returns>String containing the same characters as in the builder.</returns>
    public override string ToString()
    {
        if (pos > 0)
            return new string(buf, 0, pos);
        else if (pos == 0)
            return string.Empty;
        throw new Exception("Pos is negative =" + NumberConvert.ToString(pos));
    }

    /// <summary>
    /// Returns part of this builder starting at a specified character position to the end of the builder.
    /// </summary>
    /// <param name="startIndex">position to start</param>
    /// <returns>string</returns>
    public string SubString(int startIndex)
    {
        return SubString(startIndex, pos - startIndex);
    }

    /// <summary>
    /// Returns part of this builder starting at a specified character position and having a specified length.
    /// </summary>
    /// <param name="startIndex">position to start</param>
    /// <param name="length">specified length</param>
    /// <returns>string</returns>
    public string SubString(int startIndex, int length)
    {
        return pos > startIndex ? new string(buf, startIndex, length) : string.Empty;
    }

    public UnistreamReuse GetBytes(Encoding encoding)
    {
        var Bytes = UnistreamReuse.Create(pos * 4);
        int size = encoding.GetBytes(buf, 0, pos, Bytes.GetBuffer(), 0);
        Bytes.setLength(size);
        return Bytes;
    }

    public UnistreamReuse GetBytesAndRelease(Encoding encoding)
    {
        var bytes = GetBytes(encoding);
        Release();
        return bytes;
    }

    public StringBuilderReuse AppendString(Unistream st)
    {
        int len = st.Read7BitEncodedInt();
        SecureSize(len * 4);
        int charlen = UTF8Encoding.UTF8.GetChars(st.GetBuffer(), st.GetBufferOffset() + st.position, len, buf, pos);
        pos += charlen;
        st.SetPosition(st.position + len);
        return this;
    }

    public StringBuilderReuse AppendString(byte[] buffer, int offset, int length)
    {
        SecureSize(length * 4);
        int charlen = UTF8Encoding.UTF8.GetChars(buffer, offset, length, buf, pos);
        pos += charlen;
        return this;
    }

    public byte[] FromBase64(int offset, int length)
    {
        return Convert.FromBase64CharArray(buf, offset, length);
    }

    public byte[] FromBase64()
    {
        return Convert.FromBase64CharArray(buf, 0, pos);
    }

    public byte[] FromBase64AndRelease()
    {
        var data = FromBase64();
        Release();
        return data;
    }

    public void CopyTo(int sourceIndex, char[] destination, int destinationIndex, int count)
    {
        Array.Copy(buf, sourceIndex, destination, destinationIndex, count);
    }

    public StringReader CreateReader()
    {
        return new StringReader(this);
    }

    public class StringReader : TextReader
    {
        StringBuilderReuse _s;
        int _pos;
        int _length;

        internal StringReader(StringBuilderReuse s)
        {
            _s = s;
            _length = s.Length;
        }

        public override void Close()
        {
            Dispose(true);
        }

        protected override void Dispose(bool disposing)
        {
            _s = null;
            _pos = 0;
            _length = 0;
            base.Dispose(disposing);
        }

        public override int Peek()
        {
            return _pos < _length ? _s[_pos] : -1;
        }

        public override int Read()
        {
            return _pos < _length ? _s[_pos++] : -1;
        }

        public override int Read([In, Out] char[] buffer, int index, int count)
        {
            int num = _length - _pos;
            if (num > 0)
            {
                if (num > count)
                {
                    num = count;
                }
                _s.CopyTo(_pos, buffer, index, num);
                _pos += num;
            }
            return num;
        }

        public override string ReadToEnd()
        {
            string str = _pos != 0 ? _s.SubString(_pos, _length - _pos) : _s.ToString();
            _pos = _length;
            return str;
        }

        public override string ReadLine()
        {
            int i = _pos;
            for (; i < _length; i++)
            {
                char ch = _s[i];
                if ((ch == '\r') || (ch == '\n'))
                {
                    string line = _s.SubString(_pos, i - _pos);
                    _pos = i + 1;
                    if ((ch == '\r') && (_pos < _length) && (_s[_pos] == '\n'))
                    {
                        _pos++;
                    }
                    return line;
                }
            }
            if (_pos < i)
            {
                string line = _s.SubString(_pos, i - _pos);
                _pos = i;
                return line;
            }
            return null;
        }

        public override Task<string> ReadLineAsync()
        {
            return Task.FromResult(ReadLine());
        }

        public override Task<string> ReadToEndAsync()
        {
            return Task.FromResult(ReadToEnd());
        }

        public override Task<int> ReadBlockAsync(char[] buffer, int index, int count)
        {
            return Task.FromResult(ReadBlock(buffer, index, count));
        }

        public override Task<int> ReadAsync(char[] buffer, int index, int count)
        {
            return Task.FromResult(Read(buffer, index, count));
        }
    }
}

}
