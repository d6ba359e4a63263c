using System;
using System.Reflection;

/// <summary>
/// Holds three camera states: "actual" drives the eye position in Decode, "magnet" is where input
/// (pan, pinch, scroll) writes, and "user" is kept apart from both. Transitions write actual and
/// magnet together so they stay equal.
/// </summary>
public class YCamera {
	// Member variables
	public string last_gps_data_hash = "";
	public YCameraPosition position_actual {get; set;}
	public YCameraPosition position_magnet {get; set;}
	public YCameraPosition position_user {get; set;}
	public YVectorD user_world_position_from_gps_direct = new YVectorD(double.NaN,double.NaN,double.NaN,double.NaN);
	public YVectorD_Timecode_List virtual_position_list = new YVectorD_Timecode_List();
	public double gps_accuracy_last = double.NaN;
	public double GPS_compass = double.NaN;
	public YVectorD_Timecode_List target_gps_compass_list = new YVectorD_Timecode_List();
	public YVectorD_Timecode_List target_gps_compass_list_x = new YVectorD_Timecode_List();
	public YVectorD_Timecode_List target_gps_compass_list_z = new YVectorD_Timecode_List();
	public float gps_blend_speed = 1.0f;
	protected bool transition_is_active_value;
	public float transition_length = 2.0f;
	public float transition_length_override = float.NaN;
	public DateTime transition_start = DateTime.Now;
	public YCamera_Point transition_from;
	public YCamera_Point transition_to;
	public YCamera_Path path = new YCamera_Path();
	public float target_heading_angle_degrees {get; set;}
	public float target_heading_angle_effective {get; set;}
	public float angle_incline_addition {get; set;}
	public string color = "#336699";
	public float target_fov_degrees {get; set;}
	public float default_distance {get; set;}
	public float default_orientation {get; set;}
	public float distance_large_scale_no_drag {get; set;}
	public float scroll_speed_for_scale_adjustment {get; set;}
	public float reported_width {get; set;}
	public float reported_height {get; set;}
	public Yolka_Vertical_Angle_Controller inclination_angle_controller {get; set;}
	public YCamera_Distance_Range distance_range {get; set;}
	public YTwoTouchController two_touch_controller {get; set;}
	public bool azimuth_safeguard {get; set;}
	public YCamera_Rect_Boundaries boundaries {get; set;}
	public bool transition_is_active {
		get {
			return transition_is_active_value;
		}
		set {
			transition_is_active_value = value;
		}
	}
	public float eye_position_x {get; set;} // from "actual"
	public float eye_position_y {get; set;} // from "actual"
	public float eye_position_z {get; set;} // from "actual"

	// Constructor
	public YCamera() {
		// Create new instances for object references
		boundaries = new YCamera_Rect_Boundaries();
		inclination_angle_controller = new Yolka_Vertical_Angle_Controller();
		distance_range = new YCamera_Distance_Range();

		// Assign null to reference variables
		two_touch_controller = null;

		// Assign values
		reported_height = 1080;
		reported_width = 1080;
		position_actual = new YCameraPosition("actual");
		position_magnet = new YCameraPosition("magnet");
		position_user = new YCameraPosition("user");
		scroll_speed_for_scale_adjustment = 15.0f;
		position_actual.distance = 1000; // big place where we start 
			// out also other than 1000, would cause jump to user position at 
			// every initial orientation position calculation - because 
			// angle in azimuth and foat incline would not be considered at 
			// the transition
		position_magnet.distance = 1000;
		position_user.distance = 1000;
		default_distance = 50.0f; // close ups
		azimuth_safeguard = true;
		position_actual.angles.angle_azimuth = 0;
		position_magnet.angles.angle_azimuth = 0;
		target_fov_degrees = 30;
		eye_position_x = 0;
		eye_position_y = 0;
		eye_position_z = 0;
		default_orientation = 0.0f; 
			// 0 means default orientation, South/Southeast...
		distance_large_scale_no_drag = 85.0f;
			// What the navigation center supposed to use for this
		position_actual.position.Set_Values(0,0,0,0);
		position_magnet.position.Set_Values(0,0,0,0);
		position_user.position.Set_Values(0,0,0,0);
		position_actual.position.y = 0;
		position_magnet.position.y = 0;
		target_heading_angle_degrees = 45;
		target_heading_angle_effective = 45;
		angle_incline_addition = 0;
	}

	// Get visibility
	public double Get_Visibility() {
		return position_actual.distance;
	}

