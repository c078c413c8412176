/*
 * Drives a panel that shows plugins in one of two modes, chosen by userbusiness.SlotEnterNum. With
 * 1 it lists the girls and the three plugin slots of the selected girl; with 2 it lists the user's
 * stored plugins up to capacity, followed by a lock cell. Start wires the buttons, subscribes to
 * three channel messages, then lets InitUI build the view for the mode. Clicking a slot or store
 * cell posts "change_slot_info_panel", whose handler SwitchSlotData sets _currentslotproto and
 * redraws the info area; the enhance, copy, sublime, format and change actions all read that
 * field. "refresh_slot_mono" finds the shown plugin again in the refreshed list and rebuilds the
 * view, and "close_change_slot" opens or closes the change panel by toggling ischangingslot.
 */
using System;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;
using System.Collections.Generic;
using ProtoBuf;
using RalriBex.ArmorGirl.Service;

public class SlotMono : BaseMono
{
		/// <summary>
		/// Set only through SetChannel; Start uses it at once without a null check, so SetChannel
		/// must run before Start.
		/// </summary>
		private CommandChannel channel;
		#region
		/// <summary>
		/// Id of the girl whose slots are shown in mode 1; starts at 1 and is replaced by the data
		/// of a clicked girl icon.
		/// </summary>
		private	int		 currentgirlid = 1;
		/// <summary>
		/// NewslotData table fetched in Start, keyed by plugin item id; icon, sort and info lookups
		/// index it with ItemId, so an id missing from it throws KeyNotFoundException.
		/// </summary>
		private Dictionary<int, NewslotData> _slotdata;
		private	ViewItemBusinessObject	_viewitembusiness;
		private GirlBusinessObject _girlbusiness;
		private GameUserBusinessObject userbusiness;
		/// <summary>
		/// True while a ChangeSlotPanel is open; SwitchChange flips it, so successive
		/// "close_change_slot" messages alternately open and close the panel.
		/// </summary>
		private	bool			ischangingslot;
		/// <summary>
		/// Slot position 1 to 3, taken from the last character of the clicked slot widget's name.
		/// </summary>
		private int currentslotpos = 1;
		/// <summary>
		/// Id of the plugin last shown, kept so RefreshSlotData can find the same plugin in the
		/// refreshed slotlist; empty when nothing is shown.
		/// </summary>
		private string oldprotoid;
		/// <summary>
		/// False right after a girl is chosen or the view opens, so the first click on an empty
		/// slot only selects it; once true, a click on an empty slot also posts
		/// "close_change_slot".
		/// </summary>
		private bool showfirstchange;
		#endregion
		#region
		private GameObject btn_slotintensify;
		private GameObject btn_copy;
		private GameObject btn_sublime;
		private GameObject btn_changeslot;
		private GameObject btn_back;
		private GameObject btn_format;
		private GameObject switchgirlmask;

		private GameObject slotinfowig;
		private UILabel lbl_slotdes;
		private UILabel lbl_slottitle;
		private UILabel lbl_slotlvl;
		private UILabel lbl_refinelvl;
		private UILabel lbl_refineproperty;
		private UILabel lbl_additattack;
		private UILabel lbl_additdef;
		private UILabel lbl_addithp;
		private UILabel lbl_additarmor;
		private GameObject wig_slotprop;

		private GameObject slotwig1;
		private GameObject slotwig2;
		private GameObject slotwig3;
		private GameObject slotlock2;
		private GameObject slotlock3;
		private GameObject allgirlGrid;
		private GameObject girlslotwig;
		private GameObject slotstorewig;
		private GameObject slotstoregrid;
		private UITexture tex_slotgirl;

		private GameObject slotformatpanel;
		private GameObject btn_closeformat;
		private UILabel lbl_formatcost;
		private UILabel lbl_fmenhbefore;
		private UILabel lbl_fmenhafter;
		private UILabel lbl_fmpponebefore;
		private UILabel lbl_fmpponeafter;
		private UILabel lbl_fmpptwobefore;
		private UILabel lbl_fmpptwoafter;
		private UILabel lbl_fmslibefore;
		private UILabel lbl_fmsliafter;
		private GameObject btn_doformat;

		private	UILabel lbl_slotcapacity;

