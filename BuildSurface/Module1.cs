/*
 * Connects a native chart control, reached through raw pointers and fixed byte offsets, to a
 * Windows Forms Chart, and adds helpers for native strings, containers, registration data and
 * registry access. The chart methods reach the managed Chart through a GCHandle slot stored in the
 * native object. That slot must be created, then assigned, before any of them runs, and freed
 * last. The string helpers read the native string layout directly: data or a heap pointer at
 * offset 0, length at 16, capacity at 20. Registry lookups keep which branch is writable in static
 * state, so it is probed only once.
 */
using System;

internal partial class Module1 {
	// layout of the native chart control
	private const int ChartCtrlPointsOffset = 120;
	/// <summary>
	/// Each offset is added to the CChartCtrl address. The int at 120 is handed to the point and
	/// series helpers, the ints at 124 and 128 to the axis helpers, and 380 holds the GCHandle slot
	/// of the managed Chart. The same 32 is used on CWnd objects to read their window handle.
	/// </summary>
	private const int ChartCtrlXAxisOffset = 124;
	private const int ChartCtrlYAxisOffset = 128;
	private const int ChartCtrlChartOffset = 380;
	private const int WndHandleOffset = 32;

	//
	// chart control
	//
	internal static unsafe void ChartMouseUp(CChartCtrl* d, System.Windows.Forms.MouseEventArgs e) {
		// Every chart method looks up the area named "Default", so the Chart must contain an area
		// with that name.
		System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea = GcRootChartGet((GcRootChart*)((nint)d + ChartCtrlChartOffset)).ChartAreas["Default"];
		System.Windows.Forms.DataVisualization.Charting.Cursor xCursor = chartArea.CursorX;
		System.Windows.Forms.DataVisualization.Charting.Cursor yCursor = chartArea.CursorY;
		double x1 = xCursor.SelectionStart;
		double x2 = xCursor.SelectionEnd;
		double y1 = yCursor.SelectionStart;
		double y2 = yCursor.SelectionEnd;
		// Selection is blocked only when both axes block it; if only one does, a drag still
		// reaches OnNewSelection.
		bool bSelectionBlocked = (AxisBlocksSelection(*(int*)((nint)d + ChartCtrlXAxisOffset)) && AxisBlocksSelection(*(int*)((nint)d + ChartCtrlYAxisOffset)));
		// A mouse-up with an empty selection on both axes, where start equals end, counts as a
		// plain click rather than a drag.
		bool bResetCursor = ((x1 == x2) && (y1 == y2));
		// On a logarithmic axis the cursor reports exponents, so they are raised to the axis base.
		// For example, base 10 and a start of 2 gives 100.
		if(AxisIsLogarithmic(*(int*)((nint)d + ChartCtrlXAxisOffset))) {
			double dBase = AxisLogBase(*(int*)((nint)d + ChartCtrlXAxisOffset));
			x1 = System.Math.Pow(dBase, x1);
			x2 = System.Math.Pow(dBase, x2);
		}
		if(AxisIsLogarithmic(*(int*)((nint)d + ChartCtrlYAxisOffset))) {
			double dBase = AxisLogBase(*(int*)((nint)d + ChartCtrlYAxisOffset));
			y1 = System.Math.Pow(dBase, y1);
			y2 = System.Math.Pow(dBase, y2);
		}
		if(bResetCursor) {
			// A click is resolved by hit-testing the mouse position and passing the result to
			// OnChartClick, then the chart is invalidated so the change is redrawn.
			System.Windows.Forms.DataVisualization.Charting.HitTestResult result = GcRootChartGet((GcRootChart*)((nint)d + ChartCtrlChartOffset)).HitTest(e.X, e.Y);
			OnChartClick(*(int*)((nint)d + ChartCtrlPointsOffset), result);
			GcRootChartGet((GcRootChart*)((nint)d + ChartCtrlChartOffset)).Invalidate();
		}
		else if(!bSelectionBlocked) {
			// The ends are ordered because a drag from right to left or bottom to top yields a
			// start greater than its end.
			double xMin = (x1 < x2) ? x1 : x2;
			double xMax = (x1 > x2) ? x1 : x2;
			double yMin = (y1 < y2) ? y1 : y2;
			double yMax = (y1 > y2) ? y1 : y2;
			OnNewSelection(*(int*)((nint)d + ChartCtrlPointsOffset), xMin, xMax, yMin, yMax);
			// Setting start and end to the same minimum collapses the visible selection after it
			// has been reported, so the next mouse-up starts from an empty selection.
			xCursor.SelectionStart = xMin;
			xCursor.SelectionEnd = xMin;
			yCursor.SelectionStart = yMin;
			yCursor.SelectionEnd = yMin;
		}
	}

