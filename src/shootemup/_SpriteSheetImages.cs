/*
 * Builds explosion sprite sheets from the two explosion images held on Enemy, one cut into
 * 256-pixel frames and the other into 96-pixel frames, and scales them to a requested size.
 */
namespace ShootEmUp
{
    static class _SpriteSheetImages
    {
        public static SpriteSheetImage CreateUnsizedExplosionBig()
        {
            return new SpriteSheetImage
            {
                FrameWidth = 256,
                FrameHeight = 256,
                ImageSource = Enemy._explosion,
            };
        }

        public static SpriteSheetImage CreateUnsizedExplosionSmall()
        {
            return new SpriteSheetImage
            {
                FrameWidth = 96,
                FrameHeight = 96,
                ImageSource = Enemy._explosion2,
            };
        }

        public static SpriteSheetImage CreateExplosion( int size )
        {
            SpriteSheetImage returnValue;

            // Sizes above 128 always get the 256-pixel sheet, and smaller sizes get either sheet
            // with equal chance; the result is then scaled to a size-by-size square, so a 64-wide
            // enemy may get either sheet drawn at 64 by 64.
            if (size > 128)
            {
                returnValue = CreateUnsizedExplosionBig();
            }
            else if (MainPage._random.Next(2) == 0)
            {
                returnValue = CreateUnsizedExplosionBig();
            }
            else
            {
                returnValue = CreateUnsizedExplosionSmall();
            }

            returnValue.Width = size;
            returnValue.Height = size;

            return returnValue;
        }
    }
}
