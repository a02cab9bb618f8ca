/*
 * Drives a charting control's series, axes and points from pointer-based structs. ChartPoints
 * holds the main series, a selected-group series, the x-axis interval and the last highlighted
 * DataPoint. Each ChartPoint holds a DataPoint, its group ids, bin and index numbers, and its
 * parent ChartPoints. Managed DataPoints are reached from these structs through GCHandle slots, so
 * InitDataPointRoot must run before SetDataPoint, GetDataPoint or DataPointTarget, and
 * FreeDataPointRoot ends the slot. Selection and highlight show through each point's MarkerImage
 * text, and in Column mode a point's twin is updated with it. The rest are growable arrays kept as
 * first, last and end pointers, plus paint, resize, annotation and zoom handlers.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms.DataVisualization.Charting;

internal partial class Module1
{
    /// <summary>
    /// Stores newSize and derives the x-axis interval from it. A size of zero sets both offset and
    /// interval to 1. Otherwise the offset is newMin minus the axis minimum and the interval is the
    /// size. Example: axis minimum 0, newMin 2.5 and newSize 5 give offset 2.5 and interval 5. A
    /// NaN in either minimum gives offset 0, and a NaN size gives interval 0.
    /// </summary>
    internal static unsafe void SetXAxisAttributes(
        ChartPoints* thispoints,
        double newMin,
        double newMax,
        double newSize
        )
    {
        Axis xAxis = GetMyChartArea(thispoints->parentChart).AxisX;
        // Read before azm is called, so the offset is measured from the minimum the axis had when
        // this call began.
        double min = xAxis.Minimum;

        thispoints->xAxisIntervalSize = newSize;

        if (newSize == 0.0)
        {
            xAxis.IntervalOffset = 1.0;
            xAxis.Interval = 1.0;
        }
        else
        {
            // Chart will not zoom if the NaN is set to the Minimum or Maximum,
            // so test for NaN
            xAxis.IntervalOffset = double.IsNaN(newMin) || double.IsNaN(min) ? 0 : newMin - min;
            xAxis.Interval = double.IsNaN(thispoints->xAxisIntervalSize) ? 0 : thispoints->xAxisIntervalSize;
        }

        // azm is called only when both bounds are numbers; a NaN bound skips this step.
        if (!double.IsNaN(newMin) && !double.IsNaN(newMax))
        {
            azm(thispoints, newMin, newMax);
        }

        // First and last differ only when xAxisRanges holds at least one element, so azs is
        // skipped for an empty list.
        if (thispoints->xAxisRanges._Myfirst != thispoints->xAxisRanges._Mylast)
        {
            azs(thispoints);
        }
    }

    /// <summary>
    /// The cast back to CSChartType relies on the two enums sharing numeric values, as the setters
    /// below rely on it in the other direction.
    /// </summary>
    internal static unsafe CSChartType GetChartType(ChartPoints* thispoints)
    {
        return (CSChartType)awe(&thispoints->chartSeries).ChartType;
    }

    internal static unsafe void SetChartType(ChartPoints* thispoints, CSChartType newVal)
    {
        awe(&thispoints->chartSeries).ChartType = (SeriesChartType)newVal;
        // IsStartedFromZero is written on every call, so switching away from Column turns it off
        // again.
        bool isStartedFromZero = false;

        Axis yAxis = GetMyChartArea(thispoints->parentChart).AxisY;
        if (SeriesChartType.Column == awe(&thispoints->chartSeries).ChartType)
        {
            // For histogram-like chart we always need IsStartedFromZero to be true
            isStartedFromZero = true;
        }
        yAxis.IsStartedFromZero = isStartedFromZero;
    }

    internal static unsafe void SetXValuesType(ChartPoints* thispoints, CSChartValueType newVal)
    {
        awe(&thispoints->chartSeries).XValueType = (ChartValueType)newVal;
    }

    internal static unsafe void SetYValuesType(ChartPoints* thispoints, CSChartValueType newVal)
    {
        awe(&thispoints->chartSeries).YValueType = (ChartValueType)newVal;
    }

    internal static unsafe void SetMarkerStyle(ChartPoints* thispoints, CSPointShapeType newVal)
    {
        awe(&thispoints->chartSeries).MarkerStyle = (MarkerStyle)newVal;
    }

    internal static unsafe void SetMarkerSize(ChartPoints* thispoints, short newVal)
    {
        awe(&thispoints->chartSeries).MarkerSize = newVal;
    }

    /// <summary>
    /// Clears the main series' points first, then calls azo with the series already empty.
    /// </summary>
    internal static unsafe void RemoveChartSerieAllDataPoints(
        ChartPoints* thispoints)
    {
        awe(&thispoints->chartSeries).Points.Clear();
        azo(thispoints);
    }

    /// <summary>
    /// Removes the DataPoint from the main series only; the selected-group series is not touched
    /// here.
    /// </summary>
    internal static unsafe void RemoveDataPoint(
        ChartPoints* thispoints, DataPoint pBrushPt)
    {
        DataPointCollection dataPoints =
             awe(&thispoints->chartSeries).Points;
        dataPoints.Remove(pBrushPt);
    }

    /// <summary>
    /// Walks the selected-group series and maps each DataPoint to its ChartPoint through azk. It
    /// calls baq only where bap reports a state different from bSelect, so points already in the
    /// wanted state are left alone. The count is read once, before the loop.
    /// </summary>
    internal static unsafe void SetAllGroupsToSelected(ChartPoints* thispoints, bool bSelect)
    {
        DataPointCollection dataPoints =
            awe(&thispoints->selectedGroupSeries).Points;
        int count = dataPoints.Count;
        for (int i = 0; i < count; i++)
        {
            DataPoint dp = dataPoints[i];
            ChartPoint* myPoint = azk(thispoints, dp);
            if (bap(myPoint->parentChart, GetDataPoint(&myPoint->dataPoint)) != bSelect)
            {
                baq(myPoint->parentChart, GetDataPoint(&myPoint->dataPoint), bSelect);
            }
        }
    }

    /// <summary>
    /// For every point in the selected-group series, shifts Y values nIndex+1 through 31 down one
    /// slot and fills slot 31 with ru. Example: nIndex 30 copies slot 31 into slot 30, then sets
    /// slot 31 to ru. Each point needs at least 32 Y values. An nIndex of 32 or more changes
    /// nothing.
    /// </summary>
    internal static unsafe void DeleteDataPointIndex(
        ChartPoints* thispoints, int nIndex)
    {
        foreach (DataPoint dp in awe(&thispoints->selectedGroupSeries).Points)
        {
            for (int i = nIndex; i < 32; i++)
            {
                // Move the future ids down
                dp.YValues[i] =
                    i < 32 - 1
                        ? dp.YValues[i + 1]
                        : ru;
            }
        }
    }

    /// <summary>
    /// Returns true when either Ctrl or Shift is down. GetKeyState sets the high-order bit of its
    /// result while a key is held, and the 0xff00 mask tests that byte.
    /// </summary>
    internal static bool IsShiftDown()
    {
        const int VK_CONTROL = 0x11;
        const int VK_SHIFT = 0x10;
        short ctrlState = GetKeyState(VK_CONTROL);
        short shiftState = GetKeyState(VK_SHIFT);
        bool bCtrl = (ctrlState & 0xff00) != 0;
        bool bShift = (shiftState & 0xff00) != 0;
        return bCtrl || bShift;
    }

    /// <summary>
    /// Chooses a point's MarkerImage from two facts: whether bap reports it selected, and whether
    /// newVal highlights it. Highlighting gives "both" or "highlighted"; unhighlighting gives
    /// "selected" or an empty string. Only one highlighted point is remembered, in
    /// prevDataPointHighlight.
    /// </summary>
    internal static unsafe void SelectDataPoint(
        ChartPoints* thispoints,
        DataPoint dundasPt,
        bool newVal)
    {
        string newImage;
        ChartPoint* chartPoint = azk(thispoints, dundasPt);

        // Set the highlight property
        if (newVal)
        {
            newImage = bap(thispoints, dundasPt) ? "both" : "highlighted";
            // The old highlight is restored to its selection image before prevDataPointHighlight
            // is overwritten below; doing these in the other order would lose the reference and
            // leave the old point drawn as highlighted.
            if (null != GetDataPoint(&thispoints->prevDataPointHighlight))
            {
                DataPointTarget(&thispoints->prevDataPointHighlight).MarkerImage =
                    bap(thispoints, GetDataPoint(&thispoints->prevDataPointHighlight))
                        ? "selected" : "";
            }
            // In Column mode the stored highlight is the point azq returns for dundasPt, not
            // dundasPt itself.
            if (SeriesChartType.Column == awe(&thispoints->chartSeries).ChartType && null != chartPoint)
            {
                // The histogram has two DataPoints for each Bin, one in each ChartSeries
                DataPoint dupePt = azq(thispoints, dundasPt);
                SetDataPoint(&thispoints->prevDataPointHighlight, dupePt);
            }
            else
            {
                SetDataPoint(&thispoints->prevDataPointHighlight, dundasPt);
            }
        }
        else
        {
            newImage = bap(thispoints, dundasPt) ? "selected" : "";
            // The stored highlight is cleared only when it is this same point, so unhighlighting
            // another point keeps the current one.
            if (dundasPt == GetDataPoint(&thispoints->prevDataPointHighlight))
            {
                SetDataPoint(&thispoints->prevDataPointHighlight, null);
            }
        }
        dundasPt.MarkerImage = newImage;

        // Set affect on histogram
        if (SeriesChartType.Column == awe(&thispoints->chartSeries).ChartType &&
            null != chartPoint)
        {
            // The twin gets the same image when highlighting, or when unhighlighting and bam
            // reports false for this point's nIndex.
            if (newVal || !bam(thispoints, chartPoint->nIndex))
            {
                DataPoint oppositeDataPoint = azq(thispoints, dundasPt);
                if (null != oppositeDataPoint)
                {
                    oppositeDataPoint.MarkerImage = newImage;
                }
            }
        }
    }

    /// <summary>
    /// Runs bxd on the point viewed as a CCmdTarget; ConstructChartFilters makes the same call for
    /// filters.
    /// </summary>
    internal static unsafe void ConstructChartPoint(ChartPoint* chartPoint)
    {
        bxd((CCmdTarget*)chartPoint);
    }

    /// <summary>
    /// The OLE round trip keeps only the red, green and blue parts, so the point's fill and border
    /// get an opaque copy of the series colour. The parent's groupIds go through bcb only when
    /// non-empty; the point's own groupIds always do.
    /// </summary>
    internal static unsafe void MySetColor(ChartPoint* chartPoint)
    {
        Color chartColor = ColorTranslator.FromOle(
            ColorTranslator.ToOle(awe(&chartPoint->parentChart->chartSeries).Color));
        DataPointTarget(&chartPoint->dataPoint).Color = chartColor;
        DataPointTarget(&chartPoint->dataPoint).BorderColor = chartColor;
        if (chartPoint->parentChart->groupIds._Myfirst != chartPoint->parentChart->groupIds._Mylast)
        {
            bcb(&chartPoint->parentChart->groupIds);
        }
        bcb(&chartPoint->groupIds);
    }

    /// <summary>
    /// Selection is asked of the parent through bap rather than stored on the ChartPoint.
    /// </summary>
    internal static unsafe bool GetSelectStatus(ChartPoint* chartPoint)
    {
        return bap(chartPoint->parentChart, GetDataPoint(&chartPoint->dataPoint));
    }

    /// <summary>
    /// Calls baq only when the state would change, so setting the current state again does nothing.
    /// </summary>
    internal static unsafe void MySetSelect(ChartPoint* chartPoint, bool newVal)
    {
        if (bap(chartPoint->parentChart, GetDataPoint(&chartPoint->dataPoint)) != newVal)
        {
            baq(chartPoint->parentChart, GetDataPoint(&chartPoint->dataPoint), newVal);
        }
    }

    /// <summary>
    /// bba gives the current state, and nothing happens when it already equals newVal. Outside
    /// Column mode, a point set to unselected here leaves the main series and is added back when
    /// set to selected. In Column mode the point stays where it is, and azr receives the point and
    /// the new state instead.
    /// </summary>
    internal static unsafe void SetSelectStatus(ChartPoint* chartPoint, bool newVal)
    {
        if (bba(chartPoint) != newVal)
        {
            DataPointCollection points = awe(&chartPoint->parentChart->chartSeries).Points;
            if (SeriesChartType.Column != awe(&chartPoint->parentChart->chartSeries).ChartType)
            {
                if (!newVal)
                {
                    points.Remove(GetDataPoint(&chartPoint->dataPoint));
                }
                else
                {
                    points.Add(GetDataPoint(&chartPoint->dataPoint));
                }

                // Need to hack to force update point colors into chart.
                Color pointColor = DataPointTarget(&chartPoint->dataPoint).Color;
                DataPointTarget(&chartPoint->dataPoint).Color = pointColor;
            }
            else
            {
                // A Histogram has two DataPoints for each Bin, one in each ChartSeries.
                azr(chartPoint->parentChart, GetDataPoint(&chartPoint->dataPoint), newVal);
            }
        }
    }

    internal static unsafe double GetXValue(ChartPoint* chartPoint)
    {
        return DataPointTarget(&chartPoint->dataPoint).XValue;
    }

    internal static unsafe int GetOrdIndex(ChartPoint* chartPoint)
    {
        return chartPoint->nOrdIndex;
    }

    internal static unsafe int GetHistogramBin(ChartPoint* chartPoint)
    {
        return chartPoint->nBin;
    }

    /// <summary>
    /// A point counts as highlighted when it is the parent's stored highlight. SelectDataPoint runs
    /// only when that differs from newVal.
    /// </summary>
    internal static unsafe void SetHighlightStatus(ChartPoint* chartPoint, bool newVal)
    {
        DataPoint dundasPt = GetDataPoint(&chartPoint->dataPoint);
        if ((dundasPt == GetDataPoint(&chartPoint->parentChart->prevDataPointHighlight))
                != newVal)
        {
            SelectDataPoint(chartPoint->parentChart, GetDataPoint(&chartPoint->dataPoint), newVal);
        }
    }

    /// <summary>
    /// Releases storage only when _Myfirst is set, after bxb runs on the container. All three
    /// pointers are then nulled, so the size reads as zero and a second call does nothing.
    /// </summary>
    internal static unsafe void VectorIntDestroy(std.fm* vec)
    {
        if (vec->_Myfirst != null)
        {
            bxb((std._Container_base0*)vec);
            delete(vec->_Myfirst);
        }
        vec->_Myfirst = null;
        vec->_Mylast = null;
        vec->_Myend = null;
    }

    /// <summary>
    /// Pointer difference counts elements, not bytes: _Myfirst at p and _Mylast at p + 3 give 3.
    /// </summary>
    internal static unsafe uint VectorIntSize(std.fm* vec)
    {
        return (uint)(vec->_Mylast - vec->_Myfirst);
    }

    /// <summary>
    /// There is no range check: callers must pass _Pos below VectorIntSize. The pointer stays valid
    /// only until the storage grows.
    /// </summary>
    internal static unsafe int* VectorIntAt(std.fm* vec, uint _Pos)
    {
        return vec->_Myfirst + _Pos;
    }

    /// <summary>
    /// Appends *_Val, growing through bcf only when _Mylast has reached _Myend. Example: if _Val is
    /// element 2 of a full four-element array, bcf may move the storage, so the value is read from
    /// the new _Myfirst + 2 rather than from the old address.
    /// </summary>
    internal static unsafe void VectorIntPushBack(std.fm* vec, int* _Val)
    {
        int* last = vec->_Mylast;
        if (_Val < last && vec->_Myfirst <= _Val)
        {
            // The value lives inside the vector, so keep its index across a reallocation
            long _Idx = _Val - vec->_Myfirst;
            if (last == vec->_Myend)
            {
                bcf(vec, 1u);
            }
            int* src = vec->_Myfirst + _Idx;
            if (vec->_Mylast != null)
            {
                *vec->_Mylast = *src;
            }
            vec->_Mylast = vec->_Mylast + 1;
        }
        else
        {
            if (last == vec->_Myend)
            {
                bcf(vec, 1u);
            }
            if (vec->_Mylast != null)
            {
                *vec->_Mylast = *_Val;
            }
            vec->_Mylast = vec->_Mylast + 1;
        }
    }

    /// <summary>
    /// Same release-and-null steps as VectorIntDestroy, for the ChartPoint pointer array.
    /// </summary>
    internal static unsafe void VectorChartPointDestroy(std.be* vec)
    {
        if (vec->_Myfirst != null)
        {
            bxb((std._Container_base0*)vec);
            delete(vec->_Myfirst);
        }
        vec->_Myfirst = null;
        vec->_Mylast = null;
        vec->_Myend = null;
    }

    /// <summary>
    /// Allocates a normal GCHandle with no target and keeps its raw value in the struct, so
    /// unmanaged memory can refer to a managed DataPoint. SetDataPoint fills the handle later. Each
    /// call allocates a new handle, so every root needs exactly one matching FreeDataPointRoot.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe fn* InitDataPointRoot(fn* root)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        root->_handle = handle.ToPointer();
        return root;
    }

    /// <summary>
    /// Frees the handle and nulls the slot. No Get or Set may use this root until InitDataPointRoot
    /// runs on it again.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeDataPointRoot(fn* root)
    {
        GCHandle handle = (GCHandle)new IntPtr(root->_handle);
        handle.Free();
        root->_handle = null;
    }

    /// <summary>
    /// Replaces the handle's target in place, so one slot can point at another DataPoint or at
    /// null, as SelectDataPoint does to clear the highlight.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe fn* SetDataPoint(fn* root, DataPoint point)
    {
        GCHandle handle = (GCHandle)new IntPtr(root->_handle);
        handle.Target = point;
        return root;
    }

    /// <summary>
    /// Returns null while the handle's target is null.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe DataPoint GetDataPoint(fn* root)
    {
        GCHandle handle = (GCHandle)new IntPtr(root->_handle);
        return (DataPoint)handle.Target;
    }

    /// <summary>
    /// Reads the handle exactly as GetDataPoint does; callers use it to read or change the point's
    /// properties.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe DataPoint DataPointTarget(fn* root)
    {
        GCHandle handle = (GCHandle)new IntPtr(root->_handle);
        return (DataPoint)handle.Target;
    }

    internal static unsafe void VectorBinDestroy(std.ew* vec)
    {
        if (vec->_Myfirst != null)
        {
            bxb((std._Container_base0*)vec);
            delete(vec->_Myfirst);
        }
        vec->_Myfirst = null;
        vec->_Mylast = null;
        vec->_Myend = null;
    }

    /// <summary>
    /// Same append steps as VectorIntPushBack for Bin pointers, growing through bck; the pointer is
    /// copied, not the Bin it points to.
    /// </summary>
    internal static unsafe void VectorBinPushBack(std.ew* vec, Bin** _Val)
    {
        Bin** last = vec->_Mylast;
        if (_Val < last && vec->_Myfirst <= _Val)
        {
            // The value lives inside the vector, so keep its index across a reallocation
            long _Idx = _Val - vec->_Myfirst;
            if (last == vec->_Myend)
            {
                bck(vec, 1u);
            }
            Bin** src = vec->_Myfirst + _Idx;
            if (vec->_Mylast != null)
            {
                *vec->_Mylast = *src;
            }
            vec->_Mylast = vec->_Mylast + 1;
        }
        else
        {
            if (last == vec->_Myend)
            {
                bck(vec, 1u);
            }
            if (vec->_Mylast != null)
            {
                *vec->_Mylast = *_Val;
            }
            vec->_Mylast = vec->_Mylast + 1;
        }
    }

    internal static unsafe void VectorUIntDestroy(std.fp* vec)
    {
        if (vec->_Myfirst != null)
        {
            bxb((std._Container_base0*)vec);
            delete(vec->_Myfirst);
        }
        vec->_Myfirst = null;
        vec->_Mylast = null;
        vec->_Myend = null;
    }

    internal static unsafe uint* VectorUIntAt(std.fp* vec, uint _Pos)
    {
        return vec->_Myfirst + _Pos;
    }

    /// <summary>
    /// Same append steps for unsigned values, growing through bcl.
    /// </summary>
    internal static unsafe void VectorUIntPushBack(std.fp* vec, uint* _Val)
    {
        uint* last = vec->_Mylast;
        if (_Val < last && vec->_Myfirst <= _Val)
        {
            // The value lives inside the vector, so keep its index across a reallocation
            long _Idx = _Val - vec->_Myfirst;
            if (last == vec->_Myend)
            {
                bcl(vec, 1u);
            }
            uint* src = vec->_Myfirst + _Idx;
            if (vec->_Mylast != null)
            {
                *vec->_Mylast = *src;
            }
            vec->_Mylast = vec->_Mylast + 1;
        }
        else
        {
            if (last == vec->_Myend)
            {
                bcl(vec, 1u);
            }
            if (vec->_Mylast != null)
            {
                *vec->_Mylast = *_Val;
            }
            vec->_Mylast = vec->_Mylast + 1;
        }
    }

    /// <summary>
    /// Compares only the _Ptr positions, so the result has meaning only for iterators into the same
    /// array.
    /// </summary>
    internal static unsafe bool IteratorNotEqual(std.fj* left, std.fj* _Right)
    {
        return left->_Ptr != _Right->_Ptr;
    }

    /// <summary>
    /// Tidying is destroying here: storage is released and the three pointers are nulled.
    /// </summary>
    internal static unsafe void VectorIntTidy(std.fm* vec)
    {
        VectorIntDestroy(vec);
    }

    /// <summary>
    /// Same append steps for ChartPoint pointers, growing through bcj.
    /// </summary>
    internal static unsafe void VectorChartPointPushBack(std.be* vec, ChartPoint** _Val)
    {
        ChartPoint** last = vec->_Mylast;
        if (_Val < last && vec->_Myfirst <= _Val)
        {
            // The value lives inside the vector, so keep its index across a reallocation
            long _Idx = _Val - vec->_Myfirst;
            if (last == vec->_Myend)
            {
                bcj(vec, 1u);
            }
            ChartPoint** src = vec->_Myfirst + _Idx;
            if (vec->_Mylast != null)
            {
                *vec->_Mylast = *src;
            }
            vec->_Mylast = vec->_Mylast + 1;
        }
        else
        {
            if (last == vec->_Myend)
            {
                bcj(vec, 1u);
            }
            if (vec->_Mylast != null)
            {
                *vec->_Mylast = *_Val;
            }
            vec->_Mylast = vec->_Mylast + 1;
        }
    }

    /// <summary>
    /// Proposes a new capacity of one and a half times the current one, or _Count if that is
    /// larger. Example: capacity 10 gives 15; with _Count 20 the result is 20.
    /// </summary>
    internal static unsafe uint VectorIntGrowTo(std.fm* vec, uint _Count)
    {
        uint _Capacity = (uint)(vec->_Myend - vec->_Myfirst);
        uint half = _Capacity >> 1;
        uint newCapacity;
        // When adding half would pass 1073741823, the growth step gives 0, so the result falls
        // back to _Count.
        if (1073741823u - half < _Capacity)
        {
            newCapacity = 0u;
        }
        else
        {
            newCapacity = half + _Capacity;
        }
        if (newCapacity < _Count)
        {
            newCapacity = _Count;
        }
        return newCapacity;
    }

    /// <summary>
    /// Writes the same value _Count times, starting at _Ptr, and returns the end of the filled run.
    /// A count of 0 writes nothing and returns _Ptr.
    /// </summary>
    internal static unsafe int* VectorIntFill(std.fm* vec, int* _Ptr, uint _Count, int* _Pval)
    {
        int* dest = _Ptr;
        for (uint remaining = _Count; remaining > 0u; remaining--)
        {
            *dest = *_Pval;
            dest++;
        }
        return _Ptr + _Count;
    }

    /// <summary>
    /// Frees the block by its start pointer alone, so _Ptr must be the start of an allocation.
    /// </summary>
    internal static unsafe void DeallocateInts(std.fq* allocator, int* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe void DeallocateChartPoints(std.bi* allocator, ChartPoint** _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe void DeallocateBins(std.fr* allocator, Bin** _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe void DeallocateUInts(std.fs* allocator, uint* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Copies only into a non-null destination; a null _Pdest does nothing.
    /// </summary>
    internal static unsafe void ConstructInt(std.fq* _Alval, int* _Pdest, int* _Src)
    {
        if (_Pdest != null)
        {
            *_Pdest = *_Src;
        }
    }

    /// <summary>
    /// Copies the elements in [_First, _Last) to _Ptr with memmove, which allows overlapping
    /// ranges, and returns the position just past the last copied element. Example: three ints are
    /// 12 bytes, and the result is _Ptr + 3.
    /// </summary>
    internal static unsafe int* VectorIntMove(std.fm* vec, int* _First, int* _Last, int* _Ptr)
    {
        uint _Count = (uint)((_Last - _First) * sizeof(int));
        return (int*)((byte*)memmove(_Ptr, _First, _Count) + _Count);
    }

    /// <summary>
    /// Copies [_First, _Last) so that it ends just before _Dest, and returns the new start.
    /// Example: three ints with _Dest at p + 5 land in p + 2 to p + 4, and p + 2 is returned.
    /// memmove keeps this correct when the target overlaps the source on its right.
    /// </summary>
    internal static unsafe int* CopyBackwardInts(
        int* _First,
        int* _Last,
        int* _Dest)
    {
        uint _Count = (uint)((_Last - _First) * sizeof(int));
        int* dest = (int*)((byte*)_Dest - _Count);
        memmove(dest, _First, _Count);
        return dest;
    }

    /// <summary>
    /// Same byte-count move as VectorIntMove, with the count scaled by pointer width.
    /// </summary>
    internal static unsafe ChartPoint** VectorChartPointMove(
        std.be* vec, ChartPoint** _First, ChartPoint** _Last, ChartPoint** _Ptr)
    {
        uint _Count = (uint)((_Last - _First) * sizeof(ChartPoint*));
        return (ChartPoint**)((byte*)memmove(_Ptr, _First, _Count) + _Count);
    }

    internal static unsafe Bin** VectorBinMove(
        std.ew* vec, Bin** _First, Bin** _Last, Bin** _Ptr)
    {
        uint _Count = (uint)((_Last - _First) * sizeof(Bin*));
        return (Bin**)((byte*)memmove(_Ptr, _First, _Count) + _Count);
    }

    internal static unsafe uint* VectorUIntMove(
        std.fp* vec, uint* _First, uint* _Last, uint* _Ptr)
    {
        uint _Count = (uint)((_Last - _First) * sizeof(uint));
        return (uint*)((byte*)memmove(_Ptr, _First, _Count) + _Count);
    }

    /// <summary>
    /// Rotates [_First, _Last) left so the element at _Mid comes first. It swaps along cycles that
    /// step _Shift places with wraparound, and the cycle count is the greatest common divisor of
    /// length and shift. Example: a b c d e f with _Mid at c gives length 6, shift 2 and two
    /// cycles, over positions 2, 4, 0 and then 1, 3, 5. The result is c d e f a b.
    /// </summary>
    internal static unsafe void RotateChartPoints(
        ChartPoint** _First, ChartPoint** _Mid, ChartPoint** _Last, int* distanceTag, ChartPoint** valueTag)
    {
        int _Shift = (int)(_Mid - _First);
        int _Total = (int)(_Last - _First);

        // Greatest common divisor of the total length and the shift
        int _Factor = _Total;
        int divisor = _Shift;
        while (divisor != 0)
        {
            int remainder = _Factor % divisor;
            _Factor = divisor;
            divisor = remainder;
        }

        // A shift of 0, or of the whole length, gives a divisor equal to the length. That rotation
        // is the identity, so nothing is swapped.
        if (_Factor < _Total && 0 < _Factor)
        {
            ChartPoint** _Hole = _First + _Factor;
            do
            {
                ChartPoint** _Next = _Hole;
                // Each cycle starts at _Hole and ends when the walk returns to it; hole positions
                // from _Factor down to 1 cover every cycle once.
                ChartPoint** _Next1 = _Hole + _Shift == _Last ? _First : _Hole + _Shift;
                do
                {
                    ChartPoint* temp = *_Next;
                    *_Next = *_Next1;
                    *_Next1 = temp;
                    _Next = _Next1;
                    int _Tail = (int)(_Last - _Next1);
                    if (_Shift < _Tail)
                    {
                        _Next1 = _Next1 + _Shift;
                    }
                    else
                    {
                        _Next1 = _First + (_Shift - _Tail);
                    }
                } while (_Next1 != _Hole);
                _Factor--;
                _Hole--;
            } while (_Factor > 0);
        }
    }

    /// <summary>
    /// Uses only the low 16 bits of nIDResource, both to find the resource module and as the bitmap
    /// name, then passes the loaded bitmap to bxl with the CBitmap. Example: 0x10065 is looked up
    /// as 0x65.
    /// </summary>
    internal static unsafe int LoadBitmapResource(CBitmap* bitmap, uint nIDResource)
    {
        ushort nIDResource_low = (ushort)nIDResource;
        return bxl((CGdiObject*)bitmap,
            (void*)LoadBitmapW(
                AfxFindResourceHandle(nIDResource_low, 2),
                nIDResource_low));
    }

    /// <summary>
    /// Forwards to the ANSI default window procedure for the control's own window handle.
    /// </summary>
    internal static unsafe int DefWindowProc(CWnd* wnd, uint message, uint wParam, int lParam)
    {
        return DefWindowProcA(wnd->m_hWnd, message, wParam, lParam);
    }

    internal static unsafe void ConstructChartFilters(ChartFilters* filters)
    {
        bxd((CCmdTarget*)filters);
    }

    internal static unsafe void VectorChartFilterDestroy(std.bd* vec)
    {
        if (vec->_Myfirst != null)
        {
            bxb((std._Container_base0*)vec);
            delete(vec->_Myfirst);
        }
        vec->_Myfirst = null;
        vec->_Mylast = null;
        vec->_Myend = null;
    }

    /// <summary>
    /// Same append steps for ChartFilter pointers, growing through bek.
    /// </summary>
    internal static unsafe void VectorChartFilterPushBack(std.bd* vec, ChartFilter** _Val)
    {
        ChartFilter** last = vec->_Mylast;
        if (_Val < last && vec->_Myfirst <= _Val)
        {
            // The value lives inside the vector, so keep its index across a reallocation
            long _Idx = _Val - vec->_Myfirst;
            if (last == vec->_Myend)
            {
                bek(vec, 1u);
            }
            ChartFilter** src = vec->_Myfirst + _Idx;
            if (vec->_Mylast != null)
            {
                *vec->_Mylast = *src;
            }
            vec->_Mylast = vec->_Mylast + 1;
        }
        else
        {
            if (last == vec->_Myend)
            {
                bek(vec, 1u);
            }
            if (vec->_Mylast != null)
            {
                *vec->_Mylast = *_Val;
            }
            vec->_Mylast = vec->_Mylast + 1;
        }
    }

    internal static unsafe void DeallocateChartFilters(std.bg* allocator, ChartFilter** _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe int* VectorIntCopy(std.fm* vec, std.fj _First, std.fj _Last, int* _Ptr)
    {
        std._Nonscalar_ptr_iterator_tag iteratorTag = default(std._Nonscalar_ptr_iterator_tag);
        return beq(_First, _Last, _Ptr, &vec->_Alval, iteratorTag);
    }

    internal static unsafe ChartFilter** VectorChartFilterMove(std.bd* vec, ChartFilter** _First, ChartFilter** _Last, ChartFilter** _Ptr)
    {
        uint _Count = (uint)((_Last - _First) * sizeof(ChartFilter*));
        return (ChartFilter**)((byte*)memmove(_Ptr, _First, _Count) + _Count);
    }

    /// <summary>
    /// Exposes the chart's window handle as a raw HWND pointer.
    /// </summary>
    internal static unsafe HWND__* GetchartHWND(CChartCtrl* chartCtrl)
    {
        IntPtr chartHWND = awf(&chartCtrl->_Chart).Handle;
        return (HWND__*)chartHWND.ToPointer();
    }

    internal static unsafe AFX_MSGMAP* GetThisMessageMap(CChartCtrl* chartCtrl)
    {
        return bew();
    }

    /// <summary>
    /// Every area and axis lookup in this code goes through the area named Default, so the chart
    /// must keep an area by that name.
    /// </summary>
    internal static unsafe ChartArea GetMyChartArea(CChartCtrl* chartCtrl)
    {
        return awf(&chartCtrl->_Chart).ChartAreas["Default"];
    }

    /// <summary>
    /// The result of bxo on the ambient properties chooses show command 0 or 5 for the paint helper
    /// window.
    /// </summary>
    internal static unsafe void OnDraw(CChartCtrl* chartCtrl)
    {
        int showCmd;

        if (bxo((ATL.ba*)&chartCtrl->m_ambient))
            showCmd = 0;
        else
            showCmd = 5;
        bxr((CWnd*)&chartCtrl->m_ctlPaintHelper, showCmd);
    }

    /// <summary>
    /// bfg runs only once the chart has a window handle.
    /// </summary>
    internal static unsafe void OnSize(CChartCtrl* chartCtrl, uint nType, int cx, int cy)
    {
        IntPtr chartHWND = awf(&chartCtrl->_Chart).Handle;

        if (chartHWND.ToPointer() != null)
            bfg(chartCtrl);
    }

    /// <summary>
    /// Clamps a moving annotation into 0 to 100 on each axis. Left and top are raised to 0, then
    /// the position is pulled back so position plus size stays at or under 100. Example: width 30
    /// at X 80 moves to X 70. Because the far-edge check runs last, a size above 100 ends with a
    /// negative position.
    /// </summary>
    internal static unsafe void OnPositionChanging(CChartCtrl* chartCtrl, AnnotationPositionChangingEventArgs e)
    {
        if (e.NewLocationX < 0.0)
            e.NewLocationX = 0.0;
        if (e.NewSizeWidth + e.NewLocationX > 100.0)
            e.NewLocationX = 100.0 - e.NewSizeWidth;
        if (e.NewLocationY < 0.0)
            e.NewLocationY = 0.0;
        if (e.NewSizeHeight + e.NewLocationY > 100.0)
            e.NewLocationY = 100.0 - e.NewSizeHeight;
    }

    /// <summary>
    /// Snaps a zoom view to whole numbers: the position is floored, and the size is truncated and
    /// then raised by one. Example: position -2.3 and size 4.7 give -3 and 5; position 2.7 gives 2.
    /// </summary>
    internal static unsafe void OnViewChanging(CChartCtrl* chartCtrl, ViewEventArgs e)
    {
        double newPosition;
        double newSize;
        int position;
        int size;

        newPosition = e.NewPosition;
        newSize = e.NewSize;
        // A NaN in either value leaves the event unchanged.
        if (!double.IsNaN(newPosition) && !double.IsNaN(newSize))
        {
            position = (int)newPosition;
            size = (int)newSize;
            // The cast truncates toward zero, which for a negative fraction lands above the value;
            // stepping down by one turns it into a floor.
            if (position > newPosition)
                --position;
            e.NewPosition = (double)position;
            e.NewSize = (double)(size + 1);
        }
    }
}
