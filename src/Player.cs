/*
 * Synchronized player state: id, name, hex color, avatar, score, connection and voting flags,
 * remaining seconds, vote count and a state string. Other scripts compare players by id, and
 * seconds decides whether the local player may draw.
 */
using Colyseus.Schema;

public class Player : Schema {
	[Type(0, "string")]
	public string id = "";

	[Type(1, "string")]
	public string name = "";

	[Type(2, "string")]
	public string color = "";

	[Type(3, "number")]
	public float avatar = default(float);

	[Type(4, "number")]
	public float score = default(float);

	[Type(5, "boolean")]
	public bool isConnected = default(bool);

	[Type(6, "boolean")]
	public bool hasVoted = default(bool);

	[Type(7, "number")]
	public float seconds = default(float);

	[Type(8, "number")]
	public float votes = default(float);

	[Type(9, "string")]
	public string state = "";
}
