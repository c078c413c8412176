/*
 * Pushes one tint, visibility flag and layer onto every Spine part of three part lists: outfits,
 * addons and weapons. Each setter stores its value, then walks all three lists and each entry's
 * parts, writing to the part's skeletonAnimation. Colors live in a keyed table where the most
 * recently added color becomes current. Removing the current one falls back to the first remaining
 * entry, or to white. Update copies the current color's r, g and b into the red, green and blue
 * setters unless refresh is paused; alpha is only changed by setting it directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class DisplayBehaviour {
	
	/// <summary>
	/// Cached channel values start at 0; the getters return the last value set here, never values
	/// read back from the skeletons.
	/// </summary>
	private float _red;
	private float _green;
	private float _blue;
	private float _alpha;
	
	/// <summary>
	/// The constructor stores these list references, not copies, so parts that other holders of the
	/// same lists add or remove are seen by the next setter call.
	/// </summary>
	private List<OtakuOutfit> _outfits;
	private List<OtakuAddons> _addons;
	private List<OtakuWeapon> _weapons;
	
	private int _layer;

	/// <summary>
	/// Starts true, but renderers are not touched until the visible setter is first assigned.
	/// </summary>
	private bool _visible = true;
	
	
	public DisplayBehaviour(List<OtakuOutfit> outfits, List<OtakuAddons> addons, List<OtakuWeapon> weapons){
		_outfits = outfits;
		_addons = addons;
		_weapons = weapons;
		// Field initializers run before the constructor body, so _defauleColor is already opaque
		// white (1,1,1,1) here.
		_currentColor = _defauleColor;
		_colorList = new Dictionary<object, Color>();
	}
	
	public float red{
		get{
			return _red;
		}
		set{
			_red = value;
			
			// The list count is read once per list, while PartCount is re-read on every inner
			// iteration.
			int count = _outfits.Count;
			for(var i =0; i < count; ++i){
				var outfit = _outfits[i];
				for(var j =0;j< outfit.PartCount();++j){
					var part = outfit.GetPart(j);
					part.skeletonAnimation.skeleton.r = _red;
				}
			}
			count = _addons.Count;
			for(var i =0; i < count; ++i){
				var addons = _addons[i];
				for(var j =0;j< addons.PartCount();++j){
					var part = addons.GetPart(j);
					part.skeletonAnimation.skeleton.r = _red;
				}
			}
			count = _weapons.Count;
			for(var i =0; i < count; ++i){
				var weapons = _weapons[i];
				for(var j =0;j< weapons.PartCount();++j){
					var part = weapons.GetPart(j);
					part.skeletonAnimation.skeleton.r = _red;
				}
			}	
		}
	}
	
	public float green{
		get{
			return _green;
		}
		set{
			_green = value;
			
			int count = _outfits.Count;
			for(var i =0; i < count; ++i){
				var outfit = _outfits[i];
				for(var j =0;j< outfit.PartCount();++j){
					var part = outfit.GetPart(j);
					part.skeletonAnimation.skeleton.g = _green;
				}
			}
			count = _addons.Count;
			for(var i =0; i < count; ++i){
				var addons = _addons[i];
				for(var j =0;j< addons.PartCount();++j){
					var part = addons.GetPart(j);
					part.skeletonAnimation.skeleton.g = _green;
				}
			}
			count = _weapons.Count;
			for(var i =0; i < count; ++i){
				var weapons = _weapons[i];
				for(var j =0;j< weapons.PartCount();++j){
					var part = weapons.GetPart(j);
					part.skeletonAnimation.skeleton.g = _green;
				}
			}	
		}
	}
	
	public float blue{
		get{
			return _blue;
		}
		set{
			
			_blue = value;
			
			int count = _outfits.Count;
			for(var i =0; i < count; ++i){
				var outfit = _outfits[i];
				for(var j =0;j< outfit.PartCount();++j){
					var part = outfit.GetPart(j);
					part.skeletonAnimation.skeleton.b = _blue;
				}
			}
			count = _addons.Count;
			for(var i =0; i < count; ++i){
				var addons = _addons[i];
				for(var j =0;j< addons.PartCount();++j){
					var part = addons.GetPart(j);
					part.skeletonAnimation.skeleton.b = _blue;
				}
			}
			count = _weapons.Count;
			for(var i =0; i < count; ++i){
				var weapons = _weapons[i];
				for(var j =0;j< weapons.PartCount();++j){
					var part = weapons.GetPart(j);
					part.skeletonAnimation.skeleton.b = _blue;
				}
			}	
		}
	}
	
	public float alpha{
		get{
			return _alpha;
		}
		set{
			
			// Unlike red, green and blue, alpha is never driven by UpdateCurrentColor.
			_alpha = value;
			
			int count = _outfits.Count;
			for(var i =0; i < count; ++i){
				var outfit = _outfits[i];
				for(var j =0;j< outfit.PartCount();++j){
					var part = outfit.GetPart(j);
					part.skeletonAnimation.skeleton.a = _alpha;
				}
			}
			count = _addons.Count;
			for(var i =0; i < count; ++i){
				var addons = _addons[i];
				for(var j =0;j< addons.PartCount();++j){
					var part = addons.GetPart(j);
					part.skeletonAnimation.skeleton.a = _alpha;
				}
			}
			count = _weapons.Count;
			for(var i =0; i < count; ++i){
				var weapons = _weapons[i];
				for(var j =0;j< weapons.PartCount();++j){
					var part = weapons.GetPart(j);
					part.skeletonAnimation.skeleton.a = _alpha;
				}
			}	
		}
	}

	private Color _defauleColor = new Color(1,1,1,1f);

	/// <summary>
	/// While true, UpdateCurrentColor returns early, so CurrentColor may change but the skeletons
	/// keep the last tint applied.
	/// </summary>
	private bool _pauseColorRefresh;
	public bool PauseColorRefresh{
		get{
			return _pauseColorRefresh;
		}
		set{
			_pauseColorRefresh = value;
		}
	}

	private Color _currentColor;
	public Color CurrentColor{
		get{
			return _currentColor;
		}
		set{
			_currentColor = value;
		}
	}
	
	/// <summary>
	/// Maps a caller-chosen key to its color; keys are matched with the dictionary's default
	/// equality.
	/// </summary>
	private Dictionary<object, Color> _colorList;
	/// <summary>
	/// The class is not a MonoBehaviour, so nothing calls this per frame unless the owner does.
	/// </summary>
	public void Update(){
		UpdateCurrentColor();
	}

	public void UpdateCurrentColor(){	
		if(_pauseColorRefresh){
			return ;
		}

		// Each assignment runs a full walk over every part, so one refresh visits each part three
		// times; the current color's alpha is ignored.
		red = _currentColor.r;
		green = _currentColor.g;
		blue = _currentColor.b;
	}

	/// <summary>
	/// The color just added or updated always becomes current, even when it replaces an older key's
	/// entry.
	/// </summary>
	public void AddColor(object key, Color color){
		if(_colorList.ContainsKey(key)){
			_colorList[key] = color;
		}else{
			_colorList.Add(key, color);
		}
		
		CurrentColor = color;
	}

	public void RemoveColor(object key){
		if(_colorList.ContainsKey(key)){
			var color = _colorList[key];
			_colorList.Remove(key);
			// Only removing the color that is current triggers a fallback. For example, with A =
			// red and B = blue, and blue current, removing A keeps blue; removing B then makes red
			// current.
			if(color == _currentColor){
				ResetColor();
			}
		}
	}

	public void ResetColor(){
		CurrentColor = _defauleColor;
		// Takes whichever value the dictionary enumerates first; with an empty table the white
		// default set above stays.
		foreach(var value in _colorList.Values){
			CurrentColor = value;
			break;
		}
	}

	/// <summary>
	/// Compares only r, g and b with exact float equality, so colors differing only in alpha count
	/// as equal.
	/// </summary>
	public bool EqualRGB(Color c1, Color c2){
		return c1.r == c2.r && c1.g == c2.g && c1.b == c2.b;
	}

	public bool visible{
		get{
			return _visible;
		}
		set{
			_visible = value;
			int count = _outfits.Count;
			for(var i =0; i < count; ++i){
				var outfit = _outfits[i];
				for(var j =0;j< outfit.PartCount();++j){
					var part = outfit.GetPart(j);
					// Hides parts by disabling each skeleton's renderer rather than deactivating
					// its GameObject.
					part.skeletonAnimation.renderer.enabled = _visible;
				}
			}
			count = _addons.Count;
			for(var i =0; i < count; ++i){
				var addons = _addons[i];
				for(var j =0;j< addons.PartCount();++j){
					var part = addons.GetPart(j);
					part.skeletonAnimation.renderer.enabled = _visible;
				}
			}
			count = _weapons.Count;
			for(var i =0; i < count; ++i){
				var weapons = _weapons[i];
				for(var j =0;j< weapons.PartCount();++j){
					var part = weapons.GetPart(j);
					part.skeletonAnimation.renderer.enabled = _visible;
				}
			}	
		}
	}

	public int layer{
		get{
			return _layer;
		}
		set{
			_layer = value;
			
			int count = _outfits.Count;
			for(var i =0; i < count; ++i){
				var outfit = _outfits[i];
				for(var j =0;j< outfit.PartCount();++j){
					var part = outfit.GetPart(j);
					// GameObject.layer does not propagate, so only the object holding the
					// skeletonAnimation changes layer, not its children.
					part.skeletonAnimation.gameObject.layer = _layer;
				}
			}
			count = _addons.Count;
			for(var i =0; i < count; ++i){
				var addons = _addons[i];
				for(var j =0;j< addons.PartCount();++j){
					var part = addons.GetPart(j);
					part.skeletonAnimation.gameObject.layer = _layer;
				}
			}
			count = _weapons.Count;
			for(var i =0; i < count; ++i){
				var weapons = _weapons[i];
				for(var j =0;j< weapons.PartCount();++j){
					var part = weapons.GetPart(j);
					part.skeletonAnimation.gameObject.layer = _layer;
				}
			}	
		}
	}
}
