// Replacement of Pfz.AnimationManagement (see Abstract.cs): the animations that run a body under
// a rule of time or of a condition.
using System;
using Pfz.AnimationManagement.Abstract;
using Pfz.AnimationManagement.Wrappers;

namespace Pfz.AnimationManagement.Wrappers
{
    /// <summary>
    /// Runs one body; a reset resets the body too.
    /// </summary>
    public abstract class AnimationWrapper : AnimationBase
    {
        protected readonly IAnimation _body;

        protected AnimationWrapper(IAnimation body, bool resetStateAfterEnd = false)
            : base(resetStateAfterEnd)
        {
            _body = body;
        }

        public override void Reset()
        {
            base.Reset();
            _body.Reset();
        }
    }

    /// <summary>
    /// Ends its body after the given seconds at the latest.
    /// </summary>
    public sealed class TimeLimitAnimation : AnimationWrapper
    {
        private readonly double _seconds;
        private TimeSpan _time;

        public TimeLimitAnimation(double seconds, IAnimation body)
            : base(body)
        {
            _seconds = seconds;
        }

        protected override bool OnUpdate(TimeSpan elapsed)
        {
            _time += elapsed;
            return _body.Update(elapsed) && _time.TotalSeconds < _seconds;
        }

        public override void Reset()
        {
            base.Reset();
            _time = TimeSpan.Zero;
        }
    }

    /// <summary>
    /// Feeds its body the elapsed time in slices of the given seconds, calling the action after
    /// each slice; what is left of a slice waits for the next update.
    /// </summary>
    public sealed class SegmentedTimeAnimation : AnimationWrapper
    {
        private readonly TimeSpan _segment;
        private readonly Action _action;
        private TimeSpan _pending;

        public SegmentedTimeAnimation(double seconds, Action action, IAnimation body)
            : base(body)
        {
            // From ticks: TimeSpan.FromSeconds rounds to whole milliseconds.
            _segment = TimeSpan.FromTicks((long)(seconds * TimeSpan.TicksPerSecond));
            _action = action;
        }

        protected override bool OnUpdate(TimeSpan elapsed)
        {
            for (_pending += elapsed; _pending >= _segment; _pending -= _segment)
            {
                if (!_body.Update(_segment))
                    return false;

                _action();
            }

            return true;
        }

        public override void Reset()
        {
            base.Reset();
            _pending = TimeSpan.Zero;
        }
    }
}

namespace Pfz.AnimationManagement.Rules
{
    /// <summary>
    /// Ends its body the moment the condition holds.
    /// </summary>
    public sealed class PrematureEndConditionAnimation : AnimationWrapper
    {
        private readonly Func<bool> _condition;

        public PrematureEndConditionAnimation(Func<bool> condition, bool resetStateAfterEnd, IAnimation body)
            : base(body, resetStateAfterEnd)
        {
            _condition = condition;
        }

        protected override bool OnUpdate(TimeSpan elapsed)
        {
            return !_condition() && _body.Update(elapsed);
        }
    }

    /// <summary>
    /// Runs its body only if the condition holds when it is reached.
    /// </summary>
    public sealed class RunConditionAnimation : AnimationWrapper
    {
        private readonly Func<bool> _condition;
        private bool? _mustRun;

        public RunConditionAnimation(Func<bool> condition, IAnimation body)
            : base(body)
        {
            _condition = condition;
        }

        protected override bool OnUpdate(TimeSpan elapsed)
        {
            if (_mustRun == null)
                _mustRun = _condition();

            return _mustRun.Value && _body.Update(elapsed);
        }

        public override void Reset()
        {
            base.Reset();
            _mustRun = null;
        }
    }

    /// <summary>
    /// Freezes its body while the condition holds: no time passes for it.
    /// </summary>
    public sealed class PauseConditionAnimation : AnimationWrapper
    {
        private readonly Func<bool> _condition;

        public PauseConditionAnimation(Func<bool> condition, IAnimation body)
            : base(body)
        {
            _condition = condition;
        }

        protected override bool OnUpdate(TimeSpan elapsed)
        {
            return _condition() || _body.Update(elapsed);
        }
    }
}
