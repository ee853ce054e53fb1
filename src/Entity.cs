/*
 * Synchronized schema describing an entity's id, name, color, avatar, weapon, life and speed, with
 * nested Vector position and rotation. Numeric fields arrive as floats.
 */
using Colyseus.Schema;

public class Entity : Schema {
	[Type(0, "string")]
	public string id = "";

	[Type(1, "string")]
	public string name = "";

	[Type(2, "string")]
	public string color = "";

	[Type(3, "number")]
	public float avatar = default(float);

	[Type(4, "number")]
	public float weapon = default(float);

	[Type(5, "number")]
	public float life = default(float);

	[Type(6, "number")]
	public float speed = default(float);

	[Type(7, "ref", typeof(Vector))]
	public Vector position = new Vector();

	[Type(8, "ref", typeof(Vector))]
	public Vector rotation = new Vector();
}