		private	TweenPosition ani_ring1;
		private	TweenPosition ani_ring2;
		private	TweenPosition ani_ring3;
		private TweenPosition ani_ring4;
		private TweenPosition ani_ring5;
		#endregion
		#region
		/// <summary>
		/// Plugin config row and plugin object shown in the info area; set by SwitchSlotData and
		/// RefreshSlotData and handed to the sub panels.
		/// </summary>
		private NewslotData		 _currentslotdata;
		private ProtoUserPlugin	 _currentslotproto;
		/// <summary>
		/// Scratch list of stat lines, cleared and refilled by ChangeSlotInfo and
		/// OnClickOpenFormat.
		/// </summary>
		private List<String> tempdataspe = new List<string>();
		#endregion
		void Start(){
			#region Controll
				btn_slotintensify = GetChild(this.self,"btn_slotintensify");
				btn_copy = GetChild(this.self,"btn_copy");
				btn_sublime = GetChild(this.self,"btn_sublime");
				btn_changeslot = GetChild(this.self,"btn_changeslot");
				btn_back = GetChild(this.self,"btn_back");

				girlslotwig = GetChild(this.self,"girlslotwig");
				slotstorewig = GetChild(this.self,"slotstorewig");
				slotstoregrid =GetChild(this.self,"slotstoregrid");
				tex_slotgirl = this.GetChildComponent<UITexture>(this.self,"tex_slotgirl");
				btn_format = GetChild(this.slotstorewig,"btn_format");
				switchgirlmask = GetChild(this.self,"switchgirlmask");

				slotinfowig = GetChild(this.self,"slotinfowig");
				wig_slotprop = GetChild(this.self,"wig_slotprop");
				lbl_slotdes = this.GetChildComponent<UILabel>(this.self,"lbl_slotdes");
				lbl_slottitle = this.GetChildComponent<UILabel>(this.self,"lbl_slottitle");
				lbl_slotlvl = this.GetChildComponent<UILabel>(this.self,"lbl_slotlvl");
				lbl_refinelvl = this.GetChildComponent<UILabel>(this.self,"lbl_refinelvl");
				lbl_refineproperty = this.GetChildComponent<UILabel>(this.self,"lbl_refineproperty");
				lbl_additattack = this.GetChildComponent<UILabel>(this.self,"lbl_additattack");
				lbl_additdef= this.GetChildComponent<UILabel>(this.self,"lbl_additdef");
				lbl_addithp= this.GetChildComponent<UILabel>(this.self,"lbl_addithp");
				lbl_additarmor = this.GetChildComponent<UILabel>(this.self,"lbl_additarmor");

				lbl_slotcapacity = this.GetChildComponent<UILabel>(this.self,"lbl_slotcapacity");

				ani_ring1 = this.GetChildComponent<TweenPosition>(this.self,"ani_ring1");
				ani_ring2 = this.GetChildComponent<TweenPosition>(this.self,"ani_ring2");
				ani_ring3 = this.GetChildComponent<TweenPosition>(this.self,"ani_ring3");
				ani_ring4 = this.GetChildComponent<TweenPosition>(this.self,"ani_ring4");
				ani_ring5 = this.GetChildComponent<TweenPosition>(this.self,"ani_ring5");

				slotwig1= GetChild(this.self,"slotwig1");
				slotwig2 = GetChild(this.self,"slotwig2");
				slotwig3 = GetChild(this.self,"slotwig3");
				slotlock2 = GetChild(this.self,"slotlock2");
				slotlock3 = GetChild(this.self,"slotlock3");
				allgirlGrid = GetChild(this.self,"allgirlGrid");

				slotformatpanel = GetChild(this.self,"slotformatpanel");
				btn_closeformat = GetChild(this.slotformatpanel,"btn_closeformat");
				lbl_formatcost = this.GetChildComponent<UILabel>(this.slotformatpanel,"lbl_formatcost");
				lbl_fmenhbefore = this.GetChildComponent<UILabel>(this.slotformatpanel,"lbl_fmenhbefore");
				lbl_fmenhafter = this.GetChildComponent<UILabel>(this.slotformatpanel,"lbl_fmenhafter");
				lbl_fmpponebefore = this.GetChildComponent<UILabel>(this.slotformatpanel,"lbl_fmpponebefore");
				lbl_fmpponeafter = this.GetChildComponent<UILabel>(this.slotformatpanel,"lbl_fmpponeafter");
				lbl_fmpptwobefore = this.GetChildComponent<UILabel>(this.slotformatpanel,"lbl_fmpptwobefore");
				lbl_fmpptwoafter = this.GetChildComponent<UILabel>(this.slotformatpanel,"lbl_fmpptwoafter");
				lbl_fmslibefore = this.GetChildComponent<UILabel>(this.slotformatpanel,"lbl_fmslibefore");
				lbl_fmsliafter = this.GetChildComponent<UILabel>(this.slotformatpanel,"lbl_fmsliafter");
				btn_doformat = GetChild(this.slotformatpanel,"btn_doformat");
				// The format panel starts hidden; OnClickOpenFormat shows it and CloseFormatPanel
				// or FormatMatShow hide it.
				this.slotformatpanel.SetActive(false);
			#endregion
			#region Listeners
				UIEventListener.Get(btn_changeslot).onClick = OpenChange;
				UIEventListener.Get(btn_slotintensify).onClick = OpenEnhance;
				UIEventListener.Get(btn_sublime).onClick = OpenSlime;
				UIEventListener.Get(btn_copy).onClick = OpenCopy;
				UIEventListener.Get(btn_format).onClick = OnClickOpenFormat;
				UIEventListener.Get(btn_closeformat).onClick = CloseFormatPanel;
				UIEventListener.Get(btn_doformat).onClick = OnClickDoFormat;
				UIEventListener.Get(btn_back).onClick = CloseSlotPanel;
				// Each of these three listeners is removed in OnDestroy with the same message name
				// and method.
				channel.AddDataListener("change_slot_info_panel",this.SwitchSlotData);
				channel.AddDataListener("refresh_slot_mono",this.RefreshSlotData);
				channel.AddDataListener("close_change_slot",this.SwitchChange);
			#endregion

			#region initData
				// Table 45 is read as NewslotData keyed by item id; the three business objects
				// below supply the plugin list, the girls and the user data, and InitUI comes last
				// because it uses all four.
				_slotdata = channel.PostCommand("getSystemDataList",45) as Dictionary<int, NewslotData>;
				_viewitembusiness=	channel.PostCommand("getBusiness","viewItem") as ViewItemBusinessObject;
				_girlbusiness = channel.PostCommand("getBusiness","girl") as GirlBusinessObject; 
				userbusiness = channel.PostCommand ("getBusiness","user") as GameUserBusinessObject;
				InitUI();
			#endregion
		}
		private void InitUI(){
			// Mode 1, the girl view. Order matters: InputGirlSlotData fills the slot widgets
			// before OnClickSlot reads slotwig1's data, and showfirstchange is cleared so that
			// first click cannot open the change panel.
			if(userbusiness.SlotEnterNum == 1){
				allgirlGrid.SetActive(true);
				girlslotwig.SetActive(true);
				slotstorewig.SetActive(false);
				slotformatpanel.SetActive(false);
				btn_changeslot.SetActive(true);
				// Slots 2 and 3 get OnClickSlot here, but InputGirlSlotData right after rebinds
				// them to AlarmFavor when the girl's favor is too low.
				UIEventListener.Get(slotwig1).onClick = this.OnClickSlot;
				UIEventListener.Get(slotwig2).onClick = this.OnClickSlot;
				UIEventListener.Get(slotwig3).onClick = this.OnClickSlot;

				CreateAGIcon();
				InputGirlSlotData(currentgirlid);
				showfirstchange = false;
				channel.PostCommand("setUITexture",tex_slotgirl,"slot_img_01");
				((GameObject)allgirlGrid.transform.GetChild(0).gameObject).GetComponent<UIToggle>().value = true;
				OnClickSlot(slotwig1);
				// OnClickSlot has posted slot 1's data; if the handler ran during that call,
				// _currentslotproto is slot 1's plugin and its id is kept for RefreshSlotData.
				if(_currentslotproto != null){
					oldprotoid = _currentslotproto.Id;
				}
			}else if(userbusiness.SlotEnterNum == 2){
				// Mode 2, the store view: the girl list and change button are hidden and the first
				// cell is selected.
				allgirlGrid.SetActive(false);
				girlslotwig.SetActive(false);
				slotstorewig.SetActive(true);
				slotformatpanel.SetActive(false);
				btn_changeslot.SetActive(false);
				
				CreateSlotStoreitem();
				OnClickStore(GetChild(slotstoregrid.transform.GetChild(0).gameObject,"img_goods"));
				// The grid always ends with a lock cell, so more than one child means at least one
				// plugin or empty cell comes before it.
				if(slotstoregrid.transform.childCount > 1){
					GetChild(slotstoregrid.transform.GetChild(0).gameObject,"img_goods").GetComponent<UIToggle>().value = true;
				}
				// Format works on a plugin, so its button is hidden when the first cell holds
				// none.
				if(_currentslotproto == null){
					btn_format.SetActive(false);
				}else{
					btn_format.SetActive(true);
				}
			}
		}
		/// <summary>
		/// Rebuilds the store grid: owned plugins sorted by SortSlot, then one empty cell per free
		/// place, then a lock cell. Example: 8 plugins and pluginsCapacity 10 give 8 plugin cells,
		/// 2 empty cells and the lock, 11 children in all, and the label reads "8/10" in green; at
		/// 10 of 10 it turns red.
		/// </summary>
		private void CreateSlotStoreitem(){
			channel.Notify("showResLoading");
			ClearTable();
			
			// Sorts slotlist in place, so later reads of the list by index see this order.
			_viewitembusiness.slotlist.Sort(SortSlot);
			for(int i = 0 ; i < _viewitembusiness.slotlist.Count ; i ++){
				GameObject iconwig = AddChild(this.slotstoregrid,"SlotStoreItem");
				NewslotData itemdata = this._slotdata[_viewitembusiness.slotlist[i].ItemId];
				GameObject btnwig = GetChild(iconwig,"img_goods");
				// Each cell button carries its ProtoUserPlugin, or null for an empty cell;
				// OnClickStore and RefreshSlotData read it back.
				GetUIData(btnwig).data = _viewitembusiness.slotlist[i];
				InitGoodsItem(iconwig,itemdata.icon,itemdata.starLevel,0,30,0);
				UIEventListener.Get(btnwig).onClick = this.OnClickStore;
			}
			// No empty cells are added when the list already fills or exceeds capacity.
			if(userbusiness.gameUserProto.pluginsCapacity > _viewitembusiness.slotlist.Count){
				int plugnum = userbusiness.gameUserProto.pluginsCapacity - _viewitembusiness.slotlist.Count;
				for(int j = 0 ; j < plugnum ; j ++){
					GameObject iconwig = AddChild(this.slotstoregrid,"SlotStoreItem");
					InitGoodsItem(iconwig,"slot_emptystore",1,0,30,0);
					GameObject btnwig = GetChild(iconwig,"img_goods");
					GetUIData(btnwig).data = null;
					UIEventListener.Get(btnwig).onClick = this.OnClickStore;
				}
			}
			// The lock cell gets no plugin data; clicking it offers to buy one more place.
			GameObject loggoods = AddChild(this.slotstoregrid,"SlotStoreItem");
			InitGoodsItem(loggoods,"common_lock",1,0,30,0);
			GameObject logbtnwig = GetChild(loggoods,"img_goods");
			UIEventListener.Get(logbtnwig).onClick = OnClickLock;
			
			slotstoregrid.GetComponent<UIGrid>().Reposition();
			lbl_slotcapacity.text = _viewitembusiness.slotlist.Count + "/" + userbusiness.gameUserProto.pluginsCapacity;
			if(_viewitembusiness.slotlist.Count < userbusiness.gameUserProto.pluginsCapacity){
				lbl_slotcapacity.color = Color.green;
			}else{
				lbl_slotcapacity.color = Color.red;
			}
			channel.Notify("hideResLoading");
		}
		/// <summary>
		/// Orders plugins by star level, highest first, then by enhance level, highest first.
		/// Example: stars 5 and 3 give 5.CompareTo(3) = 1, negated to -1, so the 5-star plugin
		/// comes first; equal stars with enhance 2 and 7 give -1, negated to 1, so the level-7 one
		/// comes first.
		/// </summary>
		private int SortSlot(ProtoUserPlugin data1,ProtoUserPlugin data2){
			NewslotData _slotdata1 = this._slotdata[data1.ItemId];
			NewslotData _slotdata2 = this._slotdata[data2.ItemId];
			if(_slotdata1.starLevel > _slotdata2.starLevel){
				return _slotdata1.starLevel.CompareTo(_slotdata2.starLevel) * -1;
			}else if(_slotdata1.starLevel < _slotdata2.starLevel){
				return _slotdata1.starLevel.CompareTo(_slotdata2.starLevel) * -1;
			}else{
				return data1.EnhanceLevel.CompareTo(data2.EnhanceLevel) * -1;
			}
		}
		/// <summary>
		/// Adds one icon per girl id; each icon keeps the girl id as its data, which OnClickAGicon
		/// casts back to int.
		/// </summary>
		private void CreateAGIcon(){
			List<int> _girlids = _girlbusiness.GetGirlIDs();
			for(int i = 0 ; i < _girlids.Count ; i ++){
				GameObject iconwig = AddChild(allgirlGrid,"CommonAGIcon");
				CommonAGIconMono photomono = iconwig.AddComponent<CommonAGIconMono>();
				photomono.girlID = this._girlbusiness.GetGirlById(_girlids[i]).girlID;
				photomono.SetChannel(channel);
				GetUIData(iconwig).data = this._girlbusiness.GetGirlById(_girlids[i]).girlID;
				UIEventListener.Get(iconwig).onClick = this.OnClickAGicon;
			}
			allgirlGrid.GetComponent<UIGrid>().Reposition();
		}
		/// <summary>
		/// Finds the girl's three equipped plugins in slotlist by id and draws them, then unlocks
		/// slots by favor level: 40 or more opens slots 2 and 3, 20 to 39 opens slot 2 only, below
		/// 20 opens neither, and a locked slot shows an alert when clicked. The favor check reads
		/// currentgirlid; each caller in this class passes currentgirlid as girlid.
		/// </summary>
		private void InputGirlSlotData(int girlid){
			GetUIData(slotwig1).data = InputDatatoCurrent(this._girlbusiness.GetGirlById(girlid).plugin1);
			GetUIData(slotwig2).data = InputDatatoCurrent(this._girlbusiness.GetGirlById(girlid).plugin2);
			GetUIData(slotwig3).data = InputDatatoCurrent(this._girlbusiness.GetGirlById(girlid).plugin3);
			InitGirlSlot();
			if(_girlbusiness.GetGirlById(currentgirlid).favorLevel >= 40){
				slotlock2.SetActive(false);
				slotlock3.SetActive(false);
				UIEventListener.Get(slotwig2).onClick = this.OnClickSlot;
				UIEventListener.Get(slotwig3).onClick = this.OnClickSlot;
			}else if(_girlbusiness.GetGirlById(currentgirlid).favorLevel >= 20){
				slotlock2.SetActive(false);
				slotlock3.SetActive(true);
				UIEventListener.Get(slotwig2).onClick = this.OnClickSlot;
				UIEventListener.Get(slotwig3).onClick = this.AlarmFavor;
			}else{
				slotlock2.SetActive(true);
				slotlock3.SetActive(true);
				UIEventListener.Get(slotwig2).onClick = this.AlarmFavor;
				UIEventListener.Get(slotwig3).onClick = this.AlarmFavor;
			}

		}
		/// <summary>
		/// Tells which locked slot was clicked from the last character of the widget name and shows
		/// alert 60027 for slot 2 or 60028 for slot 3; any other ending shows nothing.
		/// </summary>
		private void AlarmFavor(GameObject btn){
			string namestr = btn.transform.name;
			string namenumstr = namestr.Substring(namestr.Length - 1,1);
			if(namenumstr == "2"){
				Alert.Show(60027,1,null,null,null,true,"确定","取消");
			}else if(namenumstr == "3"){
				Alert.Show(60028,1,null,null,null,true,"确定","取消");
			}
		}
		#region
		/// <summary>
		/// Draws each of the three slot widgets from the plugin stored in its data, or the
		/// placeholder icon goal_3 when that slot holds none.
		/// </summary>
		private void InitGirlSlot(){
			GameObject itemwig = GetChild(this.slotwig1,"goodsItem");
			NewslotData tempslotdata;
			ProtoUserPlugin tempslotproto = (ProtoUserPlugin)GetUIData(slotwig1).data;
			if(tempslotproto != null){
				tempslotdata = this._slotdata[tempslotproto.ItemId];
				InitGoodsItem(itemwig,tempslotdata.icon,tempslotdata.starLevel,0,30,0);
			}else{
				InitGoodsItem(itemwig,"goal_3",1,0,30,0);
			}
			itemwig = GetChild(this.slotwig2,"goodsItem");
			tempslotproto = (ProtoUserPlugin)GetUIData(slotwig2).data;
			if(tempslotproto != null){
				tempslotdata = this._slotdata[tempslotproto.ItemId];
				InitGoodsItem(itemwig,tempslotdata.icon,tempslotdata.starLevel,0,30,0);
			}else{
				InitGoodsItem(itemwig,"goal_3",1,0,30,0);
			}
			itemwig = GetChild(this.slotwig3,"goodsItem");
			tempslotproto = (ProtoUserPlugin)GetUIData(slotwig3).data;
			if(tempslotproto != null){
				tempslotdata = this._slotdata[tempslotproto.ItemId];
				InitGoodsItem(itemwig,tempslotdata.icon,tempslotdata.starLevel,0,30,0);
			}else{
				InitGoodsItem(itemwig,"goal_3",1,0,30,0);
			}
		}
		#endregion
		/// <summary>
		/// Fills the info area from _currentslotproto, or hides it together with the enhance, copy
		/// and sublime buttons when there is none.
		/// </summary>
		private void ChangeSlotInfo(){
			if(_currentslotproto != null){
				this._currentslotdata = _slotdata[_currentslotproto.ItemId];
				slotinfowig.SetActive(true);
				tempdataspe.Clear();
				// Each nonzero base stat becomes one line of base plus its per-level gain times
				// EnhanceLevel. Example: attack 100, attackUp 5 and EnhanceLevel 4 show 100 + 5 *
				// 4 = 120.
				if(_currentslotdata.attack != 0){
					tempdataspe.Add("[c2f6e1]" + GameTools.ToLanguage("攻击") + ":[-]" + (_currentslotdata.attack + _currentslotdata.attackUp * (int)_currentslotproto.EnhanceLevel).ToString());
				}
				if(_currentslotdata.defence != 0){
					tempdataspe.Add("[c2f6e1]" + GameTools.ToLanguage("防御") + ":[-]" + (_currentslotdata.defence + _currentslotdata.defenceUp * (int)_currentslotproto.EnhanceLevel).ToString());
				}
				if(_currentslotdata.hp != 0){
					tempdataspe.Add("[c2f6e1]" + GameTools.ToLanguage("血量") + ":[-]" + (_currentslotdata.hp + _currentslotdata.hpUp * (int)_currentslotproto.EnhanceLevel).ToString());
				}
				// Only two labels sit under wig_slotprop; with one or no lines, the unused labels
				// are blanked so text from the previous plugin does not remain.
				if(tempdataspe.Count == 2){
					wig_slotprop.transform.GetChild(0).GetComponent<UILabel>().text = tempdataspe[0];
					wig_slotprop.transform.GetChild(1).GetComponent<UILabel>().text = tempdataspe[1];
				}else if(tempdataspe.Count == 1){
					wig_slotprop.transform.GetChild(0).GetComponent<UILabel>().text = tempdataspe[0];
					wig_slotprop.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
				}else if(tempdataspe.Count == 0){
					wig_slotprop.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
					wig_slotprop.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
				}



				
				GameObject itemwig = GetChild(slotinfowig,"goodsItem");
				InitGoodsItem(itemwig,this._currentslotdata.icon,this._currentslotdata.starLevel,0,30,0);
				lbl_slottitle.text = this._currentslotdata.name;
				lbl_slotdes.text = this._currentslotdata.descript;
				lbl_slotlvl.text = GameTools.ToLanguage("强化等级") + "：" + _currentslotproto.EnhanceLevel;
				lbl_refinelvl.text = GameTools.ToLanguage("升核等级") + "：" + _currentslotproto.PurifyLevel;
				lbl_additattack.text = GameTools.ToLanguage("攻击") + "：" + _currentslotproto.Refine.Atk.ToString();
				lbl_additdef.text = GameTools.ToLanguage("防御") + "：" + _currentslotproto.Refine.Def.ToString();
				lbl_addithp.text = GameTools.ToLanguage("血量") + "：" + _currentslotproto.Refine.Hp.ToString();
				lbl_additarmor.text = GameTools.ToLanguage("减伤") + "：" + _currentslotproto.Refine.DamageReduction.ToString();
				string _tempspestr = string.Empty;
				// Each purify description is a ';'-separated list indexed by PurifyLevel. Example:
				// "a;b;c" at PurifyLevel 1 yields "b"; a level past the last entry throws
				// IndexOutOfRangeException. The second and third descriptions are appended after
				// ", ".
				if(!string.IsNullOrEmpty(_currentslotdata.purifydescript)){
					string[] _descriptstrs = _currentslotdata.purifydescript.Split(new char[]{';'});
					_tempspestr += _descriptstrs[_currentslotproto.PurifyLevel];
				}
				if(!string.IsNullOrEmpty(_currentslotdata.purifydescript2)){
					string[] _descriptstrs = _currentslotdata.purifydescript2.Split(new char[]{';'});
					_tempspestr += ", " + _descriptstrs[_currentslotproto.PurifyLevel];
				}
				if(!string.IsNullOrEmpty(_currentslotdata.purifydescript3)){
					string[] _descriptstrs = _currentslotdata.purifydescript3.Split(new char[]{';'});
					_tempspestr += ", " + _descriptstrs[_currentslotproto.PurifyLevel];
				}
				lbl_refineproperty.text = _tempspestr;


				btn_slotintensify.SetActive(true);
				btn_sublime.SetActive(true);
				// Copy is offered only from enhance level 10 upward.
				if(_currentslotproto.EnhanceLevel >= 10){
					btn_copy.SetActive(true);
				}else{
					btn_copy.SetActive(false);
				}
				
			
			}else{
				slotinfowig.SetActive(false);
				btn_slotintensify.SetActive(false);
				btn_copy.SetActive(false);
				btn_sublime.SetActive(false);
			}
		}
		
		
		/// <summary>
		/// Highlights the clicked slot by dimming all three to alpha 0.5 and raising it to 1, and
		/// takes the slot number from the name's last character (slotwig2 gives 2). On an empty
		/// slot after the first click it also posts "close_change_slot", which toggles the change
		/// panel through SwitchChange; then it posts the slot's data so SwitchSlotData updates the
		/// info area.
		/// </summary>
		private void OnClickSlot(GameObject go){
			slotwig1.GetComponent<UIWidget>().alpha = 0.5f;
			slotwig2.GetComponent<UIWidget>().alpha = 0.5f;
			slotwig3.GetComponent<UIWidget>().alpha = 0.5f;
			go.GetComponent<UIWidget>().alpha = 1f;
			string namestr = go.transform.name;
			currentslotpos = Convert.ToInt32(namestr.Substring(namestr.Length - 1,1));

			btn_changeslot.SetActive(true);
			if(GetUIData(go).data == null && showfirstchange){
				channel.Notify("close_change_slot");
			}else{
				showfirstchange = true;
			}
			channel.Notify("change_slot_info_panel",GetUIData(go).data);
		}
		/// <summary>
		/// The icon's data is the girl id, and the texture name appends it to slot_img_0, so id 3
		/// gives slot_img_03. showfirstchange is reset before selecting slot 1, so switching girls
		/// does not open the change panel.
		/// </summary>
		private void OnClickAGicon(GameObject go){
			currentgirlid = (int)GetUIData(go).data;
			AGchangeEff();
			string teximagestr = "slot_img_0" + currentgirlid;
			channel.PostCommand("setUITexture",tex_slotgirl,teximagestr);
			InputGirlSlotData(currentgirlid);
			showfirstchange = false;
			OnClickSlot(slotwig1);
		}
		/// <summary>
		/// Restarts the mask fade and the five ring tweens from their first frame so the effect
		/// replays on each girl switch.
		/// </summary>
		private void AGchangeEff(){
			switchgirlmask.GetComponent<TweenAlpha>().ResetToBeginning();
			switchgirlmask.GetComponent<TweenAlpha>().Play();
			ani_ring1.ResetToBeginning();
			ani_ring2.ResetToBeginning();
			ani_ring3.ResetToBeginning();
			ani_ring4.ResetToBeginning();
			ani_ring5.ResetToBeginning();
			ani_ring1.Play();
			ani_ring2.Play();
			ani_ring3.Play();
			ani_ring4.Play();
			ani_ring5.Play();
		}
		/// <summary>
		/// Reads _currentslotproto right after the notification, so it counts on SwitchSlotData
		/// having run already; the format button then shows only for a cell holding a plugin.
		/// </summary>
		private void OnClickStore(GameObject go){
			channel.Notify("change_slot_info_panel",GetUIData(go).data);
			btn_format.SetActive(_currentslotproto != null);
		}
		private void OnClickLock(GameObject go){
			// Shows alert 60029 with YES and CANCEL buttons and passes IsBuyUnlock, which sends
			// the HTTP_ADD_PLUGIN request, as its callback.
			Alert.Show(60029,Alert.YES | Alert.CANCEL,null,IsBuyUnlock,null,true,"确定","取消");
		}
		private void IsBuyUnlock(){
			channel.Net.HTTP_ADD_PLUGIN();
		}
		/// <summary>
		/// Needs _currentslotproto, set whenever btn_format is visible. Looks up the cost row of
		/// table 65 by EnhanceLevel and shows formatGold in green when coin covers it, red
		/// otherwise.
		/// </summary>
		private void OnClickOpenFormat(GameObject go){
			slotformatpanel.SetActive(true);
			tempdataspe.Clear();
			GameObject itemwig = GetChild(slotformatpanel,"goodsItem");
			NewslotData tempslotdata = _slotdata[this._currentslotproto.ItemId];
			Dictionary<int, SlotlevelData> _slotmoneydata = (Dictionary<int, SlotlevelData>)channel.PostCommand("getSystemDataList",65);
			SlotlevelData currentmoneydata = _slotmoneydata[this._currentslotproto.EnhanceLevel];
			InitGoodsItem(itemwig,tempslotdata.icon,tempslotdata.starLevel,0,30,0);

			if(userbusiness.gameUserProto.coin >= currentmoneydata.formatGold){
				lbl_formatcost.text = "[1bdb15]" + currentmoneydata.formatGold;
			}else{
				lbl_formatcost.text = "[fe0003]" + currentmoneydata.formatGold;
			}
			// Stats are added in pairs: the value at the current enhance level, then the base
			// value it returns to. Example: defence 50, defenceUp 4 at level 3 adds the line for
			// 62, then "50".
			if(tempslotdata.attack != 0){
				tempdataspe.Add("[c2f6e1]" + GameTools.ToLanguage("攻击") + ":[-]" + (tempslotdata.attack + tempslotdata.attackUp * _currentslotproto.EnhanceLevel));
				tempdataspe.Add(tempslotdata.attack.ToString());
			}
			if(tempslotdata.defence != 0){
				tempdataspe.Add("[c2f6e1]" + GameTools.ToLanguage("防御") + ":[-]" + (tempslotdata.defence + tempslotdata.defenceUp * _currentslotproto.EnhanceLevel));
				tempdataspe.Add(tempslotdata.defence.ToString());
			}
			if(tempslotdata.hp != 0){
				tempdataspe.Add("[c2f6e1]" + GameTools.ToLanguage("血量") + ":[-]" + (tempslotdata.hp + tempslotdata.hpUp * _currentslotproto.EnhanceLevel));
				tempdataspe.Add(tempslotdata.hp.ToString());
			}
			// Four entries fill both rows; two fill the first row and hide the second; none hides
			// both.
			if(tempdataspe.Count == 4){
				lbl_fmpponebefore.gameObject.SetActive(true);
				lbl_fmpptwobefore.gameObject.SetActive(true);
				lbl_fmpponebefore.text = tempdataspe[0];
				lbl_fmpponeafter.text = tempdataspe[1];
				lbl_fmpptwobefore.text = tempdataspe[2];
				lbl_fmpptwoafter.text = tempdataspe[3];
			}else if(tempdataspe.Count == 2){
				lbl_fmpponebefore.gameObject.SetActive(true);
				lbl_fmpptwobefore.gameObject.SetActive(false);
				lbl_fmpponebefore.text = tempdataspe[0];
				lbl_fmpponeafter.text = tempdataspe[1];
			}else if(tempdataspe.Count == 0){
				lbl_fmpponebefore.gameObject.SetActive(false);
				lbl_fmpptwobefore.gameObject.SetActive(false);
			}
			lbl_fmenhbefore.text = "[c2f6e1]" + GameTools.ToLanguage("强化等级") + ":[-]" + _currentslotproto.EnhanceLevel;
			// After formatting, enhance and purify levels are previewed as 0.
			lbl_fmenhafter.text = "0";
			
			lbl_fmslibefore.text = "[c2f6e1]" + GameTools.ToLanguage("升核等级") + ":[-]" + _currentslotproto.PurifyLevel;
			lbl_fmsliafter.text = "0";
		}
		private void OnClickDoFormat(GameObject go){
			// Sends the format request for the shown plugin; in mode 2, FormatMatShow, scheduled
			// by RefreshSlotData, later hides this panel.
			channel.Net.HTTP_RELIVE_PLUGIN(_currentslotproto.Id);
		}
		private void CloseFormatPanel(GameObject go){
			this.slotformatpanel.SetActive(false);
		}
		/// <summary>
		/// Plays a sound, removes this module and posts HideMain with false, then returns to where
		/// the panel was entered from: the equip setting module in mode 1, or a createLive2D
		/// command in mode 2.
		/// </summary>
		private void CloseSlotPanel(GameObject go){
			SoundManager.PlaySound(SOUND_CONST.SND4115,null,1f);
			channel.PostCommand("moduleRemove",ModuleConst.MODULE_SLOT);
			channel.Notify("HideMain",false);
			if(userbusiness.SlotEnterNum == 1){
				channel.PostCommand("moduleAdd",ModuleConst.MODULE_EQUIP_SETTING);
			}else if(userbusiness.SlotEnterNum == 2){
				channel.PostCommand("createLive2D",-2,1,0.3f);
			}
		}
		/// <summary>
		/// Handler for "change_slot_info_panel": a null array or a null first element both clear
		/// the current plugin and oldprotoid; otherwise that plugin and its id become current.
		/// Either way the info area is redrawn and null is returned.
		/// </summary>
		private object SwitchSlotData(params object[] value){
			if(value == null){
				_currentslotproto = null;
			}else{
				_currentslotproto = (ProtoUserPlugin)value[0];
			}
			if(_currentslotproto != null){
				oldprotoid = _currentslotproto.Id;
			}else{
				oldprotoid = string.Empty;
			}
			ChangeSlotInfo();
			return null;
		}
		public void SetChannel(CommandChannel _channel){
			this.channel = _channel;
		}

