/*
 * Synchronized schema holding a die's face count and its current value.
 */
using Colyseus.Schema;

public class Dice : Schema {
	[Type(0, "number")]
	public float faces = default(float);

	[Type(1, "number")]
	public float value = default(float);
}
