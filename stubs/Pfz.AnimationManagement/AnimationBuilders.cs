// Replacement of Pfz.AnimationManagement (see Abstract.cs): the fluent builders. Each Begin... opens
// a builder whose End... hands the built animation to the builder it was opened on, and returns
// that builder; opened on AnimationBuilder, End... returns the built animation itself.
using System;
using System.Collections.Generic;
using Pfz.AnimationManagement.Abstract;
using Pfz.AnimationManagement.AnimationBuilders;
using Pfz.AnimationManagement.AnimationExtensions;
using Pfz.AnimationManagement.Animations;
using Pfz.AnimationManagement.Animations.Groups;
using Pfz.AnimationManagement.Rules;
using Pfz.AnimationManagement.Wrappers;

namespace Pfz.AnimationManagement
{
    /// <summary>
    /// Where the building of an animation starts.
    /// </summary>
    public static class AnimationBuilder
    {
        public static SequenceBuilder<SequentialAnimationGroup> BeginSequence(bool resetStateAfterEnd = true)
        {
            return new SequenceBuilder<SequentialAnimationGroup>(resetStateAfterEnd, animation => animation);
        }

        public static ParallelBuilder<ParallelAnimationGroup> BeginParallel(bool resetStateAfterEnd = true, bool mustRemoveEndedAnimations = false)
        {
            return new ParallelBuilder<ParallelAnimationGroup>(resetStateAfterEnd, mustRemoveEndedAnimations, animation => animation);
        }

        public static LoopBuilder<LoopAnimation> BeginLoop(int count = -1)
        {
            return new LoopBuilder<LoopAnimation>(count, animation => animation);
        }

        public static PrematureEndConditionBuilder<PrematureEndConditionAnimation> BeginPrematureEndCondition(Func<bool> condition, bool resetStateAfterEnd = true)
        {
            return new PrematureEndConditionBuilder<PrematureEndConditionAnimation>(condition, resetStateAfterEnd, animation => animation);
        }

        public static RunConditionBuilder<RunConditionAnimation> BeginRunCondition(Func<bool> condition)
        {
            return new RunConditionBuilder<RunConditionAnimation>(condition, animation => animation);
        }

        public static Animations.Simple.RangeAnimation<T> Range<T>(T from, T to, double seconds, Action<T> update)
        {
            return new Animations.Simple.RangeAnimation<T>(from, to, seconds, update);
        }

        public static Animations.Simple.RangeAnimation<T> RangeBySpeed<T>(T from, T to, double unitsPerSecond, Action<T> update)
        {
            return Range(from, to, Animations.Simple.RangeAnimation<T>._GetSeconds(from, to, unitsPerSecond), update);
        }
    }
}

