/*
 * Synchronized piece owned by a player, with an id and two numbers.
 */
using Colyseus.Schema;

public class Piece : Schema {
	[Type(0, "ref", typeof(Player))]
	public Player player = new Player();

	[Type(1, "string")]
	public string id = "";

	[Type(2, "number")]
	public float number0 = default(float);

	[Type(3, "number")]
	public float number1 = default(float);
}
