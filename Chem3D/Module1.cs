/*
 * Small helpers that work on native object layouts through raw pointers and fixed byte offsets:
 * copy constructors, destructors, assignments and accessors for COM strings and variants, handles,
 * registry keys, GDI+ value types, ranges, colors, grids and orbital surfaces. Pointers inside
 * these layouts are stored as 32-bit ints, so every field is reached by offset rather than by
 * member. CRT and COM failure codes are turned into thrown exceptions by error switches or by
 * CMS_ThrowCom. The CHandle and CRegKey copy constructors move the handle and leave the source
 * empty.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
    [SpecialName]
    internal static unsafe std._Exception_ptr* ExceptionPtrCopyConstruct(std._Exception_ptr* self, std._Exception_ptr* _Rhs)
    {
        // The copy is delegated entirely to __ExceptionPtrCopy; self is returned so the call can
        // be chained like a constructor.
        __ExceptionPtrCopy((void*)self, (void*)_Rhs);
        return self;
    }
    /// <summary>
    /// Placement form of new: it allocates nothing and simply hands back the caller's storage, so
    /// the object is built in place at _Where.
    /// </summary>
    internal static unsafe void* @new(uint size, void* _Where)
    {
        return _Where;
    }

    /// <summary>
    /// Placement delete matches the placement new above and has nothing to release, because that
    /// storage was never allocated here.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place)
    {
    }
    internal static unsafe char* wmemmove(char* _S1, char* _S2, uint _N)
    {
        // The count is in 2-byte characters, so shifting left by one turns it into a byte count
        // for memmove; for example, 5 characters become 10 bytes.
        return (char*)memmove((void*)_S1, (void*)_S2, _N << 1);
    }

    internal static unsafe char* WideCharMove(char* _First1, char* _First2, uint _Count)
    {
        // Same conversion as wmemmove: _Count characters times 2 bytes each, moved with overlap
        // allowed.
        return (char*)memmove((void*)_First1, (void*)_First2, _Count << 1);
    }

    internal static unsafe void WideCharAssign(char* _Left, char* _Right)
    {
        *(ushort*)_Left = *(ushort*)_Right;
    }

    /// <summary>
    /// Counts the bytes before the terminating zero, so "abc" gives 3 and an empty string gives 0
    /// without entering the loop.
    /// </summary>
    internal static unsafe uint NarrowCharLength(sbyte* _First)
    {
        sbyte* _Next1;
        _Next1 = _First;
        // The first byte is checked separately, so a string that starts with its terminator
        // returns at once with length 0.
        if (*_First != 0)
            do
                _Next1 += 1;
            while (*_Next1 != 0);
        // The pointer difference is the count of non-zero bytes that were scanned.
        return (uint)(_Next1 - _First);
    }

    internal static unsafe sbyte* NarrowCharMove(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        // Narrow characters are one byte each, so the count goes to memmove unchanged.
        return (sbyte*)memmove((void*)_First1, (void*)_First2, _Count);
    }

    internal static unsafe void NarrowCharAssign(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    /// <summary>
    /// Iterator debugging is not tracked for this base, so adopting a parent records nothing.
    /// </summary>
    internal static unsafe void IteratorBase0Adopt(std._Iterator_base0* self, void* parent)
    {
    }

    /// <summary>
    /// Both 32-bit words of the new iterator are set to zero first, so don always starts from an
    /// empty iterator before it works with _Right.
    /// </summary>
    [SpecialName]
    internal static unsafe std._Iterator_base12* IteratorBase12CopyConstruct(std._Iterator_base12* self, std._Iterator_base12* _Right)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        don(self, _Right);
        return self;
    }

    internal static unsafe void IteratorBase12Destruct(std._Iterator_base12* self)
    {
    }

    internal static unsafe void IteratorBase12Orphan(std._Iterator_base12* self)
    {
    }

    /// <summary>
    /// Copying keeps no state from other; the new object is returned as it stands.
    /// </summary>
    [SpecialName]
    internal static unsafe std.fs* FsCopyConstruct(std.fs* self, std.fs* other)
    {
        return self;
    }

    /// <summary>
    /// The runtime_error, system_error and failure destructors all pass the object on as its
    /// exception base to gmu, so they share one teardown path.
    /// </summary>
    internal static unsafe void RuntimeErrorDestruct(std.runtime_error* self)
    {
        gmu((std.exception*)self);
    }

    /// <summary>
    /// The first word of the locale is copied into the new object and then passed to gkt. The copy
    /// depends on that call rather than on a plain bit copy.
    /// </summary>
    [SpecialName]
    internal static unsafe std.locale* LocaleCopyConstruct(std.locale* self, std.locale* _Right)
    {
        int n;
        n = *(int*)_Right;
        *(int*)self = n;
        gkt(n);
        return self;
    }

    internal static unsafe void SystemErrorDestruct(std.system_error* self)
    {
        gmu((std.exception*)self);
    }

    internal static unsafe void IosFailureDestruct(std.ios_base.failure* self)
    {
        gmu((std.exception*)self);
    }

    /// <summary>
    /// Maps a CRT error code to MFC exceptions. 0 and 80 pass through unchanged without throwing,
    /// 12 goes to the memory exception, and 22, 34 and every other value go to the invalid-argument
    /// exception.
    /// </summary>
    internal static int AfxCrtErrorCheck(int error)
    {
        switch (error)
        {
            case 0:
            case 80:
                return error;
            case 12:
                AfxThrowMemoryException();
                AfxThrowInvalidArgException();
                return error;
            case 22:
            case 34:
                AfxThrowInvalidArgException();
                return error;
            default:
                AfxThrowInvalidArgException();
                return 0;
        }
    }

    internal static unsafe void AtlMixedCheck(Inconsistent_definition_of_symbol__ATL_MIXED._Please_define_it_the_same_throughout_your_project* self)
    {
    }

    /// <summary>
    /// The single HRESULT value compared here is raised as an MFC memory exception; any other
    /// value, including that one if control returns, is raised as an OLE exception that carries hr.
    /// </summary>
    internal static void CMS_ThrowCom(int hr)
    {
        bool flag = hr == -2147024882;
        if (flag)
        {
            AfxThrowMemoryException();
        }
        AfxThrowOleException(hr);
    }

    /// <summary>
    /// memcpy_s copies at most _S1max bytes into _S1. Its return code is mapped the same way as in
    /// AfxCrtErrorCheck: 0 and 80 return quietly, 12 raises the memory exception, and the rest
    /// raise invalid-argument exceptions.
    /// </summary>
    internal static unsafe void CheckedMemcpy(void* _S1, uint _S1max, void* _S2, uint _N)
    {
        switch (memcpy_s(_S1, _S1max, _S2, _N))
        {
            case 0:
            case 80:
                break;
            case 12:
                AfxThrowMemoryException();
                AfxThrowInvalidArgException();
                AfxThrowInvalidArgException();
                break;
            case 22:
            case 34:
                AfxThrowInvalidArgException();
                AfxThrowInvalidArgException();
                break;
            default:
                AfxThrowInvalidArgException();
                break;
        }
    }

    /// <summary>
    /// Deep-copies the source BSTR so the two objects never share a string. A null source yields a
    /// null copy, while a non-null source is reallocated with its byte length kept.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.CComBSTR* ComBstrCopyConstruct(ATL.CComBSTR* self, ATL.CComBSTR* src)
    {
        char* value;
        nint refValue;
        uint num;

        // The first word of a CComBSTR is the BSTR pointer itself, stored as a 32-bit value.
        num = *(uint*)src;
        if (num == 0U)
        {
            value = null;
        }
        else if (num != 0U)
        {
            value = SysAllocStringByteLen(*(sbyte**)src, SysStringByteLen(num));
        }
        else
        {
            value = SysAllocStringByteLen(null, 0);
        }

        *(int*)self = (int)value;

        refValue = (int)value;

        // A null result is only an error when the source was non-null. In that case the
        // memory-failure HRESULT is passed to CMS_ThrowCom, which turns it into a memory
        // exception.
        if (*(int*)src != 0 && refValue == 0)
        {
            CMS_ThrowCom(-2147024882);
        }

        return self;
    }

    /// <summary>
    /// Returns a freshly allocated copy of the held string, or null when nothing is held. The
    /// caller owns the result and must free it.
    /// </summary>
    internal static unsafe char* ComBstrCopy(ATL.CComBSTR* self)
    {
        uint num = (uint)(*(int*)(void*)self);
        char* result;
        char* value;
        if (num == 0U)
        {
            result = null;
            return result;
        }
        else if (num != 0U)
        {
            value = SysAllocStringByteLen(*(sbyte**)(void*)self, SysStringByteLen(num));
        }
        else
        {
            value = SysAllocStringByteLen(null, 0);
        }

        result = value;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ComBstrIsNull(ATL.CComBSTR* self)
    {
        // Null means the stored pointer word is zero.
        return *(int*)self == 0;
    }

    internal static unsafe void ComBstrFree(ATL.CComBSTR* self)
    {
        // The held pointer is handed to SysFreeString. The stored word is not changed here.
        SysFreeString(*(sbyte**)self);
    }

    /// <summary>
    /// Sets the first 16-bit field, the VARIANT type tag, to zero before copying. VariantCopy
    /// clears its destination first, so it must see a valid empty variant rather than leftover
    /// memory.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.CComVariant* ComVariantCopyConstruct(ATL.CComVariant* self, ATL.CComVariant* varSrc)
    {
        *(short*)self = 0;

        int result = VariantCopy((tagVARIANT*)self, (tagVARIANT*)varSrc);
        // When the copy fails, the object keeps a record of the failure: type value 10 in the tag
        // and the failing HRESULT at offset 8. Then the error is thrown through CMS_ThrowCom.
        bool flag = result < 0;
        if (flag)
        {
            *(short*)self = 10;
            *(int*)((nint)self + 8) = result;
            CMS_ThrowCom(result);
        }
        return self;
    }

    internal static unsafe int ComVariantCopyRaw(ATL.CComVariant* self, tagVARIANT* pSrc)
    {
        // Raw form: the HRESULT is returned to the caller and nothing is thrown or recorded.
        return VariantCopy((tagVARIANT*)self, pSrc);
    }

    /// <summary>
    /// Used on an object that is already initialized, so the type tag is not reset first. On
    /// failure it records and throws the same way as the copy constructor.
    /// </summary>
    internal static unsafe void ComVariantInternalCopy(ATL.CComVariant* self, tagVARIANT* pSrc)
    {
        int num = VariantCopy((tagVARIANT*)self, pSrc);
        bool flag = num < 0;
        if (flag)
        {
            *(short*)self = 10;
            *(int*)((nint)self + 8) = num;
            CMS_ThrowCom(num);
        }
    }

    [SpecialName]
    internal static unsafe ATL.CFileTimeSpan* FileTimeSpanCopyConstruct(ATL.CFileTimeSpan* self, ATL.CFileTimeSpan* span)
    {
        *(long*)self = *(long*)span;
        return self;
    }

    /// <summary>
    /// All four 32-bit coordinates start at zero, giving an empty rectangle.
    /// </summary>
    internal static unsafe CRect* RectConstruct(CRect* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        return self;
    }

    internal static int _AfxInitManaged()
    {
        return 0;
    }

    internal static unsafe CObject* ObjectConstruct(CObject* self)
    {
        return self;
    }

    internal static unsafe void ObjectDestruct(CObject* self)
    {
    }

    internal static unsafe void ObjectAssertValid(CObject* self)
    {
    }

    internal static unsafe void ObjectDump(CObject* self, CDumpContext* dc)
    {
    }

    /// <summary>
    /// Returns 1 when bit 0 of the flags word at offset 24 is clear and 0 when it is set. For
    /// example, flags 0x1 give 0 and flags 0x0 give 1.
    /// </summary>
    internal static unsafe int ArchiveIsStoring(CArchive* self)
    {
        return ~*(int*)((nint)self + 24) & 1;
    }

    [SpecialName]
    internal static unsafe CArchive* ArchiveCopyConstruct(CArchive* self, CArchive* arSrc)
    {
        // Only the field at offset 20 is touched, through gle. No other state is copied from
        // arSrc.
        gle((ATL.go*)((nint)self + 20));
        return self;
    }

    /// <summary>
    /// Reads exactly nCount bytes through glk. A short read raises an archive exception with code
    /// 3, so callers never see a partly filled buffer as a success.
    /// </summary>
    internal static unsafe void ArchiveEnsureRead(CArchive* self, void* lpBuf, uint nCount)
    {
        bool flag = glk(self, lpBuf, nCount) != nCount;
        if (flag)
        {
            AfxThrowArchiveException(3, null);
        }
    }

    [SpecialName]
    internal static unsafe CDumpContext* DumpContextCopyConstruct(CDumpContext* self, CDumpContext* dcSrc)
    {
        return self;
    }

    internal static unsafe void* PlexData(CPlex* self)
    {
        // The data of a plex block begins 4 bytes past its start, just after the header word.
        return (void*)((nint)self + 4);
    }

    internal static void ComCheckError(int hr)
    {
        // A negative HRESULT means failure, so only failures reach _com_issue_error; zero and
        // positive success codes return quietly.
        if (hr < 0)
        {
            _com_issue_error(hr);
        }
    }

    /// <summary>
    /// Copies share one data block instead of copying the text. The pointer is copied and the
    /// reference count at offset 8 inside that block is raised atomically, which keeps the block
    /// alive for both owners.
    /// </summary>
    [SpecialName]
    internal static unsafe _bstr_t* BstrTCopyConstruct(_bstr_t* self, _bstr_t* s)
    {
        int num;
        num = *(int*)s;
        *(int*)self = num;
        // A null pointer means no shared block exists, so there is no count to raise.
        if (num != 0)
        {
            InterlockedIncrement(num + 8);
        }
        return self;
    }

    /// <summary>
    /// Raises the shared block's count by the same rule as the copy constructor, and skips the step
    /// when no block is attached.
    /// </summary>
    internal static unsafe void BstrTAddRef(_bstr_t* self)
    {
        uint num = (uint)(*(int*)self);
        if (num != 0U)
        {
            InterlockedIncrement(num + 8U);
        }
    }

    /// <summary>
    /// The reference count lives at offset 8 of the data block. The value returned is the one read
    /// back after the interlocked increment.
    /// </summary>
    internal static unsafe uint BstrDataAddRef(_bstr_t.Data_t* self)
    {
        _bstr_t.Data_t* ptr;
        ptr = (_bstr_t.Data_t*)((nint)self + 8);
        InterlockedIncrement((int*)ptr);
        return *(uint*)ptr;
    }

    [SpecialName]
    internal static unsafe _variant_t* VariantTCopyConstruct(_variant_t* self, _variant_t* varSrc)
    {
        // VariantInit first puts the destination into a valid empty state, which VariantCopy needs
        // before it clears and fills it. A negative result is raised through _com_issue_error.
        VariantInit((tagVARIANT*)self);
        int result = VariantCopy((tagVARIANT*)self, (tagVARIANT*)varSrc);
        bool flag = result < 0;
        if (flag)
        {
            _com_issue_error(result);
        }
        return self;
    }

    /// <summary>
    /// A move rather than a copy: the handle word is taken from h and h is zeroed, so exactly one
    /// object owns the handle at a time.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.CHandle* HandleCopyConstruct(ATL.CHandle* self, ATL.CHandle* h)
    {
        void* value = (void*)(*(int*)h);
        *(int*)h = 0;
        *(int*)self = (int)value;
        return self;
    }

    /// <summary>
    /// Stores the handle as is, without releasing any handle that was held before.
    /// </summary>
    internal static unsafe void HandleAttach(ATL.CHandle* self, void* h)
    {
        *(int*)self = (int)h;
    }

    /// <summary>
    /// Gives up ownership by returning the handle and zeroing the field, so the object no longer
    /// refers to it.
    /// </summary>
    internal static unsafe void* HandleDetach(ATL.CHandle* self)
    {
        int value = *(int*)self;
        *(int*)self = 0;
        return (void*)value;
    }

    /// <summary>
    /// Moves the key handle from key to self. The words at offsets 4 and 8 are cleared on both
    /// objects, so no extra state follows the key.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.CRegKey* RegKeyCopyConstruct(ATL.CRegKey* self, ATL.CRegKey* key)
    {
        HKEY__* value = (HKEY__*)(*(int*)key);
        *(int*)key = 0;
        *(int*)((nint)key + 4) = 0;
        *(int*)((nint)key + 8) = 0;
        *(int*)self = (int)value;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Returns the key and clears all three words, leaving the object empty.
    /// </summary>
    internal static unsafe HKEY__* RegKeyDetach(ATL.CRegKey* self)
    {
        int value = *(int*)self;
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return (HKEY__*)value;
    }

    /// <summary>
    /// Stores hKey and clears the two trailing words. Any key held before is not closed here.
    /// </summary>
    internal static unsafe void RegKeyAttach(ATL.CRegKey* self, HKEY__* hKey)
    {
        *(int*)self = (int)hKey;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }

    [SpecialName]
    internal static unsafe Gdiplus.SizeF* SizeFCopyConstruct(Gdiplus.SizeF* self, Gdiplus.SizeF* size)
    {
        *(float*)self = *(float*)size;
        *(float*)((nint)self + 4) = *(float*)((nint)size + 4);
        return self;
    }

    [SpecialName]
    internal static unsafe Gdiplus.Size* SizeCopyConstruct(Gdiplus.Size* self, Gdiplus.Size* size)
    {
        *(int*)self = *(int*)size;
        *(int*)((nint)self + 4) = *(int*)((nint)size + 4);
        return self;
    }

    [SpecialName]
    internal static unsafe Gdiplus.PointF* PointFCopyConstruct(Gdiplus.PointF* self, Gdiplus.PointF* point)
    {
        *(float*)self = *(float*)point;
        *(float*)((nint)self + 4) = *(float*)((nint)point + 4);
        return self;
    }

    [SpecialName]
    internal static unsafe Gdiplus.Point* PointCopyConstruct(Gdiplus.Point* self, Gdiplus.Point* point)
    {
        *(int*)self = *(int*)point;
        *(int*)((nint)self + 4) = *(int*)((nint)point + 4);
        return self;
    }

    /// <summary>
    /// The clone handle is written straight into self's first word by GdipCloneStringFormat. The
    /// status it returns is kept at offset 4, so a failed clone shows up as a non-zero status on
    /// the new object.
    /// </summary>
    [SpecialName]
    internal static unsafe Gdiplus.StringFormat* StringFormatCopyConstruct(Gdiplus.StringFormat* self, Gdiplus.StringFormat* source)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = (int)GdipCloneStringFormat((Gdiplus.GpStringFormat*)(*(int*)source), (Gdiplus.GpStringFormat**)self);
        return self;
    }

    /// <summary>
    /// Wraps an existing native path by storing its pointer in the first word.
    /// </summary>
    internal static unsafe void GraphicsPathConstruct(Gdiplus.GraphicsPath* self, Gdiplus.GpPath* nativePath)
    {
        *(int*)self = (int)nativePath;
    }

    /// <summary>
    /// A non-zero status is saved at offset 4 and returned. Ok is returned without overwriting, so
    /// an earlier failure stays recorded.
    /// </summary>
    internal static unsafe Gdiplus.Status GraphicsPathSetStatus(Gdiplus.GraphicsPath* self, Gdiplus.Status status)
    {
        bool flag = (int)status != 0;
        Gdiplus.Status result;
        if (flag)
        {
            *(int*)((nint)self + 4) = (int)status;
            result = status;
        }
        else
        {
            result = Gdiplus.Status.Ok;
        }
        return result;
    }

    /// <summary>
    /// The segment is two 56-byte parts, and each part is passed to gml on its own.
    /// </summary>
    internal static unsafe CBCGPDigit.XSegment* XSegmentCopyConstruct(CBCGPDigit.XSegment* self, CBCGPDigit.XSegment* segment)
    {
        gml((bfa*)self, (bfa*)segment);
        gml((bfa*)((nint)self + 56), (bfa*)((nint)segment + 56));
        return self;
    }

    /// <summary>
    /// Copies the leading int, the two doubles and the brushes at offsets 24 and 544. The point at
    /// offset 1064 is not copied but set to (0, 0, 0) through gkv.
    /// </summary>
    internal static unsafe void ArrowCopy(CBCGPDiagramConnector.Arrow* self, CBCGPDiagramConnector.Arrow* src)
    {
        *(int*)self = *(int*)src;
        *(double*)((nint)self + 8) = *(double*)((nint)src + 8);
        *(double*)((nint)self + 16) = *(double*)((nint)src + 16);
        glb((CBCGPBrush*)((nint)self + 24), (CBCGPBrush*)((nint)src + 24));
        glb((CBCGPBrush*)((nint)self + 544), (CBCGPBrush*)((nint)src + 544));
        gkv((CBCGPPoint*)((nint)self + 1064), 0.0, 0.0, 0.0);
    }

    /// <summary>
    /// The default form sets all four ints to zero; the overload below copies them one by one from
    /// r.
    /// </summary>
    internal static unsafe RECT2D* Rect2DConstruct(RECT2D* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        return self;
    }

    [SpecialName]
    internal static unsafe RECT2D* Rect2DConstruct(RECT2D* self, RECT2D* r)
    {
        *(int*)self = *(int*)r;
        *(int*)((nint)self + 4) = *(int*)((nint)r + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)r + 8);
        *(int*)((nint)self + 12) = *(int*)((nint)r + 12);
        return self;
    }

    /// <summary>
    /// Both 32-bit fields start at zero.
    /// </summary>
    internal static unsafe CSWTime* SWTimeConstruct(CSWTime* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        return self;
    }

    [SpecialName]
    internal static unsafe CDXFloat64Point3D* Float64Point3DCopyConstruct(CDXFloat64Point3D* self, CDXFloat64Point3D* src)
    {
        *(double*)self = *(double*)src;
        *(double*)((nint)self + 8) = *(double*)((nint)src + 8);
        *(double*)((nint)self + 16) = *(double*)((nint)src + 16);
        return self;
    }

    /// <summary>
    /// The CDXObject helpers that follow are default hooks: destruct, set text, apply fonts and
    /// collect fonts do nothing, and IsEnabled always reports true.
    /// </summary>
    internal static unsafe void CdxObjectDestruct(CDXObject* self)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CdxObjectIsEnabled(CDXObject* self)
    {
        return true;
    }

    internal static unsafe void CdxObjectSetText(CDXObject* self, CDXString* inString)
    {
    }

    internal static unsafe void CdxObjectApplyFontTable(CDXObject* self, CDXFontTable* inFontTable)
    {
    }

    internal static unsafe void CdxObjectCollectFonts(CDXObject* self, CDXFontTable* inFontTable)
    {
    }

    /// <summary>
    /// Copies the 16-bit field and the int at offset 4. The string at offset 8 is first put into
    /// the empty state (15 at +20, 0 at +16, a zero first byte) and only then handed to edp with
    /// other's string, 0 and uint.MaxValue.
    /// </summary>
    [SpecialName]
    internal static unsafe CDXFontTableEntry* FontTableEntryCopyConstruct(CDXFontTableEntry* self, CDXFontTableEntry* other)
    {
        *(ushort*)self = *(ushort*)other;
        *(int*)((nint)self + 4) = *(int*)((nint)other + 4);
        std.fu* name = (std.fu*)((nint)self + 8);
        *(int*)((nint)name + 20) = 15;
        *(int*)((nint)name + 16) = 0;
        *(sbyte*)name = 0;
        edp(name, (std.fu*)((nint)other + 8), 0U, uint.MaxValue);
        return self;
    }

    /// <summary>
    /// When the word at offset 20 is 16 or more, the first word is a separately allocated buffer
    /// that must be deleted. After that the string is reset to its empty state.
    /// </summary>
    internal static unsafe void* StringScalarDelete(std.fu* self, uint flags)
    {
        bool flag = 16U <= (uint)(*(int*)((nint)self + 20));
        if (flag)
        {
            delete(*(int*)self);
        }
        *(int*)((nint)self + 20) = 15;
        *(int*)((nint)self + 16) = 0;
        *(sbyte*)self = 0;
        // Bit 0 of flags decides whether the object's own memory is released as well. With bit 0
        // clear, only its contents are reset. self is returned in both cases.
        bool flag2 = (flags & 1U) != 0U;
        if (flag2)
        {
            delete((void*)self);
        }
        return (void*)self;
    }

    /// <summary>
    /// The four range helpers copy two ints or two doubles field by field and return the
    /// destination, so assignments can be chained.
    /// </summary>
    [SpecialName]
    internal static unsafe cs.csRange* RangeCopyConstruct(cs.csRange* self, cs.csRange* op2)
    {
        *(int*)self = *(int*)op2;
        *(int*)((nint)self + 4) = *(int*)((nint)op2 + 4);
        return self;
    }

    internal static unsafe cs.csRange* RangeAssign(cs.csRange* self, cs.csRange* op2)
    {
        *(int*)self = *(int*)op2;
        *(int*)((nint)self + 4) = *(int*)((nint)op2 + 4);
        return self;
    }

    [SpecialName]
    internal static unsafe cs.csRange_double* RangeDoubleCopyConstruct(cs.csRange_double* self, cs.csRange_double* op2)
    {
        *(double*)self = *(double*)op2;
        *(double*)((nint)self + 8) = *(double*)((nint)op2 + 8);
        return self;
    }

    internal static unsafe cs.csRange_double* RangeDoubleAssign(cs.csRange_double* self, cs.csRange_double* op2)
    {
        *(double*)self = *(double*)op2;
        *(double*)((nint)self + 8) = *(double*)((nint)op2 + 8);
        return self;
    }

    /// <summary>
    /// The three color bytes start at zero; SWColorCopy below copies all three from rhs.
    /// </summary>
    internal static unsafe CSWColor* SWColorConstruct(CSWColor* self)
    {
        *(sbyte*)self = 0;
        *(sbyte*)((nint)self + 1) = 0;
        *(sbyte*)((nint)self + 2) = 0;
        return self;
    }

    internal static unsafe CSWColor* SWColorCopy(CSWColor* self, CSWColor* rhs)
    {
        *(byte*)self = *(byte*)rhs;
        *(byte*)((nint)self + 1) = *(byte*)((nint)rhs + 1);
        *(byte*)((nint)self + 2) = *(byte*)((nint)rhs + 2);
        return self;
    }

    /// <summary>
    /// The three DestroyContainer helpers each pass the object as a different container type, to
    /// ebr, ebx and ecf.
    /// </summary>
    internal static unsafe void DestroyContainerJe(std.je* self)
    {
        ebr((std.qr*)self);
    }

    internal static unsafe void DestroyContainerJf(std.jf* self)
    {
        ebx((std.qu*)self);
    }

    /// <summary>
    /// When the first word holds a buffer, gks runs on the container before the buffer is deleted.
    /// All three words are then zeroed whether or not a buffer was held.
    /// </summary>
    internal static unsafe void ValenceListTidy(cs.csValenceList* self)
    {
        if (*(int*)self != 0)
        {
            gks((std._Container_base0*)self);
            delete(*(int*)self);
        }
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }

    internal static unsafe void DestroyContainerJq(std.jq* self)
    {
        ecf((std.ri*)self);
    }

    internal static unsafe void SparseSetUnitDestruct(ccSparseSet_Unit* self)
    {
    }

    /// <summary>
    /// Copies the two string fields at offsets 0 and 28 through edp, then the int at 56 and the
    /// doubles at 64 and 72.
    /// </summary>
    internal static unsafe ColorByAtomProp* ColorByAtomPropCopy(ColorByAtomProp* self, ColorByAtomProp* other)
    {
        edp((std.fu*)self, (std.fu*)other, 0U, uint.MaxValue);
        edp((std.fu*)((nint)self + 28), (std.fu*)((nint)other + 28), 0U, uint.MaxValue);
        *(int*)((nint)self + 56) = *(int*)((nint)other + 56);
        *(double*)((nint)self + 56 + 8) = *(double*)((nint)other + 56 + 8);
        *(double*)((nint)self + 56 + 8 + 8) = *(double*)((nint)other + 56 + 8 + 8);
        return self;
    }

    /// <summary>
    /// Copies the int at offset 0 and the doubles at offsets 8 and 16.
    /// </summary>
    internal static unsafe ColorSpectra* ColorSpectraCopy(ColorSpectra* self, ColorSpectra* other)
    {
        *(int*)self = *(int*)other;
        *(double*)((nint)self + 8) = *(double*)((nint)other + 8);
        *(double*)((nint)self + 8 + 8) = *(double*)((nint)other + 8 + 8);
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AutoStringIsNull(AutoString* self)
    {
        return *(int*)self == 0;
    }

    /// <summary>
    /// Replaces the held string. A null s frees the current one and leaves the word null. A
    /// negative len takes the whole text through eab. Otherwise at most len bytes of s are copied.
    /// </summary>
    internal static unsafe void AutoStringSet(AutoString* self, sbyte* s, int len)
    {
        bool flag = s == null;
        if (flag)
        {
            uint current = (uint)(*(int*)self);
            bool flag2 = 0U != current;
            if (flag2)
            {
                std.fu* ptr = (std.fu*)current;
                // When the word at offset 20 is 16 or more, the held object's separate buffer is
                // freed first. Its header is then reset and the object itself is deleted.
                bool flag3 = 16U <= (uint)(*(int*)((nint)ptr + 20));
                if (flag3)
                {
                    delete(*(int*)ptr);
                }
                *(int*)((nint)ptr + 20) = 15;
                *(int*)((nint)ptr + 16) = 0;
                *(sbyte*)ptr = 0;
                delete((void*)ptr);
            }
            *(int*)self = 0;
        }
        else
        {
            bool negativeLength = len < 0;
            if (negativeLength)
            {
                // 28 bytes is the size of the held string object. If building it throws, the
                // finally block deletes the raw buffer, because constructed is still false.
                std.fu* buffer = (std.fu*)@new(28U);
                bool constructed = false;
                std.fu* result;
                try
                {
                    if (buffer != null)
                    {
                        result = eab(buffer, s);
                        constructed = true;
                    }
                    else
                    {
                        result = null;
                        constructed = true;
                    }
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)buffer);
                    }
                }
                // The new string, or null when allocation gave null, is handed to ect together
                // with self.
                ect((std.rz*)self, result);
            }
            else
            {
                // Measures s up to its terminator, the same way NarrowCharLength does.
                sbyte* end = s;
                if (*s != 0)
                {
                    do
                        end += 1;
                    while (*end != 0);
                }
                int textLength = (int)(end - s);
                std.fu* buffer = (std.fu*)@new(28U);
                bool constructed = false;
                std.fu* result;
                try
                {
                    if (buffer != null)
                    {
                        int count;
                        // The copy length is the smaller of len and the text length. For "abcdef",
                        // len 3 copies 3 bytes and len 10 copies 6.
                        if (len < textLength)
                        {
                            count = len;
                        }
                        else
                        {
                            count = textLength;
                        }
                        *(int*)((nint)buffer + 20) = 15;
                        *(int*)((nint)buffer + 16) = 0;
                        *(sbyte*)buffer = 0;
                        edp(buffer, s, (uint)count);
                        result = buffer;
                        constructed = true;
                    }
                    else
                    {
                        result = null;
                        constructed = true;
                    }
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)buffer);
                    }
                }
                ect((std.rz*)self, result);
            }
        }
    }

    /// <summary>
    /// Frees the string object that the first word points to, together with its separate buffer
    /// when the word at offset 20 is 16 or more. The first word itself is left as is.
    /// </summary>
    internal static unsafe void AutoListDestruct(ju* self)
    {
        std.fu* ptr;
        ptr = (std.fu*)(*(int*)self);
        bool flag = ptr != null;
        if (flag)
        {
            bool flag2 = 16U <= (uint)(*(int*)((nint)ptr + 20));
            if (flag2)
            {
                delete(*(int*)ptr);
            }

            *(int*)((nint)ptr + 20) = 15;
            *(int*)((nint)ptr + 16) = 0;
            *(sbyte*)ptr = 0;
            delete((void*)ptr);
        }
    }

    /// <summary>
    /// The grid sits at offset 8, so its vector is at offset 20 of the cube. The teardown matches
    /// Grid3DDestruct.
    /// </summary>
    internal static unsafe void DensityCubeDestruct(DensityCube* self)
    {
        Grid3D* grid = (Grid3D*)((nint)self + 8);
        std.qf* ptr = (std.qf*)((nint)grid + 12);
        bool flag = *(int*)ptr != 0;
        if (flag)
        {
            gks((std._Container_base0*)ptr);
            delete(*(int*)ptr);
        }
        *(int*)ptr = 0;
        *(int*)((nint)ptr + 4) = 0;
        *(int*)((nint)ptr + 8) = 0;
    }

    internal static unsafe void Grid3DDestruct(Grid3D* self)
    {
        // The vector occupies three words starting at offset 12. gks and the buffer delete run
        // only when the first word is non-zero, and all three words are zeroed in every case.
        std.qf* ptr = (std.qf*)((nint)self + 12);
        bool flag = *(int*)ptr != 0;
        if (flag)
        {
            gks((std._Container_base0*)ptr);
            delete(*(int*)ptr);
        }
        *(int*)ptr = 0;
        *(int*)((nint)ptr + 4) = 0;
        *(int*)((nint)ptr + 8) = 0;
    }

    /// <summary>
    /// Uses the same layout and steps as Grid3DDestruct.
    /// </summary>
    internal static unsafe void GridKfDestruct(kf* self)
    {
        std.qf* ptr = (std.qf*)((nint)self + 12);
        bool flag = *(int*)ptr != 0;
        if (flag)
        {
            gks((std._Container_base0*)ptr);
            delete(*(int*)ptr);
        }
        *(int*)ptr = 0;
        *(int*)((nint)ptr + 4) = 0;
        *(int*)((nint)ptr + 8) = 0;
    }

    /// <summary>
    /// The IChem3DSurface defaults report no linked file, links not disabled, resolution 100 and
    /// step 1. Only the iso value is read from the object, at offset 88.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SurfaceHasLinkedFile(IChem3DSurface* self)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SurfaceIsLinkDisabled(IChem3DSurface* self)
    {
        return false;
    }

    internal static unsafe double SurfaceIsoValue(IChem3DSurface* self)
    {
        return *(double*)((nint)self + 88);
    }

    internal static unsafe int SurfaceDefaultResolution(IChem3DSurface* self)
    {
        return 100;
    }

    internal static unsafe int SurfaceDefaultStep(IChem3DSurface* self)
    {
        return 1;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SurfaceIsValid(Surface* self)
    {
        return true;
    }

    /// <summary>
    /// Delegates to the DensityCube teardown, which frees the grid vector at offset 20.
    /// </summary>
    internal static unsafe void SurfaceDensityCubeDestruct(SurfaceDensityCube* self)
    {
        DensityCubeDestruct((DensityCube*)self);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OrbitalSurfaceIsOK(OrbitalSurface* self)
    {
        int isOK;
        if (*(int*)((nint)self + 248) != 0 && *(int*)((nint)self + 252) != 0)
        {
            isOK = 1;
        }
        else
        {
            isOK = 0;
        }
        return (byte)isOK != 0;
    }

    /// <summary>
    /// The orbital entries form a block of 232-byte items, with the begin address at offset 264 and
    /// the end address at 268. For example, begin 1000 and end 1696 give (1696 - 1000) / 232 = 3
    /// orbitals.
    /// </summary>
    internal static unsafe int OrbitalSurfaceMOCount(OrbitalSurface* self)
    {
        return (*(int*)((nint)self + 264 + 4) - *(int*)((nint)self + 264)) / 232;
    }

    /// <summary>
    /// Returns null for an index that is negative or not below the count. Otherwise it returns
    /// begin plus i times 232, so with begin 1000, i = 2 gives 1464.
    /// </summary>
    internal static unsafe MODensityCube* OrbitalSurfaceGetMO(OrbitalSurface* self, int i)
    {
        MODensityCube* result;
        if (i >= 0 && i < (*(int*)((nint)self + 264 + 4) - *(int*)((nint)self + 264)) / 232)
        {
            result = (MODensityCube*)(i * 232 + *(int*)((nint)self + 264));
        }
        else
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// The current index is stored at offset 260 and is checked against the same bounds as
    /// OrbitalSurfaceGetMO; an index of -1 or one past the end yields null.
    /// </summary>
    internal static unsafe MODensityCube* OrbitalSurfaceCurrentMO(OrbitalSurface* self)
    {
        int currentMO = *(int*)((nint)self + 260);
        MODensityCube* result;
        if (currentMO >= 0)
        {
            int start = *(int*)((nint)self + 264);
            if (currentMO < (*(int*)((nint)self + 264 + 4) - start) / 232)
            {
                result = (MODensityCube*)(currentMO * 232 + start);
                return result;
            }
        }
        result = null;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OrbitalSurfaceHasCurrentMO(OrbitalSurface* self)
    {
        int isOK;
        if (OrbitalSurfaceCurrentMO(self) == null)
        {
            isOK = 0;
        }
        else
        {
            isOK = 1;
        }
        return (byte)isOK != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OrbitalSurfaceCurrentMOIsValid(OrbitalSurface* self)
    {
        int currentMO = *(int*)((nint)self + 260);
        int isOK;
        if (currentMO >= 0)
        {
            int start = *(int*)((nint)self + 264);
            if (currentMO < (*(int*)((nint)self + 264 + 4) - start) / 232 && currentMO * 232 + start != 0)
            {
                isOK = 1;
                return (byte)isOK != 0;
            }
        }
        isOK = 0;
        return (byte)isOK != 0;
    }

    internal static unsafe void KgDestruct(kg* self)
    {
        dwx((std.kh*)self);
    }

    /// <summary>
    /// The first word is the BSTR name, freed through SysFreeString.
    /// </summary>
    internal static unsafe void StringDispIdDestruct(ATL.CComTypeInfoHolder.stringdispid* self)
    {
        SysFreeString(*(int*)self);
    }

    /// <summary>
    /// Both of these copy constructors copy two ints field by field and return the destination.
    /// </summary>
    [SpecialName]
    internal static unsafe GXNDX* GxNdxCopyConstruct(GXNDX* self, GXNDX* r)
    {
        *(int*)self = *(int*)r;
        *(int*)((nint)self + 4) = *(int*)((nint)r + 4);
        return self;
    }

    [SpecialName]
    internal static unsafe CGXBCurrencyEdit.tagSelData* SelDataCopyConstruct(CGXBCurrencyEdit.tagSelData* self, CGXBCurrencyEdit.tagSelData* s)
    {
        *(int*)self = *(int*)s;
        *(int*)((nint)self + 4) = *(int*)((nint)s + 4);
        return self;
    }
}
