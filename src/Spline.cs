using UnityEngine;
using System.Collections;

/// <summary>
/// User can use this class to create splines.
/// </summary>
public class Spline {
	private ArrayList keys;
	
	/// <summary>
	/// One-dimensional cubic Hermite spline over three evenly spaced keys, with t running from 0 to
	/// 1.
	/// </summary>
	public Spline(float p1,float p2,float p3){
		InitSpline(p1,p2,p3);
	}
	
	/// <summary>
	/// Initialize the spline system
	/// </summary>
	public void InitSpline(float p1,float p2,float p3){
		this.keys = new ArrayList();

		addKey(p1);
		addKey(p2);
		addKey(p3);
		
		Calculate(false);
	}
	
	/// <summary>
	/// Adds the key.
	/// </summary>
	/// <param name='key'>
	/// Key.
	/// </param>
	private void addKey(float key){
		// Each key holds [value, tangent]; the tangent starts as the value and Calculate
		// overwrites it.
		ArrayList temp = new ArrayList();
		temp.Add(key);
		temp.Add(key);
		
		keys.Add(temp);
	}
	
	/// <summary>
	/// Calculates the internal structure of the spline.
	/// </summary>
	private void Calculate(bool cycled){
		
		if(cycled){
			keys.Add(keys[0]);
		}
		
		float d1,d2,d3;
		if(cycled){
			d1 = Get2Keys(0,0) - Get2Keys(keys.Count-2 ,0);
			d2 = Get2Keys(1,0) - Get2Keys(0,0);
			d3 = d2 -d1;
			Set2Keys(0,1,d1 + 0.5f * d3);
			Set2Keys(keys.Count-1,1,Get2Keys(0,1));
		}else{
			if(keys.Count > 1){
				// End tangents are one-sided differences. Interior tangents average the
				// neighbouring differences: d1 + 0.5*(d2 - d1).
				Set2Keys(0,1,Get2Keys(1,0) - Get2Keys(0,0));
				Set2Keys(keys.Count-1,1,Get2Keys(keys.Count-1,0) - Get2Keys(keys.Count-2,0));
			}
		}
		
		for(int i = 1; i < keys.Count - 1 ; i++ ) {
			d1 = Get2Keys(i,0) - Get2Keys(i-1,0);
			d2 = Get2Keys(i+1,0) - Get2Keys(i,0);
			d3 = d2 - d1;
			Set2Keys(i,1,d1 + 0.5f * d3);
		}
	}
	
	/// <summary>
	/// Returns the number of sectors between the control points of this spline.
	/// </summary>
	/// <returns>
	/// The sectors.
	/// </returns>
	private float getSectors() {
		return keys.Count - 1;
	}
	
	/// <summary>
	/// Gets the point with value t.
	/// </summary>
	/// <returns>
	/// The point.
	/// </returns>
	/// <param name='t'>
	/// T paired with specific control point.
	/// </param>
	public float getPoint(float t){
		float dt = 1.0f / getSectors();
		// Example: 3 keys give 2 sectors with dt = 0.5; t = 0.75 is sector 1 at local 0.5. t of 1
		// or more returns the last key.
		int i_i = (int)Mathf.Floor(t / dt);
		
		if(i_i >= getSectors()){
			return Get2Keys(keys.Count - 1 , 0);
		}
		
		return getFrame(i_i , (t - i_i * dt) / dt);
	}
	
	private float getGlobalGradient(float t){
		float dt = 1.0f / getSectors();
		float i_i = Mathf.Floor(t / dt);
		
		if(i_i >= getSectors()){
			return Get2Keys(keys.Count - 1 , 0);
		}
		
		float newT = (t - i_i * dt) / dt;
		
		return getGradient((int)i_i , newT);
	}
	
	private float getGradient(int i, float t){
		return GetGradient(Get2Keys(i,0),Get2Keys(i+1,0),Get2Keys(i,1),Get2Keys(i+1,1),t);
	}
	
	private float getFrame(int i, float t){
		return SplineInterpolation(Get2Keys(i,0),Get2Keys(i+1,0),Get2Keys(i,1),Get2Keys(i+1,1),t);
	}
	
	private float SplineInterpolation(float x1,float x2,float r1,float r2,float t){
		float d1 = t * t;
		float d2 = d1 * t;
		// Hermite basis h00, h10, h01, h11 applied to values and tangents.
		return x1 * (2.0f * d2 - 3.0f * d1 + 1.0f) + r1 * (d2 - 2.0f * d1 + t) + x2 * (-2.0f * d2 + 3.0f * d1) + r2 * (d2 - d1);
	}
	private float GetGradient(float x1,float x2,float r1,float r2,float t){
		float x = t * t;
		return 6.0f * x1 * (x - t) + r1 * (3.0f * x - 4.0f *t + 1.0f) + (6.0f * x2 * (t - x)) + r2 * (3.0f * x - 2.0f * t);
	}
	
	public float Get2Keys(int i, int j){
		ArrayList temp = keys[i] as ArrayList;
		return (float)temp[j];	
	}
	public void Set2Keys(int i ,int j , float value){
		ArrayList temp = keys[i] as ArrayList;
		temp[j] = value;	
	}
}
