/*
 * Lets int-flag callers drive a Windows Forms chart. The first group of methods takes a C-prefixed
 * handle and forwards to an overload on its Impl object. Along the way, bools become 1 or 0, and
 * any nonzero int becomes true. The second group works directly on the charting library's Axis,
 * Series and DataPointCollection objects. Statistics methods read the displayed series, and a
 * value cached in _residualSum lets ResVar skip recalculation until ClearStatistics resets it.
 */
using System;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;

internal partial class Module1
{
	// Axis wrappers

	internal static double GetMajorInterval(CChartAxis d)
	{
		return GetMajorInterval(d.Impl);
	}

	internal static double GetIntervalOffset(CChartAxis d)
	{
		return GetIntervalOffset(d.Impl);
	}

	internal static void SetLabelFont(CChartAxis d, tagLOGFONTA newVal)
	{
		SetLabelFont(d.Impl, newVal);
	}

	internal static void SetLabelColor(CChartAxis d, uint newVal)
	{
		SetLabelColor(d.Impl, newVal);
	}

	internal static void SetLabel(CChartAxis d, double at, string newVal)
	{
		SetLabel(d.Impl, at, newVal);
	}

	internal static void SetLabel(CChartAxis d, double at, IntPtr newVal, int rNum, int ID)
	{
		SetLabel(d.Impl, at, newVal, rNum, ID);
	}

	internal static int GetLogScale(CChartAxis d)
	{
		// Converts the bool back to 1 or 0, so callers comparing against 1 see true only for an
		// enabled log scale.
		return GetLogScale(d.Impl) ? 1 : 0;
	}

	internal static void SetLogScale(CChartAxis d, int newVal)
	{
		// Any nonzero value enables the log scale, so both -1 and 2 turn it on.
		SetLogScale(d.Impl, newVal != 0);
	}

	internal static double GetLogBase(CChartAxis d)
	{
		return GetLogBase(d.Impl);
	}

	internal static void SetLogBase(CChartAxis d, double newVal)
	{
		SetLogBase(d.Impl, newVal);
	}

	internal static double GetMaxValue(CChartAxis d)
	{
		return GetMaxValue(d.Impl);
	}

	internal static void SetMaxValue(CChartAxis d, double newVal)
	{
		SetMaxValue(d.Impl, newVal);
	}

	internal static double GetMinValue(CChartAxis d)
	{
		return GetMinValue(d.Impl);
	}

	internal static void SetMinValue(CChartAxis d, double newVal)
	{
		SetMinValue(d.Impl, newVal);
	}

	internal static void SetGrid(CChartAxis d, int newVal)
	{
		// Passes the int through unchanged, unlike the other flag setters; the ChartAxis overload
		// enables the grid only for exactly 1, so 2 turns it off.
		SetGrid(d.Impl, newVal);
	}

	internal static void SetZoomable(CChartAxis d, int newVal)
	{
		SetZoomable(d.Impl, newVal != 0);
	}

	internal static void ResetZoom(CChartAxis d)
	{
		ResetZoom(d.Impl);
	}

	// Statistics wrappers

	internal static void ShowStatistic(CChartStatistics d, StatisticalResult stat, bool newVal)
	{
		ShowStatistic(d.Impl, stat, newVal);
	}

	internal static void SetStatDecimals(CChartStatistics d, short newVal)
	{
		SetStatDecimals(d.Impl, newVal);
	}

	internal static void SetPointsRequired(CChartStatistics d, short newVal)
	{
		SetPointsRequired(d.Impl, newVal);
	}

	// Point wrappers

	internal static int GetId(CChartPoint d)
	{
		return GetId(d.Impl);
	}

	internal static void SetColor(CChartPoint d, uint newVal)
	{
		SetColor(d.Impl, newVal);
	}

	internal static void Remove(CChartPoint d)
	{
		Remove(d.Impl);
	}

	internal static void SetHighlighted(CChartPoint d, int newVal)
	{
		SetHighlighted(d.Impl, newVal != 0);
	}

	internal static int IsSelected(CChartPoint d)
	{
		return IsSelected(d.Impl) ? 1 : 0;
	}

	internal static void SetSelected(CChartPoint d, int newVal)
	{
		SetSelected(d.Impl, newVal != 0);
	}

	internal static int IsVisible(CChartPoint d)
	{
		return IsVisible(d.Impl) ? 1 : 0;
	}

	internal static void SetVisible(CChartPoint d, int newVal)
	{
		SetVisible(d.Impl, newVal != 0);
	}

	internal static double GetValue(CChartPoint d)
	{
		return GetValue(d.Impl);
	}

	// Point collection wrappers

	internal static int GetCount(CChartPoints d)
	{
		// Reads PointList directly instead of forwarding to an Impl overload; GetPointCount does
		// the same on the implementation object.
		return d.Impl.PointList.Count;
	}

