/// <summary>
/// Passes a call on this component straight to the assigned item's SetAnimationDestroyingFinished.
/// </summary>
public class ItemAnimEvents : UnityEngine.MonoBehaviour
{
    public Item item;

    public void SetAnimationDestroyingFinished()
    {
        item.SetAnimationDestroyingFinished();
    }
}
