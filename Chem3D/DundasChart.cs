internal partial class Module1 {
    /// <summary>
    /// Moves nCount 16-byte chart values between the archive and pElements, in chunks of at most
    /// 134217727 elements, so each chunk's byte count stays under int.MaxValue: 134217727 × 16 =
    /// 2147483632. For example, nCount = 134217730 runs twice, first with 134217727 elements and
    /// then with 3. A null pElements is accepted only when nCount is zero.
    /// </summary>
    internal static unsafe void SerializeChartValues(CArchive* ar, CBCGPChartValue* pElements, int nCount) {
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }
        // Bit 0 of the int at byte offset 24 of the archive selects the direction. When it is set,
        // bytes are read into the buffer through glk; when it is clear, they are written from the
        // buffer through gll.
        bool isLoading = (*(int*)((byte*)ar + 24) & 1) != 0;
        uint remaining = (uint)nCount;
        byte* cursor = (byte*)pElements;
        while (remaining > 0u) {
            uint chunk = remaining < 134217727u ? remaining : 134217727u;
            uint byteCount = chunk * 16u;
            if (!isLoading) {
                gll(ar, cursor, byteCount);
            } else if (glk(ar, cursor, byteCount) != byteCount) {
                AfxThrowArchiveException(3, 0);
                break;
            }
            // The cursor advances by the bytes just handled, so the next chunk starts right after
            // the previous one.
            remaining = remaining - chunk;
            cursor = cursor + byteCount;
        }
    }
    /// <summary>
    /// Copies nCount 112-byte digit segments from pSrc to pDest. Each segment is copied as two
    /// 56-byte halves, both through gml. A zero count returns before the null checks, so null
    /// pointers pass in that case. The do-while expects a positive count, because it runs its body
    /// once before testing.
    /// </summary>
    internal static unsafe void CopyDigitSegments(CBCGPDigit.XSegment* pDest, CBCGPDigit.XSegment* pSrc, int nCount) {
        if (nCount != 0) {
            if (pDest == null || pSrc == null) {
                AfxThrowInvalidArgException();
            }
            byte* target = (byte*)pDest;
            byte* source = (byte*)pSrc;
            do {
                nCount = nCount - 1;
                gml((bfa*)target, (bfa*)source);
                gml((bfa*)(target + 56), (bfa*)(source + 56));
                target = target + 112;
                source = source + 112;
            } while (nCount != 0);
        }
    }
    /// <summary>
    /// Works like SerializeChartValues, but for 112-byte digit segments. The chunk limit of
    /// 19173961 keeps each byte count at 19173961 × 112 = 2147483632, just below int.MaxValue.
    /// </summary>
    internal static unsafe void SerializeDigitSegments(CArchive* ar, CBCGPDigit.XSegment* pElements, int nCount) {
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }
        bool isLoading = (*(int*)((byte*)ar + 24) & 1) != 0;
        uint remaining = (uint)nCount;
        byte* cursor = (byte*)pElements;
        while (remaining > 0u) {
            uint chunk = remaining < 19173961u ? remaining : 19173961u;
            uint byteCount = chunk * 112u;
            if (!isLoading) {
                gll(ar, cursor, byteCount);
            } else if (glk(ar, cursor, byteCount) != byteCount) {
                AfxThrowArchiveException(3, 0);
                break;
            }
            remaining = remaining - chunk;
            cursor = cursor + byteCount;
        }
    }
    internal static unsafe sbyte* PassThrough(sbyte* _Arg) {
        return _Arg;
    }
    /// <summary>
    /// Forwards the range and destination to ezb with a nonscalar tag and returns whatever pointer
    /// ezb returns. The overloads for int, ccSparseSet_Unit and Atom* do the same through ezd, ezf
    /// and ezi.
    /// </summary>
    internal static unsafe CDXStyle* UninitializedCopy(std.ca _First, std.ca _Last, CDXStyle* _Dest, std.vs* _Al) {
        return ezb(_First, _Last, _Dest, _Al, default(std._Nonscalar_ptr_iterator_tag));
    }
    /// <summary>
    /// Each PointerCategory overload returns an empty tag value. Its only content is its type:
    /// scalar for ints, doubles, chars and raw pointers, nonscalar for structured elements. Callers
    /// can pass it to DestroyRange, and every scalar-tagged DestroyRange overload is empty.
    /// </summary>
    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(CDXStyle* first, CDXStyle* last) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    internal static unsafe CDXStyle* PassThrough(CDXStyle* _Arg) {
        return _Arg;
    }
    internal static unsafe int* UninitializedCopy(std.cq _First, std.cq _Last, int* _Dest, std.wc* _Al) {
        return ezd(_First, _Last, _Dest, _Al, default(std._Nonscalar_ptr_iterator_tag));
    }
    internal static unsafe std._Scalar_ptr_iterator_tag PointerCategory(int* first, int* last) {
        return default(std._Scalar_ptr_iterator_tag);
    }
    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(std.fu* first, std.fu* last) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    internal static unsafe ccSparseSet_Unit* UninitializedCopy(std.cw _First, std.cw _Last, ccSparseSet_Unit* _Dest, std.xk* _Al) {
        return ezf(_First, _Last, _Dest, _Al, default(std._Nonscalar_ptr_iterator_tag));
    }
    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(ccSparseSet_Unit* first, ccSparseSet_Unit* last) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    internal static unsafe Atom** UninitializedCopy(std.dn _First, std.dn _Last, Atom** _Dest, std.zh* _Al) {
        return ezi(_First, _Last, _Dest, _Al, default(std._Nonscalar_ptr_iterator_tag));
    }
    internal static unsafe std._Scalar_ptr_iterator_tag PointerCategory(Atom** first, Atom** last) {
        return default(std._Scalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Takes no action for CDXStyle ranges, so the elements are left as they are.
    /// </summary>
    internal static unsafe void DestroyRange(CDXStyle* _First, CDXStyle* _Last, std.vs* _Al, std._Nonscalar_ptr_iterator_tag category) {
    }
    internal static unsafe void DestroyRange(int* _First, int* _Last, std.wc* _Al, std._Scalar_ptr_iterator_tag category) {
    }
    internal static unsafe std._Scalar_ptr_iterator_tag PointerCategory(double* first, double* last) {
        return default(std._Scalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Walks the range in 28-byte steps and clears each string element through
    /// DestroyThroughAllocator. _Last must be reachable from _First in whole 28-byte steps, or the
    /// loop never meets it.
    /// </summary>
    internal static unsafe void DestroyRange(std.fu* _First, std.fu* _Last, std.wo* _Al, std._Nonscalar_ptr_iterator_tag category) {
        while (_First != _Last) {
            DestroyThroughAllocator(_Al, _First);
            _First = (std.fu*)((byte*)_First + 28);
        }
    }
    internal static unsafe void DestroyRange(Atom** _First, Atom** _Last, std.zh* _Al, std._Scalar_ptr_iterator_tag category) {
    }
    internal static unsafe void DestroyRange(double* _First, double* _Last, std.wf* _Al, std._Scalar_ptr_iterator_tag category) {
    }
    internal static unsafe std._Scalar_ptr_iterator_tag PointerCategory(ModelGroupRecord** first, ModelGroupRecord** last) {
        return default(std._Scalar_ptr_iterator_tag);
    }
    internal static unsafe void DestroyRange(ModelGroupRecord** _First, ModelGroupRecord** _Last, std.wq* _Al, std._Scalar_ptr_iterator_tag category) {
    }
    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(cs.ke* first, cs.ke* last) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    internal static unsafe void DestroyRange(cs.ke* _First, cs.ke* _Last, std.wu* _Al, std._Nonscalar_ptr_iterator_tag category) {
    }
    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(cs.ir* first, cs.ir* last) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    internal static unsafe void DestroyRange(cs.ir* _First, cs.ir* _Last, std.ww* _Al, std._Nonscalar_ptr_iterator_tag category) {
    }
    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(FileCord* first, FileCord* last) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    internal static unsafe void DestroyRange(FileCord* _First, FileCord* _Last, std.wy* _Al, std._Nonscalar_ptr_iterator_tag category) {
    }
    internal static unsafe std._Scalar_ptr_iterator_tag PointerCategory(sbyte* first, sbyte* last) {
        return default(std._Scalar_ptr_iterator_tag);
    }
    internal static unsafe void DestroyRange(sbyte* _First, sbyte* _Last, std.vo* _Al, std._Scalar_ptr_iterator_tag category) {
    }
    internal static unsafe std._Scalar_ptr_iterator_tag PointerCategory(CXmlNode** first, CXmlNode** last) {
        return default(std._Scalar_ptr_iterator_tag);
    }
    internal static unsafe void DestroyRange(CXmlNode** _First, CXmlNode** _Last, std.xa* _Al, std._Scalar_ptr_iterator_tag category) {
    }
    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(cs.csIsotope* first, cs.csIsotope* last) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Steps through isotopes at 120 bytes each. Each one is handed to DestroyThroughAllocator,
    /// which calls dvb on it.
    /// </summary>
    internal static unsafe void DestroyRange(cs.csIsotope* _First, cs.csIsotope* _Last, std.xg* _Al, std._Nonscalar_ptr_iterator_tag category) {
        while (_First != _Last) {
            DestroyThroughAllocator(_Al, _First);
            _First = (cs.csIsotope*)((byte*)_First + 120);
        }
    }
    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(cs.csElement* first, cs.csElement* last) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Steps through elements at 520 bytes each. Each one goes to DestroyThroughAllocator, which
    /// calls fav.
    /// </summary>
    internal static unsafe void DestroyRange(cs.csElement* _First, cs.csElement* _Last, std.xi* _Al, std._Nonscalar_ptr_iterator_tag category) {
        while (_First != _Last) {
            DestroyThroughAllocator(_Al, _First);
            _First = (cs.csElement*)((byte*)_First + 520);
        }
    }
    /// <summary>
    /// Walks the units in 8-byte steps. The overload it calls for each unit has an empty body, so
    /// the walk changes no memory.
    /// </summary>
    internal static unsafe void DestroyRange(ccSparseSet_Unit* _First, ccSparseSet_Unit* _Last, std.xk* _Al, std._Nonscalar_ptr_iterator_tag category) {
        while (_First != _Last) {
            DestroyThroughAllocator(_Al, _First);
            _First = (ccSparseSet_Unit*)((byte*)_First + 8);
        }
    }
    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(MODensityCube* first, MODensityCube* last) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Steps through density cubes at 232 bytes each. Each one is passed to
    /// DestroyThroughAllocator, which calls faw.
    /// </summary>
    internal static unsafe void DestroyRange(MODensityCube* _First, MODensityCube* _Last, std.yk* _Al, std._Nonscalar_ptr_iterator_tag category) {
        while (_First != _Last) {
            DestroyThroughAllocator(_Al, _First);
            _First = (MODensityCube*)((byte*)_First + 232);
        }
    }
    internal static unsafe std._Scalar_ptr_iterator_tag PointerCategory(uint* first, uint* last) {
        return default(std._Scalar_ptr_iterator_tag);
    }
    internal static unsafe void DestroyRange(uint* _First, uint* _Last, std.agf* _Al, std._Scalar_ptr_iterator_tag category) {
    }
    internal static unsafe uint* ValueTypePointer(uint* value) {
        return null;
    }
    /// <summary>
    /// Writes the value at _Pval into _Count consecutive uints starting at _First; a count of zero
    /// writes nothing. The value is read again on every pass, so a _Pval that lies inside the
    /// target range sees its own earlier writes.
    /// </summary>
    internal static unsafe void UninitializedFill(uint* _First, uint _Count, uint* _Pval, std.agf* allocator, uint* valueType, std._Scalar_ptr_iterator_tag category) {
        uint* target = _First;
        for (uint remaining = _Count; remaining > 0u; remaining--) {
            *target = *_Pval;
            target++;
        }
    }
    internal static unsafe void DestroyObject(CDXStyle* _Ptr) {
    }
    internal static unsafe void DestroyObject(int* _Ptr) {
    }
    internal static unsafe void DestroyObject(Atom** _Ptr) {
    }
    internal static unsafe void DestroyAtomHandle(Atom** _Ptr) {
    }
    internal static unsafe void DestroyObject(std.ald* _Ptr) {
    }
    /// <summary>
    /// Casts the pointer to std.zm* and passes it to edo. No memory is freed here, unlike the
    /// DeletingDestructor overload for the same type.
    /// </summary>
    internal static unsafe void DestroyObject(std.xc* _Ptr) {
        edo((std.zm*)_Ptr);
    }
    /// <summary>
    /// Resets a string whose capacity is at byte 20 and whose length is at byte 16. The first field
    /// is freed as a pointer only when the capacity is 16 or more. Afterwards capacity 15, length 0
    /// and a zero first byte describe an empty string, so running this again frees nothing.
    /// </summary>
    internal static unsafe void DestroyObject(std.alg* _Ptr) {
        int* capacity = (int*)((byte*)_Ptr + 20);
        if (16u <= (uint)*capacity) {
            delete(*(void**)_Ptr);
        }
        *capacity = 15;
        *(int*)((byte*)_Ptr + 16) = 0;
        *(sbyte*)_Ptr = 0;
    }
    internal static unsafe void DestroyObject(ModelObject** _Ptr) {
    }
    /// <summary>
    /// Runs the same cleanup as DestroyObject. Bit 0 of flags then decides whether the instance
    /// itself is also freed. The pointer is returned either way, so when that bit is set the caller
    /// must not use the result.
    /// </summary>
    internal static unsafe void* DeletingDestructor(std.xc* instance, uint flags) {
        edo((std.zm*)instance);
        if ((flags & 1u) != 0u) {
            delete(instance);
        }
        return instance;
    }
    /// <summary>
    /// Runs the string reset first and frees the object only afterwards, because the heap buffer is
    /// reached through the object's own first field.
    /// </summary>
    internal static unsafe void* DeletingDestructor(std.alg* instance, uint flags) {
        int* capacity = (int*)((byte*)instance + 20);
        if (16u <= (uint)*capacity) {
            delete(*(void**)instance);
        }
        *capacity = 15;
        *(int*)((byte*)instance + 16) = 0;
        *(sbyte*)instance = 0;
        if ((flags & 1u) != 0u) {
            delete(instance);
        }
        return instance;
    }
    /// <summary>
    /// Uses the same reset as the other string cleanups: the buffer is freed only when the capacity
    /// is 16 or more. The std.att overload below repeats this layout exactly.
    /// </summary>
    internal static unsafe void DestroyString(std.alg* text) {
        int* capacity = (int*)((byte*)text + 20);
        if (16u <= (uint)*capacity) {
            delete(*(void**)text);
        }
        *capacity = 15;
        *(int*)((byte*)text + 16) = 0;
        *(sbyte*)text = 0;
    }
    internal static unsafe void DestroyString(std.att* text) {
        int* capacity = (int*)((byte*)text + 20);
        if (16u <= (uint)*capacity) {
            delete(*(void**)text);
        }
        *capacity = 15;
        *(int*)((byte*)text + 16) = 0;
        *(sbyte*)text = 0;
    }
    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(std.ca* iterator, CDXStyle** pointer) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(std.cq* iterator, int** pointer) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(std.cw* iterator, ccSparseSet_Unit** pointer) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    internal static unsafe void DestroyThroughAllocator(std.xk* _Alval, ccSparseSet_Unit* _Pdest) {
    }
    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(std.dn* iterator, Atom*** pointer) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Clears one 28-byte string element in place. DestroyRange relies on this for each element it
    /// visits.
    /// </summary>
    internal static unsafe void DestroyThroughAllocator(std.wo* _Alval, std.fu* _Pdest) {
        if (16u <= (uint)*(int*)((byte*)_Pdest + 20)) {
            delete(*(void**)_Pdest);
        }
        *(int*)((byte*)_Pdest + 20) = 15;
        *(int*)((byte*)_Pdest + 16) = 0;
        *(sbyte*)_Pdest = 0;
    }
    internal static unsafe void DestroyThroughAllocator(std.wu* _Alval, cs.ke* _Pdest) {
    }
    internal static unsafe void DestroyThroughAllocator(std.ww* _Alval, cs.ir* _Pdest) {
    }
    internal static unsafe void DestroyThroughAllocator(std.wy* _Alval, FileCord* _Pdest) {
    }
    internal static unsafe void DestroyThroughAllocator(std.xg* _Alval, cs.csIsotope* _Pdest) {
        dvb(_Pdest);
    }
    internal static unsafe void DestroyThroughAllocator(std.xi* _Alval, cs.csElement* _Pdest) {
        fav(_Pdest);
    }
    internal static unsafe void DestroyThroughAllocator(std.yk* _Alval, MODensityCube* _Pdest) {
        faw(_Pdest);
    }
    internal static unsafe void FillN(uint* _Dest, uint _Count, uint* _Val) {
        while (_Count > 0u) {
            *_Dest = *_Val;
            _Count = _Count - 1u;
            _Dest++;
        }
    }
    internal static unsafe ModelObject** PassThrough(ModelObject** _Arg) {
        return _Arg;
    }
    /// <summary>
    /// Copies the pointer *_Src into *_Pdest when the destination is not null. If the copy throws,
    /// constructed stays false and the finally block passes _Pdest to delete before the exception
    /// continues. A null destination skips the copy, yet still marks the value as constructed. The
    /// other ConstructWithAllocator, AllocatorConstruct and ConstructValue overloads follow this
    /// pattern.
    /// </summary>
    internal static unsafe void ConstructWithAllocator(std.ajo* _Alval, ModelObject** _Pdest, ModelObject** _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                *_Pdest = *_Src;
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete(_Pdest, _Pdest);
            }
        }
    }
    /// <summary>
    /// The iterator's first int holds its position. Adding 14 moves it one CDXStyle element
    /// forward, and the same iterator is returned so calls can be chained.
    /// </summary>
    internal static unsafe std.ca* Advance(std.ca* iterator) {
        *(int*)iterator = *(int*)iterator + 14;
        return iterator;
    }
    /// <summary>
    /// Performs the same in-place string reset as DestroyThroughAllocator. It frees only a buffer
    /// whose capacity is 16 or more.
    /// </summary>
    internal static unsafe void AllocatorDestroy(std.wo* allocator, std.fu* _Ptr) {
        if (16u <= (uint)*(int*)((byte*)_Ptr + 20)) {
            delete(*(void**)_Ptr);
        }
        *(int*)((byte*)_Ptr + 20) = 15;
        *(int*)((byte*)_Ptr + 16) = 0;
        *(sbyte*)_Ptr = 0;
    }
    internal static unsafe void AllocatorDestroy(std.wu* allocator, cs.ke* _Ptr) {
    }
    internal static unsafe void AllocatorDestroy(std.ww* allocator, cs.ir* _Ptr) {
    }
    internal static unsafe void AllocatorDestroy(std.wy* allocator, FileCord* _Ptr) {
    }
    internal static unsafe void AllocatorDestroy(std.xg* allocator, cs.csIsotope* _Ptr) {
        dvb(_Ptr);
    }
    internal static unsafe void AllocatorDestroy(std.xi* allocator, cs.csElement* _Ptr) {
        fav(_Ptr);
    }
    internal static unsafe void AllocatorDestroy(std.xk* allocator, ccSparseSet_Unit* _Ptr) {
    }
    internal static unsafe void AllocatorDestroy(std.yk* allocator, MODensityCube* _Ptr) {
        faw(_Ptr);
    }
    /// <summary>
    /// Moves the stored position forward by 4 bytes, one int element.
    /// </summary>
    internal static unsafe std.cq* Advance(std.cq* iterator) {
        *(int*)iterator = *(int*)iterator + 4;
        return iterator;
    }
    /// <summary>
    /// Reads the position stored at the start of the iterator and returns it as the address of the
    /// current Atom* slot.
    /// </summary>
    internal static unsafe Atom** Dereference(std.dn* iterator) {
        return *(Atom***)iterator;
    }
    internal static unsafe std.dn* Advance(std.dn* iterator) {
        *(int*)iterator = *(int*)iterator + 4;
        return iterator;
    }
    internal static unsafe void ConstructWithAllocator(std.wc* _Alval, int* _Pdest, int* _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                *_Pdest = *_Src;
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete(_Pdest, _Pdest);
            }
        }
    }
    internal static unsafe void ConstructWithAllocator(std.zh* _Alval, Atom** _Pdest, Atom** _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                *_Pdest = *_Src;
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete(_Pdest, _Pdest);
            }
        }
    }
    internal static unsafe void AllocatorConstruct(std.ajo* allocator, ModelObject** _Ptr, ModelObject** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete(_Ptr, _Ptr);
            }
        }
    }
    internal static unsafe void DestroyObject(std.fu* _Ptr) {
        if (16u <= (uint)*(int*)((byte*)_Ptr + 20)) {
            delete(*(void**)_Ptr);
        }
        *(int*)((byte*)_Ptr + 20) = 15;
        *(int*)((byte*)_Ptr + 16) = 0;
        *(sbyte*)_Ptr = 0;
    }
    internal static unsafe void DestroyObject(cs.ke* _Ptr) {
    }
    internal static unsafe void DestroyObject(cs.ir* _Ptr) {
    }
    internal static unsafe void DestroyObject(FileCord* _Ptr) {
    }
    internal static unsafe void DestroyObject(cs.csIsotope* _Ptr) {
        dvb(_Ptr);
    }
    internal static unsafe void DestroyObject(cs.csElement* _Ptr) {
        fav(_Ptr);
    }
    internal static unsafe void DestroyObject(ccSparseSet_Unit* _Ptr) {
    }
    internal static unsafe void DestroyObject(MODensityCube* _Ptr) {
        faw(_Ptr);
    }
    /// <summary>
    /// Passes the isotope to dvb before checking bit 0 of flags. A set bit then frees the isotope's
    /// own storage.
    /// </summary>
    internal static unsafe void* DeletingDestructor(cs.csIsotope* instance, uint flags) {
        dvb(instance);
        if ((flags & 1u) != 0u) {
            delete(instance);
        }
        return instance;
    }
    internal static unsafe void* DeletingDestructor(cs.csElement* instance, uint flags) {
        fav(instance);
        if ((flags & 1u) != 0u) {
            delete(instance);
        }
        return instance;
    }
    /// <summary>
    /// Has no per-object cleanup, so only bit 0 of flags matters: when set, the unit is freed;
    /// otherwise the call changes nothing.
    /// </summary>
    internal static unsafe void* DeletingDestructor(ccSparseSet_Unit* instance, uint flags) {
        if ((flags & 1u) != 0u) {
            delete(instance);
        }
        return instance;
    }
    internal static unsafe void* DeletingDestructor(MODensityCube* instance, uint flags) {
        faw(instance);
        if ((flags & 1u) != 0u) {
            delete(instance);
        }
        return instance;
    }
    internal static unsafe void AllocatorConstruct(std.wc* allocator, int* _Ptr, int* _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete(_Ptr, _Ptr);
            }
        }
    }
    internal static unsafe void AllocatorConstruct(std.zh* allocator, Atom** _Ptr, Atom** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete(_Ptr, _Ptr);
            }
        }
    }
    internal static unsafe int* PassThrough(int* _Arg) {
        return _Arg;
    }
    internal static unsafe ccSparseSet_Unit* PassThrough(ccSparseSet_Unit* _Arg) {
        return _Arg;
    }
    internal static unsafe Atom** PassThrough(Atom** _Arg) {
        return _Arg;
    }
    internal static unsafe void ConstructValue(int* _Ptr, int* _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete(_Ptr, _Ptr);
            }
        }
    }
    internal static unsafe void ConstructValue(Atom** _Ptr, Atom** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete(_Ptr, _Ptr);
            }
        }
    }
    /// <summary>
    /// Forwards straight to the ANSI SendMessageA. Message and parameters are passed unchanged, and
    /// the result is returned as is.
    /// </summary>
    internal static unsafe int SendMessage(HWND__* hWnd, uint Msg, uint wParam, int lParam) {
        return SendMessageA(hWnd, Msg, wParam, lParam);
    }
    internal static unsafe void SerializeObject(CObject* instance, CArchive* ar) {
    }
    internal static unsafe void DoDataExchange(CWnd* window, CDataExchange* pDX) {
    }
    /// <summary>
    /// The native window handle is read from byte offset 32 of the CWnd. Passing 0 to EnableWindow
    /// disables the window, while EnableControl passes 1 to enable it again.
    /// </summary>
    internal static unsafe void DisableControl(CWnd* window) {
        EnableWindow(*(HWND__**)((byte*)window + 32), 0);
    }
    internal static unsafe void EnableControl(CWnd* window) {
        EnableWindow(*(HWND__**)((byte*)window + 32), 1);
    }
    internal static unsafe void BoolFunction(std._Bool_struct* instance) {
    }
    /// <summary>
    /// Compares _Count bytes as unsigned values and returns -1 or 1 at the first difference, or 0
    /// if none differs. Because the bytes are unsigned, a byte of 200 sorts above 100, even though
    /// as sbyte 200 would be negative. A count of zero returns 0.
    /// </summary>
    internal static unsafe int CompareChars(sbyte* _First1, sbyte* _First2, uint _Count) {
        byte* left = (byte*)_First1;
        byte* right = (byte*)_First2;
        for (uint index = 0u; index < _Count; index++) {
            if (left[index] < right[index]) {
                return -1;
            }
            if (left[index] > right[index]) {
                return 1;
            }
        }
        return 0;
    }
    /// <summary>
    /// Searches the first _Count bytes for the character at _Ch using memchr. It returns a pointer
    /// to the first match, or null if there is none.
    /// </summary>
    internal static unsafe sbyte* FindChar(sbyte* _First, uint _Count, sbyte* _Ch) {
        return (sbyte*)memchr(_First, *_Ch, _Count);
    }
    /// <summary>
    /// Keeps only the low byte of the int: 321, which is 256 + 65, becomes 65.
    /// </summary>
    internal static unsafe sbyte ToCharType(int* _Meta) {
        return (sbyte)*_Meta;
    }
    /// <summary>
    /// The result is marshalled as a one-byte boolean.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool EqualIntType(int* _Left, int* _Right) {
        return *_Left == *_Right;
    }
    internal static int EndOfFile() {
        return -1;
    }
    internal static unsafe void DestroyFacet(std.locale.facet* facet) {
        gkp(facet);
    }
    /// <summary>
    /// The member at byte offset 96 is passed to fem. The same address, reinterpreted as std.mi,
    /// then goes to gnm, in that order.
    /// </summary>
    internal static unsafe void DestroyStream(std.iq* stream) {
        std.iq* member = (std.iq*)((byte*)stream + 96);
        fem(member);
        gnm((std.mi*)member);
    }
    /// <summary>
    /// Embeds the chart into the given parent window and sets it up for a wavelength plot. The
    /// parent is stored at byte offset 124 and the chart is reached through byte offset 116. Layout
    /// is suspended until the end, so the many property changes are applied in one pass.
    /// </summary>
    internal static unsafe void InitializeChart(CMyManagedCls* self, CWnd* pParent, int x, int y, int width, int height) {
        *(CWnd**)((byte*)self + 124) = pParent;
        bkr* chartRoot = (bkr*)((byte*)self + 116);
        fdz(chartRoot).SuspendLayout();
        System.IntPtr chartHandle = fdz(chartRoot).Handle;
        // Moves the chart's native window under the parent's handle, which is read from byte
        // offset 32 like the other CWnd accesses. Reading Handle creates the native window if it
        // does not exist yet.
        SetParent((HWND__*)chartHandle.ToPointer(), *(HWND__**)((byte*)pParent + 32));
        chartHandle = fdz(chartRoot).Handle;
        // Places the chart at the requested rectangle in the parent's coordinates. The final
        // argument of 1 asks for a repaint.
        MoveWindow((HWND__*)chartHandle.ToPointer(), x, y, width, height, 1);
        fdo(self);
        // Stores a new ChartEventHandler at byte offset 120, then reads it back through fed and
        // subscribes it. The order matters, because Subscribe can only be called once the handler
        // is stored.
        bks* handlerRoot = (bks*)((byte*)self + 120);
        fec(handlerRoot, new ChartEventHandler(self));
        fed(handlerRoot).Subscribe();
        fdz(chartRoot).BackGradientEndColor = System.Drawing.Color.FromArgb(128, 255, 128);
        // Index 0 is used for the chart area, the legend and the series alike, so the chart must
        // already hold at least one of each.
        Dundas.Charting.WinControl.ChartArea area = fdz(chartRoot).ChartAreas[0];
        area.AxisX.MajorGrid.Enabled = false;
        area.AxisX.MarksNextToAxis = false;
        // Turns on the secondary X and Y axes while hiding their labels, grid lines and tick
        // marks, so they draw only bare lines on the top and right edges.
        area.AxisX2.Enabled = Dundas.Charting.WinControl.AxisEnabled.True;
        area.AxisX2.LabelStyle.Enabled = false;
        area.AxisX2.MajorGrid.Enabled = false;
        area.AxisX2.MajorTickMark.Enabled = false;
        area.AxisY.MajorGrid.Enabled = false;
        area.AxisY2.Enabled = Dundas.Charting.WinControl.AxisEnabled.True;
        area.AxisY2.LabelStyle.Enabled = false;
        area.AxisY2.MajorGrid.Enabled = false;
        area.AxisY2.MajorTickMark.Enabled = false;
        area.AxisX.Margin = false;
        area.AxisX.Title = "Wavelength (nm)";
        area.AxisY.Title = "Absorptivity";
        // Sets the X cursor interval to 1, and with UserSelection turned on below, the user can
        // select a wavelength range in steps of one unit. Zooming is turned off, so a selection
        // does not rescale the axis.
        area.CursorX.Interval = 1d;
        fdz(chartRoot).Dock = System.Windows.Forms.DockStyle.Fill;
        fdz(chartRoot).Legends[0].Enabled = false;
        fdz(chartRoot).Series[0].Color = System.Drawing.Color.Black;
        area.CursorX.UserSelection = true;
        area.AxisX.View.Zoomable = false;
        fdz(chartRoot).ResumeLayout();
    }
    internal static unsafe void OnChartPaint(CMyManagedCls* self, Dundas.Charting.WinControl.ChartPaintEventArgs e) {
    }
    internal static unsafe void OnChartMouseDown(CMyManagedCls* self, System.Windows.Forms.MouseEventArgs e) {
    }
    internal static unsafe void OnChartMouseUp(CMyManagedCls* self, System.Windows.Forms.MouseEventArgs e) {
    }
}
