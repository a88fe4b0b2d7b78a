/// <summary>
/// What a UI_Display shows; fairy_1_exist is zero and is the default.
/// </summary>
public enum DisplayType{
	
	fairy_1_exist,
	fairy_2_exist,
	fairy_3_exist,
	frame_eq_fairy_1,
	frame_eq_fairy_2,
	frame_eq_fairy_3,
	eq_fairy_1,
	eq_fairy_2,
	eq_fairy_3,
	eq_armor_exist,
	eq_ring_exist,
	frame_eq_armor,
	eq_armor,
	frame_eq_ring,
	eq_ring,
	fairy_1_attribute,
	fairy_2_attribute,
	fairy_3_attribute,
	eq_armor_attribute,
	eq_ring_attribute
}