	// Limit distance
	public void Decode_Limit_Distance() {
		// Decodes distance limits to "actual" and "magnet" positions
		// Some limiting values might be set at different times of the camera 
		// decode or camera initialization, so this can be called more than once to 
		// make sure that "actual" and "magnet" stay within the limits
		try {
			// No distance limits, when in path flyby
			if (path.is_camera_path_active == true) return;

			// Instance sanity
			if (distance_range == null) {
				// No distance range
				return;
			}

			// Value sanity
			if (float.IsNaN(distance_range.min_distance)) {
				// Bad value
				return;
			}
			if (float.IsNaN(distance_range.max_distance)) {
				// Bad value
				return;
			}

			// Limit - actual
			if (position_actual.distance < distance_range.min_distance) {
				position_actual.distance = distance_range.min_distance;
			}
			else if (position_actual.distance > distance_range.max_distance) {
				position_actual.distance = distance_range.max_distance;
			}

			// Limit - magnet
			if (position_magnet.distance < distance_range.min_distance) {
				position_magnet.distance = distance_range.min_distance;
				return;
			}
			else if (position_magnet.distance > distance_range.max_distance) {
				position_magnet.distance = distance_range.max_distance;
				return;
			}

		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

		// Safeguard for azimuth
	public void Decode_Safeguard_Azimuth() {
		// At this time, user can spin the scene as much as 
		// he or she wants, resulting in numbers over 360 or 
		// under 0... we will add a safeguard to fix that to 
		// normal angle
		try {
			// Account for azimuth NaNs
			if (position_actual.angles.is_NaN_angle_azimuth) {
				position_actual.angles.angle_azimuth = 0;
			}
			if (position_magnet.angles.is_NaN_angle_azimuth) {
				position_magnet.angles.angle_azimuth = 0;
			}

			// Limit azimuth value range
			position_actual.angles.angle_azimuth = YVector.Clamp_Angle_To_0_360((float)position_actual.angles.angle_azimuth);
			position_magnet.angles.angle_azimuth = YVector.Clamp_Angle_To_0_360((float)position_magnet.angles.angle_azimuth);
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

	// Safeguard for ground position
	public void Decode_Safeguard_Ground_Position() {
		// Fix NaN ground positions to zero
		position_actual.position.Convert_NaN_To_Zero();
		position_magnet.position.Convert_NaN_To_Zero();
	}

	// Safeguard for heading angle
	public void Decode_Safeguard_Heading_Angle() {
		// NaN = default 45
		if (float.IsNaN(target_heading_angle_degrees)) {
			target_heading_angle_degrees = 45;
		}

		// Ground/heading angle clamping to a decent value
		if (target_heading_angle_degrees < 0) {
			target_heading_angle_degrees = 0;
		}
		if (target_heading_angle_degrees > 90) {
			target_heading_angle_degrees = 90;
		}
	}

	// Calculate
	// This checks that azimuth is not NaN, checks azimuth is between 0 
	// and 360 degrees, limits the distance, calculates heading angle from 
	// distance and yolka vertical angle, calculates eye position from angles 
	// and ground position
	public void Decode() {
		try {
			// Azimuth safeguards for avoiding NaN values and 
			// too big values for the azimuth angle
			if (azimuth_safeguard == true) {
				Decode_Safeguard_Azimuth();
			}

			// Fix NaN ground positions to zero, keep 
			// z-axis always facing north and x-axis east
			Decode_Safeguard_Ground_Position();

			// Range limit for distance
			Decode_Limit_Distance();

			// Heading angle according to yolka vertical angle
			if (inclination_angle_controller != null)
				target_heading_angle_degrees = inclination_angle_controller.Get_Vertical_Angle((float)position_actual.distance);

			// Heading maximum and minimum value safeguard
			// Making sure that the heading angle is in a range between 0 and 90 degrees
			Decode_Safeguard_Heading_Angle();

			// Heading/inclination/up angle are really the same thing in this context, and if there is left 
			// only value for heading angle, blending of the camera modes can be later implemented by blending 
			// the heading/inclination/up value to another completely different value instead and that is why 
			// we are using the 'angle_incline_addition' here - to just move the camera up or down a bit after 
			// all the calculations have been completed
			target_heading_angle_degrees = target_heading_angle_degrees + angle_incline_addition;
			target_heading_angle_effective = target_heading_angle_degrees;

			// Force inclination angle if the following is different from NaN value
			if (!float.IsNaN(inclination_angle_controller.angle_forced))
				target_heading_angle_degrees = inclination_angle_controller.angle_forced;

			// Calculate eye position from ground position and angles and distance
			// Azimuth angle is in degrees, but has to be inverted to turn clockwise as by compass
			double heading_angle_radians = (double)target_heading_angle_degrees * Math.PI / 180.0;
			// The eye sits at distance along a vector raised by the heading angle and pointing
			// toward -z, then is turned by azimuth. For example, heading 45 and distance 1000 give
			// an offset of about (0, 707, -707) before rotation.
			var displacement_to_eye_position = new YVector(0, (float)((0.0) + position_actual.distance * Math.Sin(heading_angle_radians)), (float)((0.0) - position_actual.distance * Math.Cos(heading_angle_radians)), 0);
			// The azimuth is negated so that a growing azimuth turns the camera clockwise, as on a
			// compass.
			YVector eye_position_offset = displacement_to_eye_position.Rotate_AY_3D(-1.0 * (double)(position_actual.angles.angle_azimuth)*Math.PI/180.0);
			eye_position_x = (float)position_actual.position.x+eye_position_offset.x;
			eye_position_y = (float)position_actual.position.y+eye_position_offset.y;
			eye_position_z = (float)position_actual.position.z+eye_position_offset.z;
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

	// Pan (dx, dy)
	public void Pan(float dx, float dy) {
		var delta = new YVector(dx, 0, dy, 0);
		// Screen deltas are turned by the current azimuth so a drag moves the ground along the
		// on-screen direction, whatever the view rotation.
		YVector delta_rotated = delta.Rotate_AY_3D(-1.0 * (double)(position_actual.angles.angle_azimuth)*Math.PI/180.0);
		position_magnet.position.x = position_magnet.position.x + delta_rotated.x;
		position_magnet.position.z = position_magnet.position.z + delta_rotated.z;
	}


	// Two Touch Active
	public bool Two_Touch_Active() {
		if (two_touch_controller == null) return false;
		return true;
	}

	// Two Touch Controller Discard
	public void Two_Touch_Controller_Discard() {
		two_touch_controller = null;
	}

	// Two Touch Set Start Position
	public void Two_Touch_Set_Start_Position(float ax, float ay, float bx, float by) {
		two_touch_controller = new YTwoTouchController();
		// The start distance and azimuth are captured here, so later pinch and rotate updates are
		// relative to the moment both fingers went down.
		two_touch_controller.start_scale = (float)position_actual.distance;
		two_touch_controller.start_azimuth = (float)position_actual.angles.angle_azimuth;
		two_touch_controller.start_one_x = ax;
		two_touch_controller.start_one_y = ay;
		two_touch_controller.start_two_x = bx;
		two_touch_controller.start_two_y = by;
		two_touch_controller.current_one_x = ax;
		two_touch_controller.current_one_y = ay;
		two_touch_controller.current_two_x = bx;
		two_touch_controller.current_two_y = by;
	}

	// Two Touch Controller Update Current Position
	public void Two_Touch_Controller_Update_Current_Position(float ax, float ay, float bx, float by) {
		// This assumes Two_Touch_Set_Start_Position ran first; if the controller is null this
		// throws.
		two_touch_controller.current_one_x = ax;
		two_touch_controller.current_one_y = ay;
		two_touch_controller.current_two_x = bx;
		two_touch_controller.current_two_y = by;
	}

	// Two Touch Update Distance
	public void Two_Touch_Update_Distance() {
		try {
			if (two_touch_controller == null) return;
			float scale = two_touch_controller.Get_Scale();

			// Preventing division by zero if the start position was from bad data, making sure we have something valid
			if (scale <= 0f) return;

			// Clamp relative scale change amount to an upper or lower limit value if applicable
			if (scale > two_touch_controller.max_scale_change) {
				scale = two_touch_controller.max_scale_change;
			} else if (scale < 1.0f / two_touch_controller.max_scale_change) {
				scale = 1.0f / two_touch_controller.max_scale_change;
			}

			// Update range limitted distance
			position_magnet.distance = two_touch_controller.start_scale * (1.0f / scale);
			Decode_Limit_Distance();
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

	// Two Touch Update Azimuth
	public void Two_Touch_Update_Azimuth(double frame_length_ms, double speed_factor = 1.25) {
		try {
			if (two_touch_controller == null) return;

			// Calculate angle change in degrees from the start position
			float delta_azimuth_radians = two_touch_controller.Get_Azimuth_Change();
			float delta_azimuth_degrees = (float)(((double)delta_azimuth_radians)*180.0/Math.PI);
			// The result is not wrapped to 0..360; Decode's azimuth safeguard handles that when it
			// is enabled.
			position_magnet.angles.angle_azimuth = two_touch_controller.start_azimuth - delta_azimuth_degrees;
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

	// Apply Scroll For Scale
	public void Apply_Scroll_For_Scale(double scroll_value) {
		// Each scroll unit changes distance by 1/15 of its current value, so zoom feels the same
		// at any scale. For example, 1000 with a scroll of 1 gives about 933.
		position_magnet.distance = position_magnet.distance - scroll_value * (position_magnet.distance/(double)(scroll_speed_for_scale_adjustment));
	}

	// Apply Scroll For Incline
	public void Apply_Scroll_For_Incline(double scroll_value) {
		float add = (float)(scroll_value * 1.0);
		angle_incline_addition = angle_incline_addition + add;
	}

	// Apply Scroll For Azimuth
	public void Apply_Scroll_For_Azimuth(double scroll_value) {
		// Each scroll unit turns the view by 5 degrees.
		position_magnet.angles.angle_azimuth = position_magnet.angles.angle_azimuth + scroll_value * 5.0f;
	}

	// Apply Boundaries
	public void Apply_Boundaries() {
		try {
			if (boundaries.isValid() == true) {
				// Apply boundaries according to temporary scale coefficient
				position_magnet.position.Limit_x(boundaries.x_min, boundaries.x_max);
				position_magnet.position.Limit_z(boundaries.z_min, boundaries.z_max);
			} else {
				// Valid boundaries not defined, nothing to do!
			}
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

	// Vertical Size
	public float Vertical_Size() {
		try {
			// As in with the current settings, how much of the surroundings (in meters) can be seen at once
			return (float)(Math.Tan(this.target_fov_degrees*Math.PI/180.0/2.0)*2.0*position_actual.distance);
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

	// Path_Add_Current_Position
	public void Path_Add_Current_Position() {
		try {
			YCamera_Point new_point = new YCamera_Point();
			new_point.target_ground_position_x = (float)position_actual.position.x;
			new_point.target_ground_position_z = (float)position_actual.position.z;
			new_point.distance = (float)position_actual.distance;
			new_point.azimuth = (float)position_actual.angles.angle_azimuth;
			new_point.head = (float)target_heading_angle_effective;
			new_point.up_addition = (float)angle_incline_addition;
			path.Add_Point(new_point);
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

	// Path_Activate
	public void Path_Activate(int total_frames) {
		try {
			// Only activate a path if it has at least two points in it...
			if (path.Count() < 2) return;
			// Update splines before activation
			path.Update_Splines();
			// Reset index before starting
			path.flyby_index = 0;
			// Register total frame amount to be played
			path.flyby_frames = total_frames;
			// Activation
			path.is_camera_path_active = true;
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

	// Start transition
	public void Transition_Start() {
		try {
			transition_is_active = true;
			transition_start = DateTime.Now;
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

	// Start transition XZ
	public void Transition_Start_XZ(double x, double z) {
		try {
			// transition_from and transition_to are assigned by value and field by field, so this
			// relies on YCamera_Point being a struct; a class would make both names one object.
			transition_from.target_ground_position_x = position_actual.position.xf;
			transition_from.target_ground_position_z = position_actual.position.zf;
			transition_from.distance = (float)position_actual.distance;
			transition_from.azimuth = (float)position_actual.angles.angle_azimuth;
			// The copy carries the start azimuth, so only position and distance change here.
			transition_to = transition_from;
			transition_to.target_ground_position_x = (float)x;
			transition_to.target_ground_position_z = (float)z;
			transition_to.distance = (float)position_actual.distance;
			Transition_Start();
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

	// Start transition XZ + Scale
	public void Transition_Start_XZScale(double x, double z, double scale) {
		try {
			transition_from.target_ground_position_x = position_actual.position.xf;
			transition_from.target_ground_position_z = position_actual.position.zf;
			transition_from.distance = (float)position_actual.distance;
			transition_from.azimuth = (float)position_actual.angles.angle_azimuth;
			transition_to = transition_from;
			transition_to.target_ground_position_x = (float)x;
			transition_to.target_ground_position_z = (float)z;
			transition_to.distance = (float)scale;
			Transition_Start();
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}


	// Start transition XZ + Scale + Azimuth
	public void Transition_Start_XZScaleAzimuth(double final_x, double final_z, double final_distance, double final_azimuth) {
		try {
			transition_from.target_ground_position_x = position_actual.position.xf;
			transition_from.target_ground_position_z = position_actual.position.zf;
			transition_from.distance = (float)position_actual.distance;
			transition_from.azimuth = (float)position_actual.angles.angle_azimuth;

			// Corrections for azimuth transition direction, such as 180º to -100º first 
			// would spin 280º instead of 80º, so this adding or reducing the required 
			// angle will result in a better transition
			if (Math.Abs(position_actual.angles.angle_azimuth+360.0-final_azimuth) < Math.Abs(position_actual.angles.angle_azimuth-final_azimuth)) {
				transition_from.azimuth = (float)(position_actual.angles.angle_azimuth+360.0);
			}
			if (Math.Abs(position_actual.angles.angle_azimuth-360.0-final_azimuth) < Math.Abs(position_actual.angles.angle_azimuth-final_azimuth)) {
				transition_from.azimuth = (float)(position_actual.angles.angle_azimuth-360.0);
			}
			
			transition_to = transition_from;
			transition_to.target_ground_position_x = (float)final_x;
			transition_to.target_ground_position_z = (float)final_z;
			transition_to.distance = (float)final_distance;
			transition_to.azimuth = (float)final_azimuth;
			Transition_Start();
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

	// Update transition
	public void Transition_Update() {
		try {
			// Transition is in effect during only a number of seconds - and the camera will 
			// be moved using cosine smoothing function

			// Sanity
			if (transition_is_active == false) return;

			// Stay at one place when transitioning
			Two_Touch_Controller_Discard();

			// Time progression
			TimeSpan ts = DateTime.Now - transition_start;
			// Elapsed time is in seconds to match transition_length. It uses wall-clock time, so
			// frame rate does not change the duration.
			double time_alpha = ts.TotalMilliseconds/1000.0;
			float length_to_use = transition_length;
			if (!float.IsNaN(transition_length_override)) {
				length_to_use = transition_length_override;
			}

			// How far along the progress is
			if (time_alpha >= length_to_use) {
				// Already completed
				transition_is_active = false;
				position_actual.position.x = transition_to.target_ground_position_x;
				position_magnet.position.x = transition_to.target_ground_position_x;
				position_actual.position.z = transition_to.target_ground_position_z;
				position_magnet.position.z = transition_to.target_ground_position_z;
				position_actual.distance = transition_to.distance;
				position_magnet.distance = transition_to.distance;
				position_actual.angles.angle_azimuth = transition_to.azimuth;
				position_magnet.angles.angle_azimuth = transition_to.azimuth;
				transition_length_override = float.NaN;
			} else {
				// Apply visual progress
				double progress = time_alpha/(double)length_to_use;
				
				// Cosine curved progress
				progress = (Math.Cos(progress * Math.PI) + 1) / 2;
				progress = 1 - progress;

				// Yet another cosine curved progress, 
				// to soften the transition start and end 
				// harsh camera shifts
				progress = (Math.Cos(progress * Math.PI) + 1) / 2;
				progress = 1 - progress;

				position_actual.position.x = transition_from.target_ground_position_x + (transition_to.target_ground_position_x - transition_from.target_ground_position_x) * progress;
				position_magnet.position.x = transition_from.target_ground_position_x + (transition_to.target_ground_position_x - transition_from.target_ground_position_x) * progress;
				position_actual.position.z = transition_from.target_ground_position_z + (transition_to.target_ground_position_z - transition_from.target_ground_position_z) * progress;
				position_magnet.position.z = transition_from.target_ground_position_z + (transition_to.target_ground_position_z - transition_from.target_ground_position_z) * progress;
				position_actual.distance = transition_from.distance + (transition_to.distance - transition_from.distance) * progress;
				position_magnet.distance = transition_from.distance + (transition_to.distance - transition_from.distance) * progress;
				// After the transition the azimuth may lie outside 0..360, for example -10, until
				// Decode wraps it.
				position_actual.angles.angle_azimuth = transition_from.azimuth + (transition_to.azimuth - transition_from.azimuth) * progress;
				position_magnet.angles.angle_azimuth = transition_from.azimuth + (transition_to.azimuth - transition_from.azimuth) * progress;
			}
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

	// Cancel transition
	public void Transition_Cancel() {
		transition_is_active = false;
	}

	// Is User Position NAN
	public bool is_User_Position_NAN() {
		try {
			// Instance check
			if (position_user == null) return true;

			// Value check
			if (position_user.position.is_NaN_xyz == true) {
				// Anything NaN is bad
				return true;
			}

			// Values all good
			return false;
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

	// Is User Azimuth NAN
	public bool is_User_Azimuth_NAN() {
		try {
			if (Double.IsNaN(position_user.angles.angle_azimuth)) return true;
			return false;
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}
}