	/// <summary>
	/// Runs after the chart paints each element. The chart area gets the legend picture and the
	/// custom axis painting. A series gets the custom series painting, but only when it is the
	/// column-type series bound to the points field.
	/// </summary>
	internal static unsafe void ChartPostPaint(CChartCtrl* d, object sender, System.Windows.Forms.DataVisualization.Charting.ChartPaintEventArgs e) {
		System.Windows.Forms.DataVisualization.Charting.ChartGraphics graphics = e.ChartGraphics;
		System.Windows.Forms.DataVisualization.Charting.ChartArea chartAreas = GcRootChartGet((GcRootChart*)((nint)d + ChartCtrlChartOffset)).ChartAreas["Default"];
		System.Windows.Forms.DataVisualization.Charting.Series series = SeriesFromPoints(*(int*)((nint)d + ChartCtrlPointsOffset) + 60);

		if(e.ChartElement == (object)chartAreas) {
			System.Windows.Forms.DataVisualization.Charting.NamedImagesCollection collection = GcRootChartGet((GcRootChart*)((nint)d + ChartCtrlChartOffset)).Images;
			// IndexOf returns -1 when no image named PicLegend is registered, and then no picture
			// is drawn.
			int iPicture = collection.IndexOf("PicLegend");
			if(-1 != iPicture)
			{
				System.Windows.Forms.DataVisualization.Charting.Axis axisXLeg = AxisFromRoot(*(int*)((nint)d + ChartCtrlXAxisOffset) + 36);
				System.Windows.Forms.DataVisualization.Charting.Axis axisYLeg = AxisFromRoot(*(int*)((nint)d + ChartCtrlYAxisOffset) + 36);
				System.Drawing.RectangleF rectF = new System.Drawing.RectangleF();
				System.Drawing.Image bm = ((System.Collections.ObjectModel.Collection<System.Windows.Forms.DataVisualization.Charting.NamedImage>)collection)[iPicture].Image;
				// The picture's left edge is the pixel of the X axis maximum, and its right edge
				// is the pixel at relative position 100. Its height equals the pixel position of
				// the Y axis maximum, measured from the top.
				float max = (float)axisXLeg.ValueToPixelPosition(axisXLeg.Maximum);
				rectF.X = max;
				rectF.Y = 0f;
				double flt = (float)axisXLeg.ValueToPixelPosition(axisXLeg.PositionToValue(100d));
				rectF.Width = (float)(flt - rectF.X);
				float maxYLeg = (float)axisYLeg.ValueToPixelPosition(axisYLeg.Maximum);
				rectF.Height = maxYLeg;
				graphics.Graphics.DrawImage(bm, rectF);
			}
			// Both axes are painted on every post-paint of the chart area, whether or not the
			// picture was drawn.
			PaintAxis(*(int*)((nint)d + ChartCtrlXAxisOffset), graphics);
			PaintAxis(*(int*)((nint)d + ChartCtrlYAxisOffset), graphics);
		}
		else {
			ChartPoints* pt = (ChartPoints*)(*(int*)((nint)d + ChartCtrlPointsOffset));
			// The series object at offset 60 of the points structure decides the chart type;
			// custom series painting happens only for Column charts.
			if(System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Column == GcRootSeriesGet((GcRootSeries*)((nint)pt + 60)).ChartType) {
				if(e.ChartElement == (object)series) {
					PaintSeries(*(int*)((nint)d + ChartCtrlPointsOffset), graphics);
				}
			}
		}
	}

	internal static unsafe void SetBackColor(CChartCtrl* d, uint newVal) {
		// FromOle reads the value as an OLE color with red in the low byte, so 0x000000FF becomes
		// red.
		System.Drawing.Color _newVal = System.Drawing.ColorTranslator.FromOle((int)newVal);
		GcRootChartGet((GcRootChart*)((nint)d + ChartCtrlChartOffset)).BackColor = _newVal;
	}

	internal static unsafe void SetForeColor(CChartCtrl* d, uint newVal) {
		// Expects a RectangleAnnotation named "Legend" on the chart; FindByName returns null when
		// none exists.
		System.Windows.Forms.DataVisualization.Charting.RectangleAnnotation annotation = ((System.Windows.Forms.DataVisualization.Charting.RectangleAnnotation)(object)(GcRootChartGet((GcRootChart*)((nint)d + ChartCtrlChartOffset)).Annotations.FindByName("Legend")));
		System.Drawing.Color _newVal = System.Drawing.ColorTranslator.FromOle((int)newVal);
		annotation.ForeColor = _newVal;
	}

	/// <summary>
	/// Fills the caller's point with the Legend annotation's X and Y, truncated to int (12.7
	/// becomes 12), and returns the same pointer so the call can be chained.
	/// </summary>
	internal static unsafe CPoint* GetLegendPos(CChartCtrl* d, CPoint* pntRet) {
		*(int*)pntRet = 0;
		*(int*)((nint)pntRet + 4) = 0;
		System.Windows.Forms.DataVisualization.Charting.RectangleAnnotation annotation = ((System.Windows.Forms.DataVisualization.Charting.RectangleAnnotation)(object)(GcRootChartGet((GcRootChart*)((nint)d + ChartCtrlChartOffset)).Annotations.FindByName("Legend")));
		*(int*)pntRet = (int)(annotation.X);
		*(int*)((nint)pntRet + 4) = (int)(annotation.Y);
		return pntRet;
	}

