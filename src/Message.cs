/*
 * Synchronized message with sender, key and value strings; GameManager reacts to its key.
 */
using Colyseus.Schema;

public class Message : Schema {
	[Type(0, "string")]
	public string from = "";

	[Type(1, "string")]
	public string key = "";

	[Type(2, "string")]
	public string value = "";
}
