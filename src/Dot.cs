/*
 * Synchronized schema point with x, y and z; Line builds its strokes from these.
 */
using Colyseus.Schema;

public class Dot : Schema {
	[Type(0, "number")]
	public float x = default(float);

	[Type(1, "number")]
	public float y = default(float);

	[Type(2, "number")]
	public float z = default(float);
}