	internal static unsafe void SetBkPictureFile(CChartCtrl* d, sbyte* newVal) {
		// The string at offset 260 stores the picture path. The window at offset 144 is shown with
		// 5 when the path is non-empty and with 0 when it is empty.
		ATL.AtlString* pictureFile = (ATL.AtlString*)((nint)d + 260);
		AtlStringAssign(pictureFile, newVal);
		int nShow;
		if(AtlStringIsEmpty((ATL.AtlSimpleString*)pictureFile)) {
			nShow = 0;
		}
		else {
			nShow = 5;
		}
		CWndShowWindow((CWnd*)((nint)d + 144), nShow);
	}

	internal static unsafe void SetCursorShape(CChartCtrl* d, CSCursorType newVal) {
		System.Windows.Forms.Cursor newCursor;
		// Only value 1 maps to the UpArrow cursor; every other value falls back to the default
		// cursor.
		if(newVal == (CSCursorType)1) {
			newCursor = System.Windows.Forms.Cursors.UpArrow;
		}
		else {
			newCursor = System.Windows.Forms.Cursors.Default;
		}
		GcRootChart* chartRoot = (GcRootChart*)((nint)d + ChartCtrlChartOffset);
		// The cursor is assigned only when it changes, which skips redundant updates on repeated
		// calls.
		if(GcRootChartGet(chartRoot).Cursor != newCursor) {
			GcRootChartGet(chartRoot).Cursor = newCursor;
		}
	}

	/// <summary>
	/// Returns null when the Chart has no window handle. Otherwise it saves the chart as EMF into
	/// memory and copies the bytes into a native buffer. SetEnhMetaFileBits builds a metafile
	/// handle from that buffer, which is then freed. The caller owns the returned handle.
	/// </summary>
	internal static unsafe HENHMETAFILE__* GetEnhMetaFileHandle(CChartCtrl* d) {
		HENHMETAFILE__* pEmf = null;
		GcRootChart* chartRoot = (GcRootChart*)((nint)d + ChartCtrlChartOffset);
		System.IntPtr ptr = GcRootChartGet(chartRoot).Handle;
		if(ptr.ToPointer() != null) {
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			GcRootChartGet(chartRoot).SaveImage((System.IO.Stream)stream, System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Emf);
			byte[] bytes = stream.GetBuffer();
			int mfSize = bytes.Length;
			byte* buffer = (byte*)AllocNative((uint)mfSize);
			for(int i = 0; i < mfSize; i++) {
				buffer[i] = bytes[i];
			}
			pEmf = SetEnhMetaFileBits((uint)mfSize, buffer);
			FreeNative((void*)buffer);
		}
		return pEmf;
	}

	internal static unsafe void OnCopyChart(CChartCtrl* d) {
		System.IntPtr ptr = GcRootChartGet((GcRootChart*)((nint)d + ChartCtrlChartOffset)).Handle;
		// The clipboard is opened for the window handle read from the native control, and nothing
		// is copied when it cannot be opened.
		if(ptr.ToPointer() != null && OpenClipboard((HWND__*)(*(int*)((nint)d + WndHandleOffset))) != 0) {
			HENHMETAFILE__* pEmf = GetEnhMetaFileHandle(d);
			EmptyClipboard();
			// The metafile handle is placed under clipboard format 14. On success the system takes
			// ownership of the handle.
			bool bPlaced = SetClipboardData(14u, (void*)pEmf) != null;
			CloseClipboard();
			// When placement fails the handle still belongs to this code, so it is deleted here to
			// avoid leaking the metafile.
			if(!bPlaced) {
				DeleteEnhMetaFile(pEmf);
			}
		}
	}

	/// <summary>
	/// This and the two print methods below do nothing until the Chart has a window handle, then
	/// open page setup, print with a dialog (Print(true)), or show a preview.
	/// </summary>
	internal static unsafe void SetupPageDlg(CChartCtrl* d) {
		GcRootChart* chartRoot = (GcRootChart*)((nint)d + ChartCtrlChartOffset);
		System.IntPtr ptr = GcRootChartGet(chartRoot).Handle;
		if(ptr.ToPointer() != null) {
			GcRootChartGet(chartRoot).Printing.PageSetup();
		}
	}

	internal static unsafe void PrintChart(CChartCtrl* d) {
		GcRootChart* chartRoot = (GcRootChart*)((nint)d + ChartCtrlChartOffset);
		System.IntPtr ptr = GcRootChartGet(chartRoot).Handle;
		if(ptr.ToPointer() != null) {
			GcRootChartGet(chartRoot).Printing.Print(true);
		}
	}

	internal static unsafe void PrintPreview(CChartCtrl* d) {
		GcRootChart* chartRoot = (GcRootChart*)((nint)d + ChartCtrlChartOffset);
		System.IntPtr ptr = GcRootChartGet(chartRoot).Handle;
		if(ptr.ToPointer() != null) {
			GcRootChartGet(chartRoot).Printing.PrintPreview();
		}
	}

