/*
 * Static extension helpers for a Canvas-based game: reading and setting element positions by their
 * centre, bounding-box and per-pixel collision tests, loading PNG images from the application's
 * embedded resources, and adding steps to a Pfz animation builder. Positions come from the Canvas
 * Left and Top attached properties plus the element's Width and Height, so the geometry and
 * collision helpers need those set on each element. The builder helpers each add one animation and
 * return the same builder, so calls can be chained. ExplodeIfDead combines PlaySound with the
 * library's own condition, sequence, parallel and range steps.
 */
using System;
using System.IO;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Pfz.AnimationManagement;
using Pfz.AnimationManagement.Abstract;
using Pfz.AnimationManagement.AnimationBuilders;
using Pfz.AnimationManagement.Animations;

namespace ShootEmUp
{
    public static class Extensions
    {
        #region Element handling

        public static Point GetCenterPoint(this FrameworkElement element)
        {
            return new Point(
                element.GetCenterX(),
                element.GetCenterY());
        }

        /// <summary>
        /// The centre is the left edge plus half the width, so Left 100 and Width 40 give 120.
        /// </summary>
        public static double GetCenterX(this FrameworkElement element)
        {
            var left = Canvas.GetLeft(element);
            var width = element.Width;
            return left + width / 2;
        }

        /// <summary>
        /// Inverse of GetCenterX: setting centre 120 on a 40-wide element puts its Left at 100.
        /// </summary>
        public static void SetCenterX(this FrameworkElement element, double value)
        {
            double width = element.Width;
            double newLeft = value - (width / 2);
            Canvas.SetLeft(element, newLeft);
        }

        public static void SetCenterPoint(this FrameworkElement element, Point point)
        {
            element.SetCenterX(point.X);
            element.SetCenterY(point.Y);
        }

        public static double GetCenterY(this FrameworkElement element)
        {
            var top = Canvas.GetTop(element);
            var height = element.Height;
            return top + height / 2;
        }

        /// <summary>
        /// Mirrors SetCenterX on the vertical axis, using Height and the Canvas Top property.
        /// </summary>
        public static void SetCenterY(this FrameworkElement element, double value)
        {
            double height = element.Height;
            double newTop = value - (height / 2);
            Canvas.SetTop(element, newTop);
        }

        public static T PlaySound< T >(this T animationBuilder, Func<MediaElement> soundGetter, double volume, double playbackRate = 1) where T : IAnimationBuilder
        {
            var animation = new DelegatedAnimation();
            // The sound element is fetched through soundGetter each time this animation runs
            // rather than once when it is built, and Stop before Play restarts it from the
            // beginning if it is already playing.
            animation.Updating = ignore =>
            {
                var sound = soundGetter.Invoke();
                sound.Stop();
                sound.Volume = volume;
                sound.PlaybackRate = playbackRate;
                sound.Play();

                return false;
            };

            animationBuilder.Add(animation);

            return animationBuilder;
        }

        /// <summary>
        /// Axis-aligned bounding-box test. The comparisons are strict, so boxes that only touch
        /// count as colliding: a box at Left 0 with Width 10 and one at Left 10 pass both
        /// horizontal checks.
        /// </summary>
        public static bool CollidesWith(this FrameworkElement thisElement, FrameworkElement otherElement)
        {
            var thisLeft = Canvas.GetLeft(thisElement);
            var thisRight = thisLeft + thisElement.Width;
            var otherLeft = Canvas.GetLeft(otherElement);
            var otherRight = otherLeft + otherElement.Width;

            if (thisLeft > otherRight)
                return false;

            if (thisRight < otherLeft)
                return false;

            var thisTop = Canvas.GetTop(thisElement);
            var otherTop = Canvas.GetTop(otherElement);
            var thisBottom = thisTop + thisElement.Height;
            var otherBottom = otherTop + otherElement.Height;

            if (thisTop > otherBottom)
                return false;

            if (thisBottom < otherTop)
                return false;

            return true;
        }

        #endregion

        #region Pixel Perfect Collision
        // From: http://msdn.microsoft.com/en-us/library/ff604995.aspx

