// Replacement of Pfz.AnimationManagement (see Abstract.cs): the animations themselves.
using System;
using System.Collections.Generic;
using System.Windows;
using Pfz.AnimationManagement.Abstract;
using Pfz.AnimationManagement.AnimationExtensions;
using Pfz.AnimationManagement.Wrappers;

namespace Pfz.AnimationManagement.Animations
{
    /// <summary>
    /// Calls Updating with the elapsed time at every update, until it returns false.
    /// </summary>
    public sealed class DelegatedAnimation : AnimationBase
    {
        public Func<TimeSpan, bool> Updating { get; set; }

        protected override bool OnUpdate(TimeSpan elapsed)
        {
            return Updating(elapsed);
        }
    }

    /// <summary>
    /// Runs the animations of an enumeration one after another. The enumeration is started at the
    /// first update, and again after each reset, so a generator runs its code only when reached.
    /// </summary>
    public sealed class ImperativeAnimation : AnimationBase
    {
        private readonly IEnumerable<IAnimation> _animations;
        private IEnumerator<IAnimation> _enumerator;
        private IAnimation _current;

        public ImperativeAnimation(IEnumerable<IAnimation> animations)
        {
            _animations = animations;
        }

        protected override bool OnUpdate(TimeSpan elapsed)
        {
            if (_enumerator == null)
                _enumerator = _animations.GetEnumerator();

            // An animation that ends lets the next one start in the same update.
            for (; ; elapsed = TimeSpan.Zero)
            {
                if (_current == null)
                {
                    if (!_enumerator.MoveNext())
                        return false;

                    _current = _enumerator.Current;
                }

                if (_current.Update(elapsed))
                    return true;

                _current = null;
            }
        }

        public override void Reset()
        {
            base.Reset();
            if (_enumerator != null)
                _enumerator.Dispose();

            _enumerator = null;
            _current = null;
        }
    }

    /// <summary>
    /// Runs its body again each time it ends, count times in all, or for ever when count is -1.
    /// </summary>
    public sealed class LoopAnimation : AnimationWrapper
    {
        private readonly int _count;
        private int _iteration;

        public LoopAnimation(IAnimation body, int count)
            : base(body)
        {
            _count = count;
        }

        protected override bool OnUpdate(TimeSpan elapsed)
        {
            if (_body.Update(elapsed))
                return true;

            _iteration++;
            if (_iteration == _count)
                return false;

            // The body starts again at the next update.
            _body.Reset();
            return true;
        }

        public override void Reset()
        {
            base.Reset();
            _iteration = 0;
        }
    }

    /// <summary>
    /// Creates the waits of a generator.
    /// </summary>
    public sealed class FrameBasedAnimationHelper
    {
        public static FrameBasedAnimationHelper CreateByFps()
        {
            return new FrameBasedAnimationHelper();
        }

        public IAnimation Wait(double seconds)
        {
            return new TimeLimitAnimation(seconds, new DelegatedAnimation { Updating = elapsed => true });
        }
    }
}

namespace Pfz.AnimationManagement.Animations.Simple
{
    /// <summary>
    /// Gives update the values from one value to another over the time, ending on the last one.
    /// Works for int (truncated), double and Point.
    /// </summary>
    public sealed class RangeAnimation<T> : AnimationBase
    {
        private readonly Point _from;
        private readonly Point _to;
        private readonly double _seconds;
        private readonly Action<T> _update;
        private TimeSpan _time;

        public RangeAnimation(T from, T to, double seconds, Action<T> update)
        {
            _from = _ToPoint(from);
            _to = _ToPoint(to);
            _seconds = seconds;
            _update = update;
        }

        /// <summary>
        /// The time the range takes at the given speed, in units per second.
        /// </summary>
        internal static double _GetSeconds(T from, T to, double unitsPerSecond)
        {
            Point a = _ToPoint(from), b = _ToPoint(to);
            return Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y)) / unitsPerSecond;
        }

        // Numbers travel along X, so one interpolation and one distance serve every type.
        private static Point _ToPoint(T value)
        {
            object boxed = value;
            return boxed is Point ? (Point)boxed : new Point(Convert.ToDouble(boxed, null), 0);
        }

        private static T _FromPoint(Point point)
        {
            object value = point;
            if (typeof(T) == typeof(int))
                value = (int)point.X;
            else if (typeof(T) == typeof(double))
                value = point.X;

            return (T)value;
        }

        protected override bool OnUpdate(TimeSpan elapsed)
        {
            _time += elapsed;
            double ratio = _seconds > 0 ? Math.Min(1, _time.TotalSeconds / _seconds) : 1;
            _update(_FromPoint(new Point(_from.X + (_to.X - _from.X) * ratio, _from.Y + (_to.Y - _from.Y) * ratio)));
            return ratio < 1;
        }

        public override void Reset()
        {
            base.Reset();
            _time = TimeSpan.Zero;
        }
    }
}

namespace Pfz.AnimationManagement.Animations.Groups
{
    /// <summary>
    /// The animations of a sequence or of a parallel group.
    /// </summary>
    public abstract class AnimationGroup : AnimationBase
    {
        protected readonly List<IAnimation> _animations = new List<IAnimation>();

        protected AnimationGroup(bool resetStateAfterEnd)
            : base(resetStateAfterEnd)
        {
        }

        public void Add(IAnimation animation)
        {
            _animations.Add(animation);
        }

        public void Add(IEnumerable<IAnimation> animations)
        {
            Add(animations.AsAnimation());
        }

        public override void Reset()
        {
            base.Reset();
            foreach (var animation in _animations)
                animation.Reset();
        }
    }

    /// <summary>
    /// Runs its animations one after another; one that ends lets the next start in the same update.
    /// </summary>
    public sealed class SequentialAnimationGroup : AnimationGroup
    {
        private int _index;

        public SequentialAnimationGroup(bool resetStateAfterEnd = false)
            : base(resetStateAfterEnd)
        {
        }

        protected override bool OnUpdate(TimeSpan elapsed)
        {
            for (; _index < _animations.Count; _index++, elapsed = TimeSpan.Zero)
                if (_animations[_index].Update(elapsed))
                    return true;

            return false;
        }

        public override void Reset()
        {
            base.Reset();
            _index = 0;
        }
    }

    /// <summary>
    /// Runs all its animations at once, in the order they were added, and ends when all have ended.
    /// </summary>
    public sealed class ParallelAnimationGroup : AnimationGroup
    {
        public ParallelAnimationGroup(bool resetStateAfterEnd = false)
            : base(resetStateAfterEnd)
        {
        }

        public bool MustRemoveEndedAnimations { get; set; }

        /// <summary>
        /// Keeps the group running while it holds no animation, so that animations added later
        /// still play.
        /// </summary>
        public bool StaysRunningWhenEmtpy { get; set; }

        /// <summary>
        /// A reset removes the animations instead of resetting them.
        /// </summary>
        public bool ClearsOnReset { get; set; }

        public void Clear()
        {
            _animations.Clear();
        }

        protected override bool OnUpdate(TimeSpan elapsed)
        {
            bool isRunning = false;

            // Counted again at each step: an animation may add others to this group.
            for (int index = 0; index < _animations.Count; index++)
            {
                if (_animations[index].Update(elapsed))
                    isRunning = true;
                else if (MustRemoveEndedAnimations)
                    _animations.RemoveAt(index--);
            }

            return isRunning || (StaysRunningWhenEmtpy && _animations.Count == 0);
        }

        public override void Reset()
        {
            if (ClearsOnReset)
                Clear();

            base.Reset();
        }
    }
}
