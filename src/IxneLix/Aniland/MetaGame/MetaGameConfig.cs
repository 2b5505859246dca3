/*
 * Defines one float constant, CharacterPitch, fixed at -25.
 */
namespace IxneLix.Aniland.MetaGame
{
    public class MetaGameConfig
    {
        public const float CharacterPitch = -25f;
    }
}
