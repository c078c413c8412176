/*
 * Swaps equipped parts inside three lists and links them through preNode and nextNode.
 * ChangeOutfit finds the first outfit whose model type equals the new outfit's type and replaces
 * it in place. If an outfit's type instead equals the new one's parent type, the new outfit is
 * chained after it as nextNode. After a replacement, the current addon and weapon are re-linked to
 * whichever outfit now matches their parent type. ChangeAddons and ChangeWeapon swap the equipped
 * part the same way and point its preNode at that outfit. Model data comes from table 41 through
 * FileDataManagerLagacy or the channel's getSystemData command.
 */
using System;
using System.Collections.Generic;

public class MountBehaviour {
	private CommandChannel _channel;
	
	private List<OtakuOutfit> _outfits;
	private List<OtakuAddons> _addons;
	private List<OtakuWeapon> _weapons;
	
	/// <summary>
	/// Currently equipped addon and weapon; they stay null until their Change method first runs and
	/// are reused to re-link after an outfit swap.
	/// </summary>
	private OtakuAddons _useAddons;
	private OtakuWeapon _useWeapon;
	
	public MountBehaviour(CommandChannel channel, List<OtakuOutfit> outfits, List<OtakuAddons> addons, List<OtakuWeapon> weapons){
		_channel = channel;
		_outfits = outfits;
		_addons = addons;
		_weapons =weapons;
	}
	
	public void ChangeOutfit(IPart targetPart){
		ModelData targetModelData = FileDataManagerLagacy.GetInstance().GetSystemData(41, (targetPart as OtakuOutfit).info.localFileData.modelID) as ModelData;
		
		// Outfits are checked in list order, and the first one matching by type or by parent type
		// ends the method.
		int count = _outfits.Count;
		for(int i = 0; i < count; ++i){
			OtakuOutfit outfit = _outfits[i];
			ModelData useModelData = FileDataManagerLagacy.GetInstance().GetSystemData(41, outfit.info.localFileData.modelID) as ModelData;
			
			if(useModelData.type == targetModelData.type){
				// An outfit with a parent type takes over the old outfit's preNode and nextNode
				// links, and the old outfit's links are cleared.
				if(targetModelData.parentType != OtakuOutfitType.NULL){
					if(outfit.preNode != null){
						IPart tpart = outfit.preNode;
						outfit.preNode = null;
						targetPart.preNode = tpart;
					}
					if(outfit.nextNode != null){
						IPart tpart = outfit.nextNode;
						outfit.nextNode = null;
						targetPart.nextNode = tpart;
					}
					// Replacement happens only when the old outfit is attached to the combatant;
					// otherwise only the links move.
					if(outfit.IsSetParentToCombatant()){
						int index = _outfits.IndexOf(outfit);
						// Inserting at the old index pushes the old outfit back one place, and
						// removing it leaves the new outfit in its slot: [A,B,C] with B replaced
						// by X becomes [A,X,B,C], then [A,X,C].
						_outfits.Insert(index, targetPart as OtakuOutfit);
						
						outfit.Distory();
						_outfits.Remove(outfit);
						
						// Called with the part already equipped, ChangeAddons skips the swap and
						// only re-links preNode, possibly to the new outfit.
						if(_useAddons != null)
							ChangeAddons(_useAddons);
						if(_useWeapon != null)
							ChangeWeapon(_useWeapon);
					}
				}else{
					if(outfit.IsSetParentToCombatant()){
						int index = _outfits.IndexOf(outfit);
						_outfits.Insert(index, targetPart as OtakuOutfit);
						
						outfit.Distory();
						
						_outfits.Remove(outfit);
						
						if(_useAddons != null)
							ChangeAddons(_useAddons);
						if(_useWeapon != null)
							ChangeWeapon(_useWeapon);
					}
					(targetPart as OtakuOutfit).SetParentToCombatant();
				}
				
				return ;
			}
			
			// The new outfit is not added to the list here; it only hangs off this outfit, and an
			// exact type match later in the list is never reached.
			if(useModelData.type == targetModelData.parentType){
				outfit.nextNode = targetPart;
				return ;
			}
		}
		
	}
	
	public void ChangeAddons(IPart targetPart){
		ModelData targetModelData = FileDataManagerLagacy.GetInstance().GetSystemData(41, (targetPart as OtakuAddons).info.localFileData.modelID) as ModelData;
		
		// Passing the part already equipped skips the swap and only refreshes its preNode.
		if(_useAddons != targetPart){
			int index = _addons.IndexOf(targetPart as OtakuAddons);
			// A part not yet in the list takes the old part's list position, with the same
			// insert-then-remove step. With nothing equipped, it is not added to the list at all.
			if(index == -1){
				if(_useAddons != null){
					int ind = _addons.IndexOf(_useAddons);
					_addons.Insert(ind, targetPart as OtakuAddons);
					
					_useAddons.Distory();
					_addons.Remove(_useAddons);
				}
			}else{
				// A part already in the list only unlinks the previous part; nothing is destroyed.
				if(_useAddons != null)
					_useAddons.preNode = null;
			}
			
			_useAddons = targetPart as OtakuAddons;
		}
		
		int count = _outfits.Count;
		for(int i = 0; i < count; ++i){
			OtakuOutfit outfit = _outfits[i];
			ModelData useModelData = _channel.PostCommand("getSystemData", 41, outfit.info.localFileData.modelID) as ModelData;
			
			if(useModelData.type == targetModelData.parentType){
				// Links to the first outfit of the parent type; if none matches, preNode keeps its
				// earlier value.
				_useAddons.preNode = outfit;
				return;
			}
		}
	}
	
	public void ChangeWeapon(IPart targetPart){
		ModelData targetModelData = _channel.PostCommand("getSystemData", 41, (targetPart as OtakuWeapon).info.localFileData.modelID) as ModelData;
		
		if(_useWeapon != targetPart){
			int index = _weapons.IndexOf(targetPart as OtakuWeapon);
			if(index == -1){
				if(_useWeapon != null){
					int ind = _weapons.IndexOf(_useWeapon);
					_weapons.Insert(ind, targetPart as OtakuWeapon);
					
					_useWeapon.Distory();
					_weapons.Remove(_useWeapon);
				}
			}else{
				if(_useWeapon != null)
					_useWeapon.preNode = null;
			}
			
			_useWeapon = targetPart as OtakuWeapon;
		}
		
		int count = _outfits.Count;
		for(int i = 0; i < count; ++i){
			OtakuOutfit outfit = _outfits[i];
			ModelData useModelData = _channel.PostCommand("getSystemData", 41, outfit.info.localFileData.modelID) as ModelData;
			
			if(useModelData.type == targetModelData.parentType){
				_useWeapon.preNode = outfit;
				return;
			}
		}
	}

	/// <summary>
	/// Sets the attachment on every outfit part's skeleton; addons and weapons are left unchanged.
	/// </summary>
	public void SetOutfitAttachment(string slotName, string attachmentName){
		int count = _outfits.Count;
		for(int i = 0; i < count; ++i){
			OtakuOutfit outfit = _outfits[i];
			for(int j = 0; j < outfit.PartCount(); ++j){
				OtakuPart part = outfit.GetPart(j);
				part.skeletonAnimation.skeleton.SetAttachment(slotName, attachmentName);
			}
		}
	}
}
