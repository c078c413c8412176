/*
 * Builds protobuf request packs, posts them over HTTP and hands each reply to a handler chosen by
 * the reply's op. Requests come in two ways: the HTTP_ methods, each filling one op's fields, or
 * the "sendMessage" command other code posts with a ready pack, such as the level-up panel's
 * "use_exppool". Both go through SendNetMsg, which caches the pack on the user business object,
 * stamps the session and user ids, serializes it and starts the Post coroutine. Post waits for the
 * server and looks up the handler in the table given to Init. Init must run before any send,
 * because it sets the channel, the handler table and the user object that SendNetMsg reads. The
 * chat side is separate: OpenChatConnect sets up the NetClient singleton and joins a room, and
 * Update pulls its messages each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ProtoBuf;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// Sends the game's requests to the chosen server (channel.Net), hands each reply by its op to the
/// processer that MessageProcessor bound, and opens the chat connection.
/// </summary>
public class HttpManager : MonoBehaviour
{
    /// <summary>
    /// Used both to notify the loading indicator around each request and, in Init, to fetch the
    /// user business object.
    /// </summary>
    private CommandChannel _channel;
    /// <summary>
    /// Reply op -&gt; handler. A reply whose op has no entry here only logs a warning and reaches
    /// no handler.
    /// </summary>
    private Dictionary<string, Action<ResponseDataPack>> _processers;
    /// <summary>
    /// Supplies the session and user ids stamped on every request, holds the last cached request,
    /// and gives the nickname and union id for the chat room.
    /// </summary>
    private GameUserBusinessObject _gameUserBusinessObject;

    /// <summary>
    /// The handler table is stored as given, so entries added to it later are still found by Post.
    /// </summary>
    public void Init(CommandChannel channel, Dictionary<string, Action<ResponseDataPack>> processers)
    {
        _channel = channel;
        _processers = processers;
        _gameUserBusinessObject = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        // After this, any code holding the channel can send without a reference to this component.
        channel.RegCommand("sendMessage", SendMessage);
    }

    /// <summary>
    /// values[0] must be a RequestDataPack, or the cast throws. The command returns null because
    /// the reply only arrives later, through the handler bound to its op.
    /// </summary>
    private object SendMessage(object[] values)
    {
        SendNetMsg((RequestDataPack)values[0]);
        return null;
    }

    /// <summary>
    /// Posts the request with the session's ids. A null request sends again the last one, which a
    /// relogin does once the session is back.
    /// </summary>
    public void SendNetMsg(RequestDataPack data)
    {
        // A resend only has something to send once a non-login request has gone out since the
        // cache was last set.
        if (data == null)
        {
            data = _gameUserBusinessObject.cacheRequestData;
        }
        else if (data.op != "login")
        {
            _gameUserBusinessObject.cacheRequestData = data;
        }
        // The ids are written at send time, not when the pack was built. A cached pack resent
        // after a relogin therefore carries the new session id rather than the one it first went
        // out with.
        data.sessionId = _gameUserBusinessObject.sessionId;
        data.userId = _gameUserBusinessObject.userId;
        // protobuf-net writes the pack into the stream, and ToArray takes its bytes as the request
        // body.
        MemoryStream stream = new MemoryStream();
        Serializer.Serialize(stream, data);
        // Each send runs in its own coroutine, so several requests can be in flight at once. Their
        // handlers run in the order the replies arrive, not the order they were sent.
        StartCoroutine(Post(stream.ToArray()));
    }

    private IEnumerator Post(byte[] body)
    {
        // The show and hide notices pair around the wait. The hide is sent before the error check,
        // so it fires on failure as well as success.
        _channel.Notify("showNetLoading");
        // Passing a body makes WWW send a POST. The URL is read from PlayerPrefs on every request,
        // so a changed server URL applies to the next send.
        WWW www = new WWW(PlayerPrefs.GetString("ArmorGirlServerURL"), body);
        yield return www;
        _channel.Notify("hideNetLoading");
        // On a network error nothing is handed to a handler. The pack stays cached, so a later
        // null send can repeat it.
        if (www.error != null)
        {
            Debug.LogError("Request failed: " + www.error);
            yield break;
        }
        // The whole reply body is one ResponseDataPack, and its op string picks the handler.
        ResponseDataPack response = Serializer.Deserialize<ResponseDataPack>(new MemoryStream(www.bytes));
        Action<ResponseDataPack> processer;
        if (_processers.TryGetValue(response.op, out processer))
        {
            processer(response);
        }
        else
        {
            Debug.LogWarning("No processer for " + response.op);
        }
    }

    /// <summary>
    /// The order matters: the channel is given to NetClient and NetClient is initialised before the
    /// connect coroutine starts.
    /// </summary>
    public void OpenChatConnect()
    {
        NetClient.instance.SetChannel(_channel);
        NetClient.instance.Init();
        StartCoroutine(ChatConnect());
    }

    private IEnumerator ChatConnect()
    {
        // The room is joined only after the StartConnect coroutine has finished, using the user
        // id, the nickname and the union id from the user proto.
        yield return StartCoroutine(NetClient.instance.StartConnect());
        ProtoGameUser user = _gameUserBusinessObject.gameUserProto;
        NetClient.instance.JoinInRoom(_gameUserBusinessObject.userId, user.nickName, user.UnionId);
    }

    /// <summary>
    /// Runs every frame while this component is active and asks NetClient to process received chat
    /// messages.
    /// </summary>
    void Update()
    {
        NetClient.instance.ReceiveMsg();
    }

    /// <summary>
    /// Login is the only op SendNetMsg leaves out of the cache. Every argument is copied unchanged
    /// into the pack's fields of the same name.
    /// </summary>
    public void HTTP_ROLE_LOGIN(string deviceID, string retailID, string appId, string cId, string uid, string token,
        string tokenExpire, string sign, string idfa)
    {
        // Each HTTP_ method builds a fresh pack, so fields it does not set keep their defaults.
        // The server receives only this op's fields plus the stamped ids.
        RequestDataPack data = new RequestDataPack();
        data.op = "login";
        data.deviceID = deviceID;
        data.retailID = retailID;
        data.appId = appId;
        data.cId = cId;
        data.uid = uid;
        data.token = token;
        data.tokenExpire = tokenExpire;
        data.sign = sign;
        data.idfa = idfa;
        SendNetMsg(data);
    }

    public void HTTP_GET_OPEN_DEV()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_open_dev";
        SendNetMsg(data);
    }

    public void HTTP_DO_DEVELOP(int deveID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "do_develop";
        data.deveID = deveID;
        SendNetMsg(data);
    }

    public void HTTP_GET_TASKAWARD(int taskID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_taskaward";
        data.taskID = taskID;
        SendNetMsg(data);
    }

    /// <summary>
    /// Both fighting girls are sent in one request: the main girl in girlID and the second in
    /// secondGirlId.
    /// </summary>
    public void HTTP_SET_GIRLSTATUES(int girlID, int secondGirlId)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "set_girlstatues";
        data.girlID = girlID;
        data.secondGirlId = secondGirlId;
        SendNetMsg(data);
    }

    /// <summary>
    /// times is passed through as given, together with the stage id.
    /// </summary>
    public void HTTP_START_BATTLE(int sceneID, int times)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "start_battle";
        data.sceneID = sceneID;
        data.times = times;
        SendNetMsg(data);
    }

    public void HTTP_BATTLE_REVIVE()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "battle_revive";
        SendNetMsg(data);
    }

    /// <summary>
    /// The equip position is the same ProtoGirlEquipPosition slot that GirlBusinessObject maps to
    /// the weapon1, weapon2, outfit and addons fields.
    /// </summary>
    public void HTTP_SET_EQUIPMENTSTATUES(int itemID, int girlID, ProtoGirlEquipPosition equipPosition)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "set_equipmentstatues";
        data.itemID = itemID;
        data.girlID = girlID;
        data.equipPosition = equipPosition;
        SendNetMsg(data);
    }

    public void HTTP_ENHANCE_EQUIPMENT(int itemID, int operateType)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "enhance_equipment";
        data.itemID = itemID;
        data.operateType = operateType;
        SendNetMsg(data);
    }

    public void HTTP_BATTLE_DIE()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "battle_die";
        SendNetMsg(data);
    }

    /// <summary>
    /// The end of a battle, won or lost, with what the battle counted and the star the stage's goals
    /// gave (0 lost, 1 won, 2 every goal met); the reply ("battle_balance") brings the drops and opens
    /// the result screen.
    /// </summary>
    public void HTTP_BATTLE_BALANCE(int sceneID, int fightTime, int comboCount, int bedamage, int wave, int star)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "battle_balance";
        data.sceneID = sceneID;
        data.fightTime = fightTime;
        data.comboCount = comboCount;
        data.bedamage = bedamage;
        data.wave = wave;
        data.star = star;
        SendNetMsg(data);
    }

    public void HTTP_GET_MAIL_AWARD(string mailID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_mailaward";
        data.mailID = mailID;
        SendNetMsg(data);
    }

    public void HTTP_ACTIVE_CODE(string cardNo)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "active_code";
        data.cardNo = cardNo;
        SendNetMsg(data);
    }

    public void HTTP_GET_VIPREWARDS(int lv, int index)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_viprewards";
        data.lv = lv;
        data.index = index;
        SendNetMsg(data);
    }

    public void HTTP_BUY_COIN()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "buy_coin";
        SendNetMsg(data);
    }

    public void HTTP_GET_EMPLOYFRIENDLIST()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_employfriendlist";
        SendNetMsg(data);
    }

    public void HTTP_SET_EMPLOYFRIEND(int friendID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "set_employfriend";
        data.friendID = friendID;
        SendNetMsg(data);
    }

    public void HTTP_SET_NICKNAME(string nickName)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "set_nickname";
        data.nickName = nickName;
        SendNetMsg(data);
    }

    public void HTTP_TASK_ACCEPT(int taskID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "task_accept";
        data.taskID = taskID;
        SendNetMsg(data);
    }

    /// <summary>
    /// The friend id arrives as a string and is parsed to the pack's int field. For example, "42"
    /// becomes 42, while a non-numeric string such as "12a" makes int.Parse throw FormatException
    /// before anything is sent.
    /// </summary>
    public void HTTP_GET_FRIENDINFO(string friendID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_friendinfo";
        data.friendID = int.Parse(friendID);
        SendNetMsg(data);
    }

    public void HTTP_ADD_NEWFRIEND(int friendID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "add_newfriend";
        data.friendID = friendID;
        SendNetMsg(data);
    }

    public void HTTP_APPLY_NEWFRIEND(int friendID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "apply_newfriend";
        data.friendID = friendID;
        SendNetMsg(data);
    }

    public void HTTP_GET_ACHIEVEMENTAWARD(int typeID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_achievementaward";
        data.typeID = typeID;
        SendNetMsg(data);
    }

    public void HTTP_GET_QUESTREWARD(int questScore)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_questreward";
        data.questScore = questScore;
        SendNetMsg(data);
    }

    public void HTTP_DONE_GUIDE(int guideID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "done_guide";
        data.guideID = guideID;
        SendNetMsg(data);
    }

    /// <summary>
    /// Sends the op "refresh_s_exchange", the same exchange family as HTTP_S_EQUIP_EXCHANGE below.
    /// </summary>
    public void HTTP_REFRESH_S_EQUIP_LIST()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "refresh_s_exchange";
        SendNetMsg(data);
    }

    public void HTTP_S_EQUIP_EXCHANGE(int itemID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "s_equip_exchange";
        data.itemID = itemID;
        SendNetMsg(data);
    }

    public void HTTP_UNLOCK_SUPPORTER(int girlID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "unlock_supporter";
        data.girlID = girlID;
        SendNetMsg(data);
    }

    public void HTTP_SET_FIGHT_SUPPORTER(int girlID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "set_fight_supporter";
        data.girlID = girlID;
        SendNetMsg(data);
    }

    public void HTTP_BUY_SUPPORTER_PIECE(int girlID, int typeID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "buy_supporter_piece";
        data.girlID = girlID;
        data.typeID = typeID;
        SendNetMsg(data);
    }

    public void HTTP_REFRESH(int typeID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "refresh";
        data.typeID = typeID;
        SendNetMsg(data);
    }

    /// <summary>
    /// index is sent with the girl id. Other ops reuse the same index field for their own values.
    /// </summary>
    public void HTTP_ENTER_ROOM(int girlID, int index)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "enter_room";
        data.girlID = girlID;
        data.index = index;
        SendNetMsg(data);
    }

    /// <summary>
    /// typeID rides with the clothes id. Its values are set by the caller and passed through
    /// unchanged.
    /// </summary>
    public void HTTP_BUY_CLOTH(int clothesId, int typeID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "buy_clothes";
        data.clothesId = clothesId;
        data.typeID = typeID;
        SendNetMsg(data);
    }

    public void HTTP_CHANGE_CLOTH(int girlID, int clothesId)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "change_clothes";
        data.girlID = girlID;
        data.clothesId = clothesId;
        SendNetMsg(data);
    }

    public void HTTP_SET_GIRL_ON_DUTY(int girlID, int typeID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "set_girl_on_duty";
        data.girlID = girlID;
        data.typeID = typeID;
        SendNetMsg(data);
    }

    public void HTTP_GET_DUTY_AWARD(int girlID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_duty_award";
        data.girlID = girlID;
        SendNetMsg(data);
    }

    public void HTTP_USE_GIRL_PRESENT(int girlID, int itemID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "use_girl_present";
        data.girlID = girlID;
        data.itemID = itemID;
        SendNetMsg(data);
    }

    public void HTTP_BUY_TRAINCARD()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "buy_traincard";
        SendNetMsg(data);
    }

    public void HTTP_GET_USER_ACHIEVEMENTS()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_user_achievements";
        SendNetMsg(data);
    }

    public void HTTP_MERITSHOP_BUY(int itemID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "meritshop_buy";
        data.itemID = itemID;
        SendNetMsg(data);
    }

    public void HTTP_MERITSHOPINFO()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "meritshopinfo";
        SendNetMsg(data);
    }

    /// <summary>
    /// isRelive is an int flag passed straight through, not a bool.
    /// </summary>
    public void HTTP_RESET_RANDOM_SCENE(int sceneID, int isRelive)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "reset_randomscene";
        data.sceneID = sceneID;
        data.isRelive = isRelive;
        SendNetMsg(data);
    }

    public void HTTP_GET_SCOREAWARD(int randomSceneAwardId, int randomSceneAwardIndex)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_scoreaward";
        data.randomSceneAwardId = randomSceneAwardId;
        data.randomSceneAwardIndex = randomSceneAwardIndex;
        SendNetMsg(data);
    }

    /// <summary>
    /// Despite the method name, this sends the wheel's ranking op.
    /// </summary>
    public void HTTP_GET_WHEELOFFORTUNE()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_wheeloffortune_ranking";
        SendNetMsg(data);
    }

    public void HTTP_PLAY_WHEELOFFORTUNE(int times)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "play_wheeloffortune";
        data.times = times;
        SendNetMsg(data);
    }

    public void HTTP_ADD_PLUGIN()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "add_plugins";
        SendNetMsg(data);
    }

    /// <summary>
    /// Plugins are identified by string ids, the same ProtoUserPlugin.Id values GirlBusinessObject
    /// compares with a girl's plugin1 to plugin3.
    /// </summary>
    public void HTTP_CHANGE_PLUGIN(int girlID, string pluginId, int pluginPosition, int operateType)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "change_plugin";
        data.girlID = girlID;
        data.pluginId = pluginId;
        data.pluginPosition = pluginPosition;
        data.operateType = operateType;
        SendNetMsg(data);
    }

    /// <summary>
    /// The list is stored in the pack as given and only serialized when SendNetMsg runs. Changes
    /// made to it before that call are therefore sent.
    /// </summary>
    public void HTTP_ENHANCE_PLUGIN(string pluginId, List<string> materialList)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "enhance_plugin";
        data.pluginId = pluginId;
        data.materialList = materialList;
        SendNetMsg(data);
    }

    public void HTTP_PURIFY_PLUGIN(string pluginId)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "purify_plugin";
        data.pluginId = pluginId;
        SendNetMsg(data);
    }

    /// <summary>
    /// Both the consume type and the count go out in one request.
    /// </summary>
    public void HTTP_REFINE_PLUGIN(string pluginId, int refineCosumeType, int refineCount)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "refine_plugin";
        data.pluginId = pluginId;
        data.refineCosumeType = refineCosumeType;
        data.refineCount = refineCount;
        SendNetMsg(data);
    }

    public void HTTP_CONFIRM_REFINE(string pluginId)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "confirm_refine";
        data.pluginId = pluginId;
        SendNetMsg(data);
    }

    public void HTTP_RELIVE_PLUGIN(string pluginId)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "relive_plugin";
        data.pluginId = pluginId;
        SendNetMsg(data);
    }

    public void HTTP_FINISH_DUTY(int typeID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "finish_duty";
        data.typeID = typeID;
        SendNetMsg(data);
    }

    public void HTTP_INTERACT_FRIEND(int friendID, int operateType)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "interact_friend";
        data.friendID = friendID;
        data.operateType = operateType;
        SendNetMsg(data);
    }

    /// <summary>
    /// The letter text travels in the notice field, the same field HTTP_EDIT_NOTICE uses for a
    /// union notice.
    /// </summary>
    public void HTTP_SEND_LETTERS(int targetId, string notice)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "send_letter";
        data.targetId = targetId;
        data.notice = notice;
        SendNetMsg(data);
    }

    public void HTTP_GET_LIMITEDSTORES()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_limitedstores";
        SendNetMsg(data);
    }

    public void HTTP_BUY_LIMITEDSTORES(int itemID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "buy_limitedstores";
        data.itemID = itemID;
        SendNetMsg(data);
    }

    /// <summary>
    /// Sends the op "use_item", with count giving how many of the item to use in one request.
    /// </summary>
    public void HTTP_USEBOX(int itemID, int count)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "use_item";
        data.itemID = itemID;
        data.count = count;
        SendNetMsg(data);
    }

    public void HTTP_INVOKE_EVENT(int index)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "invoke_event";
        data.index = index;
        SendNetMsg(data);
    }

    public void HTTP_BUY_STEP()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "buy_step";
        SendNetMsg(data);
    }

    public void HTTP_GET_INTEGRALSTORES()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_integralstores";
        SendNetMsg(data);
    }

    public void HTTP_BUY_INTEGRALSTORES(int itemID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "buy_integralstores";
        data.itemID = itemID;
        SendNetMsg(data);
    }

    public void HTTP_GET_SEVENDAYAWARD(int index)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_sevendayaward";
        data.index = index;
        SendNetMsg(data);
    }

    public void HTTP_GET_RANKING(int rankingId)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_ranking";
        data.rankingId = rankingId;
        SendNetMsg(data);
    }

    public void HTTP_GET_UNION(string unionId)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_union";
        data.unionId = unionId;
        SendNetMsg(data);
    }

    public void HTTP_GET_UNIONLIST()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_unionlist";
        SendNetMsg(data);
    }

    public void HTTP_JOIN_UNION(string unionId)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "join_union";
        data.unionId = unionId;
        SendNetMsg(data);
    }

    public void HTTP_CREATE_UNION(string unionName)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "create_union";
        data.unionName = unionName;
        SendNetMsg(data);
    }

    public void HTTP_GET_UNIONREQUESTS(string unionId)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "get_unionrequests";
        data.unionId = unionId;
        SendNetMsg(data);
    }

    public void HTTP_EDIT_NOTICE(string notice)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "edit_notice";
        data.notice = notice;
        SendNetMsg(data);
    }

    public void HTTP_AGREE_JOIN(string unionId, int targetId)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "agree_join";
        data.unionId = unionId;
        data.targetId = targetId;
        SendNetMsg(data);
    }

    public void HTTP_REFUSE_JOIN(string unionId, int targetId)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "refuse_join";
        data.unionId = unionId;
        data.targetId = targetId;
        SendNetMsg(data);
    }

    /// <summary>
    /// The switch and both values go in one request and are sent exactly as given.
    /// </summary>
    public void HTTP_OC_AUTO_AGREE(bool isOpen, int level, int battlePower)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "oc_auto_agree";
        data.isOpen = isOpen;
        data.level = level;
        data.battlePower = battlePower;
        SendNetMsg(data);
    }

    /// <summary>
    /// changeId and targetId are both member ids, sent as given.
    /// </summary>
    public void HTTP_CHANGE_POSITION(int changeId, int targetId)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "change_position";
        data.changeId = changeId;
        data.targetId = targetId;
        SendNetMsg(data);
    }

    public void HTTP_DONATE(int donateType)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "donate";
        data.donateType = donateType;
        SendNetMsg(data);
    }

    public void HTTP_QUIT_UNION()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "quit_union";
        SendNetMsg(data);
    }

    public void HTTP_ENTER_UNIONSHOP()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "enter_unionshop";
        SendNetMsg(data);
    }

    public void HTTP_BUY_UNIONGOOD(int itemID)
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "buy_uniongood";
        data.itemID = itemID;
        SendNetMsg(data);
    }

    /// <summary>
    /// Takes no arguments, so the pack carries only the op and the stamped ids.
    /// </summary>
    public void HTTP_MOPUP_CLIMBTOWER()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "mopup_climbtower";
        SendNetMsg(data);
    }

    public void HTTP_BUY_CLIMBTOWERCOUNT()
    {
        RequestDataPack data = new RequestDataPack();
        data.op = "buy_climbtowercount";
        SendNetMsg(data);
    }
}
