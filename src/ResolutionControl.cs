/*
 * Adjusts this object once in Awake for the main camera's aspect. It snaps the aspect to the
 * nearest of four stored ratios, then scales x and y by one factor and moves y by a shift times
 * direction.
 */
using UnityEngine;

public class ResolutionControl : MonoBehaviour {
	public int direction;
	public bool isNormalSize;
	
	private float currentAspect;
	/// <summary>
	/// Stored ratios are rounded: 16:9 as 1.8 and 4:3 as 1.4.
	/// </summary>
	private float aspectRatio_16x9 = 1.8f;
	private float aspectRatio_8x5 = 1.6f;
	private float aspectRatio_3x2 = 1.5f;
	private float aspectRatio_4x3 = 1.4f;

	private void Awake () 
	{
		currentAspect = Camera.main.aspect;
		
		float[] factorShift = getFactorShift();
		transform.localScale = new Vector3(transform.localScale.x * factorShift[1], transform.localScale.y * factorShift[1], transform.localScale.z);
		transform.position = new Vector3(transform.position.x, transform.position.y + factorShift[0] * direction, transform.position.z);
	}

	private float[] getFactorShift()
	{
		float[] aspectArray = new float[]{aspectRatio_16x9, aspectRatio_8x5, aspectRatio_3x2, aspectRatio_4x3};

		// Starting offset 2 lets any candidate within 2 win, and strict < keeps the earlier ratio
		// on a tie. Example: aspect 1.33 is nearest 1.4, giving shift 2.8 (normal size) or 2.4 and
		// scale 0.75.
		float offset = 2f;
		float placement = 0f;
		
		foreach(float f in aspectArray)
		{
			float off = Mathf.Abs(f - currentAspect);
			if(off < offset)
			{
				offset = off;
				placement = f;
			}
		}
		
		if (placement == aspectRatio_8x5)
		{
			if (isNormalSize)
				return new float[]{0.8f, 0.95f};
			else
				return new float[]{0.5f, 0.95f};			
		}
		if (placement == aspectRatio_3x2)
		{
			if (isNormalSize)
				return new float[]{1.8f, 0.85f};
			else
				return new float[]{1.4f, 0.85f};			
		}
		if (placement == aspectRatio_4x3)
		{
			if (isNormalSize)
				return new float[]{2.8f, 0.75f};
			else
				return new float[]{2.4f, 0.75f};			
		}

		// 16:9, or anything nearest 1.8, gets no shift and scale 1.
		return new float[]{0, 1};
	}
}
