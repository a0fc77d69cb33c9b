/*
 * Kinds of social group; People is 0, so it is the default.
 */
namespace UnityPlugin
{
    public enum SocialGroupType
    {
        People,
        Favorites
    }
}
