/*
 * Synchronized movement data: a speed with nested Vector position and rotation.
 */
using Colyseus.Schema;

public class PlayerLocation : Schema {
	[Type(0, "number")]
	public float speed = default(float);

	[Type(1, "ref", typeof(Vector))]
	public Vector position = new Vector();

	[Type(2, "ref", typeof(Vector))]
	public Vector rotation = new Vector();
}