namespace Pfz.AnimationManagement.AnimationBuilders
{
    /// <summary>
    /// What every builder can add; each method returns the builder itself.
    /// </summary>
    public abstract class AnimationBuilderBase<TSelf> : IAnimationBuilder
        where TSelf : AnimationBuilderBase<TSelf>
    {
        internal readonly AnimationGroup _group;

        internal AnimationBuilderBase(AnimationGroup group)
        {
            _group = group;
        }

        void IAnimationBuilder.Add(IAnimation animation)
        {
            Add(animation);
        }

        public TSelf Add(IAnimation animation)
        {
            _group.Add(animation);
            return (TSelf)this;
        }

        public TSelf Add(IEnumerable<IAnimation> animations)
        {
            return Add(animations.AsAnimation());
        }

        /// <summary>
        /// Runs start once, then update while it returns true, then end once.
        /// </summary>
        public TSelf Add(Action start, Func<TimeSpan, bool> update = null, Action end = null)
        {
            return
                BeginSequence(false)
                    .Add(start.AsAnimation())
                    .Add(update ?? (elapsed => false))
                    .Add((end ?? delegate { }).AsAnimation())
                .EndSequence();
        }

        /// <summary>
        /// Calls update at every update, until it returns false.
        /// </summary>
        public TSelf Add(Func<TimeSpan, bool> update)
        {
            return Add(new DelegatedAnimation { Updating = update });
        }

        public TSelf Wait(double seconds)
        {
            return Add(FrameBasedAnimationHelper.CreateByFps().Wait(seconds));
        }

        public TSelf WaitCondition(Func<bool> condition)
        {
            return Add(elapsed => !condition());
        }

        public TSelf Range<T>(T from, T to, double seconds, Action<T> update)
        {
            return Add(AnimationBuilder.Range(from, to, seconds, update));
        }

        public TSelf RangeBySpeed<T>(T from, T to, double unitsPerSecond, Action<T> update)
        {
            return Add(AnimationBuilder.RangeBySpeed(from, to, unitsPerSecond, update));
        }

        public SequenceBuilder<TSelf> BeginSequence(bool resetStateAfterEnd = true)
        {
            return new SequenceBuilder<TSelf>(resetStateAfterEnd, Add);
        }

        public ParallelBuilder<TSelf> BeginParallel(bool resetStateAfterEnd = true, bool mustRemoveEndedAnimations = false)
        {
            return new ParallelBuilder<TSelf>(resetStateAfterEnd, mustRemoveEndedAnimations, Add);
        }

        public LoopBuilder<TSelf> BeginLoop(int count = -1)
        {
            return new LoopBuilder<TSelf>(count, Add);
        }

        public PrematureEndConditionBuilder<TSelf> BeginPrematureEndCondition(Func<bool> condition, bool resetStateAfterEnd = true)
        {
            return new PrematureEndConditionBuilder<TSelf>(condition, resetStateAfterEnd, Add);
        }

        public RunConditionBuilder<TSelf> BeginRunCondition(Func<bool> condition)
        {
            return new RunConditionBuilder<TSelf>(condition, Add);
        }

        public PauseConditionBuilder<TSelf> BeginPauseCondition(Func<bool> condition)
        {
            return new PauseConditionBuilder<TSelf>(condition, Add);
        }

        public SegmentedTimeBuilder<TSelf> BeginSegmentedTime(double seconds, Action action)
        {
            return new SegmentedTimeBuilder<TSelf>(seconds, action, Add);
        }

        public TimeLimitBuilder<TSelf> BeginTimeLimit(double seconds)
        {
            return new TimeLimitBuilder<TSelf>(seconds, Add);
        }
    }

    public sealed class SequenceBuilder<TParent> : AnimationBuilderBase<SequenceBuilder<TParent>>
    {
        private readonly Func<SequentialAnimationGroup, TParent> _end;

        internal SequenceBuilder(bool resetStateAfterEnd, Func<SequentialAnimationGroup, TParent> end)
            : base(new SequentialAnimationGroup(resetStateAfterEnd))
        {
            _end = end;
        }

        public TParent EndSequence()
        {
            return _end((SequentialAnimationGroup)_group);
        }
    }

    public sealed class ParallelBuilder<TParent> : AnimationBuilderBase<ParallelBuilder<TParent>>
    {
        private readonly Func<ParallelAnimationGroup, TParent> _end;

        internal ParallelBuilder(bool resetStateAfterEnd, bool mustRemoveEndedAnimations, Func<ParallelAnimationGroup, TParent> end)
            : base(new ParallelAnimationGroup(resetStateAfterEnd) { MustRemoveEndedAnimations = mustRemoveEndedAnimations })
        {
            _end = end;
        }

        public TParent EndParallel()
        {
            return _end((ParallelAnimationGroup)_group);
        }
    }

    // The builders below gather their body as a sequence and wrap it at their end.

    public sealed class LoopBuilder<TParent> : AnimationBuilderBase<LoopBuilder<TParent>>
    {
        private readonly int _count;
        private readonly Func<LoopAnimation, TParent> _end;

        internal LoopBuilder(int count, Func<LoopAnimation, TParent> end)
            : base(new SequentialAnimationGroup())
        {
            _count = count;
            _end = end;
        }

