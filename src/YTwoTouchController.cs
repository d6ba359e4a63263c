using System;
using UnityEngine;

/// <summary>
/// Records where two fingers started and where they are now; scale and rotation are derived from
/// those points.
/// </summary>
public class YTwoTouchController {
	// Member variables
	public float start_azimuth;
	public float start_scale = 1.0f;
	public float max_scale_change = 5.0f;
	public float start_one_x;
	public float start_one_y;
	public float start_two_x;
	public float start_two_y;
	public float current_one_x;
	public float current_one_y;
	public float current_two_x;
	public float current_two_y;

	// Get Delta X
	public float Get_Delta_X() {
		// Average point change
		return ((current_one_x+current_two_x)/2-(start_one_x+start_two_x)/2);
	}

	// Get Delta Y
	public float Get_Delta_Y() {
		// Average point change
		return ((current_one_y+current_two_y)/2-(start_one_y+start_two_y)/2);
	}

	// Get Scale
	public float Get_Scale() {
		// Calculate scale change amount
		double start_length = Math.Sqrt((start_two_x-start_one_x)*(start_two_x-start_one_x)+(start_two_y-start_one_y)*(start_two_y-start_one_y));
		double current_length = Math.Sqrt((current_two_x-current_one_x)*(current_two_x-current_one_x)+(current_two_y-current_one_y)*(current_two_y-current_one_y));
		// This is the ratio of the current finger spread to the start spread. Equal start points
		// give a zero divisor and an infinite or NaN result.
		return (float)(current_length/start_length);
	}

	// Get Start Vector
	public YVector Get_Start_Vector() {
		// Calculate start vector from two points
		YVector vector = new YVector(start_two_x-start_one_x, start_two_y-start_one_y, 0.0f, 0.0f);
		vector.Normalize_XYZ_Self(); // Not necessary, but let us keep this have unit vector
		return vector;
	}

	// Get Current Vector
	public YVector Get_Current_Vector() {
		// Calculate current vector from two points
		YVector vector = new YVector(current_two_x-current_one_x, current_two_y-current_one_y, 0.0f, 0.0f);
		vector.Normalize_XYZ_Self(); // Not necessary, but let us keep this have unit vector
		return vector;
	}

	// Get Azimuth Start
	public float Get_Azimuth_Start() {
		// Calculate azimuth value
		return Get_Start_Vector().Get_XYAzimuth_Radians();
	}

	// Get Azimuth Current
	public float Get_Azimuth_Current() {
		// Calculate azimuth value
		return Get_Current_Vector().Get_XYAzimuth_Radians();
	}

	// Get Azimuth Change
	public float Get_Azimuth_Change() {
		// The angle difference is taken in radians, with the shortest signed turn, so crossing the
		// ±180 line does not jump.
		return YVector.Get_Angular_Difference_Minimum_Symmetric(Get_Azimuth_Start(), Get_Azimuth_Current());
	}
}
