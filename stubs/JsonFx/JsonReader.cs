// Stand-in for JsonFx's JsonFx.Json namespace (the package is not on this machine): aliased by the
// game but unused, so it only has to exist.
namespace JsonFx.Json
{
    public class JsonReader
    {
    }
}