        public TParent EndLoop()
        {
            return _end(new LoopAnimation(_group, _count));
        }
    }

    public sealed class PrematureEndConditionBuilder<TParent> : AnimationBuilderBase<PrematureEndConditionBuilder<TParent>>
    {
        private readonly Func<bool> _condition;
        private readonly bool _resetStateAfterEnd;
        private readonly Func<PrematureEndConditionAnimation, TParent> _end;

        internal PrematureEndConditionBuilder(Func<bool> condition, bool resetStateAfterEnd, Func<PrematureEndConditionAnimation, TParent> end)
            : base(new SequentialAnimationGroup())
        {
            _condition = condition;
            _resetStateAfterEnd = resetStateAfterEnd;
            _end = end;
        }

        public TParent EndPrematureEndCondition()
        {
            return _end(new PrematureEndConditionAnimation(_condition, _resetStateAfterEnd, _group));
        }
    }

    public sealed class RunConditionBuilder<TParent> : AnimationBuilderBase<RunConditionBuilder<TParent>>
    {
        private readonly Func<bool> _condition;
        private readonly Func<RunConditionAnimation, TParent> _end;

        internal RunConditionBuilder(Func<bool> condition, Func<RunConditionAnimation, TParent> end)
            : base(new SequentialAnimationGroup())
        {
            _condition = condition;
            _end = end;
        }

        public TParent EndRunCondition()
        {
            return _end(new RunConditionAnimation(_condition, _group));
        }
    }

    public sealed class PauseConditionBuilder<TParent> : AnimationBuilderBase<PauseConditionBuilder<TParent>>
    {
        private readonly Func<bool> _condition;
        private readonly Func<PauseConditionAnimation, TParent> _end;

        internal PauseConditionBuilder(Func<bool> condition, Func<PauseConditionAnimation, TParent> end)
            : base(new SequentialAnimationGroup())
        {
            _condition = condition;
            _end = end;
        }

        public TParent EndPauseCondition()
        {
            return _end(new PauseConditionAnimation(_condition, _group));
        }
    }

    public sealed class SegmentedTimeBuilder<TParent> : AnimationBuilderBase<SegmentedTimeBuilder<TParent>>
    {
        private readonly double _seconds;
        private readonly Action _action;
        private readonly Func<SegmentedTimeAnimation, TParent> _end;

        internal SegmentedTimeBuilder(double seconds, Action action, Func<SegmentedTimeAnimation, TParent> end)
            : base(new SequentialAnimationGroup())
        {
            _seconds = seconds;
            _action = action;
            _end = end;
        }

        public TParent EndSegmentedTime()
        {
            return _end(new SegmentedTimeAnimation(_seconds, _action, _group));
        }
    }

    public sealed class TimeLimitBuilder<TParent> : AnimationBuilderBase<TimeLimitBuilder<TParent>>
    {
        private readonly double _seconds;
        private readonly Func<TimeLimitAnimation, TParent> _end;

        internal TimeLimitBuilder(double seconds, Func<TimeLimitAnimation, TParent> end)
            : base(new SequentialAnimationGroup())
        {
            _seconds = seconds;
            _end = end;
        }

        public TParent EndTimeLimit()
        {
            return _end(new TimeLimitAnimation(_seconds, _group));
        }
    }
}

namespace Pfz.AnimationManagement.AnimationExtensions
{
    /// <summary>
    /// Turns the other forms that the builders and groups accept into animations.
    /// </summary>
    public static class AnimationConversions
    {
        /// <summary>
        /// An animation that runs the action once and ends.
        /// </summary>
        public static IAnimation AsAnimation(this Action action)
        {
            return new DelegatedAnimation { Updating = elapsed => { action(); return false; } };
        }

        public static IAnimation AsAnimation(this IEnumerable<IAnimation> animations)
        {
            return new ImperativeAnimation(animations);
        }
    }
}
