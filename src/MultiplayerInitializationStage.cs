/*
 * Stages of multiplayer setup; an unset value is 0, which reads as Unknown.
 */
namespace Multiplayer
{
    public enum MultiplayerInitializationStage
    {
        Unknown,
        None,
        Joining,
        Measuring,
        Evaluating,
        Failed
    }
}
