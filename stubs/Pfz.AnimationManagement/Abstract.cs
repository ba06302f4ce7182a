// Replacement of Pfz.AnimationManagement, the animation library ShootEmUp is written on, which no
// package registry serves: written from the game's own calls alone, with only the members it uses.
// This file: the contracts every animation and builder keeps, and the base of the animations here.
using System;

namespace Pfz.AnimationManagement.Abstract
{
    /// <summary>
    /// Something that runs over time, one update after another.
    /// </summary>
    public interface IAnimation : IDisposable
    {
        /// <summary>
        /// True once the animation has ended: updating it again does nothing until it is reset.
        /// </summary>
        bool IsUseless { get; }

        /// <summary>
        /// Puts the animation back to its start.
        /// </summary>
        void Reset();

        /// <summary>
        /// Advances the animation by the time elapsed since the last update and answers whether it
        /// is still running.
        /// </summary>
        bool Update(TimeSpan elapsed);
    }

    /// <summary>
    /// A builder that animations can be added to.
    /// </summary>
    public interface IAnimationBuilder
    {
        void Add(IAnimation animation);
    }

    /// <summary>
    /// Keeps the ended state of an animation and, when asked, resets the animation as it ends.
    /// </summary>
    public abstract class AnimationBase : IAnimation
    {
        private readonly bool _resetStateAfterEnd;

        protected AnimationBase(bool resetStateAfterEnd = false)
        {
            _resetStateAfterEnd = resetStateAfterEnd;
        }

        public bool IsUseless { get; private set; }

        public bool Update(TimeSpan elapsed)
        {
            if (IsUseless)
                return false;

            if (OnUpdate(elapsed))
                return true;

            if (_resetStateAfterEnd)
                Reset();

            IsUseless = true;
            return false;
        }

        public virtual void Reset()
        {
            IsUseless = false;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Advances the animation; false ends it.
        /// </summary>
        protected abstract bool OnUpdate(TimeSpan elapsed);
    }
}