	internal static void GetBins(CChartPoints d, out double binMin, out double binMax, out double binSize)
	{
		GetBins(d.Impl, out binMin, out binMax, out binSize);
	}

	internal static void SetBins(CChartPoints d, double newMin, double newMax, double newSize)
	{
		SetBins(d.Impl, newMin, newMax, newSize);
	}

	internal static int DataSeriesBase()
	{
		return 31;
	}

	internal static CSChartType GetChartType(CChartPoints d)
	{
		return GetChartType(d.Impl);
	}

	internal static void SetChartType(CChartPoints d, CSChartType newVal)
	{
		SetChartType(d.Impl, newVal);
	}

	internal static void SetXValueType(CChartPoints d, CSChartValueType newVal)
	{
		SetXValueType(d.Impl, newVal);
	}

	internal static void SetYValueType(CChartPoints d, CSChartValueType newVal)
	{
		SetYValueType(d.Impl, newVal);
	}

	internal static void SetPointShape(CChartPoints d, CSPointShapeType newVal)
	{
		SetPointShape(d.Impl, newVal);
	}

	internal static void SetPointSize(CChartPoints d, short newVal)
	{
		SetPointSize(d.Impl, newVal);
	}

	internal static CChartPoint AddPoint(CChartPoints d, double x, double y, int insertAt, int id, int recno)
	{
		// Each call wraps the returned ChartPoint in a fresh CChartPoint, so two calls never share
		// a wrapper instance.
		ChartPoint point = AddPoint(d.Impl, x, y, insertAt, id, recno);
		return new CChartPoint(point);
	}

	internal static void Clear(CChartPoints d)
	{
		Clear(d.Impl);
	}

	// Filter wrappers

	internal static void OnFilterFit(CChartFilters d, bool bRescale)
	{
		OnFilterFit(d.Impl, bRescale);
	}

	// Chart wrappers

	internal static CWnd GetWindow(CChart d)
	{
		// Returns the Impl object itself, so it must be usable as a CWnd.
		return d.Impl;
	}

	internal static void SetBackColor(CChart d, uint newVal)
	{
		SetBackColor(d.Impl, newVal);
	}

	internal static CPoint GetOffset(CChart d)
	{
		return GetOffset(d.Impl);
	}

	internal static void SetOffset(CChart d, CPoint newVal)
	{
		SetOffset(d.Impl, newVal);
	}

	internal static void SetFont(CChart d, tagLOGFONTA newVal)
	{
		SetFont(d.Impl, newVal);
	}

	internal static void SetTextColor(CChart d, uint newVal)
	{
		SetTextColor(d.Impl, newVal);
	}

	internal static void SetCursorType(CChart d, CSCursorType newVal)
	{
		SetCursorType(d.Impl, newVal);
	}

	internal static IntPtr GetMetafile(CChart d)
	{
		return GetMetafile(d.Impl);
	}

	internal static void Refresh(CChart d)
	{
		Refresh(d.Impl);
	}

	internal static void Print(CChart d)
	{
		Print(d.Impl);
	}

	internal static void CopyToClipboard(CChart d)
	{
		CopyToClipboard(d.Impl);
	}

	internal static void ResetZoom(CChart d)
	{
		ResetZoom(d.Impl);
	}

	internal static void Redraw(CChart d)
	{
		Redraw(d.Impl);
	}

	internal static int GetPointCount(ChartPoints d)
	{
		return d.PointList.Count;
	}

	// Point collection implementation

	internal static bool IsColumnChart(ChartPoints d)
	{
		// Only the exact Column type matches; other chart types, including stacked columns, return
		// false.
		return d.Series.ChartType == SeriesChartType.Column;
	}

	internal static DataPoint GetDisplayedPoint(ChartPoints d, DataPoint dundasPt)
	{
		// Maps the library point back to its ChartPoint, whose DisplayIndex locates the same point
		// in the displayed Series.
		ChartPoint point = FindPoint(d, dundasPt);
		DataPointCollection dataPoints = d.Series.Points;
		int index = point.DisplayIndex;
		// A DisplayIndex of -1 means the point has no displayed copy, so callers get null rather
		// than an index error.
		if (-1 == index) {
			return null;
		}
		return dataPoints[index];
	}

	internal static void UpdatePoints(ChartPoints d)
	{
		// Walks the source series, not the displayed one, passing true to UpdatePoint for every
		// point; the count is read once before the loop.
		DataPointCollection dataPoints = d.SourceSeries.Points;
		int count = dataPoints.Count;
		for (int i = 0; i < count; i++) {
			UpdatePoint(d, dataPoints[i], true);
		}
	}

	// Axis implementation