        public static bool CollidesWith(this Rect rectangle, WriteableBitmap bitmap)
        {
            // Clips the rectangle to the bitmap's pixel bounds, so the rectangle is expected in
            // bitmap pixel coordinates; one lying wholly outside becomes empty and reports no
            // collision.
            rectangle.Intersect(new Rect(0, 0, bitmap.PixelWidth, bitmap.PixelHeight));
            if (rectangle.IsEmpty)
                return false;

            var x1 = (int) rectangle.Left;
            var y1 = (int) rectangle.Top;
            var x2 = (int) rectangle.Right;
            var y2 = (int) rectangle.Bottom;

            var bits = bitmap.Pixels;
            var width = bitmap.PixelWidth;
            var height = bitmap.PixelHeight;

            for (var y = y1; y < y2; y++)
            {
                // Pixels is a flat row-major array, so row y starts at index width*y, and i then
                // moves one pixel to the right per column.
                var i = width*y + x1;
                for (var x = x1; x < x2; x++)
                {
                    const long AlphaMask = 0xff000000;
                    // Masking keeps only the top byte, which the mask name marks as alpha; a pixel
                    // counts as solid when that byte is above 0x7f.
                    if ((bits[i] & AlphaMask) > 0x7f000000)
                        return true;
                    i++;
                }
            }

            return false;
        }

        /// <summary>
        /// Per-pixel test between two elements: their bounding boxes, truncated to whole pixels,
        /// are intersected, and only the overlap is scanned for a pixel that is solid in both
        /// bitmaps.
        /// </summary>
        public static bool CollidesWith(this FrameworkElement element1, WriteableBitmap bitmap1,
            FrameworkElement element2, WriteableBitmap bitmap2)
        {
            var element1X = (int) Canvas.GetLeft(element1);
            var element1Y = (int) Canvas.GetTop(element1);
            var element1Width = (int) element1.Width;
            var element1Height = (int) element1.Height;
            var element2X = (int) Canvas.GetLeft(element2);
            var element2Y = (int) Canvas.GetTop(element2);
            var element2Width = (int) element2.Width;
            var element2Height = (int) element2.Height;

            var element1Rect = new Rect(element1X, element1Y, element1Width, element1Height);
            var element2Rect = new Rect(element2X, element2Y, element2Width, element2Height);

            var overlap = element1Rect;
            overlap.Intersect(element2Rect);
            if (overlap.IsEmpty)
                return false;

            var x1 = (int) overlap.Left;
            var y1 = (int) overlap.Top;
            var x2 = (int) overlap.Right;
            var y2 = (int) overlap.Bottom;

            var element1Pixels = bitmap1.Pixels;
            var element2Pixels = bitmap2.Pixels;

            for (var y = y1; y < y2; y++)
            {
                // Each index turns the overlap's screen position into a position inside that
                // element's bitmap, using the element's Width as the row length, so each bitmap
                // needs as many pixels per row as its element's Width. For example, element 1 at
                // (50, 20) with Width 30, scanning row 25 from x1 = 60, starts at (25-20)*30 +
                // (60-50) = 160.
                var element1ImageStride = (y - element1Y)*element1Width + (x1 - element1X);
                var element2ImageStride = (y - element2Y)*element2Width + (x1 - element2X);

                for (var x = x1; x < x2; x++)
                {
                    const long AlphaMask = 0xff000000;
                    // Both pixels must be solid; a solid pixel over a transparent one is not a
                    // collision.
                    if ((element1Pixels[element1ImageStride] & AlphaMask) > 0x7f000000 &&
                        (element2Pixels[element2ImageStride] & AlphaMask) > 0x7f000000)
                        return true;

                    element1ImageStride++;
                    element2ImageStride++;
                }
            }

            return false;
        }

        #endregion

        #region Other

        public static BitmapSource LoadBitmapSource(string name)
        {
            // For a name such as "ship" the URI becomes ShootEmUp;component/Images/ship.png, a
            // resource inside the ShootEmUp assembly.
            var uri = new Uri("ShootEmUp;component/" + "Images/" + name + ".png", UriKind.Relative);
            BitmapSource returnValue = new BitmapImage();
            // The resource stream is disposed as soon as SetSource has been called with it.
            using (Stream stream = Application.GetResourceStream(uri).Stream)
                returnValue.SetSource(stream);
            return returnValue;
        }

        public static WriteableBitmap LoadWriteableBitmap(string name)
        {
            var bitmapSource = LoadBitmapSource(name);
            // The collision tests read the Pixels array of a WriteableBitmap, so the loaded image
            // is wrapped in one.
            var returnValue = new WriteableBitmap(bitmapSource);
            return returnValue;
        }

