/*
 * Tells whether a list holds no items or some.
 */
namespace InProductNotifications
{
    public enum ListState
    {
        Empty,
        NotEmpty
    }
}
