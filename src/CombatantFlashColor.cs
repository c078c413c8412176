/*
 * Tints a combatant's display in one of two ways: by setting its color directly for a short time,
 * or by running a ping-pong color tween that stops after a set time. Either way the color is then
 * restored to white. Each flash is a component added to the display object, and it removes itself
 * once the color has been reset.
 */
using System.Collections;
using UnityEngine;

public class CombatantFlashColor : MonoBehaviour
{
    private Combatant Combatant;
    //子弹生成特效持续时间为1帧，闪烁周期要2帧内不闪。所以时间设置为0.1
    private float T = 0.1f;
    private Color TargetColor = Color.red;

    public static void FlashNoTween(Combatant combatant, Color color, float time = 0.1f)
    {
        CombatantFlashColor comFlashColor = combatant.GetDisplay().AddComponent<CombatantFlashColor>();
        comFlashColor.Combatant = combatant;
        comFlashColor.TargetColor = color;
        combatant.displayBehaviour.red = color.r;
        combatant.displayBehaviour.green = color.g;
        combatant.displayBehaviour.blue = color.b;
        combatant.displayBehaviour.alpha = color.a;

        // Pausing color refresh keeps the set color from being overwritten until ResetColor clears
        // the flag. Unlike Flash, this path does not remove existing flash components.
        combatant.displayBehaviour.PauseColorRefresh = true;

        comFlashColor.StartCoroutine(comFlashColor.ResetColor(time));
    }

    public static void Flash(Combatant combatant, Color color, float time = 1, float T = 0.1f)
    {
        // Stops existing flashes first so overlapping tweens do not fight. Those old components
        // are removed; the new one resets the color when it ends.
        var flashs = combatant.GetDisplay().GetComponents<CombatantFlashColor>();
        foreach (var item in flashs)
        {
            item.StopAllCoroutines();
            Destroy(item);
        }
        CombatantFlashColor comFlashColor = combatant.GetDisplay().AddComponent<CombatantFlashColor>();
        comFlashColor.Combatant = combatant;
        comFlashColor.T = T;
        comFlashColor.TargetColor = color;
        comFlashColor.Flash(time);
    }

    private void Flash(float time = 0)
    {
        //动态改变颜色的方法
        CombatantColorTween.ColorTo(Combatant, TargetColor, T, CombatantColorTween.LoopType.Pingpong);

        // A time of 0 or less leaves the tween running with no scheduled stop.
        if (time > 0)
        {
            StartCoroutine(Stop(time));
        }
    }

    IEnumerator ResetColor(float t)
    {
        yield return new WaitForSeconds(t);
        //设置为默认白色
        Combatant.displayBehaviour.red = 1;
        Combatant.displayBehaviour.green = 1;
        Combatant.displayBehaviour.blue = 1;
        Combatant.displayBehaviour.alpha = 1;

        Combatant.displayBehaviour.PauseColorRefresh = false;

        Destroy(this);
    }

    IEnumerator Stop(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        // Clears the tween, then waits one more period T before resetting to white and removing
        // the component.
        CombatantColorTween.Clear(Combatant);
        StartCoroutine(ResetColor(T));
    }

    private void Stop()
    {
        StartCoroutine(Stop(0));
    }
}
