/*
 * Declares an empty info class with no data and only a parameterless constructor.
 */
using Assets.Scripts.extension.sprite.showGirl;
//管理女仆自身的信息，
namespace Assets.Scripts.extension.sprite.showGirl
{
    public class ShowGirlInfo
    {
        public ShowGirlInfo()
        {
        }
    }
}
