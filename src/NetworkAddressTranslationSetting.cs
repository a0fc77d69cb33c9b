/*
 * Network address translation types a device can report, with Unknown at 0.
 */
namespace Multiplayer
{
    public enum NetworkAddressTranslationSetting
    {
        Unknown,
        Open,
        Moderate,
        Strict
    }
}
