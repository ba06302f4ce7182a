using System;
using System.Windows.Controls;

namespace ShootEmUp.Items
{
    /// <summary>
    /// Creates a power-up chosen uniformly at random from the listed item types.
    /// </summary>
    public static class ItemsFactory
    {
        readonly static Func< UserControl >[] _delegates = new Func< UserControl >[]
        {
            () => new CharacterSpeedBoost(),
            () => new ShootSpeedBoost(),
            () => new ShootTypeBoost(),
        };

        public static UserControl CreateRandomItem()
        {
            // Note: This method assumes that all new items will be of class UserControl.

            var randomIndex = MainPage._random.Next(_delegates.Length);
            // Every item type has the same chance; add a factory here to include a new item.
            var returnValue = _delegates[randomIndex].Invoke();
            return returnValue;
        }
    }
}
