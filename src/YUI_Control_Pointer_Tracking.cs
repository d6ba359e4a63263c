/*
 * Records one pointer press, move and release gesture. Pointer_Down stores the press point and
 * time, starts a stopwatch and resets the release point, max_offset and last_delta. Pointer_Move
 * is ignored until a press; after one it keeps the largest per-axis distance from the press point
 * and the step from the previous position. Pointer_Up runs one last move, then stores the release
 * point and time. Clear drops every point and the stopwatch, so moves are ignored and Downtime
 * returns -1 until the next press.
 */
using System;
using System.Diagnostics;
using System.Reflection;

/// <summary>
/// An x/y pair whose fields start as NaN until assigned.
/// </summary>
public class YUI_Control_Pointer_Tracking_XY {
	public double x = double.NaN;
	public double y = double.NaN;

	/// <summary>
	/// Length of the vector from the origin, e.g. (3, 4) gives 5; a NaN in either field gives NaN.
	/// </summary>
	public double Get_XY_Distance() {
		return(Math.Sqrt((this.x * this.x) + (this.y * this.y)));
	}

	public YUI_Control_Pointer_Tracking_XY Clone() {
		YUI_Control_Pointer_Tracking_XY copy_xy = new YUI_Control_Pointer_Tracking_XY();
		copy_xy.x = this.x;
		copy_xy.y = this.y;

		return(copy_xy);
	} // Clone(..)
} // YUI_Control_Pointer_Tracking_XY

public class YUI_Control_Pointer_Tracking {
	public YUI_Control_Pointer_Tracking_XY down;
	public YUI_Control_Pointer_Tracking_XY up;

	/// <summary>
	/// Holds per-axis largest absolute distances from down, not a position.
	/// </summary>
	public YUI_Control_Pointer_Tracking_XY max_offset;
	public YUI_Control_Pointer_Tracking_XY last_known_position;
	public YUI_Control_Pointer_Tracking_XY last_delta;

	/// <summary>
	/// Both times start at construction, and Clear does not reset them.
	/// </summary>
	public DateTime down_datetime = DateTime.Now;
	public DateTime up_datetime = DateTime.Now;

	public Stopwatch down_stopwatch;

	~YUI_Control_Pointer_Tracking() {
		try {
			down = null;
			up = null;
			max_offset = null;
			last_delta = null;
			last_known_position = null;

			down_stopwatch = null;
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	}

	public void Clear() {
		try {
			down = null;
			up = null;
			max_offset = null;
			last_known_position = null;
			last_delta = null;

			down_stopwatch = null;
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	}

	public void Pointer_Down(double x, double y) {
		try {
			if (this.down == null) {
				this.down = new YUI_Control_Pointer_Tracking_XY();
			}

			this.down.x = x;
			this.down.y = y;
			this.down_datetime = DateTime.Now;

			// Cloned so that Pointer_Move can update the last position without changing down.
			this.last_known_position = this.down.Clone();

			this.up = null;
			this.max_offset = null;
			this.last_delta = null;
			// Until release, up_datetime equals down_datetime, so their difference is zero while
			// the pointer is held.
			this.up_datetime = this.down_datetime;

			this.down_stopwatch = Stopwatch.StartNew();
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	} // Pointer_Down(..)

	public void Pointer_Move(double x, double y) {
		try {
			// Moves before any press, or after Clear, change nothing.
			if (this.down == null) {
				return;
			}

			if (this.max_offset == null) {
				this.max_offset = new YUI_Control_Pointer_Tracking_XY();
				this.max_offset.x = 0;
				this.max_offset.y = 0;
			}

			// Each axis is tracked on its own: from down (10, 10), moves to (15, 8) then (12, 20)
			// give max_offset (5, 2) then (5, 10).
			this.max_offset.x = Math.Max(this.max_offset.x, Math.Abs(this.down.x - x));
			this.max_offset.y = Math.Max(this.max_offset.y, Math.Abs(this.down.y - y));

			if (this.last_delta == null) {
				this.last_delta = new YUI_Control_Pointer_Tracking_XY();
			}

			// The step from the previous position: moving from (15, 8) to (12, 20) gives
			// last_delta (-3, 12).
			this.last_delta.x = x - this.last_known_position.x;
			this.last_delta.y = y - this.last_known_position.y;

			this.last_known_position.x = x;
			this.last_known_position.y = y;
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	} // Pointer_Move(..)

	public void Pointer_Up(double x, double y) {
		try {
			// The release point goes through Pointer_Move first so it counts in max_offset and
			// last_delta; without a press that call returns early, but up is still set.
			this.Pointer_Move(x, y);

			if (this.up == null) {
				this.up = new YUI_Control_Pointer_Tracking_XY();
			}

			this.up.x = x;
			this.up.y = y;

			this.up_datetime = DateTime.Now;
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	} // Pointer_Up(..)

	/// <summary>
	/// Milliseconds since the last press, cast to int; the stopwatch is never stopped, so this
	/// keeps growing after release.
	/// </summary>
	public int Downtime() {
		try {
			if (this.down_stopwatch == null) {
				return(-1);
			}

			return((int) this.down_stopwatch.ElapsedMilliseconds);
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	} // Downtime(..)
} // YUI_Control_Pointer_Tracking
