using UnityEngine;

/// <summary>
/// Easing curves for the UI animations. Each takes the start value, the end value and the percent
/// of the way (0 to 1) and gives the value at that point; percent is not clamped, so a caller that
/// lets it pass 1 gets a value beyond end.
/// </summary>
public class Move
{
	public static float linear(float start, float end, float percent){
		return (end - start) * percent + start;
	}

	/// <summary>
	/// Slow at both ends and fastest at the middle: percent 0.25 gives an eighth of the way, 0.5
	/// the midpoint.
	/// </summary>
	public static float easeInOutCubic(float start, float end, float percent){
		percent /= .5f;
		end -= start;
		if (percent < 1) return end / 2 * percent * percent * percent + start;
		percent -= 2;
		return end / 2 * (percent * percent * percent + 2) + start;
	}

	/// <summary>
	/// Runs about 10% past end before settling back on it at percent 1.
	/// </summary>
	public static float easeOutBack(float start, float end, float percent){
		float s = 1.70158f;
		end -= start;
		percent -= 1;
		return end * (percent * percent * ((s + 1) * percent + s) + 1) + start;
	}

	/// <summary>
	/// Applies the given curve, for example Move.linear or Move.easeInOutCubic.
	/// </summary>
	public static float universal(float start, float end, float percent, System.Func<float, float, float, float> easing){
		return easing(start, end, percent);
	}

	/// <summary>
	/// Applies the curve to x, y and z each, so every component arrives at the same time.
	/// </summary>
	public static Vector3 universal(Vector3 start, Vector3 end, float percent, System.Func<float, float, float, float> easing){
		return new Vector3(easing(start.x, end.x, percent), easing(start.y, end.y, percent), easing(start.z, end.z, percent));
	}
}
