internal partial class Module1
{
    /// <summary>
    /// This method and RecheckSkuLicensePtr both return their argument unchanged, so the pointer
    /// passes through with no checking or conversion.
    /// </summary>
    unsafe static internal SKU_FNELicense* UncheckSkuLicensePtr(SKU_FNELicense* _Arg)
    {
        SKU_FNELicense* _PDest = _Arg;
        return _PDest;
    }

    unsafe static internal SKU_FNELicense* RecheckSkuLicensePtr(SKU_FNELicense* _Arg)
    {
        SKU_FNELicense* _PDest = _Arg;
        return _PDest;
    }

    /// <summary>
    /// Forwards the range [_First, _Last), the destination and _Al to bhh, adding a zero and a
    /// default nonscalar tag, and returns the end pointer bhh reports.
    /// </summary>
    unsafe static internal SKU_FNELicense* UninitializedCopySkuLicenses(SKU_FNELicense* _First, SKU_FNELicense* _Last, SKU_FNELicense* _Dest, std.kr* _Al)
    {
        SKU_FNELicense* _Result;
        std._Nonscalar_ptr_iterator_tag _Unchecked_tag = default(std._Nonscalar_ptr_iterator_tag);
        _Result = bhh(_First, _Last, _Dest, _Al, 0, _Unchecked_tag);
        return _Result;
    }

    /// <summary>
    /// Neither pointer is read. The result is always a default-valued tag, so only its type carries
    /// information to an overload that takes it.
    /// </summary>
    unsafe static internal std._Nonscalar_ptr_iterator_tag SkuLicenseIteratorCategory(SKU_FNELicense* _Ptr_arg, SKU_FNELicense* _Last_arg)
    {
        std._Nonscalar_ptr_iterator_tag _Unchecked_tag = default(std._Nonscalar_ptr_iterator_tag);
        return _Unchecked_tag;
    }

    unsafe static internal void DestroySkuLicenses(SKU_FNELicense* _First, SKU_FNELicense* _Last, std.kr* _Al, std._Nonscalar_ptr_iterator_tag _Unchecked_tag)
    {
        // Each step is 0x70 (112) bytes, one SKU_FNELicense. _Last must lie a whole number of
        // elements past _First (for two, 224 bytes) or the != test never stops the loop. An empty
        // range does nothing.
        for (; _First != _Last; _First = (SKU_FNELicense*)((byte*)_First + 0x0070)) {
            DestroySkuLicenseInPlace(_Al, _First);
        }
    }

    /// <summary>
    /// The argument is not read, and the result is always null.
    /// </summary>
    unsafe static internal SKU_FNELicense* NullSkuLicense(SKU_FNELicense* _Ptr_arg)
    {
        SKU_FNELicense* _Result = null;
        return _Result;
    }

    /// <summary>
    /// This method, DestroySkuLicenseWithAllocator and DestroySkuLicense all reduce to bfl on the
    /// element. None of them reads the allocator argument.
    /// </summary>
    unsafe static internal void DestroySkuLicenseInPlace(std.kr* _Alval, SKU_FNELicense* _Pdest)
    {
        bfl(_Pdest);
    }

    unsafe static internal void DestroySkuLicenseWithAllocator(std.kr* _Alval, SKU_FNELicense* _Ptr)
    {
        bfl(_Ptr);
    }

    unsafe static internal void DestroySkuLicense(SKU_FNELicense* _Ptr)
    {
        bfl(_Ptr);
    }

    unsafe static internal void* DeleteSkuLicense(SKU_FNELicense* _Ptr, uint _Count)
    {
        bfl(_Ptr);
        // Bit 0 of _Count decides whether the storage is also released after bfl. A value of 1 or
        // 3 frees it, while 0 or 2 only runs bfl. The same address is returned in every case, so
        // after a freeing call it must not be dereferenced.
        if ((_Count & 0x1) != 0) {
            delete((void*)_Ptr);
        }
        void* _Ptr_user = (void*)_Ptr;
        return _Ptr_user;
    }

    unsafe static internal SKU_FNELicense* SkuLicenseAddress(SKU_FNELicense* _Arg)
    {
        SKU_FNELicense* _PDest = _Arg;
        return _PDest;
    }

    unsafe static internal uint _tcsclen(sbyte* _String)
    {
        // _mbslen counts multibyte characters rather than bytes, so for text with double-byte
        // characters the result can be smaller than the byte length.
        uint _Result = _mbslen((byte*)(_String));
        return _Result;
    }

    ///
    /// Return the difference in seconds between Time1 and Time2
    ///
    static internal double DiffTime(long _Time1, long _Time2)
    {
        // _difftime64 subtracts _Time2 from _Time1, so 100 and 40 give 60.0, and swapping them
        // gives -60.0.
        double _Result = _difftime64(_Time1, _Time2);
        return _Result;
    }

    /// This function converts the time represented by the tm structure pointed to by timeptr to a time value in seconds
    /// since  0:00 Jan. 1 1970.
    unsafe static internal long MakeTime(tm* _Tm)
    {
        // _mktime64 reads the fields as local time and may normalize them in place, so the
        // caller's tm can change. It returns -1 when the time cannot be represented.
        long _Result = _mktime64(_Tm);
        return _Result;
    }

