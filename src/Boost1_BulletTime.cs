/*
 * Adds a bullet-time skill gated by the role's boost manager. Cast refuses when the boost cannot
 * start. InitData configures the boost manager from a '|'-separated data string. StartBulletTime
 * and StopBulletTime start and stop the boost together with the base slow motion, and _initSuccess
 * records whether starting actually happened.
 */
using System;
using Assets.Role;
using Assets.Scripts.Boost;
using UnityEngine;
using System.Globalization;

public class Boost1_BulletTime : BulletTimeSkill
{
    public Boost1_BulletTime() : base()
    {
        _params = new object[]{0.1f,30f};
    }

    public override void Cast(RoleProxy roleproxy, SkillInfo skillInfo)
    {
        // Returns before base.Cast, so none of the base setup runs and _initSuccess reports
        // failure.
        if(!roleproxy.boostManager.EnabledToStart)
        {
            _initSuccess = false;
            return;
        }
        _startSlowSystem = false;
        _hasBlur = false;
        base.Cast(roleproxy, skillInfo);
        _gameObject.name = roleproxy.combatant.info.name + "_BOOST1_BulletTimeSkill_" + skillInfo.localFileData.id;
    }


    protected override void InitData()
    {
        base.InitData();
        var data = _skillInfo.localFileData.data;

        // This default is only replaced when data is non-empty. With empty data, boostManager.Init
        // is not called here at all.
        var activeCount = 2000f;
        if (data != null && data != string.Empty)
        {
            var allProperties = data.Split('|');
            // Field 0 is required once data is non-empty, while fields 1 to 5 fall back to the
            // defaults below. Parsing is culture-invariant, so '.' is the decimal separator, and
            // malformed text throws.
            activeCount = float.Parse(allProperties[0], CultureInfo.InvariantCulture);

            var maxCount = allProperties.Length > 1 ? float.Parse(allProperties[1], CultureInfo.InvariantCulture) : 200f;
            var shieldUseRate = allProperties.Length > 2 ? float.Parse(allProperties[2], CultureInfo.InvariantCulture) : 3f;
            var wakePerShield = allProperties.Length > 3 ? float.Parse(allProperties[3], CultureInfo.InvariantCulture) : 0f;
            var restingIncreaseRate = allProperties.Length > 4 ? float.Parse(allProperties[4], CultureInfo.InvariantCulture) : 0.0033333f;
            var restingTime = allProperties.Length > 5 ? float.Parse(allProperties[5], CultureInfo.InvariantCulture) : 3f;

            // The three rates are divided by the target frame rate. For example, a shieldUseRate
            // of 3 at 60 fps becomes 0.05.
            float tarFrame = Application.targetFrameRate;

            _roleProxy.boostManager.Init(_roleProxy, activeCount, maxCount,
                shieldUseRate/tarFrame, wakePerShield/tarFrame, restingIncreaseRate / tarFrame, restingTime);
        }

        _roleProxy.boostManager.EnabledToStartOnRunning = true;
        _roleProxy.boostManager.WastingWhenRunning = false;
    }

    protected override void StartBulletTime(float timeScale, float duration, bool superposition)
    {
        if (_roleProxy.boostManager.EnabledToStart)
        {
            // The boost starts before the base slow motion. If the boost cannot start, neither
            // runs.
            _roleProxy.boostManager.StartBoost();
            base.StartBulletTime(timeScale, duration, superposition);
            _initSuccess = true;
        }
        else
        {
            _initSuccess = false;
        }
    }

    protected override void StopBulletTime()
    {
        base.StopBulletTime();
        // OnDestroy also calls this method, so the boost manager is only touched when both
        // references exist.
        if (_roleProxy != null && _roleProxy.boostManager != null)
        {
            _roleProxy.boostManager.StopBoost(true);
            // Disabling the component stops Unity from calling its per-frame methods.
            enabled = false;
        }
    }

    public override void OnDestroy()
    {
        StopBulletTime();
        base.OnDestroy();
    }
}