		/// <summary>
		/// Destroys every cell; the loop ends only because each destroy takes child 0 out of the
		/// grid at once.
		/// </summary>
		private void ClearTable(){
			while(this.slotstoregrid.transform.childCount > 0){
				NGUITools.Destroy(slotstoregrid.transform.GetChild(0));
			}
		}
		/// <summary>
		/// Linear search of slotlist by plugin id; returns null when no entry matches, which
		/// callers treat as an empty slot.
		/// </summary>
		private ProtoUserPlugin InputDatatoCurrent(string dataid){
			foreach(ProtoUserPlugin _plugedata in _viewitembusiness.slotlist){
				if(_plugedata.Id == dataid){
					return _plugedata;
				}
			}
			return null;
		}
		/// <summary>
		/// Handler for "refresh_slot_mono". In mode 1 it finds the shown plugin again by
		/// oldprotoid, because the refreshed list may hold new objects, then redraws the info area
		/// and the three slots.
		/// </summary>
		private object RefreshSlotData(params object[] value){
			if(userbusiness.SlotEnterNum == 1){
				_currentslotproto = InputDatatoCurrent(oldprotoid);
				if(_currentslotproto != null){
					_currentslotdata = _slotdata[_currentslotproto.ItemId];
					oldprotoid = _currentslotproto.Id;
				}
				channel.Notify("change_slot_info_panel",_currentslotproto);
				InputGirlSlotData(currentgirlid);
			}else if(userbusiness.SlotEnterNum == 2){
				CreateSlotStoreitem();
				// Mode 2: after the rebuild, scans cells in order for the plugin with the shown id
				// and reselects it. Plugin cells come before empty ones, so the first cell with
				// null data ends the scan.
				for(int i = 0 ; i < slotstoregrid.transform.childCount ; i ++){
					GameObject tempwig = GetChild(slotstoregrid.transform.GetChild(i).gameObject,"img_goods");
					if(GetUIData(tempwig).data != null){
						ProtoUserPlugin tempplugindata = (ProtoUserPlugin)GetUIData(tempwig).data;
						// A null _currentslotproto matches no cell, so nothing is reselected.
						if(_currentslotproto != null && _currentslotproto.Id == tempplugindata.Id){
							this.OnClickStore(tempwig);
							GetChild(slotstoregrid.transform.GetChild(i).gameObject,"img_goods").GetComponent<UIToggle>().value = true;
							break;
						}
					}else{
						break;
					}
				}
				channel.Notify("showTransLoading");
				// FormatMatShow runs 0.8 seconds later and clears the transition loading shown
				// here.
				this.Invoke("FormatMatShow",0.8f);
			}
			// The three sub panels are told about the current plugin in either mode, even when it
			// is null.
			channel.Notify("refresh_slimeslot_panel",_currentslotproto);
			channel.Notify("refresh_slotcopy_panel",_currentslotproto);
			channel.Notify("refresh_enhance_panel",_currentslotproto);
			return null;
		}
		/// <summary>
		/// For each view item whose id type is 30 (read as ItemData) or 45 (read as NewslotData),
		/// shows a floating message with its name and count; other types are skipped. Then it
		/// closes the format panel and the loading shown by RefreshSlotData.
		/// </summary>
		private	void	FormatMatShow(){
			List<ProtoViewItem> _viewitems = (channel.PostCommand("getBusiness","viewItem") as ViewItemBusinessObject).viewItemsList;
			for(int i = 0 ; i < _viewitems.Count ; i ++){
				int exceltype = Util.GetExcelType(_viewitems[i].id);
				switch(exceltype){
				case 30:
					FloatPanelManager.Instance.Show(GameTools.ToLanguage("获得") + ((ItemData)channel.PostCommand("getSystemData",30,_viewitems[i].id)).name + _viewitems[i].num + GameTools.ToLanguage("个"));
					break;
				case 45:
					FloatPanelManager.Instance.Show(GameTools.ToLanguage("获得") + ((NewslotData)channel.PostCommand("getSystemData",45,_viewitems[i].id)).name + _viewitems[i].num + GameTools.ToLanguage("个"));
					break;
				}
			}
			
			this.slotformatpanel.SetActive(false);
			channel.Notify("hideTransLoading");
		}
		private void OpenEnhance(GameObject go){
			// Each Open method creates its sub panel as a child of this panel and hands it the
			// current plugin and the channel.
			GameObject enhancewig = AddChild(this.self,"SlotEnhancePanel");
			SlotEnhanceMono enhancemono = enhancewig.AddComponent<SlotEnhanceMono>();
			enhancemono.currentslotproto = this._currentslotproto;
			enhancemono.SetChannel(channel);
		}