	internal static double GetMajorInterval(ChartAxis d)
	{
		return d.Axis.MajorTickMark.Interval;
	}

	internal static double GetIntervalOffset(ChartAxis d)
	{
		return d.Axis.MajorTickMark.IntervalOffset;
	}

	internal static void SetLabel(ChartAxis d, string newVal)
	{
		// Sets the axis title, whereas the overload that takes a position adds a custom label
		// instead.
		d.Axis.Title = newVal;
	}

	internal static void SetLabelColor(ChartAxis d, uint newVal)
	{
		Color color = ColorTranslator.FromOle((int)newVal);
		d.Axis.TitleForeColor = color;
	}

	internal static void SetLabel(ChartAxis d, double at, string newVal)
	{
		double from, to;
		// Centres the custom label on the given position. On an indexed axis the span is 1 wide,
		// so at=3 gives 2.5 to 3.5. Otherwise the span is one major interval, so interval 10 and
		// at=20 give 15 to 25.
		if (d.IsIndexed) {
			from = at - 0.5;
			to = at + 0.5;
		} else {
			from = at - d.Axis.MajorTickMark.Interval * 0.5;
			to = d.Axis.MajorTickMark.Interval * 0.5 + at;
		}
		d.Axis.CustomLabels.Add(from, to, newVal);
	}

	internal static double GetMaxValue(ChartAxis d)
	{
		Axis axis = d.Axis;
		double value;
		bool wasLog = false;
		// Log mode is switched off around the read, and the value is then treated as an exponent.
		// With base 10 and a raw maximum of 3, the result is 1000. The flag is restored
		// afterwards, so the axis ends in its prior mode.
		if (axis.IsLogarithmic) {
			wasLog = true;
			axis.IsLogarithmic = false;
		}
		value = axis.Maximum;
		if (wasLog) {
			value = Math.Pow(axis.LogarithmBase, value);
			axis.IsLogarithmic = true;
		}
		return value;
	}

	internal static double GetMinValue(ChartAxis d)
	{
		Axis axis = d.Axis;
		double value;
		bool wasLog = false;
		// Mirrors GetMaxValue. With base 10 and a raw minimum of -1, the method returns 0.1.
		if (axis.IsLogarithmic) {
			wasLog = true;
			axis.IsLogarithmic = false;
		}
		value = axis.Minimum;
		if (wasLog) {
			value = Math.Pow(axis.LogarithmBase, value);
			axis.IsLogarithmic = true;
		}
		return value;
	}

	internal static bool GetLogScale(ChartAxis d)
	{
		return d.Axis.IsLogarithmic;
	}

	internal static void SetLogScale(ChartAxis d, bool newVal)
	{
		Axis axis = d.Axis;
		// Acts only on a real change. Both limits are set to Auto while the old mode is still
		// active, so limits chosen on one scale are not carried into the other.
		if (newVal != axis.IsLogarithmic) {
			SetMinValue(d, Auto);
			SetMaxValue(d, Auto);
			axis.IsLogarithmic = newVal;
		}
	}

	internal static double GetLogBase(ChartAxis d)
	{
		return d.Axis.LogarithmBase;
	}

	internal static void SetLogBase(ChartAxis d, double newVal)
	{
		d.Axis.LogarithmBase = newVal;
	}

	internal static void SetGrid(ChartAxis d, int newVal)
	{
		d.Axis.MajorGrid.Enabled = newVal == 1;
	}

	internal static void ResetZoom(ChartAxis d)
	{
		// Passing 0 resets every stored zoom step, returning the axis to its unzoomed view rather
		// than stepping back once.
		d.Axis.ScaleView.ZoomReset(0);
	}

	internal static bool GetZoomable(ChartAxis d)
	{
		return d.Axis.ScaleView.Zoomable;
	}

	internal static void SetZoomable(ChartAxis d, bool newVal)
	{
		d.Axis.ScaleView.Zoomable = newVal;
	}

	// Statistics implementation

	internal static double MinX(ChartStatistics d)
	{
		DataPointCollection dataPoints;
		// NA is returned when the displayed series has no points, because FindMinByValue has
		// nothing to search.
		double minVal = NA;

		dataPoints = d.Points.Series.Points;

		// Get current minimum for abscissa
		if (dataPoints.Count > 0) {		// There are data values
			minVal = dataPoints.FindMinByValue("X").XValue;
		}

		return minVal;
	}

	internal static double MaxX(ChartStatistics d)
	{
		DataPointCollection dataPoints;
		double maxVal = NA;

		dataPoints = d.Points.Series.Points;

		// Get current maximum for abscissa
		if (dataPoints.Count > 0) {		// There are data values
			maxVal = dataPoints.FindMaxByValue("X").XValue;
		}

		return maxVal;
	}

