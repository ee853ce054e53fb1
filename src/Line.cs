/*
 * Synchronized stroke: the player who drew it and the ordered dots that make up the line.
 */
using Colyseus.Schema;

public class Line : Schema {
	[Type(0, "ref", typeof(Player))]
	public Player player = new Player();

	[Type(1, "array", typeof(ArraySchema<Dot>))]
	public ArraySchema<Dot> dots = new ArraySchema<Dot>();
}
