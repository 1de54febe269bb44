// The game's nullable position: a reference-type x, y, z for optional "destination" parameters (null = none).
using UnityEngine;

public class Vec3
{
	public float x;
	public float y;
	public float z;

	public void SetXYZ(Vector3 v)
	{
		x = v.x;
		y = v.y;
		z = v.z;
	}

	public void SetXYZ(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}
}