	internal static unsafe void Refresh(CChartCtrl* d) {
		GcRootChart* chartRoot = (GcRootChart*)((nint)d + ChartCtrlChartOffset);
		System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea = GcRootChartGet(chartRoot).ChartAreas["Default"];
		System.IntPtr ptr = GcRootChartGet(chartRoot).Handle;
		CWnd* wnd = CWndFromHandle((HWND__*)ptr.ToPointer());
		// Axis scales are recalculated before invalidating so that the repaint uses ranges fitted
		// to the current data.
		chartArea.RecalculateAxesScale();
		GcRootChartGet(chartRoot).Invalidate();
		// UpdateWindow forces the pending repaint to happen now, before the window visibility
		// changes and DrawChart runs.
		UpdateWindow((HWND__*)(*(int*)((nint)wnd + WndHandleOffset)));
		int nShow;
		// The byte at offset 384 picks the show value for the window at offset 264: 0 when the
		// byte is zero, otherwise 5.
		if(*(byte*)((nint)d + 384) == 0) {
			nShow = 0;
		}
		else {
			nShow = 5;
		}
		CWndShowWindow((CWnd*)((nint)d + 264), nShow);
		DrawChart(d);
	}

	//
	// managed handles held by native objects
	//
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecuritySafeCritical]
	internal static unsafe GcRootChartEventHandler* GcRootEventHandlerCreate(GcRootChartEventHandler* d) {
		// The GCHandle starts with a null target, and its value is stored as an int in the first
		// four bytes of the native slot. Assign later sets the target, and Get reads it back.
		System.IntPtr handle = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
		*(int*)d = (int)handle;
		return d;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe void GcRootEventHandlerFree(GcRootChartEventHandler* d) {
		// Converting the stored int back gives the same handle. After Free the slot is zeroed, so
		// a second Free or a later Get would be converting IntPtr.Zero, which GCHandle rejects.
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)d);
		handle.Free();
		*(int*)d = 0;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe GcRootChartEventHandler* GcRootEventHandlerAssign(GcRootChartEventHandler* d, ChartEventHandler t) {
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)d);
		handle.Target = (object)t;
		return d;
	}

	[System.Security.SecuritySafeCritical]
	internal static unsafe ChartEventHandler GcRootEventHandlerGet(GcRootChartEventHandler* d) {
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)d);
		return (ChartEventHandler)handle.Target;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecuritySafeCritical]
	internal static unsafe GcRootChart* GcRootChartCreate(GcRootChart* d) {
		System.IntPtr handle = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
		*(int*)d = (int)handle;
		return d;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe void GcRootChartFree(GcRootChart* d) {
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)d);
		handle.Free();
		*(int*)d = 0;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe GcRootChart* GcRootChartAssign(GcRootChart* d, System.Windows.Forms.DataVisualization.Charting.Chart t) {
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)d);
		handle.Target = (object)t;
		return d;
	}

	/// <summary>
	/// A null new parent passes a null HWND to SetParent. The return value wraps the previous
	/// parent that SetParent reports.
	/// </summary>
	internal static unsafe CWnd* CWndSetParent(CWnd* d, CWnd* pWndNewParent) {
		HWND__* hParent;
		if(pWndNewParent == null) {
			hParent = null;
		}
		else {
			hParent = (HWND__*)(*(int*)((nint)pWndNewParent + WndHandleOffset));
		}
		return CWndFromHandle(SetParent((HWND__*)(*(int*)((nint)d + WndHandleOffset)), hParent));
	}

	//
	// chart filter
	//
	internal static unsafe void ChartFilterCtor(ChartFilter* d) {
		CCmdTargetCtor((CCmdTarget*)d);
	}

	//
	// message text window
	//
	internal static unsafe void MessageTextWndDoDataExchange(MessageTextWnd* d, CDataExchange* pDX) {
		// Both exchanges use control ID 10211. The string at offset 148 receives the text, and the
		// CWnd at offset 152 is bound to the same control.
		DDX_Text(pDX, 10211, (ATL.AtlString*)((nint)d + 148));
		DDX_Control(pDX, 10211, (CWnd*)((nint)d + 152));
	}

	internal static unsafe AFX_MSGMAP* MessageTextWndGetMessageMap(MessageTextWnd* d) {
		return GetThisMessageMap();
	}

	internal static unsafe void MessageTextWndDeselect(MessageTextWnd* d) {
		// The edit control's handle sits at WndHandleOffset inside the CWnd embedded at offset
		// 152. The code sends it message 177 with uint.MaxValue and 0, then message 183.
		HWND__* hText = (HWND__*)(*(int*)((nint)d + 152 + WndHandleOffset));
		SendMessageA(hText, 177u, uint.MaxValue, 0);
		SendMessageA(hText, 183u, 0u, 0);
	}

	internal static unsafe void BoolStructDtor(std._Bool_struct* d) {
	}

	//
	// registration data
	//
	internal static unsafe bool UserInfoHasData(UserInfo* d) {
		// Only the lengths of the strings at offsets 0, 28 and 84 are checked, so data only in the
		// string at 56 still counts as empty.
		bool bEmpty = (*(int*)((nint)d + 16) == 0) && (*(int*)((nint)d + 28 + 16) == 0) && (*(int*)((nint)d + 84 + 16) == 0);
		return !bEmpty;
	}

	internal static unsafe UserInfo* UserInfoAssign(UserInfo* d, UserInfo* rhs) {
		// Each of the four 28-byte strings is copied in full, from position 0 for NarrowStringNpos
		// characters.
		StringAssign((std.NarrowString*)d, (std.NarrowString*)rhs, 0u, NarrowStringNpos);
		StringAssign((std.NarrowString*)((nint)d + 28), (std.NarrowString*)((nint)rhs + 28), 0u, NarrowStringNpos);
		StringAssign((std.NarrowString*)((nint)d + 56), (std.NarrowString*)((nint)rhs + 56), 0u, NarrowStringNpos);
		StringAssign((std.NarrowString*)((nint)d + 84), (std.NarrowString*)((nint)rhs + 84), 0u, NarrowStringNpos);
		return d;
	}

	//
	// activation
	//
	internal static unsafe void FNEActivationHelperWinCtor(FNEActivationHelperWin* d) {
		FNEActivationHelperBaseCtor((FNEActivationHelperBase*)d);
	}

	/// <summary>
	/// Returns true whatever url and initial are.
	/// </summary>
	internal static bool HandleInFNEOS(string url, bool initial) {
		bool bReturn = true;
		return bReturn;
	}

	internal static unsafe void StringStreamVBaseDtor(std.StringStream* d) {
		// Runs StringStreamDtor and then BasicIosDtor, both on the subobject at offset 80.
		StringStreamDtor((std.StringStream*)((nint)d + 80));
		BasicIosDtor((std.BasicIos*)((nint)d + 80));
	}

	internal static unsafe bool CheckIsFNEActivated(ActivateCheck* d, bool showWarning, bool tryToActivate) {
		bool bReturn;
		// Any result from CheckForExistingReg other than -1 yields false at once. On -1 the result
		// is true when activation is not attempted, and otherwise the negation of
		// ActivateFNERetry.
		if(CheckForExistingReg(d, showWarning) != -1) {
			bReturn = false;
		}
		else if(!tryToActivate) {
			bReturn = true;
		}
		else {
			bReturn = !ActivateFNERetry(d);
		}
		return bReturn;
	}

	internal static unsafe ActivationReturnValue ActivateOfficeWorker(ActivateCheck* d) {
		ActivationReturnValue result;
		// The static flag useAlternateActivation picks which of the two activation paths runs.
		if(useAlternateActivation) {
			result = ActivateOfficeAlternate(d);
		}
		else {
			result = ActivateOfficeDefault(d);
		}
		return result;
	}

	internal static unsafe bool SkuIsBusy(ActivateCheck* d, bool fastFNECheck) {
		// Three ints start at offset 112: product code at +0, level at +4 and version at +8. They
		// are passed to the overload in the order level, version, product.
		ProdCode prodCode = (ProdCode)(*(int*)((nint)d + 112));
		OfficeVer version = (OfficeVer)(*(int*)((nint)d + 112 + 8));
		LevCode level = (LevCode)(*(int*)((nint)d + 112 + 4));
		bool bReturn = SkuIsBusy(level, version, prodCode, fastFNECheck);
		return bReturn;
	}

	internal static unsafe SKUActivated SkuActivated(ActivateCheck* d, bool fastFNECheck) {
		ProdCode prodCode = (ProdCode)(*(int*)((nint)d + 112));
		OfficeVer version = (OfficeVer)(*(int*)((nint)d + 112 + 8));
		LevCode level = (LevCode)(*(int*)((nint)d + 112 + 4));
		SKUActivated eReturn = SkuActivated(level, version, prodCode, fastFNECheck);
		return eReturn;
	}

	internal static unsafe ProdCode Pid(ActivateCheck* d) {
		return (ProdCode)(*(int*)((nint)d + 112));
	}

	internal static unsafe LevCode Level(ActivateCheck* d) {
		return (LevCode)(*(int*)((nint)d + 112 + 4));
	}

	//
	// string and container helpers
	//
	internal static unsafe int StringCompare(std.NarrowString* d, std.NarrowString* _Right) {
		sbyte* rightPtr;
		// A capacity of 16 or more means the characters live on the heap behind the pointer at
		// offset 0. A capacity of 15, for example, means they sit inline in the first 16 bytes.
		uint rightSize = (uint)(*(int*)((nint)_Right + 16));
		if(16u <= (uint)(*(int*)((nint)_Right + 20))) {
			rightPtr = (sbyte*)(*(int*)_Right);
		}
		else {
			rightPtr = (sbyte*)_Right;
		}
		// The whole of the left string, from 0 to its length, is compared with the right data.
		return StringCompare(d, 0u, (uint)(*(int*)((nint)d + 16)), rightPtr, rightSize);
	}

	internal static unsafe int StringCompare(std.NarrowString* d, sbyte* _Ptr) {
		uint count = strlen(_Ptr);
		return StringCompare(d, 0u, (uint)(*(int*)((nint)d + 16)), _Ptr, count);
	}

	/// <summary>
	/// Moves rather than copies, and self-assignment is a no-op. The target is emptied first, then
	/// takes the source's inline bytes or its heap pointer, its length and its capacity. The source
	/// is then tidied without freeing, because the target now owns that memory.
	/// </summary>
	internal static unsafe std.NarrowString* StringAssign(std.NarrowString* d, std.NarrowString* _Right) {
		if((nint)d != (nint)_Right) {
			NarrowStringTidy(d, true, 0u);
			if((uint)(*(int*)((nint)_Right + 20)) < 16u) {
				// Length plus one also copies the terminator, so "abc" with length 3 moves 4
				// bytes.
				uint count = (uint)(*(int*)((nint)_Right + 16) + 1);
				memmove((void*)d, (void*)_Right, count);
			}
			else {
				*(int*)d = *(int*)_Right;
				*(int*)_Right = 0;
			}
			*(int*)((nint)d + 16) = *(int*)((nint)_Right + 16);
			*(int*)((nint)d + 20) = *(int*)((nint)_Right + 20);
			NarrowStringTidy(_Right, false, 0u);
		}
		return d;
	}

	internal static unsafe void NarrowStringValDtor(std.NarrowStringVal* d) {
	}

	internal static unsafe std.WideString* WideStringAssign(std.WideString* d, std.WideString* _Right) {
		if((nint)d != (nint)_Right) {
			WideStringTidy(d, true, 0u);
			// Same move as the narrow version, but the inline limit is 8 wide characters, and the
			// byte count is doubled. A length of 3 moves 8 bytes.
			if((uint)(*(int*)((nint)_Right + 20)) < 8u) {
				uint count = (uint)(*(int*)((nint)_Right + 16) + 1);
				memmove((void*)d, (void*)_Right, count * 2u);
			}
			else {
				*(int*)d = *(int*)_Right;
				*(int*)_Right = 0;
			}
			*(int*)((nint)d + 16) = *(int*)((nint)_Right + 16);
			*(int*)((nint)d + 20) = *(int*)((nint)_Right + 20);
			WideStringTidy(_Right, false, 0u);
		}
		return d;
	}

	internal static unsafe void WideStringValDtor(std.WideStringVal* d) {
	}

	internal static unsafe void LicenseVectorTidy(std.LicenseVector* d) {
		// Begin, end and capacity-end pointers sit at offsets 0, 4 and 8. Each 96-byte element
		// from begin to end is destroyed through the allocator at 12 before the block is deleted.
		// With a null begin, only the zeroing runs.
		if(*(int*)d != 0) {
			OrphanAll((std._Container_base0*)d);
			FNELicense* last = (FNELicense*)(*(int*)((nint)d + 4));
			for(FNELicense* license = (FNELicense*)(*(int*)d); (nint)license != (nint)last; license = (FNELicense*)((nint)license + 96)) {
				DestroyLicense((std.LicenseAllocator*)((nint)d + 12), license);
			}
			OperatorDelete((void*)(*(int*)d));
		}
		*(int*)d = 0;
		*(int*)((nint)d + 4) = 0;
		*(int*)((nint)d + 8) = 0;
	}

	internal static unsafe std.LicenseVectorVal* LicenseVectorValCtor(std.LicenseVectorVal* d, std.LicenseAllocator* _Al) {
		*(int*)d = 0;
		*(int*)((nint)d + 4) = 0;
		*(int*)((nint)d + 8) = 0;
		return d;
	}

	internal static unsafe void LicenseVectorValDtor(std.LicenseVectorVal* d) {
	}

	internal static unsafe void StringBufTidy(std.StringBuf* d) {
		// Bit 1 at offset 64 marks a buffer that this stream owns. It is deleted before Setg
		// clears eback, since eback is the only way to reach it.
		if((*(int*)((nint)d + 64) & 1) != 0) {
			OperatorDelete((void*)StreamBufEback((std.StreamBuf*)d));
		}
		StreamBufSetg((std.StreamBuf*)d, null, null, null);
		StreamBufSetp((std.StreamBuf*)d, null, null);
		*(int*)((nint)d + 60) = 0;
		*(int*)((nint)d + 64) = *(int*)((nint)d + 64) & -2;
	}

	internal static unsafe std.StringIterator* StringIteratorCtor(std.StringIterator* d, sbyte* _Parg, std._Container_base0* _Pstring) {
		*(int*)d = (int)_Parg;
		return d;
	}

	internal static unsafe void LicenseDeallocate(std.LicenseAllocator* d, FNELicense* _Ptr, uint count) {
		// The count argument is unused; the whole block is released with OperatorDelete.
		OperatorDelete((void*)_Ptr);
	}

	/// <summary>
	/// Maps open-mode bits to state bits. No bit 1 adds 4, no bit 2 adds 2, bit 8 adds 8 and bit 4
	/// adds 16. Mode 1 gives 2, and mode 3 gives 0.
	/// </summary>
	internal static unsafe int StringBufGetState(std.StringBuf* d, int _Mode) {
		int state = 0;
		if((_Mode & 1) == 0) {
			state = state | 4;
		}
		if((_Mode & 2) == 0) {
			state = state | 2;
		}
		if((_Mode & 8) != 0) {
			state = state | 8;
		}
		if((_Mode & 4) != 0) {
			state = state | 16;
		}
		return state;
	}

	internal static unsafe bool StringEquals(std.NarrowString* _Left, std.NarrowString* _Right) {
		sbyte* rightPtr;
		uint rightSize = (uint)(*(int*)((nint)_Right + 16));
		// Uses the same inline-or-heap test as StringCompare to locate the right-hand characters.
		if(16u <= (uint)(*(int*)((nint)_Right + 20))) {
			rightPtr = (sbyte*)(*(int*)_Right);
		}
		else {
			rightPtr = (sbyte*)_Right;
		}
		return StringCompare(_Left, 0u, (uint)(*(int*)((nint)_Left + 16)), rightPtr, rightSize) == 0;
	}

	internal static unsafe bool StringEquals(std.NarrowString* _Left, sbyte* _Right) {
		uint count = strlen(_Right);
		return StringCompare(_Left, 0u, (uint)(*(int*)((nint)_Left + 16)), _Right, count) == 0;
	}

	internal static unsafe void DestroyLicense(std.LicenseAllocator* _Alval, FNELicense* _Pdest) {
		FNELicenseDtor(_Pdest, 0u);
	}

	internal static unsafe void ActivationRegEntryAssign(ActivationRegEntry* d, ActivationRegEntry* rhs) {
		// Copies the UserInfo at 56, the strings at 28 and 0, the longs at 168 and 184, and the
		// bytes 176 to 178.
		UserInfoCopy((UserInfo*)((nint)d + 56), (UserInfo*)((nint)rhs + 56));
		StringAssign((std.NarrowString*)((nint)d + 28), (std.NarrowString*)((nint)rhs + 28), 0u, NarrowStringNpos);
		StringAssign((std.NarrowString*)d, (std.NarrowString*)rhs, 0u, NarrowStringNpos);
		*(long*)((nint)d + 168) = *(long*)((nint)rhs + 168);
		*(byte*)((nint)d + 176) = *(byte*)((nint)rhs + 176);
		*(byte*)((nint)d + 177) = *(byte*)((nint)rhs + 177);
		*(byte*)((nint)d + 178) = *(byte*)((nint)rhs + 178);
		*(long*)((nint)d + 184) = *(long*)((nint)rhs + 184);
	}

	internal static unsafe bool ActivationRegEntryEquals(ActivationRegEntry* d, ActivationRegEntry* rhs) {
		// Equality ignores the string at offset 0, the UserInfo at 56 and the byte at 177, and
		// stops at the first field that differs.
		return StringEquals((std.NarrowString*)((nint)d + 28), (std.NarrowString*)((nint)rhs + 28))
			&& *(byte*)((nint)d + 176) == *(byte*)((nint)rhs + 176)
			&& *(long*)((nint)d + 168) == *(long*)((nint)rhs + 168)
			&& *(byte*)((nint)d + 178) == *(byte*)((nint)rhs + 178)
			&& *(long*)((nint)d + 184) == *(long*)((nint)rhs + 184);
	}

	internal static unsafe void UserInfoCopy(UserInfo* d, UserInfo* rhs) {
		StringAssign((std.NarrowString*)d, (std.NarrowString*)rhs, 0u, NarrowStringNpos);
		StringAssign((std.NarrowString*)((nint)d + 28), (std.NarrowString*)((nint)rhs + 28), 0u, NarrowStringNpos);
		StringAssign((std.NarrowString*)((nint)d + 56), (std.NarrowString*)((nint)rhs + 56), 0u, NarrowStringNpos);
		StringAssign((std.NarrowString*)((nint)d + 84), (std.NarrowString*)((nint)rhs + 84), 0u, NarrowStringNpos);
	}

	//
	// registration pages, dialogs and registry
	//
	internal static void CreateAndShowActivationHTMLPage(string filename, string name, string version, string serial, string company, string email, string actcode) {
		// The fax and email pages are built first, with empty strings for their links, so their
		// file names can be inserted into the main page. An empty result at any step stops the
		// chain, and only the main page is shown.
		string faxPage = CreateModifiedActivationHTMLPage("registerproductfax.html", name, version, serial, company, email, "", "", actcode);
		if(!string.IsNullOrEmpty(faxPage)) {
			string emailPage = CreateModifiedActivationHTMLPage("registerproductemail.html", name, version, serial, company, email, "", "", actcode);
			if(!string.IsNullOrEmpty(emailPage)) {
				string mainPage = CreateModifiedActivationHTMLPage(filename, name, version, serial, company, email, System.IO.Path.GetFileName(faxPage), System.IO.Path.GetFileName(emailPage), actcode);
				if(!string.IsNullOrEmpty(mainPage)) {
					ShowWebPage(mainPage, false);
				}
			}
		}
	}

	internal static System.Windows.Forms.DialogResult ShowTopMostMessageBox(string s1, string s2, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon, System.Windows.Forms.MessageBoxDefaultButton defaultButton) {
		// A hidden TopMost form serves as owner so the message box appears above other windows.
		System.Windows.Forms.Form owner = new System.Windows.Forms.Form();
		owner.TopMost = true;
		System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show((System.Windows.Forms.IWin32Window)owner, s1, s2, buttons, icon, defaultButton);
		return result;
	}

	internal static void NameSplit(string name, ref string fname, ref string lname) {
		// Splits on the last space: "Ann Marie Lee" gives "Ann Marie" and "Lee". With no space,
		// LastIndexOf is -1, so fname is "" and lname is the whole trimmed name. A null name
		// throws.
		string trimmed = name.Trim();
		int lastSpace = trimmed.LastIndexOf(' ');
		if(lastSpace > 0) {
			fname = trimmed.Substring(0, lastSpace);
		}
		else {
			fname = "";
		}
		lname = trimmed.Substring(lastSpace + 1);
	}

	internal static Microsoft.Win32.RegistryKey GetWriteableRegistryBranch() {
		Microsoft.Win32.RegistryKey branch;
		// The static writeableBranchState caches the answer: 1 is LocalMachine, 2 is CurrentUser
		// and 3 is none. Any other value probes LocalMachine first, then CurrentUser, and stores
		// the result.
		switch(writeableBranchState) {
		case 1:
			branch = Microsoft.Win32.Registry.LocalMachine;
			break;
		case 2:
			branch = Microsoft.Win32.Registry.CurrentUser;
			break;
		case 3:
			branch = null;
			break;
		default:
			if(CheckForWriteableKey(Microsoft.Win32.Registry.LocalMachine)) {
				writeableBranchState = 1;
				branch = Microsoft.Win32.Registry.LocalMachine;
			}
			else if(CheckForWriteableKey(Microsoft.Win32.Registry.CurrentUser)) {
				writeableBranchState = 2;
				branch = Microsoft.Win32.Registry.CurrentUser;
			}
			else {
				writeableBranchState = 3;
				branch = null;
			}
			break;
		}
		return branch;
	}

	/// <summary>
	/// With hkcu_first, CurrentUser is tried and then LocalMachine, and that second result is
	/// returned even if null. Otherwise LocalMachine comes first, with CurrentUser as the fallback.
	/// Keys open read-only, and the caller closes them.
	/// </summary>
	internal static Microsoft.Win32.RegistryKey OpenSubkeyIfDataExists(string pathname, bool hkcu_first) {
		if(hkcu_first) {
			Microsoft.Win32.RegistryKey userKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(pathname);
			if(userKey != null) {
				return userKey;
			}
		}
		Microsoft.Win32.RegistryKey machineKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(pathname);
		if(machineKey != null || hkcu_first) {
			return machineKey;
		}
		return Microsoft.Win32.Registry.CurrentUser.OpenSubKey(pathname);
	}

	internal static Microsoft.Win32.RegistryKey OpenSubkeyReadonly(string pathname) {
		string path = pathname;
		Microsoft.Win32.RegistryKey root;
		// A leading "HKLM\\" or "HKCU\\" picks the hive and its 5 characters are removed.
		// "HKCU\\Software\\X" opens "Software\\X" under CurrentUser, and a path with no prefix
		// opens under LocalMachine.
		if(path.StartsWith("HKLM\\")) {
			root = Microsoft.Win32.Registry.LocalMachine;
			path = path.Substring(5);
		}
		else if(path.StartsWith("HKCU\\")) {
			root = Microsoft.Win32.Registry.CurrentUser;
			path = path.Substring(5);
		}
		else {
			root = Microsoft.Win32.Registry.LocalMachine;
		}
		Microsoft.Win32.RegistryKey result;
		if(root == null) {
			result = null;
		}
		else {
			result = root.OpenSubKey(path);
		}
		return result;
	}

	internal static long GetNagTime(OfficeVer ver, bool FNECallHome) {
		long result;
		Microsoft.Win32.RegistryKey key = OpenNagSecurityKey(ver);
		// A missing key or a stored -1 or 1 counts as no time. That gives -1 when FNECallHome is
		// asked for and 0 for RegistrationNag. The key is closed after the read.
		if(key == null) {
			result = FNECallHome ? -1 : 0;
		}
		else {
			string valueName = FNECallHome ? "FNECallHome" : "RegistrationNag";
			long time = GetTimeFromOpenKey(key, valueName, true);
			key.Close();
			if(time == -1L || time == 1L) {
				result = FNECallHome ? -1 : 0;
			}
			else {
				result = time;
			}
		}
		return result;
	}

	internal static void ParseResponseTag(System.Collections.Generic.Dictionary<string, string> response, string keyword, string value) {
		// Takes the text between "<keyword>" and "</keyword>", trimmed: "<id> 42 </id>" with
		// keyword "id" has start 4 and end 8, which gives "42". The closing tag must come after
		// the opening one.
		int start = value.IndexOf(string.Concat(string.Concat("<", keyword), ">"));
		if(start != -1) {
			int end = value.IndexOf(string.Concat(string.Concat("</", keyword), ">"));
			if(end != -1) {
				start = start + (keyword.Length + 2);
				// The existing entry is removed before Add, because Add throws on a duplicate key.
				response.Remove(keyword);
				response.Add(keyword, value.Substring(start, end - start).Trim());
			}
		}
	}

	internal static unsafe void LocaleFacetDtor(std.locale.facet* d) {
		LocaleFacetBaseDtor(d);
	}
}
