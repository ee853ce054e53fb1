/*
 * Root synchronized room state. It holds the players in a map, the ordered lines drawn so far, and
 * references to the winner, artist, liar and player with the turn. It also holds the phase string
 * (PREPLAYING, DRAWING, VOTING or FINISHED), the word to draw, the room settings, the countdown,
 * the turn counters and the vote total.
 */
using Colyseus.Schema;

public class State : Schema {
	[Type(0, "map", typeof(MapSchema<Player>))]
	public MapSchema<Player> players = new MapSchema<Player>();

	/// <summary>
	/// Order matters, because PaintableController renders the lines by index.
	/// </summary>
	[Type(1, "array", typeof(ArraySchema<Line>))]
	public ArraySchema<Line> lines = new ArraySchema<Line>();

	[Type(2, "ref", typeof(Player))]
	public Player winner = new Player();

	[Type(3, "ref", typeof(Player))]
	public Player artist = new Player();

	[Type(4, "ref", typeof(Player))]
	public Player liar = new Player();

	[Type(5, "ref", typeof(Player))]
	public Player playerWithTurn = new Player();

	[Type(6, "string")]
	public string state = "";

	[Type(7, "string")]
	public string name = "";

	[Type(8, "string")]
	public string password = "";

	[Type(9, "string")]
	public string whatToDraw = "";

	[Type(10, "number")]
	public float size = default(float);

	[Type(11, "boolean")]
	public bool hasStarted = default(bool);

	[Type(12, "number")]
	public float turn = default(float);

	[Type(13, "number")]
	public float countdown = default(float);

	[Type(14, "number")]
	public float remainingTurns = default(float);

	/// <summary>
	/// Total votes; VotingButtonController divides each player's votes by this.
	/// </summary>
	[Type(15, "number")]
	public float votes = default(float);
}
