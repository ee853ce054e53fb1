/*
 * Synchronized Colyseus schema record holding a piece id, a round number and its own id.
 */
using Colyseus.Schema;

public class Action : Schema {
	[Type(0, "string")]
	public string pieceId = "";

	[Type(1, "number")]
	public float round = default(float);

	[Type(2, "string")]
	public string id = "";
}
