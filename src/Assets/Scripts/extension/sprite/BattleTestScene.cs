/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;
using Res;
namespace Assets.Scripts.extension.sprite
{
    public class BattleTestScene : MonoBehaviour
    {
    }
}