    unsafe static internal bool LicensesDiffer(FNELicense* _Left, FNELicense* _Right)
    {
        // The result is true exactly when ayx reports false for the pair.
        bool _Result = (!(ayx(_Left, _Right))  ? 1 : 0) != 0;
        return _Result;
    }

    /// _FNELicenseClass::SetName
    unsafe static internal void SetLicenseName(FNELicense* _This, std.ak* _Name)
    {
        // The license record keeps its name at offset 0, its vendor at offset 28 (written by
        // SetLicenseVendor) and an expiry flag byte at offset 56 (written by SetLicenseExpires).
        // Both text setters pass 0 and wv to apx together with the source.
        apx(((std.ak*)_This), _Name, 0u, wv);
    }

    /// _FNELicenseClass::SetVendor
    unsafe static internal void SetLicenseVendor(FNELicense* _This, std.ak* _VendorStr)
    {
        apx(((std.ak*)((byte*)_This + 28)), _VendorStr, 0u, wv);
    }

    /// _FNELicenseClass::SetExp
    unsafe static internal void SetLicenseExpires(FNELicense* _This, bool* _Exp)
    {
        *((bool*)((byte*)_This + 56)) = *_Exp;
    }

    unsafe static internal bool IsActivated(FNEActivation* grabbedFNEActivation)
    {
        // The activation flag is the byte at offset 4, and any nonzero value counts as activated.
        bool _Result = *((byte*)grabbedFNEActivation + 4) != 0;
        return _Result;
    }

    /// <summary>
    /// Makes the element array at _This hold copies of the 96-byte (0x60) records in _Right,
    /// reusing existing storage where it can. The header holds first, last and end-of-storage
    /// pointers at offsets 0, 4 and 8, and the allocator at 12. The path taken depends on how the
    /// source count compares with the current size and capacity. Self-assignment skips all work,
    /// and _This is returned in every case.
    /// </summary>
    unsafe static internal std.ho* AssignLicenseVector(std.ho* _This, std.ho* _Right)
    {
        if (_This != _Right)
        {
            FNELicense** _MyFirst = (FNELicense**)_This;
            FNELicense** _MyLast = (FNELicense**)((byte*)_This + 4);
            FNELicense** _MyEnd = (FNELicense**)((byte*)_This + 8);
            std.hq* _MyAl = (std.hq*)((byte*)_This + 12);
            FNELicense** _RightFirst = (FNELicense**)_Right;
            FNELicense** _RightLast = (FNELicense**)((byte*)_Right + 4);
            std._Nonscalar_ptr_iterator_tag _Unchecked_tag = default(std._Nonscalar_ptr_iterator_tag);
            bpf(((std._Container_base0*)(_This)));
            // The count comes from the byte distance: a 288-byte source range gives 288 / 96 = 3
            // records.
            int _RightCount = (int)((byte*)*_RightLast - (byte*)*_RightFirst) / 0x0060;
            if (_RightCount == 0)
            {
                // An empty source calls bdi on _This instead of copying any elements.
                bdi(_This);
            }
            else
            {
                // Case one is when the source fits in the elements already live, for example 3
                // source records over 5 current ones. bac is applied to the first 3 slots, and the
                // 2 left over go to axi. The end pointer then moves back to first + 3 × 96 bytes.
                if ((uint)_RightCount <= (uint)((int)((byte*)*_MyLast - (byte*)*_MyFirst) / 0x0060))
                {
                    FNELicense* _Pb = *_MyFirst;
                    FNELicense* _Pbe = *_RightLast;
                    FNELicense* _Ps = *_RightFirst;
                    FNELicense* _Pd;
                    for (_Pd = _Pb; _Ps != _Pbe; _Pd = (FNELicense*)((byte*)_Pd + 0x0060), _Ps = (FNELicense*)((byte*)_Ps + 0x0060)) {
                        bac(_Pd, _Ps);
                    }
                    FNELicense* _Pe = _Pd;
                    FNELicense* _Pd1 = *_MyLast;
                    FNELicense* _Pe1;
                    // Slots past the copied ones are handed to axi before the end pointer is
                    // pulled back over them.
                    for (_Pe1 = _Pe; _Pe1 != _Pd1; _Pe1 = (FNELicense*)((byte*)_Pe1 + 0x0060)) {
                        axi(_MyAl, _Pe1);
                    }
                    *_MyLast = (FNELicense*)((byte*)*_MyFirst + _RightCount * 0x0060);
                }
                else
                {
                    // Case two is when the source has more records than are live but still fits
                    // the capacity, for example 5 records into size 3 and capacity 8. The first 3
                    // are assigned in place with bac. The remaining 2 are passed with the old end
                    // pointer to bjk, and bjk's returned pointer becomes the new end.
                    if ((uint)_RightCount <= (uint)((int)((byte*)*_MyEnd - (byte*)*_MyFirst) / 0x0060))
                    {
                        // Points at the source record whose index equals the current size, where
                        // the in-place assignments stop. With size 3 this is the source start plus
                        // 288 bytes.
                        FNELicense* _Pdest_first = (FNELicense*)((byte*)*_RightFirst + ((int)((byte*)*_MyLast - (byte*)*_MyFirst) / 0x0060) * 0x0060);
                        FNELicense* _Ps11 = *_MyFirst;
                        FNELicense* _Ps12 = *_RightFirst;
                        FNELicense* _Pd1;
                        for (_Pd1 = _Ps11; _Ps12 != _Pdest_first; _Pd1 = (FNELicense*)((byte*)_Pd1 + 0x0060), _Ps12 = (FNELicense*)((byte*)_Ps12 + 0x0060)) {
                            bac(_Pd1, _Ps12);
                        }
                        FNELicense* _Pb2 = *_MyLast;
                        FNELicense* _Pe2 = *_RightLast;
                        *_MyLast = bjk(_Pdest_first, _Pe2, _Pb2, _MyAl, _Unchecked_tag);
                    }
                    else
                    {
                        // Case three is when the source exceeds capacity. Every live element goes
                        // to axi and the old block is deleted before bcs is asked for room for
                        // _RightCount elements. Only when bcs returns true does bjk fill the new
                        // block and set the end pointer.
                        if (*_MyFirst != null)
                        {
                            FNELicense* _Pb3 = *_MyLast;
                            FNELicense* _Pd2;
                            for (_Pd2 = *_MyFirst; _Pd2 != _Pb3; _Pd2 = (FNELicense*)((byte*)_Pd2 + 0x0060)) {
                                axi(_MyAl, _Pd2);
                            }
                            delete((void*)*_MyFirst);
                        }
                        uint _Newoff = (uint)_RightCount;
                        if (bcs(_This, _Newoff) != false)
                        {
                            FNELicense* _Pd2 = *_MyFirst;
                            FNELicense* _Pe2 = *_RightLast;
                            FNELicense* _Ps2 = *_RightFirst;
                            *_MyLast = bjk(_Ps2, _Pe2, _Pd2, _MyAl, _Unchecked_tag);
                        }
                    }
                }
            }
        }
        std.ho* _Result = _This;
        return _Result;
    }

