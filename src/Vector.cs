/*
 * Synchronized three-component vector used for positions and rotations.
 */
using Colyseus.Schema;

public class Vector : Schema {
	[Type(0, "number")]
	public float x = default(float);

	[Type(1, "number")]
	public float y = default(float);

	[Type(2, "number")]
	public float z = default(float);
}
