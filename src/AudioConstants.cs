/*
 * Integer sound identifiers, with -1 standing for no sound. Level passes ButtonClick and Fail01 to
 * Engine.Instance.Audio.PlaySound.
 */
namespace JKTG
{
    public class AudioConstants
    {
        public const int None = -1;
        public const int Explosion01 = 0;
        public const int Fail01 = 1;
        public const int Reload01 = 2;
        public const int CardFlip = 3;
        public const int Correct01 = 4;
        public const int Error01 = 5;
        public const int ButtonClick = 6;
        public const int Ring = 7;
        public const int Explosion02 = 8;
    }
}