    unsafe static internal bool StringEquals(sbyte* _Left, std.ak* _Right)
    {
        // Compares from position 0 of _Right, over the length stored at its offset 16, against all
        // strlen(_Left) bytes of _Left. The result is true only when avd returns 0.
        bool _Result = avd(_Right, 0u, *(uint*)((byte*)_Right + 16), _Left, strlen(_Left)) == 0;
        return _Result;
    }

    /// <summary>
    /// Assigns one record at a time with bac, stepping both pointers by 96 bytes, so the
    /// destination must already hold live records. The return is the destination end; after two
    /// records that is _Dest + 192 bytes. The tagged overload below behaves the same.
    /// </summary>
    unsafe static internal FNELicense* CopyLicenses(FNELicense* _First, FNELicense* _Last, FNELicense* _Dest)
    {
        for (; _First != _Last; _Dest = (FNELicense*)((byte*)_Dest + 0x0060), _First = (FNELicense*)((byte*)_First + 0x0060)) {
            bac(_Dest, _First);
        }
        FNELicense* _Result = _Dest;
        return _Result;
    }

    unsafe static internal FNELicense* UninitializedCopyIntoVector(std.ho* _Al, FNELicense* _First, FNELicense* _Last, FNELicense* _Ptr)
    {
        FNELicense* _Result;
        std._Nonscalar_ptr_iterator_tag _Unchecked_tag = default(std._Nonscalar_ptr_iterator_tag);
        // Takes the allocator from offset 12 of the container header, the same place
        // AssignLicenseVector reads it, and lets bjk copy the range to _Ptr.
        _Result = bjk(_First, _Last, _Ptr, ((std.hq*)((byte*)_Al + 12)), _Unchecked_tag);
        return _Result;
    }

    unsafe static internal FNELicense* CopyLicenses(FNELicense* _First, FNELicense* _Last, FNELicense* _Dest, std._Nonscalar_ptr_iterator_tag _Unchecked_tag)
    {
        for (; _First != _Last; _Dest = (FNELicense*)((byte*)_Dest + 0x0060), _First = (FNELicense*)((byte*)_First + 0x0060)) {
            bac(_Dest, _First);
        }
        FNELicense* _Result = _Dest;
        return _Result;
    }

    unsafe static internal FNELicense* UninitializedCopyLicenses(FNELicense* _First, FNELicense* _Last, FNELicense* _Dest, std.hq* _Al)
    {
        FNELicense* _Result;
        std._Nonscalar_ptr_iterator_tag _Unchecked_tag = default(std._Nonscalar_ptr_iterator_tag);
        _Result = bjk(_First, _Last, _Dest, _Al, _Unchecked_tag);
        return _Result;
    }

    /// <summary>
    /// Both 4-byte words start at zero, and InitIteratorBase does the same for its object.
    /// </summary>
    unsafe static internal std._Container_proxy* InitContainerProxy(std._Container_proxy* _This)
    {
        *(int*)_This = 0;
        *(int*)((byte*)_This + 4) = 0;
        return _This;
    }

