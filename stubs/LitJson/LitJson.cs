// Stand-in for LitJson: the two names that the game's LitJson files refer to (nothing calls them).
namespace LitJson
{
	public interface IJsonWrapper
	{
	}

	public class JsonWriter
	{
	}
}
