/*
 * Routes server replies into client-side state. Each reply op name is bound to one of three
 * handlers, which copy the reply's fields into shared business objects and static settings and
 * then signal listeners through the command channel. The constructor fetches the business objects
 * from the channel before binding any handler, so every handler writes into references obtained
 * once. A successful first login sends a query_info request; its reply goes to InitData, which
 * fills the stores and raises loginSuccess. Every other bound op goes to RefreshData, which merges
 * the same kinds of data and then raises op-specific notifications or module changes. A nonzero
 * ret in any handler only shows an alert for that code.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// Passes the channel and the shared op-to-handler dictionary to the base class. Handlers
/// registered through bindProcesser receive the ResponseDataPack of their op.
/// </summary>
public class MessageProcessor : BaseDataProcessor
{
    /// <summary>
    /// These fields are filled once in GetBusinessObject and never reassigned in this class. Every
    /// handler writes into these same store objects, so the stores hold the accumulated state of
    /// all replies handled so far.
    /// </summary>
    private GameUserBusinessObject _gameUserBusinessObject;
    private ActivityBusinessObject _activityBusinessObject;
    private UnionBusinessObject _unionBusinessObject;
    private ChapterBusinessObject _chapterBusinessObject;
    private CoreAdditionBusinessObject _coreAdditionBusinessObject;
    private CountListBusinessObject _countListBusinessObject;
    private GirlBusinessObject _girlBusinessObject;
    private ItemBusinessObject _itemBusinessObject;
    private SceneBusinessObject _sceneBusinessObject;
    private SceneDropBusinessObject _sceneDropBusinessObject;
    private TaskBusinessObject _taskBusinessObject;
    private ViewItemBusinessObject _viewItemBusinessObject;
    private MailBusinessObject _mailBusinessObject;
    private FriendBusinessObject _friendBusinessObject;
    private EmployBusinessObject _employBusinessObject;
    private AchievementBusinessObject _achievementBusinessObject;
    private SupporterBusinessObject _supporterBusinessObject;

    /// <summary>
    /// GetBusinessObject runs before any handler is bound, so the store fields are set before any
    /// handler is registered. Only "login" and "query_info" get handlers of their own; every other
    /// op listed here maps to RefreshData. An op with no case in RefreshData's switch only has its
    /// data merged and raises no notification. A new server op needs a bindProcesser line here and,
    /// if something must react to it, a case in that switch.
    /// </summary>
    public MessageProcessor(CommandChannel channel, Dictionary<string, Action<ResponseDataPack>> processers)
        : base(channel, processers)
    {
        GetBusinessObject();
        // These two bindings form the startup chain: the login reply is handled by Login, which
        // sends query_info on a first login, and that reply reaches InitData.
        bindProcesser("login", Login);
        bindProcesser("query_info", InitData);
		bindProcesser("get_taskaward", RefreshData);
        bindProcesser("get_chapteraward", RefreshData);
		bindProcesser("set_girlstatues", RefreshData);
		bindProcesser("start_battle", RefreshData);
		bindProcesser("quick_battle", RefreshData);
		bindProcesser("battle_revive", RefreshData);
		bindProcesser("common_develop", RefreshData);
        bindProcesser("ten_develop", RefreshData);
		bindProcesser("use_exppool", RefreshData);
		bindProcesser("set_equipmentstatues", RefreshData);
		bindProcesser("combine_equipment", RefreshData);
		bindProcesser("enhance_equipment", RefreshData);
		bindProcesser("buy_energy", RefreshData);
		bindProcesser("get_signreward", RefreshData);
		bindProcesser("battle_die", RefreshData);
        bindProcesser("active_code", RefreshData);
        bindProcesser("set_mailreaded", RefreshData);
        bindProcesser("get_mailaward", RefreshData);
        bindProcesser("get_viprewards", RefreshData);
		bindProcesser("buy_coin", RefreshData);
        bindProcesser("battle_balance", RefreshData);
		bindProcesser("add_newfriend", RefreshData);
		bindProcesser("apply_newfriend", RefreshData);
        bindProcesser("del_friend", RefreshData);
		bindProcesser("get_employfriendlist", RefreshData);
        bindProcesser("set_employfriend", RefreshData);
        bindProcesser("set_nickname", RefreshData);
        bindProcesser("use_girl_present", RefreshData);
        bindProcesser("use_all_girl_present", RefreshData);
        bindProcesser("task_accept", RefreshData);
        bindProcesser("get_friendinfo", RefreshData);
        bindProcesser("get_achievementaward", RefreshData);
        bindProcesser("get_questreward", RefreshData);
        bindProcesser("done_guide", RefreshData);
        bindProcesser("refresh_s_exchange", RefreshData);
        bindProcesser("s_equip_exchange", RefreshData);
        bindProcesser("do_develop", RefreshData);
        bindProcesser("get_orderId", RefreshData);
        bindProcesser("get_cardreward", RefreshData);
        bindProcesser("get_memberreward", RefreshData);
        bindProcesser("unlock_supporter", RefreshData);
        bindProcesser("set_fight_supporter", RefreshData);
        bindProcesser("buy_supporter_piece", RefreshData);
        bindProcesser("refresh", RefreshData);
        bindProcesser("enter_room", RefreshData);
        bindProcesser("room_interact", RefreshData);
        bindProcesser("get_duty_award", RefreshData);
        bindProcesser("buy_clothes", RefreshData);
        bindProcesser("change_clothes", RefreshData);
        bindProcesser("set_girl_on_duty", RefreshData);
        bindProcesser("get_activity_info", RefreshData);
        bindProcesser("buy_traincard", RefreshData);
        bindProcesser("get_user_achievements", RefreshData);
        bindProcesser("get_open_dev", RefreshData);
        bindProcesser("meritshop_buy", RefreshData);
        bindProcesser("meritshopinfo", RefreshData);
        bindProcesser("reset_randomscene", RefreshData);
        bindProcesser("get_scoreaward", RefreshData);
        bindProcesser("get_scoreawardlist", RefreshData);
        bindProcesser("get_wheeloffortune_ranking", RefreshData);
        bindProcesser("play_wheeloffortune", RefreshData);
        bindProcesser("add_plugins", RefreshData);
        bindProcesser("change_plugin", RefreshData);
        bindProcesser("enhance_plugin", RefreshData);
        bindProcesser("purify_plugin", RefreshData);
        bindProcesser("refine_plugin", RefreshData);
        bindProcesser("confirm_refine", RefreshData);
        bindProcesser("relive_plugin", RefreshData);
        bindProcesser("finish_duty", RefreshData);
        bindProcesser("interact_friend", RefreshData);
        bindProcesser("get_letters", RefreshData);
        bindProcesser("send_letter", RefreshData);
        bindProcesser("get_limitedstores", RefreshData);
        bindProcesser("buy_limitedstores", RefreshData);
        bindProcesser("use_item", RefreshData);
        bindProcesser("invoke_event", RefreshData);
        bindProcesser("buy_step", RefreshData);
        bindProcesser("get_integralstores", RefreshData);
        bindProcesser("buy_integralstores", RefreshData);
        bindProcesser("get_sevendayaward",RefreshData);
        bindProcesser("get_ranking", RefreshData);
        bindProcesser("get_unionlist", RefreshData);
        bindProcesser("get_union", RefreshData);
        bindProcesser("get_unionrequests", RefreshData);
        bindProcesser("create_union", RefreshData);
        bindProcesser("edit_notice", RefreshData);
        bindProcesser("join_union", RefreshData);
        bindProcesser("agree_join", RefreshData);
        bindProcesser("refuse_join", RefreshData);
        bindProcesser("oc_auto_agree", RefreshData);
        bindProcesser("change_position", RefreshData);
        bindProcesser("donate", RefreshData);
        bindProcesser("buy_uniongood", RefreshData);
        bindProcesser("quit_union", RefreshData);
        bindProcesser("enter_unionshop", RefreshData);
        bindProcesser("mopup_climbtower", RefreshData);
        bindProcesser("buy_climbtowercount", RefreshData);
    }

    /// <summary>
    /// Each store is requested by key through the channel's "getBusiness" command and cast with as.
    /// A returned object of another type therefore leaves the field null instead of throwing.
    /// </summary>
    private void GetBusinessObject()
    {
        _gameUserBusinessObject = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        _activityBusinessObject = channel.PostCommand("getBusiness", "activity") as ActivityBusinessObject;
        _chapterBusinessObject = channel.PostCommand("getBusiness", "chapter") as ChapterBusinessObject;
        _coreAdditionBusinessObject = channel.PostCommand("getBusiness", "coreAddition") as CoreAdditionBusinessObject;
        _countListBusinessObject = channel.PostCommand("getBusiness", "countList") as CountListBusinessObject;
        _girlBusinessObject = channel.PostCommand("getBusiness", "girl") as GirlBusinessObject;
        _itemBusinessObject = channel.PostCommand("getBusiness", "item") as ItemBusinessObject;
        _sceneBusinessObject = channel.PostCommand("getBusiness", "scene") as SceneBusinessObject;
        _sceneDropBusinessObject = channel.PostCommand("getBusiness", "sceneDrop") as SceneDropBusinessObject;
        _taskBusinessObject = channel.PostCommand("getBusiness", "task") as TaskBusinessObject;
        _viewItemBusinessObject = channel.PostCommand("getBusiness", "viewItem") as ViewItemBusinessObject;
        _mailBusinessObject = channel.PostCommand("getBusiness", "mail") as MailBusinessObject;
        _friendBusinessObject = channel.PostCommand("getBusiness", "friend") as FriendBusinessObject;
        _employBusinessObject = channel.PostCommand("getBusiness", "employ") as EmployBusinessObject;
        _achievementBusinessObject = channel.PostCommand("getBusiness", "achievement") as AchievementBusinessObject;
        _supporterBusinessObject = channel.PostCommand("getBusiness", "supporter") as SupporterBusinessObject;
        _unionBusinessObject = channel.PostCommand("getBusiness", "union") as UnionBusinessObject;
    }

    /// <summary>
    /// Login: on ret 0 the reply's sid, uid and stamp go to the user store before the two login
    /// paths split; any other ret shows an alert keyed by that code and nothing is stored.
    /// </summary>
    private void Login(ResponseDataPack responseData)
    {
        if (responseData.ret == 0)
        {
            _gameUserBusinessObject.sessionId = responseData.sid;
            _gameUserBusinessObject.userId = responseData.uid;
			_gameUserBusinessObject.stamp = responseData.stamp;
			// Stores the clock offset as the server stamp minus local Unix time. For example,
			// stamp 1700 with a local time of 1690 gives timeValue 10, and adding 10 to local time
			// gives back the server stamp.
			GameState.timeValue = responseData.stamp - GameState.GetNowUnixTime ();
			// On a relogin the flag is cleared first, so the next login takes the normal path.
			// This path calls ioo.httpManager.SendNetMsg with null and sends no query_info, so
			// InitData does not run again.
			if (_gameUserBusinessObject.relogin) {
				_gameUserBusinessObject.relogin = false;
				ioo.httpManager.SendNetMsg (null);
			} else {
				// On a first login the uid and adSwitch go to SDKMono. A query_info request is
				// then built with the current language cast to int, and its reply is handled by
				// InitData through the constructor's binding.
				SDKMono.LoginServer (responseData.uid,responseData.adSwitch);

				RequestDataPack rData = new RequestDataPack ();
				rData.op = "query_info";
                rData.Language = (int)GameState.languageCurrent;
				channel.PostCommand ("sendMessage", rData);
			}
        }
        else
        {
			Alert.Show (responseData.ret);
        }
    }

    /// <summary>
    /// InitData: fills the stores from the query_info reply through their Init* methods, while
    /// RefreshData uses Refresh* counterparts for most of the same sections. Global switches are
    /// set first, then each section is applied only when present. Lists that are null or empty are
    /// skipped, so a store keeps whatever it held before. loginSuccess is raised only after every
    /// section is applied.
    /// </summary>
    private void InitData(ResponseDataPack responseData)
    {
        if (responseData.ret == 0)
        {
            // These five Const values are overwritten on every successful reply, here and in
            // RefreshData, so they always hold the latest server setting. The log line only echoes
            // them.
            Const.chargeSwitch = responseData.chargeSwitch;
            Const.isShowVIP = responseData.isShowVip;
            Const.isShowMemberCard = responseData.isShowMemberCard;
            Const.siteShow = responseData.siteShow;
            Const.siteURL = responseData.siteUrl;
            Debug.Log("InitData\nConst.chargeSwitch = " + Const.chargeSwitch + "\nConst.isShowVIP = " + Const.isShowVIP + "\nConst.isShowMemberCard = " + Const.isShowMemberCard + "\nConst.siteShow = " + Const.siteShow + "\nConst.siteURL = " + Const.siteURL + "\n");

            // A zero span falls back to 3, so EnergyRecover is never stored as zero: a span of 0
            // stores 3, a span of 5 stores 5.
            if (responseData.energyRecoverSpan != 0)
            {
                _gameUserBusinessObject.EnergyRecover = responseData.energyRecoverSpan;
            }
            else
            {
                _gameUserBusinessObject.EnergyRecover = 3;
            }
            // Reports nickname, crystal, level and VIP level to SDKMono before the user section is
            // merged into the user store below.
            SDKMono.QueryInfo(responseData.user.nickName, responseData.user.crystal, responseData.user.level, responseData.user.vipLevel);
            if (responseData.NoticeList != null && responseData.NoticeList.Count > 0)
            {
                // The notice list replaces the stored one by reference only when it is non-empty;
                // an empty list keeps the earlier notices.
                _gameUserBusinessObject.noticeIndexs = responseData.NoticeList;
            }
            if (responseData.user != null)
            {
                _gameUserBusinessObject.ChangeBusinessObject(responseData.user);
            }
            // The developments section only needs to be non-null, so an empty collection still
            // reaches SetDevData.
            if (responseData.developments != null)
            {
                _gameUserBusinessObject.SetDevData(responseData.developments);
            }
            if (responseData.activitys != null && responseData.activitys.Count > 0)
            {
                _activityBusinessObject.InitBusinessObject(responseData.activitys);
            }
            if (responseData.chapters != null && responseData.chapters.Count > 0)
            {
                _chapterBusinessObject.InitBusinessObject(responseData.chapters);
            }
            if (responseData.core != null)
            {
                _coreAdditionBusinessObject.ChangeBusinessObject(responseData.core);
            }
            if (responseData.counts != null && responseData.counts.Count > 0)
            {
                _countListBusinessObject.InitBusinessObject(responseData.counts);
            }
            if (responseData.items != null && responseData.items.Count > 0)
            {
                _itemBusinessObject.InitBusinessObject(responseData.items);
            }
            // The equipment change list goes to the item store after the item list. In RefreshData
            // it comes after the girl section instead.
            if (responseData.sequiplist != null && responseData.sequiplist.Count > 0)
            {
                _itemBusinessObject.Restoreschangelist(responseData.sequiplist);
            }
            if (responseData.girls != null && responseData.girls.Count > 0)
            {
                _girlBusinessObject.InitBusinessObject(responseData.girls);
            }
            if (responseData.scenes != null && responseData.scenes.Count > 0)
            {
                _sceneBusinessObject.InitBusinessObject(responseData.scenes);
            }
            // Maze data is initialized whenever it is non-null. RefreshData applies it much later,
            // after the view items.
            if (responseData.UserMaze != null)
            {
                _sceneBusinessObject.InitMazeObject(responseData.UserMaze);
            }
            if (responseData.drops != null && responseData.drops.Count > 0)
            {
                _sceneDropBusinessObject.ChangeBusinessObject(responseData.drops);
            }
            if (responseData.tasks != null && responseData.tasks.Count > 0)
            {
                _taskBusinessObject.InitBusinessObject(responseData.tasks);
            }
            // viewitems is passed without a null check, so ChangeBusinessObject runs on every
            // successful reply with whatever the reply holds.
            _viewItemBusinessObject.ChangeBusinessObject(responseData.viewitems);
            // Mails only need to be non-null, unlike most sections, so an empty mail list still
            // reaches InitBusinessObject.
            if (responseData.mails != null)
            {
                _mailBusinessObject.InitBusinessObject(responseData.mails);
            }
            if (responseData.friends != null && responseData.friends.Count > 0)
            {
                _friendBusinessObject.InitBusinessObject(responseData.friends);
            }
            if (responseData.employs != null && responseData.employs.Count > 0)
            {
                _employBusinessObject.ChangeBusinessObject(responseData.employs);
            }
            if (responseData.achievements != null && responseData.achievements.Count > 0)
            {
                _achievementBusinessObject.InitBusinessObject(responseData.achievements);
            }
            if (responseData.questInfo != null)
            {
                _achievementBusinessObject.InitQuestsObject(responseData.questInfo);
            }
            if (responseData.supporters != null && responseData.supporters.Count > 0)
            {
                _supporterBusinessObject.InitBusinessObject(responseData.supporters);
            }
            if (responseData.clothes != null && responseData.clothes.Count > 0)
            {
                _girlBusinessObject.InitClothesObject(responseData.clothes);
            }
            if (responseData.scoreawards.Count > 0)
            {
                _gameUserBusinessObject.scoreawards = responseData.scoreawards;
            }
            // Ticks at or below zero reset fwtime to 0 here. RefreshData instead keeps the
            // previous fwtime when Ticks is not positive.
            if (responseData.Ticks > 0)
            {
                _viewItemBusinessObject.fwtime = responseData.Ticks;
            }
            else
            {
                _viewItemBusinessObject.fwtime = 0;
            }
            if (responseData.plugins != null && responseData.plugins.Count > 0)
            {
                // On init the plugin list replaces slotlist by reference. RefreshData passes any
                // non-null list, even an empty one, to RefreshSlotList.
                _viewItemBusinessObject.slotlist = responseData.plugins;
            }
            if (responseData.ActivitysTicks != null && responseData.ActivitysTicks.Count > 0)
            {
                _activityBusinessObject.ActivitysTicks = responseData.ActivitysTicks;
            }
            // The open ranking list and the ban list replace the stored ones whenever they are
            // non-null, including when they are empty.
            if (responseData.openrankinglist != null)
            {
                _activityBusinessObject.openranklist = responseData.openrankinglist;
            }
            if (responseData.fragments != null && responseData.fragments.Count > 0)
            {
                _itemBusinessObject.InitFragmentObject(responseData.fragments);
            }
            if (responseData.BanList != null)
            {
                _gameUserBusinessObject.banlist = responseData.BanList;
            }
            // loginSuccess is raised only on ret 0 and after all sections above, so its listeners
            // find the stores filled from this reply.
            channel.Notify("loginSuccess");
        }
        else
        {
            Alert.Show(responseData.ret);
        }
    }

    /// <summary>
    /// RefreshData handles every bound op except login and query_info. It runs in this order:
    /// global switches and always-set values, two version gates that can end the call, section
    /// merges, room info, the server message, and last the op-specific switch. Because the switch
    /// comes last, notified listeners find this reply's data already merged. A new step that
    /// notifies or returns must respect this order.
    /// </summary>
    private void RefreshData(ResponseDataPack responseData)
    {
        if (responseData.ret == 0)
        {
            Const.chargeSwitch = responseData.chargeSwitch;
            Const.isShowVIP = responseData.isShowVip;
            Const.isShowMemberCard = responseData.isShowMemberCard;
            Const.siteShow = responseData.siteShow;
            Const.siteURL = responseData.siteUrl;
            Debug.Log("RefreshData\nConst.chargeSwitch = " + Const.chargeSwitch + "\nConst.isShowVIP = " + Const.isShowVIP + "\nConst.isShowMemberCard = " + Const.isShowMemberCard + "\nConst.siteShow = " + Const.siteShow + "\nConst.siteURL = " + Const.siteURL + "\n");
            // These four values and EnergyRecover are assigned before the version gates, so they
            // are stored even when a gate returns.
            _viewItemBusinessObject.weekShopTime = responseData.weekShopTime;
            _viewItemBusinessObject.remainShopSec = responseData.remainShopSec;
            _sceneDropBusinessObject.Exp = responseData.Exp;
            _sceneDropBusinessObject.Coin = responseData.Coin;
            if (responseData.energyRecoverSpan != 0)
            {
                _gameUserBusinessObject.EnergyRecover = responseData.energyRecoverSpan;
            }
            else
            {
                _gameUserBusinessObject.EnergyRecover = 3;
            }
            // Both version strings are split at their dots and compared part by part as integers.
            // For example, local "1.0.3" and server "1.0.4" differ in the last part, 3 < 4, so the
            // update prompt is shown. The return skips every merge and notification below, so
            // none of this reply's data is applied while an update is pending.
            if (!string.IsNullOrEmpty(responseData.ClientVersion) && CompareVersion(SDKMono.localClientVersion, responseData.ClientVersion) < 0)
            {
                Alert.Show(60005, Alert.YES, onSubmitCallBack: SDKMono.ConfirmUpdateGame);
                return;
            }
            // The resource version string is parsed as a long and compared with
            // localSourceVersion. For example, local 12 against server "13" shows the resource
            // update prompt and returns, while server "12" continues. An empty string skips the
            // check.
            if (!string.IsNullOrEmpty(responseData.SourceVersion) && SDKMono.localSourceVersion < Util.Long(responseData.SourceVersion))
            {
                Alert.Show(60006, Alert.YES, onSubmitCallBack: SDKMono.ConfirmUpdateResources);
                return;
            }
            if (responseData.friendInfo != null)
            {
                // Friend info goes to a static field on FriendInfo rather than to a business
                // object.
                FriendInfo.RRIENDINFO = responseData.friendInfo;
            }
            if (responseData.NoticeList != null && responseData.NoticeList.Count > 0)
            {
                _gameUserBusinessObject.noticeIndexs = responseData.NoticeList;
            }
            if (responseData.user != null)
            {
                _gameUserBusinessObject.ChangeBusinessObject(responseData.user);
            }
            // developments goes to SetDevData whenever it is non-null. The separate devData list
            // below goes to RefreshDevData only when it is non-empty.
            if (responseData.developments != null)
            {
                _gameUserBusinessObject.SetDevData(responseData.developments);
            }
            if (responseData.activitys != null && responseData.activitys.Count > 0)
            {
                _activityBusinessObject.RefreshBusinessObject(responseData.activitys);
            }
            if (responseData.chapters != null && responseData.chapters.Count > 0)
            {
                _chapterBusinessObject.RefreshBusinessObject(responseData.chapters);
            }
            if (responseData.core != null)
            {
                _coreAdditionBusinessObject.ChangeBusinessObject(responseData.core);
            }
            if (responseData.counts != null && responseData.counts.Count > 0)
            {
                _countListBusinessObject.RefreshBusinessObject(responseData.counts);
            }
            if (responseData.items != null && responseData.items.Count > 0)
            {
                _itemBusinessObject.RefreshBusinessObject(responseData.items);
            }
            if (responseData.girls != null && responseData.girls.Count > 0)
            {
                _girlBusinessObject.RefreshBusinessObject(responseData.girls);
            }
            // The equipment change list is applied after the item and girl sections on every
            // refresh.
            if (responseData.sequiplist != null && responseData.sequiplist.Count > 0)
            {
                _itemBusinessObject.Restoreschangelist(responseData.sequiplist);
            }
            if (responseData.scenes != null && responseData.scenes.Count > 0)
            {
                _sceneBusinessObject.RefreshBusinessObject(responseData.scenes);
            }
            if (responseData.drops != null && responseData.drops.Count > 0)
            {
                _sceneDropBusinessObject.ChangeBusinessObject(responseData.drops);
            }
            if (responseData.tasks != null && responseData.tasks.Count > 0)
            {
                _taskBusinessObject.RefreshBusinessObject(responseData.tasks);
            }
            // As in InitData, viewitems goes to ChangeBusinessObject on every successful reply
            // without a null check.
            _viewItemBusinessObject.ChangeBusinessObject(responseData.viewitems);
            // Mails only need to be non-null, so an empty list still reaches
            // RefreshBusinessObject.
            if (responseData.mails != null)
            {
                _mailBusinessObject.RefreshBusinessObject(responseData.mails);
            }
            if (responseData.friends != null && responseData.friends.Count > 0)
            {
                _friendBusinessObject.RefreshBusinessObject(responseData.friends);
            }
            if (responseData.employs != null && responseData.employs.Count > 0)
            {
                _employBusinessObject.ChangeBusinessObject(responseData.employs);
            }
            if (responseData.achievements != null && responseData.achievements.Count > 0)
            {
                _achievementBusinessObject.RefreshBusinessObject(responseData.achievements);
            }
            if (responseData.questInfo != null)
            {
                _achievementBusinessObject.RefreshQuestsObject(responseData.questInfo);
            }
            if (responseData.supporters != null && responseData.supporters.Count > 0)
            {
                _supporterBusinessObject.RefreshBusinessObject(responseData.supporters);
            }
            if (responseData.clothes != null && responseData.clothes.Count > 0)
            {
                _girlBusinessObject.RefreshClothesObject(responseData.clothes);
            }
            if (responseData.devData != null && responseData.devData.Count > 0)
            {
                _gameUserBusinessObject.RefreshDevData(responseData.devData);
            }
            // shopList only needs to be non-null, so an empty list still reaches ChangeShopList.
            if (responseData.shopList != null)
            {
                _viewItemBusinessObject.ChangeShopList(responseData.shopList);
            }
            if (responseData.scoreawards.Count > 0)
            {
                _gameUserBusinessObject.scoreawards = responseData.scoreawards;
            }
            // A zero index means the reply carries no wheel result, so getawardindex keeps its
            // last value. Nonzero values overwrite it.
            if (responseData.WheelOfFortuneRewardIndex != 0)
            {
                _viewItemBusinessObject.getawardindex = responseData.WheelOfFortuneRewardIndex;
            }
            if (responseData.WheelOfFortuneRewards != null && responseData.WheelOfFortuneRewards.Count > 0)
            {
                _viewItemBusinessObject.fortunelist = responseData.WheelOfFortuneRewards;
            }
            if (responseData.WheelCostCrystals != null && responseData.WheelCostCrystals.Count > 0)
            {
                _viewItemBusinessObject.wheelprice = responseData.WheelCostCrystals;
            }
            // A non-null ranking, even an empty one, is handed to GetLuckList.
            if (responseData.WheelOfFortuneRanking != null)
            {
                _viewItemBusinessObject.GetLuckList(responseData.WheelOfFortuneRanking);
            }
            // A non-positive Ticks keeps the stored fwtime here, whereas InitData resets it to 0.
            if (responseData.Ticks > 0)
            {
                _viewItemBusinessObject.fwtime = responseData.Ticks;
            }
            // Any non-null plugin list, empty included, goes to RefreshSlotList.
            if (responseData.plugins != null)
            {
                _viewItemBusinessObject.RefreshSlotList(responseData.plugins);
            }
            if (responseData.ActivitysTicks != null && responseData.ActivitysTicks.Count > 0)
            {
                _activityBusinessObject.ActivitysTicks = responseData.ActivitysTicks;
            }
            // The birthday is assigned without a check, so every successful refresh overwrites it
            // with whatever the reply holds.
            _girlBusinessObject.birthday = responseData.BirthdayOfGirl;
            // The limited-store and integral-store lists replace the stored ones whenever they are
            // non-null.
            if (responseData.LimitedStoresItems != null)
            {
                _activityBusinessObject.LimitedStoresItems = responseData.LimitedStoresItems;
            }
            if (responseData.IntegralStoresItems != null)
            {
                _activityBusinessObject.IntegralStoresItems = responseData.IntegralStoresItems;
            }
            // After the view items above: the maze's notices show the items a cell gave.
            if (responseData.UserMaze != null)
            {
                _sceneBusinessObject.RefreshMazeObject(responseData.UserMaze);
            }
            if (responseData.rankinglist != null)
            {
                _activityBusinessObject.rankinglist = responseData.rankinglist;
            }
            if (responseData.openrankinglist != null)
            {
                _activityBusinessObject.openranklist = responseData.openrankinglist;
            }
            // Each union list below replaces its stored counterpart whenever it is non-null, even
            // when it is empty.
            if (responseData.unions != null)
            {
                _unionBusinessObject.unionsearchlist = responseData.unions;
            }
            if (responseData.requestedunions != null)
            {
                _unionBusinessObject.apylist = responseData.requestedunions;
            }
            if (responseData.DailyBuyUnionGoods != null)
            {
                _unionBusinessObject.unionbuylist = responseData.DailyBuyUnionGoods;
            }
            if (responseData.unionInfo != null)
            {
                _unionBusinessObject.unioninfo = responseData.unionInfo;
            }
            // Members are restored only when the list is non-empty. Requesters only need to be
            // non-null, so an empty requester list still reaches RestoreQuestList.
            if (responseData.unionMemebers != null && responseData.unionMemebers.Count > 0)
            {
                _unionBusinessObject.RestoreUnionMembers(responseData.unionMemebers);
            }
            if (responseData.unionRequesters != null)
            {
                _unionBusinessObject.RestoreQuestList(responseData.unionRequesters);
            }
            if (responseData.fragments != null && responseData.fragments.Count > 0)
            {
                _itemBusinessObject.RefreshFragmentObject(responseData.fragments);
            }
            // baseScore, scoreCoefficient and privateLetters are assigned without checks, so every
            // successful refresh overwrites them with the reply's values.
            _sceneDropBusinessObject.baseScore = responseData.baseScore;
            _sceneDropBusinessObject.scoreCoefficient = responseData.scoreCoefficient;

            _friendBusinessObject.privateLetters = responseData.PrivateLetters;

            // Room info is stored in a static field and roomInfoBack is raised right away. Room
            // listeners therefore run before the message is shown and before any op-specific
            // notification of the same reply.
            if (responseData.roominfo != null)
            {
                RoomInfo.PROTOROOMINFO = responseData.roominfo;
                channel.Notify("roomInfoBack");
            }

            // A message is logged as an error, then split on '#': the first piece is parsed as an
            // error code and the second piece is the text inserted into that code's template. For
            // example, "123#abc" gives code 123 and content "abc"; the content of the
            // ErrorcodeData returned by getSystemData with 20 and 123 has its "#1" replaced by
            // "abc", and the float panel shows the result.
            if (responseData.msg != null && responseData.msg != string.Empty)
            {
                Debug.LogError(responseData.msg);
                string[] msgs = responseData.msg.Split('#');
                int error = Convert.ToInt32(msgs[0]);
                string content = msgs[1];
                ErrorcodeData errocodeData = channel.PostCommand("getSystemData", 20, error) as ErrorcodeData;
                string code = errocodeData.content.Replace("#1",content);
                FloatPanelManager.Instance.Show(code);
            }
            // Op-specific follow-up that runs after all merging. Several ops share signals:
            // set_girlstatues and use_exppool both raise setGirlNotify, and get_unionlist and
            // join_union both raise refresh_search_panel. get_limitedstores and get_integralstores
            // both add MODULE_TIMESHOP, and their buy ops both raise buy_limitedstores. Both
            // climb-tower ops raise credit_back. Ops without a case fall through to default and
            // only have their data merged.
            switch (responseData.op)
            {
                case "enhance_equipment":
                    channel.Notify("enhance_notify");
                    break;
                case "set_girlstatues":
                    channel.Notify("setGirlNotify");
                    break;
                case "set_fight_supporter":
                    channel.Notify("set_support_notify");
                    break;
                case "set_girl_on_duty":
                    channel.Notify("setGirlOnDuty");
                    break;
                case "set_employfriend":
                    channel.Notify("setEmployNotify");
                    break;
                case "use_girl_present":
                    channel.Notify("usePresentNotify");
                    break;
                case "start_battle":
                    channel.Notify("startBattleNotify");
                    break;
                case "active_code":
                    channel.Notify("active_code_notify");
                    break;
                case "get_user_achievements":
                    channel.Notify("get_user_achievements");
                    break;
                // On a revive the game is resumed, the revive module is removed, and then the
                // player is revived, in that order.
                case "battle_revive":
                    channel.PostCommand("resumeGame");
                    channel.PostCommand("moduleRemove", ModuleConst.MODULE_REVIVE);
                    channel.PostCommand("playerRevive");
                    break;
                // At battle end the revive and pause modules are removed before the fight result
                // module is added.
                case "battle_balance":
                    channel.PostCommand("moduleRemove", ModuleConst.MODULE_REVIVE);
                    channel.PostCommand("moduleRemove", ModuleConst.MODULE_PAUSE);
                    channel.PostCommand("moduleAdd", ModuleConst.MODULE_FIGHT_RESULT);
                    break;
                case "use_exppool":
                    channel.Notify("setGirlNotify");
                    // Reads level and VIP level from gameUserProto after the user section was
                    // merged above, so SDKMono receives the values from this reply when it carried
                    // a user section.
                    SDKMono.LevelUp(_gameUserBusinessObject.gameUserProto.level, _gameUserBusinessObject.gameUserProto.vipLevel);
                    break;
                case "get_open_dev":
                    channel.Notify("changeModule", ModuleConst.MODULE_DEVELOP);
                    break;
                case "s_equip_exchange":
                    channel.Notify("ExchangeSuccess");
                    break;
                case "meritshop_buy":
                    channel.Notify("shop_buy_back");
                    break;
                case "meritshopinfo":
                    channel.PostCommand("moduleAdd", ModuleConst.MODULE_SHOP);
                    break;
                case "get_scoreawardlist":
                    channel.Notify("get_scoreawardlist");
                    break;
                case "get_scoreaward":
                    channel.Notify("get_scoreaward");
                    break;
                case "get_wheeloffortune_ranking":
                    channel.PostCommand("moduleAdd", ModuleConst.MODULE_FORTUNE);
                    break;
                case "play_wheeloffortune":
                    channel.Notify("get_fortunewheel");
                    channel.Notify("replay_luckylist");
                    break;
                // A successful friend add only shows an alert and raises no notification.
                case "add_newfriend":
                    Alert.Show(60053);
                    break;
                case "finish_duty":
                    channel.Notify("finish_duty");
                    break;
                // Friend info raises three signals in order; the last one, union_hide_manu,
                // carries false as its argument.
                case "get_friendinfo":
                    channel.Notify("friendInfoBack");
                    channel.Notify("visit_member_back");
                    channel.Notify("union_hide_manu",false);
                    break;
                case "interact_friend":
                    channel.Notify("interact_friend");
                    break;
                case "do_develop":
                    channel.Notify("do_develop");
                    break;
                case "send_letter":
                    channel.Notify("letter_refresh");
                    channel.Notify("union_message_back");
                    break;
                case "get_letters":
                    channel.Notify("letter_refresh");
                    break;
                case "get_limitedstores":
                    channel.PostCommand("moduleAdd", ModuleConst.MODULE_TIMESHOP);
                    break;
                case "buy_limitedstores":
                    channel.Notify("buy_limitedstores");
                    break;
                case "get_integralstores":
                    channel.PostCommand("moduleAdd", ModuleConst.MODULE_TIMESHOP);
                    break;
                case "buy_integralstores":
                    channel.Notify("buy_limitedstores");
                    break;
                case "use_item":
                    channel.Notify("usebox");
                    break;
                case "get_sevendayaward":
                    channel.Notify("get_holi_reward");
                    break;
                case "get_ranking":
                    channel.Notify("get_ranking_data");
                    break;
                case "get_unionlist":
                    channel.Notify("refresh_search_panel");
                    break;
                case "get_union":
                    channel.PostCommand("moduleAdd",ModuleConst.MODULE_UNION);
                    break;
                case "get_unionrequests":
                    channel.Notify("to_allow_panel");
                    break;
                case "create_union":
                    channel.Notify("found_success");
                    break;
                case "edit_notice":
                    channel.Notify("refresh_union_main_panel");
                    break;
                case "join_union":
                    channel.Notify("refresh_search_panel");
                    break;
                case "agree_join":
                    channel.Notify("refresh_union_main_panel");
                    channel.Notify("union_apply_right");
                    break;
                case "refuse_join":
                    channel.Notify("union_apply_right");
                    break;
                case "oc_auto_agree":
                    channel.Notify("union_apply_left");
                    break;
                case "change_position":
                    channel.Notify("refresh_union_main_panel");
                    break;
                case "donate":
                    channel.Notify("refresh_union_main_panel");
                    channel.Notify("refresh_union_donate_count");
                    break;
                case "buy_uniongood":
                    channel.Notify("refresh_union_shop");
                    break;
                // Quitting a union removes the union module instead of raising a notification.
                case "quit_union":
                    channel.PostCommand("moduleRemove",ModuleConst.MODULE_UNION);
                    break;
                case "enter_unionshop":
                    channel.Notify("to_unishop_panel");
                    break;
                case "mopup_climbtower":
                    channel.Notify("credit_back");
                    break;
                case "buy_climbtowercount":
                    channel.Notify("credit_back");
                    break;
                default:
                    break;
            }
        }
        else
        {
			Alert.Show(responseData.ret);
        }
    }

    /// <summary>
    /// CompareVersion splits both strings on dots and walks the longer part list, treating any
    /// missing trailing part as 0. It returns -1 or 1 at the first numeric difference and 0 when
    /// all parts match. For example, "1.2" against "1.2.0" gives 0, and "1.10" against "1.9" gives
    /// 1 because 10 &gt; 9 is compared as numbers, not text.
    /// </summary>
    private static int CompareVersion(string local, string server)
    {
        string[] a = local.Split('.');
        string[] b = server.Split('.');
        for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
        {
            // A side with fewer parts contributes 0 for each missing position, so trailing zeros
            // never change the result.
            int x = i < a.Length ? Util.Int(a[i]) : 0;
            int y = i < b.Length ? Util.Int(b[i]) : 0;
            // The loop stops at the first differing part, so later parts never outweigh an earlier
            // difference: "2.0" against "1.99" gives 1.
            if (x != y) return x < y ? -1 : 1;
        }
        return 0;
    }
}
