/// <summary>
/// Names of the commands the battle field answers through the command channel: getters of its
/// managers and containers, and switches of the battle. Each value is the command name posted.
/// </summary>
public class BattleFieldCommandConst
{
    public const string ADD_PRELOAD_COMBATANT_ID = "addPreloadCombatantId";
    public const string BOSS_IS_READY = "bossIsReady";
    public const string CREATE_SPRITE_TO_SHOW_GIRL_SCENE = "createSpriteToShowGirlScene";
    public const string DESTROY_SHOW_GIRL_SCENE = "destroyShowGirlScene";
    public const string GET_ACTIVE_ROLE = "getActiveRole";
    public const string GET_ALL_PLAYERS_LIST = "getAllPlayersList";
    public const string GET_BATTLE_CONTAINER_BY_NAME = "getBattleContainerByName";
    public const string GET_BULLET_CONTAINER = "getBulletContainer";
    public const string GET_BULLET_FACTORY = "getBulletFactory";
    public const string GET_EFFECT_CONTAINER = "getEffectContainer";
    public const string GET_EFFECT_MANAGER = "getEffectManager";
    public const string GET_GAME_SPEED = "getGameSpeed";
    public const string GET_IS_PAUSED = "getIsPaused";
    public const string LOCK_CAMERA = "lockCamera";
    public const string RUN_BATTLE_SCRIPT = "runBattleScript";
    public const string SET_ACTIVE_ROLE_DO_ACTION = "setActiveRoleDoAction";
    public const string SET_ALL_UNIT_INVINCIBLE = "setAllUnitInvincible";
    public const string SET_SHAKE_ENABLED = "setShakeEnabled";
    public const string SHOW_GO_SIGN = "showGoSign";
    public const string SHOW_PARCITLE_FEATURE = "showParcitleFeature";
    public const string STOP_STATISTICS = "stopStatistics";
    public const string UNLOCK_CAMERA = "unlockCamera";
}
