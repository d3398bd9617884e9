/*
 * Bridges native memory layouts and managed FenleZo objects through static helpers that work on
 * raw pointers. String helpers follow one rule: a capacity (_Myres) of 16 or more means the
 * characters live behind _Bx._Ptr, and a smaller capacity means they sit in the inline _Bx._Buf.
 * Allocation helpers return null for zero bytes, use @new below 4096 bytes, and use
 * AllocateAligned from 4096 up, which keeps the raw block pointer just below the aligned address.
 * The optional-value helpers read or write a _Has_value flag: To* turns an empty native value into
 * null, From* writes a managed optional back, and Release* destroys the payload only when the flag
 * is set. Many helpers are no-ops or identity returns.
 */
using System;
using System.Runtime.InteropServices;

using FenleZo;

using static Cpp;

internal partial class Module1
{
    /// <summary>
    /// Placement helper that returns _Where unchanged and ignores size and tag. No memory is
    /// obtained here, so the caller must already own storage at _Where that is large enough for the
    /// object.
    /// </summary>
    internal static unsafe void* PlaceWithTagM(uint size, void* _Where, PlacementM.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Same as PlaceWithTagM without the tag: _Size is ignored and the given address is handed
    /// back.
    /// </summary>
    internal static unsafe void* PlaceAt(uint _Size, void* _Where)
    {
        return _Where;
    }

    /// <summary>
    /// Delegates destruction to __ExceptionPtrDestroy and keeps no state of its own.
    /// </summary>
    internal static unsafe void DestroyExceptionPtr(NativeStd.exception_ptr* self)
    {
        __ExceptionPtrDestroy(self);
    }

    /// <summary>
    /// Copies through __ExceptionPtrCopy and then returns self, so the call can be chained in the
    /// way an assignment result is.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd.exception_ptr* CopyExceptionPtr(NativeStd.exception_ptr* self, NativeStd.exception_ptr* _Rhs)
    {
        __ExceptionPtrCopy(self, _Rhs);
        return self;
    }

    internal static int GetMaxIntValue()
    {
        return int.MaxValue;
    }

    internal static unsafe void* AllocateBytes(uint _Bytes)
    {
        return @new(_Bytes);
    }

    /// <summary>
    /// This hook and the two container-base hooks after it have empty bodies, so they neither read
    /// nor change the pointers they receive.
    /// </summary>
    internal static unsafe void InitContainerBase(NativeStd._Container_base0* self)
    {
    }

    internal static unsafe void MoveContainerBase(NativeStd._Container_base0* self, NativeStd._Container_base0* other)
    {
    }

    internal static unsafe void InitContainerAllocator(NativeStd._Container_base0* self, NativeStd._Fake_allocator* allocator)
    {
    }

    /// <summary>
    /// Clears the 32-bit word at byte offset 4 of self before copying the first word from _Right.
    /// The copy therefore never carries over _Right's second word.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd._Iterator_base12* CopyIteratorState(NativeStd._Iterator_base12* self, NativeStd._Iterator_base12* _Right)
    {
        *(int*)((byte*)self + 4) = 0;
        *(int*)self = *(int*)_Right;
        return self;
    }

    /// <summary>
    /// Copies only the first 32-bit word and leaves the word at offset 4 of self as it was. This is
    /// where it differs from CopyIteratorState.
    /// </summary>
    internal static unsafe NativeStd._Iterator_base12* AssignIteratorState(NativeStd._Iterator_base12* self, NativeStd._Iterator_base12* _Right)
    {
        *(int*)self = *(int*)_Right;
        return self;
    }

    /// <summary>
    /// Stores neither the allocator nor the container and returns self untouched.
    /// </summary>
    internal static unsafe NativeStd._Fake_proxy_ptr_impl* InitProxyPtr(NativeStd._Fake_proxy_ptr_impl* self, NativeStd._Fake_allocator* allocator, NativeStd._Container_base0* container)
    {
        return self;
    }

    internal static unsafe void ResetProxyPtr(NativeStd._Fake_proxy_ptr_impl* self)
    {
    }

    /// <summary>
    /// The state has nothing to copy, so self comes back unchanged and other is never read.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd.NativeEmptyState* CopyCxState(NativeStd.NativeEmptyState* self, NativeStd.NativeEmptyState* other)
    {
        return self;
    }

    internal static unsafe void ResetDecimalBase(fenlezo.DecimalBase* self)
    {
        
    }

    /// <summary>
    /// HRESULT convention: a negative value has the high bit set and means failure, which raises
    /// through _com_issue_error. Zero and positive codes return silently, so -1 raises and 1 does
    /// not.
    /// </summary>
    internal static void ThrowIfFailed(int hr)
    {
        if (hr < 0)
            _com_issue_error(hr);
    }

    /// <summary>
    /// Copies a VARIANT into self and returns self, so the call can be chained like an assignment
    /// result.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe _variant_t* CopyVariant(_variant_t* self, _variant_t* varSrc)
    {
        // The destination must be initialised first, because VariantCopy clears its destination
        // before copying. Without this step it would try to release whatever bytes happened to be
        // in self.
        VariantInit((tagVARIANT*)self);
        var ret = VariantCopy((tagVARIANT*)self, (tagVARIANT*)varSrc);
        // A failed copy is raised at once, so a caller never receives self after a failed copy.
        if (ret < 0)
            _com_issue_error(ret);
        return self;
    }

    /// <summary>
    /// Copies exactly _Mysize bytes, so no terminator is needed or read, then decodes them as
    /// UTF-8.
    /// </summary>
    internal static unsafe string ReadUtf8String(NativeStd.NativeString* value)
    {
        var bytes = new byte[value->_Mysize];
        // Capacity 16 or more means the text lives on the heap behind _Ptr. Anything smaller uses
        // the inline _Buf.
        sbyte* ptr =  (16 <= value->_Myres) ? value->_Bx._Ptr : (sbyte*)value->_Bx._Buf;
        // When _Mysize is 0 the copy moves nothing and the result is a managed string of length
        // zero.
        Marshal.Copy((IntPtr)ptr, bytes, 0, bytes.Length);
        return System.Text.Encoding.UTF8.GetString(bytes);
    }

    internal static unsafe void ResetDecimal(fenlezo.Decimal* self)
    {
    }

    /// <summary>
    /// Builds the managed value from signscale and Lo64 only. No other field of the native decimal
    /// is read.
    /// </summary>
    internal static unsafe FenleZo.Decimal ToManagedDecimal(fenlezo.Decimal* value)
    {
        var dec = new FenleZo.Decimal(value->signscale, value->Lo64);
		return dec;
    }

    /// <summary>
    /// Reads _Val only when _Engaged is set. A disengaged value becomes null rather than a default
    /// decimal.
    /// </summary>
    internal static unsafe FenleZo.Decimal ToNullableDecimal(NativeStd.GenericPointerBuffer* value)
    {
        if (value->_Engaged != false)
        {
            return new FenleZo.Decimal(value->_Val.signscale, value->_Val.Lo64);
        }

        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasDecimalValue(NativeStd.GenericPointerBuffer* self)
    {
        return self->_Engaged != false;
    }

    /// <summary>
    /// Returns the address of _Val without checking _Engaged. Test HasDecimalValue before reading
    /// through the result.
    /// </summary>
    internal static unsafe fenlezo.Decimal* AsDecimalPointer(NativeStd.GenericPointerBuffer* self)
    {
        return &self->_Val;
    }

    /// <summary>
    /// Hands over ownership of the pointer. The field is nulled so that a later FreeHandle on the
    /// same buffer does not pass the returned pointer to FreeBuffer again.
    /// </summary>
    internal static unsafe sbyte* TakeHandle(msclr.interop.details.NativeCharBuffer* self)
    {
        sbyte* _Tmp = self->_Myptr;
        self->_Myptr = null;
        return _Tmp;
    }

    /// <summary>
    /// Unlike TakeHandle, leaves _Myptr in place, so the buffer still owns the returned pointer.
    /// </summary>
    internal static unsafe sbyte* GetHandle(msclr.interop.details.NativeCharBuffer* self)
    {
        return self->_Myptr;
    }

    /// <summary>
    /// Passes the stored pointer to FreeBuffer but does not clear _Myptr. After this call the
    /// buffer must not be read or freed again.
    /// </summary>
    internal static unsafe void FreeHandle(msclr.interop.details.NativeCharBuffer* self)
    {
        FreeBuffer(self->_Myptr);
    }

    /// <summary>
    /// Any pointer already held in _Myptr is overwritten without a call to FreeBuffer, and the new
    /// one comes from AllocateBuffer(_size).
    /// </summary>
    internal static unsafe msclr.interop.details.NativeCharBuffer* AssignNewHandle(msclr.interop.details.NativeCharBuffer* self, uint _size)
    {
        self->_Myptr = AllocateBuffer(_size);
        return self;
    }

    /// <summary>
    /// Shrinks or grows the string in place to _Newsize characters. New positions are filled with
    /// _Ch.
    /// </summary>
    internal static unsafe void ResizeStringFill(NativeStd.NativeString* self, uint _Newsize, sbyte _Ch)
    {
        uint _Oldsize = (uint)self->_Mysize;  // current length
        // Equal sizes also take this branch, which only rewrites the terminator at the current
        // length.
        if (_Newsize <= _Oldsize)
        {
            SetStringLength(self, (uint)_Newsize);  // trim to new size
        }
        else
        {
            // Only the difference is appended. For example, growing from 5 to 8 appends 3 copies
            // of _Ch.
            AppendFill(self, (uint)(_Newsize - _Oldsize), _Ch);  // append new elements
        }
    }

    internal static unsafe uint GetStringLength(NativeStd.NativeString* self)
    {
        return (uint)self->_Mysize;  // current length
    }

    /// <summary>
    /// This method and GetCharBuffer apply the same capacity test and return the active character
    /// storage.
    /// </summary>
    internal static unsafe sbyte* GetStringChars(NativeStd.NativeString* self)
    {
        return (16 <= self->_Myres) ? self->_Bx._Ptr : (sbyte*)self->_Bx._Buf;
    }
    
    internal static unsafe sbyte* GetCharBuffer(NativeStd.NativeString* self)
    {
        return (16 <= self->_Myres) ? self->_Bx._Ptr : (sbyte*)self->_Bx._Buf;
    }

    internal static unsafe void ResetFfState(NativeStd.NativeStringPair* self)
    {
    }

    internal static unsafe void ResetFjState(NativeStd.NativeStringValue* self)
    {
    }

    /// <summary>
    /// Reinterprets the string as its allocator at the same address with no offset. AsFnView does
    /// the same.
    /// </summary>
    internal static unsafe NativeStd.NativeCharAllocator* AsFnPointer(NativeStd.NativeString* self)
    {
        return (NativeStd.NativeCharAllocator*)self;
    }

    internal static unsafe NativeStd.NativeCharAllocator* AsFnView(NativeStd.NativeString* self)
    {
        return (NativeStd.NativeCharAllocator*)self;
    }

    /// <summary>
    /// Puts the string into its empty inline form.
    /// </summary>
    internal static unsafe void InitStringEmpty(NativeStd.NativeString* self)
    {
        self->_Mysize = 0;
        // A capacity of 15 is below the 16 threshold, so every reader of this string picks the
        // inline _Buf.
        self->_Myres = 15;
        // Writes a terminator so the empty string is also a valid C string.
        self->_Bx._Buf[0] = 0;
    }

    /// <summary>
    /// Sets the length and terminates at it without moving or reallocating anything.
    /// </summary>
    internal static unsafe void SetStringLength(NativeStd.NativeString* self, uint _Newsize)
    {
        sbyte* _Ptr = (16 <= self->_Myres) ? self->_Bx._Ptr : (sbyte*)self->_Bx._Buf;
        self->_Mysize = (int)_Newsize;
        // The terminator goes at index _Newsize. _Newsize must not exceed the current capacity, or
        // this write lands outside the active buffer.
        _Ptr[_Newsize] = 0;
    }

    internal static unsafe uint GetStringSize(NativeStd.NativeString* self)
    {
        return (uint)self->_Mysize;  // current length
    }

    /// <summary>
    /// Measures a null-terminated input and forwards it to the three-argument AssignCString
    /// overload with the byte count.
    /// </summary>
    internal static unsafe NativeStd.NativeString* AssignCString(NativeStd.NativeString* self, sbyte* _Ptr)
    {
        sbyte* _Ptr2 = _Ptr;
        // An empty input skips the loop and _Count becomes 0. For "abc", _Ptr2 stops at index 3,
        // giving a count of 3.
        if (*_Ptr != 0)
        {
            do
            {
                _Ptr2++;
            }
            while (*_Ptr2 != 0);
        }
        int _Count = (int)(_Ptr2 - _Ptr);
        return AssignCString(self, _Ptr, (uint)_Count);
    }

    internal static unsafe void ResetBxty(NativeStd.NativeStringValue._Bxty* self)
    {
    }

    /// <summary>
    /// NativeStringValue follows the same 16-capacity rule as NativeString. GetFjBuffer is
    /// identical to this method.
    /// </summary>
    internal static unsafe sbyte* GetFjChars(NativeStd.NativeStringValue* self)
    {
        return (16 <= self->_Myres) ? self->_Bx._Ptr : (sbyte*)self->_Bx._Buf;
    }
    internal static unsafe sbyte* GetFjBuffer(NativeStd.NativeStringValue* self)
    {
        return (16 <= self->_Myres) ? self->_Bx._Ptr : (sbyte*)self->_Bx._Buf;
    }

    internal static unsafe NativeStd.NativeCharAllocator* CopyFnWithAllocator(NativeStd.NativeCharAllocator* self, NativeStd.NativeCharAllocator* _Al)
    {
        return self;
    }

    /// <summary>
    /// Same scan as AssignCString: it returns the number of bytes before the first 0, so an empty
    /// string gives 0.
    /// </summary>
    internal static unsafe uint GetCStringLength(sbyte* _First)
    {
        sbyte* _Next = _First;
        if (*_First != 0)
        {
            do
            {
                _Next++;
            }
            while (*_Next != 0);
        }
        return (uint)(int)((byte*)_Next - (byte*)_First);
    }

    /// <summary>
    /// Returns the pointer to the larger value, and _Left wins on a tie. For 7 and 7 it returns
    /// _Left; for 3 and 9 it returns _Right.
    /// </summary>
    internal static unsafe uint* LargerUintPointer(uint* _Left, uint* _Right)
    {
        uint* result;
        if (*_Left >= *_Right)
        {
            result = _Left;
        }
        else
        {
            result = _Right;
        }
        return result;
    }

    internal static unsafe NativeStd.NativeCharAllocator* AsFnFromFf(NativeStd.NativeStringPair* self)
    {
        return (NativeStd.NativeCharAllocator*)self;
    }

    internal static unsafe NativeStd.NativeCharAllocator* AsFnViewFf(NativeStd.NativeStringPair* self)
    {
        return (NativeStd.NativeCharAllocator*)self;
    }

    internal static unsafe void AssignStrings(NativeStd.NativeString* self, NativeStd.NativeString* _Right)
    {
    }

    /// <summary>
    /// The value equals int.MaxValue, the largest length the int-typed _Mysize can record. The self
    /// argument is ignored.
    /// </summary>
    internal static unsafe uint GetMaxStringSize(NativeStd.NativeString* self)
    {
        return 0x7FFFFFFF;
    }

    /// <summary>
    /// True exactly when _Myres is 16 or more, the same test the char accessors use to choose _Ptr
    /// over _Buf.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsFjLongForm(NativeStd.NativeStringValue* self)
    {
        sbyte result;
        if (16 > self->_Myres)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return result != 0;
    }

    /// <summary>
    /// The allocator argument is ignored, and the size policy matches AllocateBytesChecked.
    /// </summary>
    internal static unsafe sbyte* AllocateCount(NativeStd.NativeCharAllocator* self, uint _Count)
    {
        void* result;
        // For example, 5000 goes to AllocateAligned, 100 goes to @new, and 0 yields null without
        // any allocation.
        if (_Count >= 4096)
        {
            result = AllocateAligned(_Count);
        }
        else
        {
            if (_Count != 0)
            {
                result = @new(_Count);
            }
            else
            {
                result = null;
            }
        }
        return (sbyte*)result;
    }

    /// <summary>
    /// Copies a single byte and never advances either pointer.
    /// </summary>
    internal static unsafe void CopyChar(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    /// <summary>
    /// memmove tolerates overlapping source and destination ranges, so this is usable for shifting
    /// text within one buffer.
    /// </summary>
    internal static unsafe sbyte* MoveChars(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        memmove(_First1, _First2, (IntPtr)_Count);
        return _First1;
    }

    /// <summary>
    /// Reports uint.MaxValue regardless of the allocator passed in.
    /// </summary>
    internal static unsafe uint GetMaxCount(NativeStd.NativeCharAllocator* allocator)
    {
        return uint.MaxValue;
    }

    internal static unsafe fenlezo.Decimal* IdentityDecimalPointer(fenlezo.Decimal* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Returns the pointer to the smaller value, and _Left wins on a tie. For *_Left = 3 and
    /// *_Right = 7 it returns _Left; for 9 and 4 it returns _Right.
    /// </summary>
    internal static unsafe uint* LargerUintPointerRightBias(uint* _Left, uint* _Right)
    {
        uint* result;
        if (*_Right >= *_Left)
        {
            result = _Left;
        }
        else
        {
            result = _Right;
        }
        return result;
    }

    internal static uint IdentityLength(uint _Len)
    {
        return _Len;
    }

    internal static unsafe NativeStd.NativeCharAllocator* IdentityFn(NativeStd.NativeCharAllocator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ResetSbytePointer(sbyte** _Obj)
    {
        
    }

    /// <summary>
    /// Copies the pointer value itself, not the characters it points to, so both slots then refer
    /// to the same memory.
    /// </summary>
    internal static unsafe void AssignSbytePointer(sbyte** _Obj, sbyte** source)
    {
        *_Obj = *source;
    }

    internal static unsafe sbyte* IdentitySbytePointer(sbyte* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void CopySbytePointer(sbyte** _Obj, sbyte** source)
    {
        *_Obj = *source;
    }

    internal static unsafe NativeStd.NativeStringValue* IdentityFj(NativeStd.NativeStringValue* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeStd.NativeStringValue* IdentityFjValue(NativeStd.NativeStringValue* _Val)
    {
        return _Val;
    }

    internal static uint IdentityCount(uint _Count)
    {
        return _Count;
    }

    /// <summary>
    /// For a size of 0 it returns null without allocating, so callers must accept a null result for
    /// empty requests.
    /// </summary>
    internal static unsafe void* AllocateBytesChecked(uint _Bytes)
    {
        void* result;
        if (_Bytes >= 4096)
        {
            // Requests of 4096 bytes and more take the aligned path.
            result = AllocateAligned(_Bytes);
        }
        else
        {
            if (_Bytes != 0)
            {
                result = @new(_Bytes);
            }
            else
            {
                result = null;
            }
        }
        return result;
    }

    internal static unsafe NativeStd.NativeCharAllocator* IdentityFnPtr(NativeStd.NativeCharAllocator* self)
    {
        return self;
    }

    /// <summary>
    /// Clears only _Ptr and returns self. No memory is released here.
    /// </summary>
    internal static unsafe NativeStd.NativeStringValue._Bxty* ZeroBxty(NativeStd.NativeStringValue._Bxty* self)
    {
        self->_Ptr = null;
        return self;
    }

    internal static unsafe NativeStd.NativeCharAllocator* IdentityFnArg(NativeStd.NativeCharAllocator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe sbyte** IdentitySbytePtrPtr(sbyte** _Val)
    {
        return _Val;
    }

    internal static unsafe void* AsVoidPointer(sbyte** _It)
    {
        return (void*)_It;
    }

    internal static unsafe sbyte** IdentitySbytePtrArg(sbyte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe sbyte** IdentitySbytePtrRef(sbyte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void* AllocateAligned(uint _Bytes)
    {
        // 35 extra bytes cover up to 31 bytes of round-up slack plus 4 bytes for the stored raw
        // pointer.
        uint _Block_size = _Bytes + 35u;
        // Detects wrap-around: for example, 0xFFFFFFF0 + 35 wraps to 0x13, which is not larger
        // than the request, so the request is rejected.
        if (_Block_size <= _Bytes)
        {
            ThrowBadArrayNewLength();
        }
        void* _Block = @new(_Block_size);

        if (_Block != null)
        {
            // Adding 35 and clearing the low 5 bits rounds up past the 4 spare bytes. A block at
            // 0x1000 gives 0x1020, and one at 0x101D gives 0x1040, which still ends within the
            // block.
            void* result = (void*)(((uint)_Block + 35u) & 0xFFFFFFE0u);
            *(void**)((byte*)result - 4) = _Block;
            return result;
        }
        else
        {
            // A null block is reported through _invalid_parameter_noinfo_noreturn. The null return
            // below is reached only if that call comes back.
            _invalid_parameter_noinfo_noreturn();
        }

        return null;
    }

    /// <summary>
    /// Placement form with the other tag type. Like PlaceWithTagM, it returns _Where without
    /// allocating.
    /// </summary>
    internal static unsafe void* PlaceWithTagN(uint size, void* _Where, PlacementN.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Matching placement delete: the body is empty, so nothing is freed.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place, PlacementN.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Rounds through double-precision Math.Ceiling and narrows back to float. For example, 2.1f
    /// gives 3f and -2.1f gives -2f.
    /// </summary>
    internal static float ceilf(float _X)
    {
        return (float)Math.Ceiling(_X);
    }

    

    /// <summary>
    /// FNV-1a step over _Count bytes, seeded with _Val, so a running hash can be continued across
    /// calls.
    /// </summary>
    internal static unsafe uint ComputeFnvHash(uint _Val, byte* _First, uint _Count)
    {
        uint i = 0;

        // A count of 0 returns the seed unchanged without touching _First.
        if (0 < _Count)
        {
            do
            {
                // Each byte is XORed in before multiplying by the FNV prime, and the product wraps
                // modulo 2^32. From seed 0 with byte 1, the result is 16777619.
                var assigned = (_First[i] ^ _Val) * 16777619u;
                _Val = assigned;

                i = i + 1;
            }
            while (i < _Count);
        }
        return _Val;
    }

    internal static unsafe NativeStd._Nontrivial_dummy_type* IdentityDummyType(NativeStd._Nontrivial_dummy_type* self)
    {
        return self;
    }

    /// <summary>
    /// Empty body: the iterator and the pointer are both ignored.
    /// </summary>
    internal static unsafe void NoopIteratorBase(NativeStd._Iterator_base0* self, void* pointer)
    {
    }

    internal static unsafe void ResetRefCount(NativeStd._Ref_count_base* self)
    {
    }

    /// <summary>
    /// Returns null for every type_info, so no typed pointer is ever found through this control
    /// block.
    /// </summary>
    internal static unsafe void* QueryRefCountTypeInfo(NativeStd._Ref_count_base* self, type_info* typeInfo)
    {
        return null;
    }

    /// <summary>
    /// A new control block starts with both the use count and the weak count at 1.
    /// </summary>
    internal static unsafe NativeStd._Ref_count_base* InitRefCount(NativeStd._Ref_count_base* self)
    {
        self->_Uses = 1;
        self->_Weaks = 1;
        return self;
    }

    /// <summary>
    /// The subtraction wraps for an input of 0, so FillLowerBits receives uint.MaxValue in that
    /// case.
    /// </summary>
    internal static uint RoundUpToPowerOfTwo(uint _Value)
    {
        return FillLowerBits(_Value - 1) + 1;
    }

    /// <summary>
    /// Treats the first two 32-bit words as start and end addresses and copies the bytes between
    /// them into a managed array.
    /// </summary>
    internal static unsafe byte[] ReadBytesFromRange(NativeStd.NativeByteBuffer* value)
    {
        int start = *(int*)value;
        int end = *(int*)((byte*)value + 4);
        // The array length is end minus start. For example, start 0x2000 and end 0x2010 give 16
        // bytes.
        var temporary = new byte[end - start];
        // Equal addresses give an empty array and skip Marshal.Copy entirely.
        if (start != end)
        {
            Marshal.Copy((IntPtr)start, temporary, 0, *(int*)((byte*)value + 4) - *(int*)value);
        }
        return temporary;
    }

    /// <summary>
    /// Destructor-style helper: it releases the held block and, when bit 0 of flags is set, also
    /// frees the 8-byte object itself.
    /// </summary>
    internal static unsafe void* DestroyMvObject(NativeStd.SharedPointerPair* self, uint flags)
    {
        uint _Bytes = self->_Mylast;
        // A zero _Mylast means nothing is held, so ReleaseBlock is called only for a nonzero
        // value.
        if (_Bytes != 0)
        {
            ReleaseBlock(_Bytes);
        }
        if ((flags & 1) != 0)
        {
            // self is still returned after this call, so the result must not be dereferenced when
            // bit 0 was set.
            delete(self, 8u);
        }
        return self;
    }

    /// <summary>
    /// Writes both fields and returns self for chaining.
    /// </summary>
    internal static unsafe fenlezo.StatusInformation* InitStatusInformation(fenlezo.StatusInformation* self, fenlezo.StatusType type_, int result_code_)
    {
        self->type = type_;
        self->result_code = result_code_;
        return self;
    }

    internal static unsafe FenleZo.StatusInformation ToManagedStatusInformation(fenlezo.StatusInformation* value)
    {
        // The enum is converted by numeric value, so both StatusType enums must keep matching
        // numbers.
        FenleZo.StatusInformation info = new FenleZo.StatusInformation((FenleZo.StatusType)value->type, value->result_code);
        return info;
    }

    /// <summary>
    /// All To* optional converters follow this pattern: null when _Has_value is clear, otherwise a
    /// managed wrapper built over the native pointer.
    /// </summary>
    internal static unsafe FenleZo.OptionalAccountType ToOptionalAccountType(NativeStd.AccountTypeBuffer* value)
    {
        if (value->_Has_value != false)
        {
            return new FenleZo.OptionalAccountType(value);
        }

        return null;
    }

    /// <summary>
    /// All From* optional writers follow this pattern: a null or empty managed value only clears
    /// the flag and leaves _Val as it was, while a present value is stored as an int and sets the
    /// flag.
    /// </summary>
    internal static unsafe NativeStd.AccountTypeBuffer* FromOptionalAccountType(NativeStd.AccountTypeBuffer* self, FenleZo.OptionalAccountType value)
    {
        if (value != null && value.has_value())
        {
            self->_Val = (int)value.get_value();
            self->_Has_value = true;
            return self;
        }
        self->_Has_value = false;
        return self;
    }

    internal static unsafe FenleZo.OptionalAuthorizationMethod ToOptionalAuthorizationMethod(NativeStd.AuthorizationMethodBuffer* value)
    {
        if (value->_Has_value != false)
        {
            return new FenleZo.OptionalAuthorizationMethod(value);
        }

        return null;
    }

    internal static unsafe NativeStd.AuthorizationMethodBuffer* FromOptionalAuthorizationMethod(NativeStd.AuthorizationMethodBuffer* self, FenleZo.OptionalAuthorizationMethod value)
    {
        if (value != null && value.has_value())
        {
            self->_Val = (int)value.get_value();
            self->_Has_value = true;
            return self;
        }
        self->_Has_value = false;
        return self;
    }

    internal static unsafe FenleZo.OptionalAuthorizationResult ToOptionalAuthorizationResult(NativeStd.AuthorizationResultBuffer* value)
    {
        if (value->_Has_value != false)
        {
            return new FenleZo.OptionalAuthorizationResult(value);
        }

        return null;
    }

    internal static unsafe NativeStd.AuthorizationResultBuffer* FromOptionalAuthorizationResult(NativeStd.AuthorizationResultBuffer* self, FenleZo.OptionalAuthorizationResult value)
    {
        if (value != null && value.has_value())
        {
            self->_Val = (int)value.get_value();
            self->_Has_value = true;
            return self;
        }
        self->_Has_value = false;
        return self;
    }

    internal static unsafe FenleZo.CardAcquisitionReference ToCardAcquisitionReference(fenlezo.CardAcquisitionReference* value)
    {
        return (FenleZo.CardAcquisitionReference)value;
    }

    /// <summary>
    /// Release helpers cast the whole buffer straight to the payload type, so the payload sits at
    /// offset 0. Destruction happens only while engaged, and the flag is not cleared afterwards.
    /// </summary>
    internal static unsafe void ReleaseNoCardReference(NativeStd.CardAcquisitionReferenceBuffer* self)
    {
        if (self->_Has_value != false)
        {
            DestroyCardAcquisitionReference((fenlezo.CardAcquisitionReference*)self);
        }
    }

    internal static unsafe void ReleaseWsCardReference(NativeStd.CardAcquisitionReferenceStorage1* self)
    {
        if (self->_Has_value != false)
        {
            DestroyCardAcquisitionReference((fenlezo.CardAcquisitionReference*)self);
        }
    }

    internal static unsafe void ReleaseWtCardReference(NativeStd.CardAcquisitionReferenceStorage2* self)
    {
        if (self->_Has_value != false)
        {
            DestroyCardAcquisitionReference((fenlezo.CardAcquisitionReference*)self);
        }
    }

    internal static unsafe void ReleaseWuCardReference(NativeStd.CardAcquisitionReferenceStorage3* self)
    {
        if (self->_Has_value != false)
        {
            DestroyCardAcquisitionReference((fenlezo.CardAcquisitionReference*)self);
        }
    }

    internal static unsafe void ReleaseWvCardReference(NativeStd.CardAcquisitionReferenceStorage4* self)
    {
        if (self->_Has_value != false)
        {
            DestroyCardAcquisitionReference((fenlezo.CardAcquisitionReference*)self);
        }
    }

    internal static unsafe void ReleaseWwCardReference(NativeStd.CardAcquisitionReferenceStorage5* self)
    {
        if (self->_Has_value != false)
        {
            DestroyCardAcquisitionReference((fenlezo.CardAcquisitionReference*)self);
        }
    }

    internal static unsafe FenleZo.OptionalCardAcquisitionReference ToOptionalCardAcquisitionReference(NativeStd.CardAcquisitionReferenceBuffer* value)
    {
        if (value->_Has_value != false)
        {
            return new FenleZo.OptionalCardAcquisitionReference(value);
        }

        return null;
    }

    internal static unsafe FenleZo.OptionalCvv2Result ToOptionalCvv2Result(NativeStd.Cvv2ResultBuffer* value)
    {
        if (value->_Has_value != false)
        {
            return new FenleZo.OptionalCvv2Result(value);
        }

        return null;
    }

    internal static unsafe FenleZo.OptionalPresentationMethod ToOptionalPresentationMethod(NativeStd.NativeNt* value)
    {
        if (value->_Has_value != false)
        {
            return new FenleZo.OptionalPresentationMethod(value);
        }

        return null;
    }

    internal static unsafe NativeStd.NativeNt* FromOptionalPresentationMethod(NativeStd.NativeNt* self, FenleZo.OptionalPresentationMethod value)
    {
        if (value != null && value.has_value())
        {
            self->_Val = (int)value.get_value();
            self->_Has_value = true;
            return self;
        }
        self->_Has_value = false;
        return self;
    }

    /// <summary>
    /// Same engaged-only release, applied to string map payloads stored at offset 0 of the buffer.
    /// </summary>
    internal static unsafe void ReleaseWxDescriptor(NativeStd.NativeCommandBlock* self)
    {
        if (self->_Has_value != false)
        {
            DestroyStringMap((NativeStd.NativeStringMap*)self);
        }
    }

    internal static unsafe void ReleaseWyDescriptor(NativeStd.StringMapStorage1* self)
    {
        if (self->_Has_value != false)
        {
            DestroyStringMap((NativeStd.NativeStringMap*)self);
        }
    }

    internal static unsafe void ReleaseWzDescriptor(NativeStd.StringMapStorage2* self)
    {
        if (self->_Has_value != false)
        {
            DestroyStringMap((NativeStd.NativeStringMap*)self);
        }
    }

    internal static unsafe void ReleaseXaDescriptor(NativeStd.StringMapStorage3* self)
    {
        if (self->_Has_value != false)
        {
            DestroyStringMap((NativeStd.NativeStringMap*)self);
        }
    }

    internal static unsafe void ReleaseXbDescriptor(NativeStd.StringMapStorage4* self)
    {
        if (self->_Has_value != false)
        {
            DestroyStringMap((NativeStd.NativeStringMap*)self);
        }
    }

    internal static unsafe void ReleaseXcDescriptor(NativeStd.HashTableSource* self)
    {
        if (self->_Has_value != false)
        {
            DestroyStringMap((NativeStd.NativeStringMap*)self);
        }
    }

    /// <summary>
    /// Relies on FenleZo.Token providing an explicit conversion from the native pointer.
    /// </summary>
    internal static unsafe FenleZo.Token ToManagedToken(fenlezo.Token* value)
    {
        return (FenleZo.Token)value;
    }

    /// <summary>
    /// Token buffers follow the engaged-only release pattern through DestroyToken.
    /// </summary>
    internal static unsafe void ReleaseNwToken(NativeStd.TokenBuffer* self)
    {
        if (self->_Has_value != false)
        {
            DestroyToken((fenlezo.Token*)self);
        }
    }

    internal static unsafe void ReleaseXfToken(NativeStd.TokenStorage1* self)
    {
        if (self->_Has_value != false)
        {
            DestroyToken((fenlezo.Token*)self);
        }
    }

    internal static unsafe void ReleaseXgToken(NativeStd.TokenStorage2* self)
    {
        if (self->_Has_value != false)
        {
            DestroyToken((fenlezo.Token*)self);
        }
    }

    internal static unsafe void ReleaseXhToken(NativeStd.TokenStorage3* self)
    {
        if (self->_Has_value != false)
        {
            DestroyToken((fenlezo.Token*)self);
        }
    }

    internal static unsafe void ReleaseXiToken(NativeStd.TokenStorage4* self)
    {
        if (self->_Has_value != false)
        {
            DestroyToken((fenlezo.Token*)self);
        }
    }

    internal static unsafe void ReleaseXjToken(NativeStd.TokenStorage5* self)
    {
        if (self->_Has_value != false)
        {
            DestroyToken((fenlezo.Token*)self);
        }
    }

    internal static unsafe FenleZo.OptionalTokenizationMethod ToOptionalTokenizationMethod(NativeStd.TokenizationMethodBuffer* value)
    {
        if (value->_Has_value != false)
        {
            return new FenleZo.OptionalTokenizationMethod(value);
        }

        return null;
    }

    internal static unsafe NativeStd.TokenizationMethodBuffer* FromOptionalTokenizationMethod(NativeStd.TokenizationMethodBuffer* self, FenleZo.OptionalTokenizationMethod value)
    {
        if (value != null && value.has_value())
        {
            self->_Val = (int)value.get_value();
            self->_Has_value = true;
            return self;
        }
        self->_Has_value = false;
        return self;
    }

    internal static unsafe FenleZo.OptionalInt32 ToOptionalInt32(NativeStd.NativeOptionalInt32* value)
    {
        if (value->_Has_value != false)
        {
            return new FenleZo.OptionalInt32(value);
        }

        return null;
    }

    /// <summary>
    /// Optional int writer: a null or empty managed value clears only the flag.
    /// </summary>
    internal static unsafe NativeStd.NativeOptionalInt32* FromOptionalInt32(NativeStd.NativeOptionalInt32* self, FenleZo.OptionalInt32 value)
    {
        if (value != null && value.has_value())
        {
            self->_Val = (int)value.get_value();
            self->_Has_value = true;
            return self;
        }
        self->_Has_value = false;
        return self;
    }

    internal static unsafe FenleZo.OptionalInt64 ToOptionalInt64(NativeStd.Int64Buffer* value)
    {
        if (value->_Has_value != false)
        {
            return new FenleZo.OptionalInt64(value);
        }

        return null;
    }

    /// <summary>
    /// Same writer pattern, but the value is stored as returned by get_value without the int cast
    /// used by the enum writers.
    /// </summary>
    internal static unsafe NativeStd.Int64Buffer* FromOptionalInt64(NativeStd.Int64Buffer* self, FenleZo.OptionalInt64 value)
    {
        if (value != null && value.has_value())
        {
            self->_Val = value.get_value();
            self->_Has_value = true;
            return self;
        }
        self->_Has_value = false;
        return self;
    }

    internal static unsafe FenleZo.Optionalbool ToOptionalBool(NativeStd.NativeOptionalBool* value)
    {
        if (value->_Has_value != false)
        {
            return new FenleZo.Optionalbool(value);
        }

        return null;
    }

    /// <summary>
    /// The bool is written as returned, and the flag is set only when a value is present.
    /// </summary>
    internal static unsafe NativeStd.NativeOptionalBool* FromOptionalBool(NativeStd.NativeOptionalBool* self, FenleZo.Optionalbool value)
    {
        if (value != null && value.has_value())
        {
            self->_Val = value.get_value();
            self->_Has_value = true;
            return self;
        }
        self->_Has_value = false;
        return self;
    }

    /// <summary>
    /// Token arrays are destroyed through DestroyTokenArray, only while the flag is set.
    /// </summary>
    internal static unsafe void ReleaseXkValue(NativeStd.TokenArrayBuffer* self)
    {
        if (self->_Has_value != false)
        {
            DestroyTokenArray((NativeStd.NativeBdeIterator*)self);
        }
    }

    internal static unsafe void ReleaseXlValue(NativeStd.TokenArrayStorage1* self)
    {
        if (self->_Has_value != false)
        {
            DestroyTokenArray((NativeStd.NativeBdeIterator*)self);
        }
    }

    internal static unsafe void ReleaseXmValue(NativeStd.TokenArrayStorage2* self)
    {
        if (self->_Has_value != false)
        {
            DestroyTokenArray((NativeStd.NativeBdeIterator*)self);
        }
    }

    internal static unsafe void ReleaseXnValue(NativeStd.TokenArrayStorage3* self)
    {
        if (self->_Has_value != false)
        {
            DestroyTokenArray((NativeStd.NativeBdeIterator*)self);
        }
    }

    internal static unsafe void ReleaseXoValue(NativeStd.TokenArrayStorage4* self)
    {
        if (self->_Has_value != false)
        {
            DestroyTokenArray((NativeStd.NativeBdeIterator*)self);
        }
    }

    internal static unsafe void ReleaseXpValue(NativeStd.TokenArrayStorage5* self)
    {
        if (self->_Has_value != false)
        {
            DestroyTokenArray((NativeStd.NativeBdeIterator*)self);
        }
    }

    /// <summary>
    /// Destroys only the CheckDataBase part, reached by casting self to the base pointer at the
    /// same address.
    /// </summary>
    internal static unsafe void ResetCheckData(fenlezo.CheckData* self)
    {
        DestroyCheckDataBase((fenlezo.CheckDataBase*)self);
    }

    internal static unsafe FenleZo.CheckData ToManagedCheckData(fenlezo.CheckData* value)
    {
        return (FenleZo.CheckData)value;
    }

    /// <summary>
    /// Same null-on-empty rule as the other optional converters.
    /// </summary>
    internal static unsafe FenleZo.OptionalCheckData ToOptionalCheckData(NativeStd.CheckDataBuffer* value)
    {
        if (value->_Has_value != false)
        {
            return new FenleZo.OptionalCheckData(value);
        }

        return null;
    }

    internal static unsafe FenleZo.DynamicCurrencyConversion ToManagedCurrencyConversion(fenlezo.DynamicCurrencyConversion* value)
    {
        return (FenleZo.DynamicCurrencyConversion)value;
    }

    /// <summary>
    /// Currency conversion payloads are released through DestroyCurrencyConversion only when
    /// engaged.
    /// </summary>
    internal static unsafe void ReleaseOiCurrencyConversion(NativeStd.NativeRecordWithFlag* self)
    {
        if (self->_Has_value != false)
        {
            DestroyCurrencyConversion((fenlezo.DynamicCurrencyConversion*)self);
        }
    }

    internal static unsafe void ReleaseXvCurrencyConversion(NativeStd.CurrencyConversionStorage1* self)
    {
        if (self->_Has_value != false)
        {
            DestroyCurrencyConversion((fenlezo.DynamicCurrencyConversion*)self);
        }
    }

    internal static unsafe void ReleaseXwCurrencyConversion(NativeStd.CurrencyConversionStorage2* self)
    {
        if (self->_Has_value != false)
        {
            DestroyCurrencyConversion((fenlezo.DynamicCurrencyConversion*)self);
        }
    }

    internal static unsafe void ReleaseXxCurrencyConversion(NativeStd.CurrencyConversionStorage3* self)
    {
        if (self->_Has_value != false)
        {
            DestroyCurrencyConversion((fenlezo.DynamicCurrencyConversion*)self);
        }
    }

    internal static unsafe void ReleaseXyCurrencyConversion(NativeStd.CurrencyConversionStorage4* self)
    {
        if (self->_Has_value != false)
        {
            DestroyCurrencyConversion((fenlezo.DynamicCurrencyConversion*)self);
        }
    }

    internal static unsafe void ReleaseXzCurrencyConversion(NativeStd.CurrencyConversionStorage5* self)
    {
        if (self->_Has_value != false)
        {
            DestroyCurrencyConversion((fenlezo.DynamicCurrencyConversion*)self);
        }
    }

    internal static unsafe FenleZo.OptionalInstallmentType ToOptionalInstallmentType(NativeStd.InstallmentTypeBuffer* value)
    {
        if (value->_Has_value != false)
        {
            return new FenleZo.OptionalInstallmentType(value);
        }

        return null;
    }

    /// <summary>
    /// Same writer pattern as the other enum optionals: the value is stored as an int and the flag
    /// is set.
    /// </summary>
    internal static unsafe NativeStd.InstallmentTypeBuffer* FromOptionalInstallmentType(NativeStd.InstallmentTypeBuffer* self, FenleZo.OptionalInstallmentType value)
    {
        if (value != null && value.has_value())
        {
            self->_Val = (int)value.get_value();
            self->_Has_value = true;
            return self;
        }
        self->_Has_value = false;
        return self;
    }

    /// <summary>
    /// The native L2Data begins with a NativeString, which is read as UTF-8 into the managed
    /// object.
    /// </summary>
    internal static unsafe FenleZo.L2Data ToManagedL2Data(fenlezo.L2Data* value)
    {
        var l2data = new FenleZo.L2Data(ReadUtf8String((NativeStd.NativeString*)value));
        return l2data;
    }

    internal static unsafe FenleZo.PromotionInfo ToManagedPromotionInfo(fenlezo.PromotionInfo* value)
    {
        return (FenleZo.PromotionInfo)value;
    }

    /// <summary>
    /// Promotion info is destroyed with a second argument of 0, and only while the flag is set.
    /// </summary>
    internal static unsafe void ReleaseOqPromotionInfo(NativeStd.NativePromotionInfo* self)
    {
        if (self->_Has_value != false)
        {
            DestroyPromotionInfo((fenlezo.PromotionInfo*)self, 0);
        }
    }

    internal static unsafe void ReleaseYfPromotionInfo(NativeStd.PromotionInfoStorage1* self)
    {
        if (self->_Has_value != false)
        {
            DestroyPromotionInfo((fenlezo.PromotionInfo*)self, 0);
        }
    }

    internal static unsafe void ReleaseYgPromotionInfo(NativeStd.PromotionInfoStorage2* self)
    {
        if (self->_Has_value != false)
        {
            DestroyPromotionInfo((fenlezo.PromotionInfo*)self, 0);
        }
    }

    internal static unsafe void ReleaseYhPromotionInfo(NativeStd.PromotionInfoStorage3* self)
    {
        if (self->_Has_value != false)
        {
            DestroyPromotionInfo((fenlezo.PromotionInfo*)self, 0);
        }
    }

    internal static unsafe void ReleaseYiPromotionInfo(NativeStd.PromotionInfoStorage4* self)
    {
        if (self->_Has_value != false)
        {
            DestroyPromotionInfo((fenlezo.PromotionInfo*)self, 0);
        }
    }

    internal static unsafe void ReleaseYjPromotionInfo(NativeStd.PromotionInfoStorage5* self)
    {
        if (self->_Has_value != false)
        {
            DestroyPromotionInfo((fenlezo.PromotionInfo*)self, 0);
        }
    }

    /// <summary>
    /// Wraps the native pointer when engaged; otherwise returns null.
    /// </summary>
    internal static unsafe FenleZo.OptionalPromotionInfo ToOptionalPromotionInfo(NativeStd.NativePromotionInfo* value)
    {
        if (value->_Has_value != false)
        {
            return new FenleZo.OptionalPromotionInfo(value);
        }

        return null;
    }

    internal static unsafe FenleZo.OptionalOrderType ToOptionalOrderType(NativeStd.NativeOrderType* value)
    {
        if (value->_Has_value != false)
        {
            return new FenleZo.OptionalOrderType(value);
        }

        return null;
    }

    /// <summary>
    /// An empty or null managed order type clears the flag, and _Val keeps whatever it held.
    /// </summary>
    internal static unsafe NativeStd.NativeOrderType* FromOptionalOrderType(NativeStd.NativeOrderType* self, FenleZo.OptionalOrderType value)
    {
        if (value != null && value.has_value())
        {
            self->_Val = (int)value.get_value();
            self->_Has_value = true;
            return self;
        }
        self->_Has_value = false;
        return self;
    }

    internal static unsafe FenleZo.PaymentOperationHistory ToManagedPaymentHistory(fenlezo.PaymentOperationHistory* value)
    {
        return (FenleZo.PaymentOperationHistory)value;
    }

    /// <summary>
    /// Payment history payloads are released only when engaged, with the payload at offset 0.
    /// </summary>
    internal static unsafe void ReleasePaPaymentHistory(NativeStd.NativePaymentOperationHistory* self)
    {
        if (self->_Has_value != false)
        {
            DestroyPaymentHistory((fenlezo.PaymentOperationHistory*)self);
        }
    }

    internal static unsafe void ReleaseYkPaymentHistory(NativeStd.PaymentOperationHistoryStorage1* self)
    {
        if (self->_Has_value != false)
        {
            DestroyPaymentHistory((fenlezo.PaymentOperationHistory*)self);
        }
    }

    internal static unsafe void ReleaseYlPaymentHistory(NativeStd.PaymentOperationHistoryStorage2* self)
    {
        if (self->_Has_value != false)
        {
            DestroyPaymentHistory((fenlezo.PaymentOperationHistory*)self);
        }
    }

    internal static unsafe void ReleaseYmPaymentHistory(NativeStd.PaymentOperationHistoryStorage3* self)
    {
        if (self->_Has_value != false)
        {
            DestroyPaymentHistory((fenlezo.PaymentOperationHistory*)self);
        }
    }

    internal static unsafe void ReleaseYnPaymentHistory(NativeStd.PaymentOperationHistoryStorage4* self)
    {
        if (self->_Has_value != false)
        {
            DestroyPaymentHistory((fenlezo.PaymentOperationHistory*)self);
        }
    }

    internal static unsafe void ReleaseYoPaymentHistory(NativeStd.PaymentOperationHistoryStorage5* self)
    {
        if (self->_Has_value != false)
        {
            DestroyPaymentHistory((fenlezo.PaymentOperationHistory*)self);
        }
    }

    /// <summary>
    /// Returns null for an empty native value, like the other optional converters.
    /// </summary>
    internal static unsafe FenleZo.OptionalPaymentType ToOptionalPaymentType(NativeStd.OptionalPaymentType3* value)
    {
        if (value->_Has_value != false)
        {
            return new FenleZo.OptionalPaymentType(value);
        }

        return null;
    }

    internal static unsafe NativeStd.OptionalPaymentType3* FromOptionalPaymentType(NativeStd.OptionalPaymentType3* self, FenleZo.OptionalPaymentType value)
    {
        if (value != null && value.has_value())
        {
            self->_Val = (int)value.get_value();
            self->_Has_value = true;
            return self;
        }
        self->_Has_value = false;
        return self;
    }

    /// <summary>
    /// Relies on FenleZo.ReceiptData providing an explicit conversion from the native pointer.
    /// </summary>
    internal static unsafe FenleZo.ReceiptData ToManagedReceiptData(fenlezo.ReceiptData* value)
    {
        return (FenleZo.ReceiptData)value;
    }

    /// <summary>
    /// Receipt data is destroyed only while engaged, and the flag is left as it was.
    /// </summary>
    internal static unsafe void ReleasePcReceiptData(NativeStd.OptionalReceiptData2* self)
    {
        if (self->_Has_value != false)
        {
            DestroyReceiptData((fenlezo.ReceiptData*)self);
        }
    }

    internal static unsafe void ReleaseYpReceiptData(NativeStd.ReceiptDataStorage1* self)
    {
        if (self->_Has_value != false)
        {
            DestroyReceiptData((fenlezo.ReceiptData*)self);
        }
    }
}
