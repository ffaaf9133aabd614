/// <summary>
/// Enumerates four HTTP request methods, numbered zero through three.
/// </summary>
public enum HttpVerb
{
    GET = 0,
    POST = 1,
    PUT = 2,
    DELETE = 3,
}