    unsafe static internal std._Iterator_base12* InitIteratorBase(std._Iterator_base12* _This)
    {
        *(int*)_This = 0;
        *(int*)((byte*)_This + 4) = 0;
        return _This;
    }

    unsafe static internal void DestroyIteratorBase(std._Iterator_base12* _This)
    {
    }

    /// <summary>
    /// Stores l in the first 4 bytes and r in the next 4. The copy overload below copies those same
    /// two words from roBlock.
    /// </summary>
    unsafe static internal SBlock* InitBlock(SBlock* _This, uint l, uint r)
    {
        *(uint*)_This = l;
        *(uint*)((byte*)_This + 4) = r;
        return _This;
    }

    /// Copy construction
    unsafe static internal SBlock* InitBlock(SBlock* _This, SBlock* roBlock)
    {
        *(uint*)_This = *(uint*)roBlock;
        *(uint*)((byte*)_This + 4) = *(uint*)((byte*)roBlock + 4);
        return _This;
    }

    unsafe static internal void PushBits(BitQueue* _This, byte bits, int n)
    {
        // Pushes the low n bits, least significant first: bits 5 (binary 101) with n 3 pushes 1,
        // 0, 1. When n is above 8, the extra pushes are 0 because the byte has been shifted empty.
        // When n is 0 or less, nothing is pushed.
        for (int m = 0; m < n; ++m) {
            bjr(_This, (byte)(bits & 0x01));
            bits >>= 1;
        }
    }

    unsafe static internal uint PTR_TO_UINT32(void* x)
    {
        // Keeps only the low 32 bits of the address.
        uint retVal = (uint)x;
        return retVal;
    }

    //------------------------------------------------------------------------
    // Free the output of the encoding.
    unsafe static internal void csBase64FreeOutput(sbyte* output)
    {
        // A null output is skipped, so passing a buffer that was never produced does nothing.
        if (output != null) {
            bpd(((void*)output));
        }
    }

    unsafe static internal std.ak* AppendChar(std.ak* _This, sbyte _Ch)
    {
        // Passes a count of 1 to aqk so that one copy of _Ch is appended, and returns whatever aqk
        // returns.
        std.ak* _Result = aqk(_This, 0x0001u, _Ch);
        return _Result;
    }

    unsafe static internal bool IsEmpty(std.lq* _This)
    {
        // The object is empty when the 32-bit count at offset 16 is zero.
        bool _Result = (*(int*)((byte*)_This + 16) == 0  ? 1 : 0) != 0;
        return _Result;
    }

    unsafe static internal void DestroyBufferHolder(std.lw* _This)
    {
    }

    unsafe static internal void DestroyBufferBase(std.lx* _This)
    {
    }

    unsafe static internal std.ls* ConstructByteAllocator(std.ls* _This)
    {
        return _This;
    }

    // Copy construction
    unsafe static internal std.ls* ConstructByteAllocator(std.ls* _This, std.ls* roAlty)
    {
        return _This;
    }

    unsafe static internal byte* AllocateBytes(std.ls* _This, uint _Count)
    {
        byte* _Result = blj(_Count, 0);
        return _Result;
    }

    unsafe static internal byte* GetBufferPointer(std.lw* _This)
    {
        byte* _Result = bkt(((std.lx*)_This));
        return _Result;
    }

    unsafe static internal uint MaxSize(std.lq* _This)
    {
        // Because 0 < 0xffffffff always holds, the result is always 0xffffffff (4294967295).
        // ByteAllocatorMaxSize computes the same value.
        uint _Ux = 0xffffffff;
        uint _Result = 0x0 < _Ux  ? _Ux : 0x1;
        return _Result;
    }

    unsafe static internal void DeallocateBytes(std.ls* _This, byte* _Ptr, uint _Count)
    {
        // Only the pointer goes to delete, and the count is not used. The two deallocators below
        // do likewise.
        delete((void*)_Ptr);
    }