		private void OpenCopy(GameObject go){
			GameObject copywig = AddChild(this.self,"SlotCopyPanel");
			SlotCopyMono copymono = copywig.AddComponent<SlotCopyMono>();
			copymono._currentslotproto = this._currentslotproto;
			copymono.SetChannel(channel);
		}
		private void OpenSlime(GameObject go){
			GameObject slimewig = AddChild(this.self,"SlotSlimePanel");
			SlotSlimeMono slimemono = slimewig.AddComponent<SlotSlimeMono>();
			slimemono._currentslotproto = this._currentslotproto;
			slimemono.SetChannel(channel);
		}
		/// <summary>
		/// Toggles the change panel, then selects the current slot again. Example: panel closed,
		/// slot 2 empty, showfirstchange true: the notification opens the panel, showfirstchange is
		/// cleared, and OnClickSlot only sets it back to true; without the reset OnClickSlot would
		/// post "close_change_slot" and close the panel at once.
		/// </summary>
		private void OpenChange(GameObject go){
			channel.Notify("close_change_slot");
			string nameid = "slotwig" + currentslotpos;
			if(GetUIData(GetChild(this.self,nameid)).data == null){
				showfirstchange = false;
			}
			OnClickSlot(GetChild(this.self,nameid));
		}
		/// <summary>
		/// Handler for "close_change_slot"; opens the change panel when none is open and closes it
		/// otherwise.
		/// </summary>
		private object SwitchChange(params object[] value){
			if(!ischangingslot){
				// While the change panel is open, the enhance, sublime and copy buttons lose their
				// handlers and are hidden; the slot's data is posted again so the panel receives
				// the plugin at currentslotpos.
				UIEventListener.Get(btn_slotintensify).onClick = null;
				UIEventListener.Get(btn_sublime).onClick = null;
				UIEventListener.Get(btn_copy).onClick = null;
				btn_slotintensify.SetActive(false);
				btn_sublime.SetActive(false);
				btn_copy.SetActive(false);
				string nameid = "slotwig" + currentslotpos;
				channel.Notify("change_slot_info_panel",GetUIData(GetChild(this.self,nameid)).data);
				ischangingslot = true;
				GameObject changewig = AddChild(this.self,"ChangeSlotPanel");
				ChangeSlotMono changemono = changewig.AddComponent<ChangeSlotMono>();
				changemono.onchangeslot = this._currentslotproto;
				changemono.girlid = currentgirlid;
				changemono.slotpos = currentslotpos;
				changemono.SetChannel(channel);
			}else{
				// Closing restores the handlers and shows all three buttons, then destroys the
				// panel found by the name "ChangeSlotPanel(Clone)", which depends on AddChild
				// giving the instance that name.
				UIEventListener.Get(btn_slotintensify).onClick = OpenEnhance; 
				UIEventListener.Get(btn_sublime).onClick = OpenSlime;
				UIEventListener.Get(btn_copy).onClick = OpenCopy; 
				btn_slotintensify.SetActive(true);
				btn_sublime.SetActive(true);
				btn_copy.SetActive(true);
				string nameid = "slotwig" + currentslotpos;
				ischangingslot = false;
				NGUITools.Destroy(GetChild(this.self,"ChangeSlotPanel(Clone)"));
			}
			return null;
		}
		/// <summary>
		/// Unsubscribes the three handlers added in Start so the channel stops calling into this
		/// destroyed object.
		/// </summary>
		void OnDestroy(){
			channel.RemoveDataListener("change_slot_info_panel",this.SwitchSlotData);
			channel.RemoveDataListener("refresh_slot_mono",this.RefreshSlotData);
			channel.RemoveDataListener("close_change_slot",this.SwitchChange);
		}
}