	internal static double MinY(ChartStatistics d)
	{
		DataPointCollection dataPoints;
		double minVal = NA;

		dataPoints = d.Points.Series.Points;

		// Get current minimum for ordinate
		if (dataPoints.Count > 0) {		// There are data values
			// Y1 selects the first Y value, which is why the result is read from YValues[0].
			minVal = dataPoints.FindMinByValue("Y1").YValues[0];
		}

		return minVal;
	}

	internal static double MaxY(ChartStatistics d)
	{
		DataPointCollection dataPoints;
		double maxVal = NA;

		dataPoints = d.Points.Series.Points;

		// Get current maximum for ordinate
		if (dataPoints.Count > 0) {		// There are data values
			maxVal = dataPoints.FindMaxByValue("Y1").YValues[0];
		}

		return maxVal;
	}

	internal static bool IsAdequateData(ChartStatistics d)
	{
		// With _PointsRequired at 0 or below, even an empty series counts as adequate.
		return d.Points.Series.Points.Count >= d._PointsRequired;
	}

	internal static void RemoveBadPoints(DataPointCollection points, bool bLogX, bool bLogY)
	{
		// Handle log-scaling of x and y axis

		// There are values; need to check to insure no values less than zero for a log axis
		if (bLogX || bLogY) {
			// Loop backwards, so we may remove points in the course of the loop
			for (var p = points.Count - 1; p >= 0; --p) {
				// Check that this is a point that can be plotted
				DataPoint point = points[p];
				var x = point.XValue;
				var y = point.YValues[0];
				// A log axis cannot plot zero or negative values, so on a log Y axis a point with
				// y=0 or y=-2 is removed. When neither axis is logarithmic, the collection is left
				// untouched.
				if ((bLogX && x <= 0.0) || (bLogY && y <= 0.0)) {
					// It's not. Remove it.
					points.Remove(point);
				}
			}
		}
	}

	internal static void ClearStatistics(ChartStatistics d)
	{
		DataPointCollection dataPointsAv;
		DataPointCollection dataPointsMin;
		DataPointCollection dataPointsMax;
		DataPointCollection dataPointsSD;
		DataPointCollection dataPointsSkew;
		DataPointCollection dataPointsKurt;
		DataPointCollection dataPointsMed;

		// Empties all seven result series together so no stale statistic stays on screen.
		dataPointsAv = d.AverageSeries.Points;
		dataPointsMin = d.MinSeries.Points;
		dataPointsMax = d.MaxSeries.Points;
		dataPointsSD = d.StdDevSeries.Points;
		dataPointsSkew = d.SkewnessSeries.Points;
		dataPointsKurt = d.KurtosisSeries.Points;
		dataPointsMed = d.MedianSeries.Points;

		dataPointsAv.Clear();
		dataPointsMin.Clear();
		dataPointsMax.Clear();
		dataPointsSD.Clear();
		dataPointsSkew.Clear();
		dataPointsKurt.Clear();
		dataPointsMed.Clear();

		// Resetting _residualSum matters because ResVar calls CalcStatistics again only when this
		// field is NaN.
		d._residualSum = NA;
	}

	internal static void SetPointsRequired(ChartStatistics d, short nNewVal)
	{
		// The value is stored before UpdateFilter runs, so the filter sees the new requirement.
		d._PointsRequired = nNewVal;

		// Update the filter
		UpdateFilter(d);
	}

	internal static void SetStatDecimals(ChartStatistics d, short nNewVal)
	{
		// The new precision is stored first, then the filter is updated, then InitializeStatistics
		// runs so that statistics are recomputed with it.
		d._StatDecimals = nNewVal;

		// Update the filter
		UpdateFilter(d);
		// Reset refresh to true in order to update statistics on next button press
		InitializeStatistics(d);
	}

	internal static double ResVar(ChartStatistics d)
	{
		// Too few points returns NA before any calculation or call to CalcStatistics.
		if (d.Points.Series.Points.Count < d._PointsRequired) {
			return NA;
		}

		// Calculate statistics if not yet done
		if (double.IsNaN(d._residualSum))
		{
			CalcStatistics(d);
		}

		DataPointCollection dataPoints = d.Points.Series.Points;
		int dataCount = dataPoints.Count;
		double average = Average(d);

		// Calculate total sum of squares
		double total = 0.0;
		// Sums the squared deviations of each first Y value from the average, which gives the
		// total sum of squares.
		for (int i = 0; i < dataCount; i++) {
			var residual = dataPoints[i].YValues[0] - average;
			total += residual * residual;
		}

		// With _residualSum used as the residual sum of squares, the result has the form of R². A
		// total of 50 and a residual of 10 give (50-10)/50 = 0.8. When every y equals the average,
		// total is 0, and the double division yields NaN or an infinity instead of throwing.
		return (total - d._residualSum) / total;
	}
}