        #endregion

        #region AnimationBuilder extensions

        /// <summary>
        /// Overload for a fixed end value: it wraps finalValue in a lambda and shares _RangeBySpeed
        /// with the getter overload.
        /// </summary>
        public static TBuilder RangeBySpeed<TBuilder, T>(this TBuilder animationBuilder, Func<T> initialValueGetter, T finalValue, Func<double> speedGetter, Action<T> update) where TBuilder: IAnimationBuilder
        {
            ImperativeAnimation animation  = new ImperativeAnimation(_RangeBySpeed(initialValueGetter, () => finalValue, speedGetter, update));
            
            animationBuilder.Add(animation);

            return animationBuilder;
        }

        public static TBuilder RangeBySpeed<TBuilder, T>(this TBuilder animationBuilder, Func<T> initialValueGetter, Func<T> finalValueGetter, Func<double> speedGetter, Action<T> update) where TBuilder : IAnimationBuilder
        {
            ImperativeAnimation animation  = new ImperativeAnimation(_RangeBySpeed(initialValueGetter, finalValueGetter, speedGetter, update));
            
            animationBuilder.Add(animation);

            return animationBuilder;
        }

        /// <summary>
        /// Being an iterator, this body runs only when the ImperativeAnimation starts enumerating
        /// it, so the start, end and speed are read at that moment rather than when the builder
        /// call is made; it yields a single range animation that drives update.
        /// </summary>
        static System.Collections.Generic.IEnumerable< IAnimation > _RangeBySpeed< T >(Func<T> initialValueGetter, Func<T> finalValueGetter, Func<double> speedGetter, Action<T> update)
        {
            var initialValue = initialValueGetter.Invoke();
            var finalValue = finalValueGetter.Invoke();
            var speed = speedGetter.Invoke();

            var animation = AnimationBuilder.RangeBySpeed(initialValue, finalValue, speed, update);
            yield return animation;
        }

        /// <summary>
        /// Adds a step that runs only when the enemy's Health is 0 or less: it plays the explosion
        /// sound, overlays an explosion sprite sized to the enemy's width, steps the sprite's
        /// frames over time while fading the enemy out in half that time, then removes the sprite.
        /// </summary>
        public static T ExplodeIfDead< T >(this T animationBuilder, Enemy enemy, double time) where T : IAnimationBuilder
        {
            var canvasChildren = MainPage._instance.canvas.Children;
            // The sprite is created here, when the step is built, not at the moment the enemy
            // dies.
            var explosion = _SpriteSheetImages.CreateExplosion((int) enemy.Width);

            var playbackRate = 1.0;
            
            // Longer explosions slow the sound to match: time 2.0 gives a playback rate of 0.5,
            // while any time up to 1.0 keeps normal speed.
            if (time > 1.0)
                playbackRate = 1.0 / time;

            var animation = AnimationBuilder.

                BeginRunCondition( () => enemy.Health <= 0 ).
                  BeginSequence( resetStateAfterEnd: false ).

                    PlaySound( () => MainPage._GetExplosion(), 0.8, playbackRate ).

                    Add( 
                        start: () =>
                        {
                            // The sprite takes the enemy's top-left corner and sits one layer
                            // above it, so it is drawn over the enemy.
                            Canvas.SetLeft(explosion, Canvas.GetLeft(enemy));
                            Canvas.SetTop(explosion, Canvas.GetTop(enemy));
                            Canvas.SetZIndex(explosion, Canvas.GetZIndex(enemy) + 1);

                            canvasChildren.Add(explosion);
                        } 
                    ).

                    BeginParallel( false, false ).
                    
                        Range( 0, explosion.FrameCount, time, value => explosion.FrameIndex = value ).
                        Range( 1.0, 0.0, time / 2, value => enemy.Opacity = value ).
                    
                    EndParallel().

                    Add( 
                        start: () =>
                        {
                            // Removing the sprite only after the parallel block keeps it on the
                            // canvas until its frame range has finished.
                            canvasChildren.Remove(explosion);
                        }
                     ).
                  
                  EndSequence().
                EndRunCondition()
                ;
            animationBuilder.Add(animation);

            return animationBuilder;
        }
        #endregion
    }
}
