// Stand-in for the Boomlagoon JSON library's JSONValueType: the kind of a JSON value, in the game's upper-case names.
namespace Boomlagoon.JSON
{
	public enum JSONValueType
	{
		STRING,
		NUMBER,
		OBJECT,
		ARRAY,
		BOOLEAN,
		NULL
	}
}
