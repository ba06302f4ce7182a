// Replacement of Pfz.AnimationManagement (see Abstract.cs): what runs the animations every frame.
using System;
using System.Windows.Media;
using Pfz.AnimationManagement.Abstract;
using Pfz.AnimationManagement.Animations.Groups;

namespace Pfz.AnimationManagement.Facilities
{
    /// <summary>
    /// Runs each animation added, once a frame, with the time elapsed since the last frame, until
    /// it ends.
    /// </summary>
    public static class AnimationManager
    {
        private static readonly ParallelAnimationGroup _animations =
            new ParallelAnimationGroup { MustRemoveEndedAnimations = true, StaysRunningWhenEmtpy = true };

        private static TimeSpan? _lastRenderingTime;

        static AnimationManager()
        {
            CompositionTarget.Rendering += _Rendering;
        }

        public static void Add(IAnimation animation)
        {
            _animations.Add(animation);
        }

        private static void _Rendering(object sender, EventArgs e)
        {
            var renderingTime = ((RenderingEventArgs)e).RenderingTime;
            if (_lastRenderingTime != null)
                _animations.Update(renderingTime - _lastRenderingTime.Value);

            _lastRenderingTime = renderingTime;
        }
    }
}
