// Stand-in for the Facebook SDK's FacebookDelegate<T> (Facebook.Unity): the callback of a request.
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
