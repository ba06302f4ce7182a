/*
 * Contract for items that can build an animation and be taken.
 */
using Pfz.AnimationManagement.Abstract;

namespace ShootEmUp.Items
{
    public interface IItem
    {
        IAnimation CreateAnimation();

        void Take();
    }
}