    unsafe static internal void DeallocateBytePointers(std.ma* _This, byte** _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    unsafe static internal byte** AllocateBytePointers(std.ma* _This, uint _Count)
    {
        byte** _Result = blk(_Count, 0);
        return _Result;
    }

    unsafe static internal void DeallocateContainerProxy(std.mb* _This, std._Container_proxy* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    unsafe static internal std._Container_proxy* AllocateContainerProxy(std.mb* _This, uint _Count)
    {
        std._Container_proxy* _Result = bll(_Count, 0);
        return _Result;
    }

    unsafe static internal uint ByteAllocatorMaxSize(std.ls* _This)
    {
        uint _Ux = 0xffffffff;
        uint _Result = 0x0 < _Ux  ? _Ux : 0x1;
        return _Result;
    }

    unsafe static internal void DestroyByte(std.ls* _Alval, byte* _Pdest)
    {
    }

    unsafe static internal byte** CopyBytePointers(byte** _First, byte** _Last, byte** _Dest, std.ma* _Al)
    {
        // Shifting the byte distance right by 2 turns it into a count of 4-byte pointer slots, so
        // a 12-byte range is 3 slots. memmove handles overlapping source and destination, and the
        // return is _Dest advanced by that many slots. The tagged overload below is identical.
        uint _Count = (uint)(int)(((byte*)_Last - (byte*)_First) >> 2);
        byte** _Result = (byte**)((byte*)memmove((void*)_Dest, (void*)_First, _Count * 4u) + _Count * 4u);
        return _Result;
    }

    unsafe static internal void FillBytePointers(byte** _First, uint _Count, byte** _Pval, std.ma* _Al)
    {
        // Each of the _Count slots is set to null, and a count of 0 writes nothing. The tagged
        // overload below behaves the same, while FillBytePointersWithValue copies *_Val instead.
        byte* _Val = null;
        for (; 0x0 < _Count; --_Count, _First = _First + 1) {
            *_First = _Val;
        }
    }

    unsafe static internal void DestroyBytePointers(byte** _First, byte** _Last, std.ma* _Al)
    {
    }

    unsafe static internal void DestroyBytePointer(std.ma* _Alval, byte** _Pdest)
    {
    }

    unsafe static internal std.ma* RebindBytePointerAllocator(std.ma* _This, std.ls* _Al2val)
    {
        return _This;
    }

    unsafe static internal std.mb* RebindProxyAllocator(std.mb* _This, std.ls* _Al2val)
    {
        return _This;
    }

    unsafe static internal void DestroyContainerProxy(std.mb* _Alval, std._Container_proxy* _Pdest)
    {
    }

    unsafe static internal void DestroyByteValue(std.ls* _Alval, byte* _Ptr)
    {
    }

    unsafe static internal void DestroyBytePointerValue(std.ma* _Alval, byte** _Ptr)
    {
    }

    unsafe static internal void DestroyContainerProxyValue(std.mb* _Alval, std._Container_proxy* _Ptr)
    {
    }

    unsafe static internal byte* UncheckBytePointer(byte* _Ptr_arg)
    {
        byte* _PDest = _Ptr_arg;
        return _PDest;
    }

    unsafe static internal std._Scalar_ptr_iterator_tag BytePointerIteratorCategory(byte** _Ptr_arg, byte** _Last_arg)
    {
        std._Scalar_ptr_iterator_tag _Unchecked_tag = default(std._Scalar_ptr_iterator_tag);
        return _Unchecked_tag;
    }

    unsafe static internal byte** CopyBytePointers(byte** _First, byte** _Last, byte** _Dest, std.ma* _Al, std._Scalar_ptr_iterator_tag _Unchecked_tag)
    {
        uint _Count = (uint)(int)(((byte*)_Last - (byte*)_First) >> 2);
        byte** _Result = (byte**)((byte*)memmove((void*)_Dest, (void*)_First, _Count * 4u) + _Count * 4u);
        return _Result;
    }

    unsafe static internal byte** NullBytePointers(byte** _Ptr_arg)
    {
        byte** _Result = null;
        return _Result;
    }

    unsafe static internal void FillBytePointers(byte** _First, uint _Count, byte** _Pval, std.ma* _Al, byte** _Ptr_dest, std._Scalar_ptr_iterator_tag _Unchecked_tag)
    {
        byte* _Val = null;
        for (; 0x0 < _Count; --_Count, _First = _First + 1) {
            *_First = _Val;
        }
    }

    unsafe static internal void DestroyBytePointers(byte** _First, byte** _Last, std.ma* _Al, std._Scalar_ptr_iterator_tag _Unchecked_tag)
    {
    }

    unsafe static internal std._Container_proxy* UncheckContainerProxy(std._Container_proxy* _PDest_arg)
    {
        std._Container_proxy* _PDest_user = _PDest_arg;
        return _PDest_user;
    }

    unsafe static internal void DestroyObject(byte* _Ptr_arg)
    {
    }

    unsafe static internal void DestroyObject(byte** _Ptr_arg)
    {
    }

    unsafe static internal void DestroyObject(std._Container_proxy* _Ptr_arg)
    {
    }

    unsafe static internal void FillBytePointersWithValue(byte** _Dest, uint _Count, byte** _Val)
    {
        // Copies the pointer held at *_Val into each of _Count consecutive slots, reading *_Val
        // again on every step.
        for (; 0x0 < _Count; --_Count, _Dest = _Dest + 1) {
            *_Dest = *_Val;
        }
    }

    unsafe static internal bool MessagePopupOkCancelSuppressable(std.ak* message, std.ak* title, std.ak* guidForSuppression)
    {
        // Each argument object holds either its text inline at its start or a pointer to the text
        // there. The 32-bit value at offset 20 decides, with 16 or more meaning a pointer. A value
        // of 15 uses the object's own address, while 31 uses the stored pointer.
        sbyte* _Guid = (16u <= *(uint*)((byte*)guidForSuppression + 20))  ? *(sbyte**)guidForSuppression : (sbyte*)guidForSuppression;
        sbyte* _Title = (16u <= *(uint*)((byte*)title + 20))  ? *(sbyte**)title : (sbyte*)title;
        sbyte* _Message = (16u <= *(uint*)((byte*)message + 20))  ? *(sbyte**)message : (sbyte*)message;
        // Shows the box with no owner window, and only a return of 1 counts as confirmation. The 2
        // passed in is what SHMessageBoxCheckA returns when the user earlier chose not to see this
        // box again, keyed by the GUID text, so a suppressed prompt yields false.
        return ((SHMessageBoxCheckA(0, _Message, _Title, 65u, 2, _Guid) == 1)  ? true : false);
    }

    unsafe static internal sbyte* _tcsncpy(sbyte* _Dst, sbyte* _Source, uint _Count)
    {
        // _mbsnbcpy copies at most _Count bytes. It adds no terminator when the limit is reached
        // before the source ends, so in that case _Dst must be terminated separately.
        sbyte* _Result = (sbyte*)_mbsnbcpy((byte*)(_Dst), (byte*)(_Source), _Count);
        return _Result;
    }

    // convert a sized FlcChar to a TChar
    unsafe static internal void FlcCharToTChar(sbyte* data, sbyte* result, uint size)
    {
        // Null pointers or a zero size leave result untouched. Otherwise up to size bytes are
        // copied, with the same terminator rule as _tcsncpy. TCharToFlcChar performs the same
        // copy.
        if (data == null || result == null || size == 0) {
            return;
        }
        _mbsnbcpy((byte*)result, (byte*)data, size);
    }

    // convert a sized TChar to a FlcChar
    unsafe static internal void TCharToFlcChar(sbyte* data, sbyte* result, uint size)
    {
        if (data == null || result == null || size == 0) {
            return;
        }
        _mbsnbcpy((byte*)result, (byte*)data, size);
    }

    static internal bool HasDllMainReason()
    {
        // uint.MaxValue marks that no DllMain reason was recorded. The next two checks compare
        // against 1 and 0, the process attach and detach reasons.
        bool _Result = (((__native_dllmain_reason) != uint.MaxValue)  ? true : false);
        return _Result;
    }

    static internal bool IsProcessAttach()
    {
        bool _Result = (((__native_dllmain_reason) == 1)  ? true : false);
        return _Result;
    }

    static internal bool IsProcessDetach()
    {
        bool _Result = (((__native_dllmain_reason) == 0)  ? true : false);
        return _Result;
    }

    static internal bool HasVcclritReason()
    {
        bool _Result = ((__native_vcclrit_reason) != uint.MaxValue)  ? true : false;
        return _Result;
    }

    static internal bool IsSafeToInitialize()
    {
        // True when no reason was recorded, when a vcclrit reason was recorded, or when the reason
        // is neither attach nor detach, for example 2. A recorded 1 or 0 with no vcclrit reason
        // gives false.
        bool _Result = __native_dllmain_reason == uint.MaxValue
            || __native_vcclrit_reason != uint.MaxValue
            || (__native_dllmain_reason != 1 && __native_dllmain_reason != 0);
        return _Result;
    }

    static internal void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException)
    {
        // Carries both the exception that first stopped the load and the one raised while cleaning
        // up after it. Cleanup passes null as the second when the thrown object was not an
        // Exception.
        throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    static internal void ThrowModuleLoadException(string errorMessage)
    {
        throw new b.ModuleLoadException(errorMessage);
    }

    static internal void ThrowModuleLoadException(string errorMessage, System.Exception innerException)
    {
        throw new b.ModuleLoadException(errorMessage, innerException);
    }

    static internal void RegisterModuleUninitializer(System.EventHandler handler)
    {
        b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    // Utility method.  Converts a _GUID to a System.Guid
    [System.Security.SecuritySafeCritical]
    unsafe static internal System.Guid ToManagedGuid(_GUID* guid)
    {
        // Reads the 16-byte structure in field order: a 4-byte value at 0, 2-byte values at 4 and
        // 6, then eight single bytes at 8 through 15. The first three fields are therefore taken
        // in the machine's byte order.
        return new System.Guid(*(uint*)guid, *(ushort*)((byte*)guid + 4), *(ushort*)((byte*)guid + 6), *((byte*)guid + 8), *((byte*)guid + 9), *((byte*)guid + 10), *((byte*)guid + 11), *((byte*)guid + 12), *((byte*)guid + 13), *((byte*)guid + 14), *((byte*)guid + 15));
    }

    [System.Security.SecuritySafeCritical]
    unsafe static internal int DefaultDomainCallback(void* cookie)
    {
        // The cookie is not read, and the result is always 0.
        System.GC.KeepAlive((object)int.MaxValue);
        return 0;
    }

    [System.Security.SecuritySafeCritical]
    static internal bool ShouldInitialize()
    {
        // Initialization is due when bms() holds and anc is clear, or when bmt() holds, anf is
        // clear and the native startup state is still uninitialized. UninitializeDefaultDomain
        // clears anc and anf and can reset that state, which can make this true again.
        bool _Result = (bms() && !anc) || (bmt() && !anf && __native_startup_state == __enative_startup_state.__uninitialized);
        return _Result;
    }

    static internal bool IsDefaultDomainInitialized()
    {
        return ane;
    }

    static internal void ResetInitializedFlag()
    {
        // DomainUnload tests amu first, and with amu at 0 the unload handler does nothing.
        amu = 0;
    }

    static internal void ResetUninitializedFlag()
    {
        // DomainUnload swaps amk to 1 and acts only if it was 0, so resetting it here lets one
        // more unload run its cleanup.
        amk = 0;
    }

    static internal void ResetIsDefaultDomainFlag()
    {
        amp = false;
    }

    static internal void ResetVtablesState()
    {
        amx = b.Progress.State.Uninitialized;
    }

    static internal void ResetNativeState()
    {
        ams = b.Progress.State.Uninitialized;
    }

    static internal void ResetPerProcessState()
    {
        ana = b.Progress.State.Uninitialized;
    }

    static internal void ResetPerAppDomainState()
    {
        amn = b.Progress.State.Uninitialized;
    }

    [System.Security.SecurityCritical]
    unsafe static internal void InitializeDefaultAppDomain(b.LanguageSupport* __this)
    {
        // The stage message is stored first so that, if bmw throws, Initialize's handler reports
        // this stage through GetExceptionSource. RegisterUnloadHandler follows the same pattern.
        SetExceptionSource((nh*)__this, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        bmw();
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    unsafe static internal void RegisterUnloadHandler(b.LanguageSupport* __this)
    {
        SetExceptionSource((nh*)__this, "The C++ module failed to load during registration for the unload events.\n");
        // Hooks DomainUnload so that it runs when the domain unloads.
        RegisterModuleUninitializer(new System.EventHandler(DomainUnload));
    }

    [System.Security.SecurityCritical]
    static internal void CallAppExitCallback()
    {
        _app_exit_callback();
    }

    [System.Security.SecurityCritical]
    unsafe static internal int UninitializeDefaultDomain(void* cookie)
    {
        // Runs the exit callback and clears anc every time. _cexit and the reset of the native
        // startup state happen only while ano is set. ano is then cleared, so a second call skips
        // them.
        _exit_callback();
        anc = false;
        if (ano)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            ano = false;
        }
        anf = false;
        return 0;
    }

    [System.Security.SecurityCritical]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Runtime.ConstrainedExecution.PrePrepareMethod]
    static internal void DomainUnload(object source, System.EventArgs arguments)
    {
        // Acts only after amu was set, and only for the caller that flips amk from 0 to 1;
        // Interlocked keeps concurrent unloads from both passing. ang is decremented once here,
        // and bnn runs only when that brings it to 0, for example from 1 but not from 2.
        if (amu != 0 && System.Threading.Interlocked.Exchange(ref amk, 1) == 0)
        {
            bool runtime_invoked = System.Threading.Interlocked.Decrement(ref ang) == 0;
            CallAppExitCallback();
            if (runtime_invoked)
            {
                bnn();
            }
        }
    }

    /// <summary>
    /// Performs cleanup actions when our primary initialization action failed.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    unsafe static internal void Cleanup(b.LanguageSupport* pLanguageSupport, System.Exception innerException)
    {
        try
        {
            // Undoes Initialize's increment of ang. Any failure here, including a thrown object
            // that is not an Exception, becomes a nested load exception that carries
            // innerException.
            bool runtime_invoked = System.Threading.Interlocked.Decrement(ref ang) == 0;
            CallAppExitCallback();
            if (runtime_invoked)
            {
                bnn();
            }
        }
        catch (System.Exception ex)
        {
            ThrowNestedModuleLoadException(innerException, ex);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [System.Security.SecurityCritical]
    unsafe static internal b.LanguageSupport* ConstructLanguageSupport(b.LanguageSupport* __this)
    {
        // The handle slot must exist before SetExceptionSource or GetExceptionSource is used on
        // this object, and DestroyLanguageSupport frees it.
        AllocExceptionSourceHandle((nh*)__this);
        return __this;
    }

    [System.Security.SecurityCritical]
    unsafe static internal void DestroyLanguageSupport(b.LanguageSupport* __this)
    {
        FreeExceptionSourceHandle((nh*)__this);
    }

    /// <summary>
    /// Load the module.
    /// </summary>
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    unsafe static internal void Initialize(b.LanguageSupport* __this)
    {
        bool runtime_invoked = false;
        // The increment of ang sits in the finally of an empty try inside a constrained region, so
        // it and runtime_invoked are set together without interruption. The handlers then undo the
        // increment through Cleanup only when it actually happened.
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetExceptionSource((nh*)__this, "The C++ module failed to load.\n");
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                System.Threading.Interlocked.Increment(ref ang);
                runtime_invoked = true;
            }
            // Any failure in bnk lands in the handlers below, which report the message most
            // recently stored by SetExceptionSource. Both handlers always throw
            // ModuleLoadException, so a failed load never returns normally.
            bnk(__this);
        }
        catch (System.Exception _Exception)
        {
            if (runtime_invoked)
            {
                Cleanup(__this, _Exception);
            }
            ThrowModuleLoadException(GetExceptionSource((nh*)__this), _Exception);
        }
        catch
        {
            // This handler covers thrown objects that are not System.Exception, so null is passed
            // as the inner exception.
            if (runtime_invoked)
            {
                Cleanup(__this, null);
            }
            ThrowModuleLoadException(GetExceptionSource((nh*)__this), (System.Exception)null);
        }
    }

    /// <summary>
    /// Allocate the GCHandle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    unsafe static internal nh* AllocExceptionSourceHandle(nh* __this)
    {
        // Allocates a normal handle with no target yet. The message is attached later by
        // SetExceptionSource, and the handle's pointer value is stored in the first slot of the
        // object.
        System.IntPtr runtime_invoked = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
        *(void**)__this = runtime_invoked.ToPointer();
        return __this;
    }

    /// <summary>
    /// Free the GCHandle.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    unsafe static internal void FreeExceptionSourceHandle(nh* __this)
    {
        // Reads the handle back from the first 4 bytes, frees it and zeroes the slot. After that,
        // a SetExceptionSource or GetExceptionSource on this object throws instead of reaching a
        // freed handle.
        System.Runtime.InteropServices.GCHandle gchFreeMe = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)__this);
        gchFreeMe.Free();
        *(int*)__this = 0x0;
    }

    /// <summary>
    /// Store the exception source.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    unsafe static internal nh* SetExceptionSource(nh* __this, string t)
    {
        System.Runtime.InteropServices.GCHandle runtime_invoked = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)__this);
        // Replaces any earlier target, so the handle holds only the most recent stage text.
        runtime_invoked.Target = (object)t;
        return __this;
    }

    /// <summary>
    /// Accessor function to get the stored exception source.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    unsafe static internal string GetExceptionSource(nh* __this)
    {
        System.Runtime.InteropServices.GCHandle runtime_invoked = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)__this);
        // Returns null if nothing was stored since the handle was allocated.
        return (string)runtime_invoked.Target;
    }

    /// <summary>
    /// Get the current user-defined Global State, if any.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    unsafe static internal System.ValueType GetGlobalStateHandle()
    {
        // A null anv means there is no state. Otherwise the stored value is turned back into a
        // GCHandle and returned boxed.
        if (anv != null)
        {
            return (System.ValueType)System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(anv));
        }
        return null;
    }

    /// <summary>
    /// Set the current user-defined Global State, if any.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    unsafe static internal void SetGlobalState(object value)
    {
        // anv is cleared before boa receives the new value.
        anv = null;
        boa(value);
    }

    /// <summary>
    /// Determine if there is a current scoped Global State wrapper.
    /// </summary>
    /// <returns>Whether there is a current scoped Global State wrapper</returns>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    static internal bool HasGlobalState()
    {
        bool _Result = ((bob() != null)  ? true : false);
        return _Result;
    }

    /// <summary>
    /// Create a scoped Global State wrapper for the calling thread.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    static internal void EnterGlobalStateScope()
    {
        // When no state exists, a fresh object is created and the count restarts at 0, and each
        // enter then adds 1. Enter, Enter, Leave, Leave moves anw through 1, 2, 1, 0, and only the
        // last Leave calls boc, so every enter needs a matching leave.
        if (!HasGlobalState())
        {
            SetGlobalState(new object());
            anw = 0;
        }
        ++anw;
    }

    /// <summary>
    /// Destroy the scoped Global State wrapper for the current thread.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    static internal void LeaveGlobalStateScope()
    {
        --anw;
        if (anw == 0)
        {
            boc();
        }
    }

    /// <summary>
    /// Take ownership of any Global State established for the current scope.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    static internal void LockGlobalState()
    {
        // Monitor.Enter throws ArgumentNullException if bob() returns null, so call this only
        // while HasGlobalState is true. Each lock needs a matching UnlockGlobalState on the same
        // thread.
        System.Threading.Monitor.Enter(bob());
    }

    /// <summary>
    /// Release ownership of any Global State established for the current scope.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    static internal void UnlockGlobalState()
    {
        System.Threading.Monitor.Exit(bob());
    }

    /// <summary>
    /// Take ownership of any Global State established for the current scope.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    static internal bool TryLockGlobalState()
    {
        bool _Result = false;
        // When no state exists, this returns false without touching any monitor, which avoids the
        // null failure of LockGlobalState.
        if (HasGlobalState())
        {
            LockGlobalState();
            _Result = true;
        }
        return _Result;
    }

    /// <summary>
    /// Release ownership of any Global State established for the current scope.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    static internal bool TryUnlockGlobalState()
    {
        bool _Result = false;
        if (HasGlobalState())
        {
            UnlockGlobalState();
            _Result = true;
        }
        return _Result;
    }

    /// <summary>
    /// Create a scoped Global State wrapper for the calling thread, creating the wrapper if
    /// none is present.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    static internal bool EnsureGlobalStateScope()
    {
        // Always enters a scope, creating state if none exists, then reports whether state is
        // present. The caller must balance it with EndGlobalStateScope.
        EnterGlobalStateScope();
        return HasGlobalState();
    }

    /// <summary>
    /// Decrement the scope count for the Global State for the calling thread.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    static internal void EndGlobalStateScope()
    {
        LeaveGlobalStateScope();
    }
}
