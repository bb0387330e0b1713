// Stand-in for the Facebook SDK's InitDelegate (Facebook.Unity): called when FB.Init has finished.
namespace Facebook.Unity
{
    public delegate void InitDelegate();
}
