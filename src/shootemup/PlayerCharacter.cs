using System.Windows;
using System.Windows.Controls;
using Pfz.AnimationManagement;
using Pfz.AnimationManagement.Abstract;

namespace ShootEmUp
{
    public partial class PlayerCharacter
    {
    }
}
